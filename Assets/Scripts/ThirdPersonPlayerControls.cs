/*
 * Reads the keyboard and mouse each frame to move a player inside a rectangle, turn its lower body
 * toward the direction of travel and its upper body toward the mouse point on a horizontal plane,
 * and fire one of three weapons. Update handles movement, aiming, cooldowns and ammo, shield
 * regeneration, damage smoke and death. OnGUI draws a HUD from the Health, Shield, CurrentWeapon
 * and ammo fields that Update changes. Start must run first: it caches child transforms by path
 * and records the starting Health and Shield as the maxima that both later methods divide by.
 * Counters on a scene object named "Statistics" are read and written through late-bound property
 * calls.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

[Serializable]
public class ThirdPersonPlayerControls : MonoBehaviour
{
	/// <summary>
	/// Start copies this into MaxHealth. Update lights the smoke emitters at fractions of that
	/// maximum and destroys the player at zero or below.
	/// </summary>
	public float Health = 100;
	/// <summary>
	/// Start copies this into MaxShield, which caps regeneration and scales the HUD bar.
	/// </summary>
	public float Shield = 100;
	/// <summary>
	/// Added once per frame without Time.deltaTime, so the rate depends on frame rate: 0.01 at 60
	/// frames per second gives 0.6 per second.
	/// </summary>
	public float ShieldRegenerate = 0.01f;
	/// <summary>
	/// Copied into MaxSpeedX and MaxSpeedY only in Start, so later edits to this field do not
	/// change the clamp.
	/// </summary>
	public float MaxSpeed = 1;
	/// <summary>
	/// Added per frame while a key is held, without deltaTime. From rest with 0.1 and a maximum of
	/// 1, full speed takes ten frames. A speed that is not a multiple of the step can pass the
	/// maximum by less than one step for a frame, and the next frame snaps it back.
	/// </summary>
	public float Acceleration = 0.1f;
	public Transform Reticle;
	public Transform GunShot;
	public Transform RocketShot;
	public Transform LaserShot;
	/// <summary>
	/// Each gun volley uses two rounds, one per barrel. Firing is allowed while the count is above
	/// zero.
	/// </summary>
	public int GunAmmo = 100;
	public int RocketAmmo = 20;
	public Transform GunShotMuzzle;
	public Transform RocketShotMuzzle;
	public Transform LaserShotMuzzle;
	public Transform GunShotBarrel;
	/// <summary>
	/// Magnitude of the force applied along each gun shot's right axis.
	/// </summary>
	public float GunShotSpeed = 100;
	/// <summary>
	/// Minimum seconds between gun volleys, compared with TimeSinceLastGunShot.
	/// </summary>
	public float GunShotRate = 0.2f;
	/// <summary>
	/// Largest random tilt, in degrees, applied about the gun's right axis to each shot.
	/// </summary>
	public float GunShotSpread = 5;
	public float RocketShotRate = 0.2f;
	public float LaserShotRate = 1;
	/// <summary>
	/// Laser damage is interpolated from min to max by charge time over LaserShotPowerUpTime. A 1.5
	/// s charge out of 3 gives 1 + 9 * 0.5 = 5.5.
	/// </summary>
	public float LaserShotMinDamage = 1;
	public float LaserShotMaxDamage = 10;
	public float LaserShotPowerUpTime = 3;
	/// <summary>
	/// Beam width uses the same interpolation: a half charge gives 0.01 + 0.19 * 0.5 = 0.105.
	/// </summary>
	public float LaserShotMinWidth = 0.01f;
	public float LaserShotMaxWidth = 0.2f;
	/// <summary>
	/// 1 is the gun, 2 the rocket and 3 the laser. Update and OnGUI act only on these three values.
	/// </summary>
	public int CurrentWeapon = 1;
	public Transform ShieldEffect;
	public float ShieldRange = 0.5f;
	/// <summary>
	/// Half-extents of the movement area around the world origin: x clamps world x and y clamps
	/// world z.
	/// </summary>
	public Vector2 BoxMovementLimit = new Vector2(6, 6);
	public Transform DeadEffect;
	public AudioClip GunShotSound;
	public AudioClip GunShotEndSound;
	public AudioClip RocketShotSound;
	public AudioClip LaserShotSound;
	public AudioClip LaserShotPowerUpSound;
	public AudioClip ShieldDamageSound;
	public AudioClip HealthDamageSound;
	/// <summary>
	/// The gun and rocket timers advance every frame. The laser timer advances only while the
	/// button is held.
	/// </summary>
	private float TimeSinceLastGunShot;
	private float TimeSinceLastRocketShot;
	private float TimeSinceLastLaserShot;
	private float TimeSinceLaserPowerUp;
	private float LaserShotDamage;
	/// <summary>
	/// Signed speeds in world units per second on the x and z axes. Speed takes whichever of the
	/// two has the larger magnitude.
	/// </summary>
	private float SpeedX;
	private float SpeedY;
	private float Speed;
	private float MaxSpeedX;
	private float MaxSpeedY;
	private Transform LowerBody;
	private Transform UpperBody;
	private Transform LeftGun;
	private Transform RightGun;
	private Transform LeftGunTip;
	private Transform RightGunTip;
	private Transform LaserTip;
	private Transform Rocket;
	private Transform PowerUp;
	/// <summary>
	/// Target Euler angles for turning. Only the y component is used to turn the body.
	/// </summary>
	private Vector3 RotateTarget;
	/// <summary>
	/// Spin rates in degrees per second for the gun tips and the laser tip. Each decays every
	/// frame.
	/// </summary>
	private float GunTipRotation;
	private float LaserTipRotation;
	private float LaserShotWidth;
	/// <summary>
	/// Typed as object, so every member access on the copies goes through late-bound runtime
	/// helpers and not through compiled calls.
	/// </summary>
	private object ObjectCopy;
	private object MuzzleCopy;
	private float MaxHealth;
	private float MaxShield;
	private int HighScore;
	/// <summary>
	/// OnGUI raises this one step per call until it reaches HighScore, so the score counts up on
	/// screen.
	/// </summary>
	private int DisplayedScore;
	public GUISkin GUIskin;
	public Texture2D HUDTexture;
	public Texture2D HUDHealthTexture;
	public Texture2D HUDShieldTexture;
	public Texture2D HUDGunTexture;
	public Texture2D HUDRocketTexture;
	public Texture2D HUDLaserTexture;
	/// <summary>
	/// HUD position. It starts at the right screen edge and slides into place in OnGUI.
	/// </summary>
	float HUDPosX;
	float HUDPosY;
	/// <summary>
	/// Every path below must exist under this object, because Update uses these transforms each
	/// frame without a null check.
	/// </summary>
	public virtual void  Start(){
		MaxSpeedX = MaxSpeedY = MaxSpeed;
		MaxHealth = Health;
		MaxShield = Shield;
		LowerBody = transform.Find("LowerBody");
		UpperBody = transform.Find("UpperBody");
		LeftGun = transform.Find("UpperBody/LeftGun");
		RightGun = transform.Find("UpperBody/RightGun");
		LeftGunTip = transform.Find("UpperBody/LeftGunTip");
		RightGunTip = transform.Find("UpperBody/RightGunTip");
		LaserTip = transform.Find("UpperBody/LaserTip");
		Rocket = transform.Find("UpperBody/Rocket");
		PowerUp = transform.Find("UpperBody/PowerUp");
		// Starting at Screen.width puts the HUD fully off-screen, so the first frames show it
		// sliding in.
		HUDPosX = Screen.width;
		HUDPosY = 0;
	}
	
	/// <summary>
	/// Steps run in this order each frame: move and turn, aim, fire or switch weapon, regenerate
	/// the shield, update smoke, then handle death.
	/// </summary>
	public virtual void  Update(){
		#region Movement
		// When d and a are both held, d wins because it is checked first.
		if (Input.GetKey("d")){
			if (SpeedX >= MaxSpeedX)
				SpeedX = MaxSpeedX;
			else
				SpeedX +=Acceleration;
			// Facing y per key: d is 180, a is 0, w is 90 and s is 270.
			RotateTarget = new Vector3 (270, 180, 0);
		}
		else if (Input.GetKey("a")){
			if (SpeedX <= -MaxSpeedX)
				SpeedX = -MaxSpeedX;
			else
				SpeedX -=Acceleration;
			RotateTarget = new Vector3 (270, 0, 0);
		}
		else
		SpeedX *= 0.9f;
		
		// Moving in world space keeps the direction independent of how the body is turned.
		transform .Translate (Vector3.right *SpeedX *Time.deltaTime, Space.World);
		
		// The x position is clamped to the range from -BoxMovementLimit.x to +BoxMovementLimit.x
		// after each move.
		if (transform.position.x > BoxMovementLimit.x){
			Vector3 position = transform.position;
			position.x = BoxMovementLimit.x;
			transform.position = position;
		}
		if (transform.position.x < -BoxMovementLimit.x){
			Vector3 position = transform.position;
			position.x = -BoxMovementLimit.x;
			transform.position = position;
		}
		
		if (Input.GetKey("w")){
			if (SpeedY >= MaxSpeedY)
				SpeedY = MaxSpeedY;
			else
				SpeedY += Acceleration;
			// The vertical block runs after the horizontal one, so a held w or s replaces the
			// facing that a or d set. Diagonal facings are restored below.
			RotateTarget = new Vector3 (270, 90, 0);
		}
		else if (Input.GetKey("s")){
			if (SpeedY <= -MaxSpeedY)
				SpeedY = -MaxSpeedY;
			else
				SpeedY -= Acceleration;
			RotateTarget = new Vector3 (270, 270, 0);
		}
		else
		SpeedY *= 0.9f;
		
		transform.Translate (Vector3.forward *SpeedY *Time.deltaTime, Space.World);
		
		if (transform.position.z > BoxMovementLimit.y){
			Vector3 position = transform.position;
			position.z = BoxMovementLimit.y;
			transform.position = position;
		}
		if (transform.position.z < -BoxMovementLimit.y){
			Vector3 position = transform.position;
			position.z = -BoxMovementLimit.y;
			transform.position = position;
		}
		
		// Diagonals override the single-key facing. With w, a and d held together, d wins
		// horizontally, so the result matches w plus d.
		if (Input.GetKey("w")&&Input.GetKey("a")&&Input.GetKey("d"))
			RotateTarget = new Vector3 (270, 135, 0);
		else if (Input.GetKey("w")&&Input.GetKey("a"))
			RotateTarget = new Vector3 (270, 45, 0);
		else if (Input.GetKey ("w")&&Input.GetKey("d"))
			RotateTarget = new Vector3 (270, 135, 0);
		else if (Input.GetKey ("s")&&Input.GetKey("d"))
			RotateTarget = new Vector3 (270, 225, 0);
		else if (Input.GetKey ("s")&&Input.GetKey("a"))
			RotateTarget = new Vector3 (270, 315, 0);
		Vector3 bodyAngles = transform.eulerAngles;
		// Turning eases by 10% of the gap between the lower body's yaw and the target each frame.
		// With yaw 0 and target 90, the new yaw is 0 - (0 - 90) * 0.1 = 9.
		bodyAngles.y = transform.eulerAngles.y - (LowerBody.eulerAngles.y - RotateTarget.y) * 0.1f;
		transform.eulerAngles = bodyAngles;
		// The walk clip plays at twice the dominant signed speed, so a negative speed plays it in
		// reverse.
		LowerBody.animation.Play("Walk");
		if (Mathf.Abs(SpeedX) > Mathf.Abs(SpeedY)){
			LowerBody.animation["Walk"].speed = SpeedX * 2;
			Speed = SpeedX;
			// Adds the absolute speed once per frame, not multiplied by deltaTime, to the
			// Statistics counter found by name.
			RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentDistanceWalked", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentDistanceWalked"), Mathf.Abs(SpeedX)));
		}
		else{
			LowerBody.animation["Walk"].speed = SpeedY * 2;
			Speed = SpeedY;
			RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentDistanceWalked", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentDistanceWalked"), Mathf.Abs(SpeedY)));
		}
		#endregion
		#region Upper Body Rotation to Mouse
		// The aim plane is horizontal and passes through the player. If the mouse ray misses it,
		// the reticle and upper body keep their last pose.
		Plane plane = new Plane(Vector3.up, transform.position + new Vector3 (0, 0, 0));
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float hitDistance = 0.0f;
		if (plane.Raycast(ray, out hitDistance)){	
			Vector3 targetPoint = ray.GetPoint(hitDistance);
			Reticle.position = targetPoint;
			// The look point is raised by 0.75 and x is then zeroed, so the upper body only turns
			// about the vertical axis.
			UpperBody.LookAt(Reticle.position + new Vector3 (0, 0.75f, 0));
			Vector3 upperAngles = UpperBody.eulerAngles;
			upperAngles.x = 0;
			UpperBody.eulerAngles = upperAngles;
		}
		#endregion
		#region Gun Shots
		// These timers keep running while other weapons are selected, so switching back after a
		// pause can fire at once.
		TimeSinceLastGunShot += Time.deltaTime;
		TimeSinceLastRocketShot += Time.deltaTime;
		if (CurrentWeapon == 1){
			// Holding the button fires repeated volleys. Each volley fires one shot per gun, and
			// both shots use LeftGun's rotation.
			if (Input.GetKey("mouse 0")&&GunAmmo > 0){
				if (TimeSinceLastGunShot > GunShotRate){
					TimeSinceLastGunShot = 0;
					if (GunShot){
						ObjectCopy = Instantiate(GunShot, LeftGun.position, LeftGun.rotation);
						// Each shot gets a small random nudge along the gun's forward axis, is
						// pushed 0.3 forward along the upper body and is tilted by the spread.
						// Force is then applied along its right axis, which is the shot's
						// direction of travel.
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{LeftGun.forward *Random.Range(-0.01f, 0.03f), Space.Self}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{UpperBody.forward *0.3f, Space.World}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(ObjectCopy, "Rotate", new object[]{LeftGun.right *Random.Range(-GunShotSpread, GunShotSpread), Space.Self}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody"), "AddForce", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(ObjectCopy, "right"), GunShotSpeed)}, typeof(MonoBehaviour));
						ObjectCopy = Instantiate(GunShot, RightGun.position, LeftGun.rotation);
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{RightGun.forward *Random.Range(-0.01f, 0.03f), Space.Self}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{UpperBody.forward *0.3f, Space.World}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(ObjectCopy, "Rotate", new object[]{RightGun.right *Random.Range(-GunShotSpread, GunShotSpread), Space.Self}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody"), "AddForce", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(ObjectCopy, "right"), GunShotSpeed)}, typeof(MonoBehaviour));
					}
					if (GunShotMuzzle){
						// Muzzle flashes are offset 0.2 outward on each side, get a random scale
						// and are destroyed after 0.1 s.
						ObjectCopy = Instantiate(GunShotMuzzle, LeftGun.position, LeftGun.rotation);
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{LeftGun.right *0.2f, Space.World}, typeof(MonoBehaviour));
						RuntimeServices.SetProperty(ObjectCopy, "localScale", new Vector3(Random.Range(0.5f, 1), Random.Range(0.3f, 0.6f), Random.Range(0.3f, 0.6f)));
						object muzzleObject = UnityRuntimeServices.GetProperty(ObjectCopy, "gameObject");
						// The gameObject read back is untyped, so it is coerced to
						// UnityEngine.Object for the cast that Destroy needs.
						if (!(muzzleObject is UnityEngine.Object))
							muzzleObject = RuntimeServices.Coerce(muzzleObject, typeof(UnityEngine.Object));
						UnityEngine.Object.Destroy((UnityEngine.Object) muzzleObject, 0.1f);
						ObjectCopy = Instantiate(GunShotMuzzle, RightGun.position, LeftGun.rotation);
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{RightGun.right *-0.2f, Space.World}, typeof(MonoBehaviour));
						RuntimeServices.SetProperty(ObjectCopy, "localScale", new Vector3(Random.Range(0.5f, 1), Random.Range(0.3f, 0.6f), Random.Range(0.3f, 0.6f)));
						muzzleObject = UnityRuntimeServices.GetProperty(ObjectCopy, "gameObject");
						if (!(muzzleObject is UnityEngine.Object))
							muzzleObject = RuntimeServices.Coerce(muzzleObject, typeof(UnityEngine.Object));
						UnityEngine.Object.Destroy((UnityEngine.Object) muzzleObject, 0.1f);
					}
					if (GunShotBarrel){
						// Barrel copies are turned 90 degrees and given a random roll. The int
						// overload of Random.Range gives whole degrees from -45 to 44. They are
						// kicked up for the left side, down for the right and backward by 80, then
						// removed after 10 s.
						ObjectCopy = Instantiate(GunShotBarrel, LeftGun.position, LeftGun.rotation);
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{LeftGun.forward *Random.Range(-0.01f, 0.03f), Space.Self}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(ObjectCopy, "Rotate", new object[]{LeftGun.up *90, Space.World}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(ObjectCopy, "Rotate", new object[]{LeftGun.forward *Random.Range(-45, 45), Space.World}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody"), "AddForce", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(ObjectCopy, "up"), 30)}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody"), "AddForce", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(ObjectCopy, "right"), -80)}, typeof(MonoBehaviour));
						object barrelObject = UnityRuntimeServices.GetProperty(ObjectCopy, "gameObject");
						if (!(barrelObject is UnityEngine.Object))
							barrelObject = RuntimeServices.Coerce(barrelObject, typeof(UnityEngine.Object));
						UnityEngine.Object.Destroy((UnityEngine.Object) barrelObject, 10);
						ObjectCopy = Instantiate(GunShotBarrel, RightGun.position, LeftGun.rotation);
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{RightGun.forward *Random.Range(-0.01f, 0.03f), Space.Self}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(ObjectCopy, "Rotate", new object[]{LeftGun.up *90, Space.World}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(ObjectCopy, "Rotate", new object[]{LeftGun.forward *Random.Range(-45, 45), Space.World}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody"), "AddForce", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(ObjectCopy, "up"), -30)}, typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody"), "AddForce", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(ObjectCopy, "right"), -80)}, typeof(MonoBehaviour));
						barrelObject = UnityRuntimeServices.GetProperty(ObjectCopy, "gameObject");
						if (!(barrelObject is UnityEngine.Object))
							barrelObject = RuntimeServices.Coerce(barrelObject, typeof(UnityEngine.Object));
						UnityEngine.Object.Destroy((UnityEngine.Object) barrelObject, 10);
					}
					// Ammo and the shot statistic both change by two, one for each barrel fired.
					GunAmmo -= 2;
					RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentGunShots", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentGunShots"), 2));
					audio.PlayOneShot(GunShotSound);
				}
				// Set on every frame the button is held with ammo, including frames between
				// volleys, so the tips keep spinning at full rate while firing.
				GunTipRotation = 1400;
			}
			// The end sound plays on release only if a volley happened within the last second.
			if (Input.GetKeyUp("mouse 0")&&TimeSinceLastGunShot < 1)
				audio.PlayOneShot(GunShotEndSound);
		}
		else if (CurrentWeapon == 2){
			// At most one rocket per frame, gated by RocketShotRate.
			if (RocketAmmo > 0&&Input.GetKey("mouse 0")&&TimeSinceLastRocketShot > RocketShotRate){
				TimeSinceLastRocketShot = 0;
				if (RocketShot){
					ObjectCopy = Instantiate(RocketShot, Rocket.position, Rocket.rotation);
					// The two coin flips give four spawn offsets: ±0.05 sideways, with or without
					// an extra 0.05 forward.
					if (Random.value > 0.5f)
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{Rocket.right *-0.05f, Space.World}, typeof(MonoBehaviour));
					else
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{Rocket.right *0.05f, Space.World}, typeof(MonoBehaviour));
					if (Random.value > 0.5f)
						UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{Rocket.forward *0.05f, Space.World}, typeof(MonoBehaviour));
					// Force of 150 along the copy's negative up axis, which is the rocket's
					// direction of travel.
					UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody"), "AddForce", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(ObjectCopy, "up"), -150)}, typeof(MonoBehaviour));
				}
				if (RocketShotMuzzle){
					// The flash is placed at the rocket copy's position, faces the way the upper
					// body faces and is nudged 0.1 forward.
					MuzzleCopy = Instantiate(RocketShotMuzzle, (Vector3) UnityRuntimeServices.GetProperty(ObjectCopy, "position"), UpperBody.rotation);
					UnityRuntimeServices.Invoke(MuzzleCopy, "Translate", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(MuzzleCopy, "transform"), "forward"), 0.1f), Space.World}, typeof(MonoBehaviour));
				}
				RocketAmmo -= 1;
				RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentRocketShots", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentRocketShots"), 1));
				audio.PlayOneShot(RocketShotSound);
			}
		}
		else if (CurrentWeapon == 3){
			if (Input.GetKey("mouse 0")){
				// The cooldown counts only held time. Charge is capped at LaserShotPowerUpTime, so
				// damage and width never exceed their maxima.
				TimeSinceLastLaserShot += Time.deltaTime;
				TimeSinceLaserPowerUp += Time.deltaTime;
				if (TimeSinceLaserPowerUp > LaserShotPowerUpTime)
					TimeSinceLaserPowerUp = LaserShotPowerUpTime;
				// The tip spin grows by the charge times 50 each frame while below 2000. At a 1 s
				// charge that adds 50 per frame.
				if (LaserTipRotation < 2000)
					LaserTipRotation += TimeSinceLaserPowerUp * 50;
				PowerUp.GetComponent<ParticleEmitter>().emit = true;
				// The charge sound starts once, on the press that begins the charge.
				if (LaserShotPowerUpSound && Input.GetKeyDown("mouse 0"))
					audio.PlayOneShot(LaserShotPowerUpSound);
			}
			// Firing happens on release, and only once the cooldown has passed. A release that
			// comes too early fires nothing and leaves the charge time as it was; any release
			// stops the power-up glow.
			if (Input.GetKeyUp("mouse 0"))
				PowerUp.GetComponent<ParticleEmitter>().emit = false;
			// Charge time sets both damage and width before the charge is reset to zero.
			if (Input.GetKeyUp("mouse 0")&&TimeSinceLastLaserShot > LaserShotRate){
				TimeSinceLastLaserShot = 0;
				LaserShotDamage = LaserShotMinDamage + (LaserShotMaxDamage - LaserShotMinDamage) * (TimeSinceLaserPowerUp / LaserShotPowerUpTime);
				ObjectCopy = Instantiate(LaserShot, LaserTip.position, UpperBody.rotation);
				// The -90 degree yaw aligns the beam prefab with the upper body's aim, and the
				// copy is moved back 0.1 toward the tip.
				UnityRuntimeServices.Invoke(ObjectCopy, "Rotate", new object[]{UpperBody.up *-90, Space.Self}, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(ObjectCopy, "Translate", new object[]{UpperBody.forward *-0.1f, Space.World}, typeof(MonoBehaviour));
				LaserShotWidth = LaserShotMinWidth + (LaserShotMaxWidth - LaserShotMinWidth) * (TimeSinceLaserPowerUp / LaserShotPowerUpTime);
				// The same width is set on both ends of the LineRenderer and passed with the
				// damage to the copy's LaserShot component.
				UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(ObjectCopy, "GetComponent", new object[]{"LineRenderer"}, typeof(MonoBehaviour)), "SetWidth", new object[]{LaserShotWidth, LaserShotWidth}, typeof(MonoBehaviour));
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "transform"), "GetComponent", new object[]{"LaserShot"}, typeof(MonoBehaviour)), "LaserWidth", LaserShotWidth);
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "transform"), "GetComponent", new object[]{"LaserShot"}, typeof(MonoBehaviour)), "Damage", LaserShotDamage);
				TimeSinceLaserPowerUp = 0;
				ObjectCopy = Instantiate(LaserShotMuzzle, LaserTip.position, UpperBody.rotation);
				// Emission scales with damage: 5.5 damage gives a minimum of 11 and a maximum of
				// 22. The propagate calls write each changed emitter value back through the
				// property.
				object muzzleEmitter = UnityRuntimeServices.GetProperty(ObjectCopy, "particleEmitter");
				RuntimeServices.SetProperty(muzzleEmitter, "minEmission", LaserShotDamage * 2);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(ObjectCopy, "particleEmitter", muzzleEmitter)});
				muzzleEmitter = UnityRuntimeServices.GetProperty(ObjectCopy, "particleEmitter");
				RuntimeServices.SetProperty(muzzleEmitter, "maxEmission", LaserShotDamage * 4);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(ObjectCopy, "particleEmitter", muzzleEmitter)});
				RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentLaserShots", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentLaserShots"), 1));
				audio.PlayOneShot(LaserShotSound);
			}
		}
		// The spin decays by 5% per frame, so 1400 becomes 1330 and the tips keep spinning more
		// and more slowly.
		if (GunTipRotation > 0){
			LeftGunTip.Rotate(Vector3.right, GunTipRotation * Time.deltaTime, Space.Self);
			RightGunTip.Rotate(Vector3.right, GunTipRotation * Time.deltaTime, Space.Self);
			GunTipRotation *= 0.95f;
		}
		if (LaserTipRotation > 0){
			LaserTip.Rotate(Vector3.up, LaserTipRotation * Time.deltaTime, Space.Self);
			LaserTipRotation *= 0.98f;
		}
		// Scrolling in either direction cycles forward: 1, 2, 3, then back to 1.
		if (Input.GetAxis("Mouse ScrollWheel") != 0){
			if (CurrentWeapon < 3)
				CurrentWeapon++;
			else
				CurrentWeapon = 1;
		}
		// Number keys select a weapon directly.
		if (Input.GetKeyDown("1")&&CurrentWeapon != 1)
			CurrentWeapon = 1;
		if (Input.GetKeyDown("2")&&CurrentWeapon != 2)
			CurrentWeapon = 2;
		if (Input.GetKeyDown("3")&&CurrentWeapon != 3)
			CurrentWeapon = 3;
		#endregion
		#region Shield & Health Regenarating
		// Regeneration is per frame. The clamp also lifts a negative shield back to zero.
		if (Shield < MaxShield)
			Shield += ShieldRegenerate;
		else if (Shield != MaxShield)
			Shield = MaxShield;
		Shield = Mathf.Clamp(Shield, 0, MaxShield);
		#endregion
		// The five smoke emitters switch on at 50%, 40%, 30%, 20% and 10% health and stack up.
		// Health 25 of 100 lights Burn1 to Burn3. GameObject.Find searches the whole scene by
		// these paths.
		if (Health <= MaxHealth * 0.5f)
			GameObject.Find("UpperBody/Burn1").particleEmitter.emit = true;
		else
			GameObject.Find("UpperBody/Burn1").particleEmitter.emit = false;
		if (Health <= MaxHealth * 0.4f)
			GameObject.Find("UpperBody/Burn2").particleEmitter.emit = true;
		else
			GameObject.Find("UpperBody/Burn2").particleEmitter.emit = false;
		if (Health <= MaxHealth * 0.3f)
			GameObject.Find("UpperBody/Burn3").particleEmitter.emit = true;
		else
			GameObject.Find("UpperBody/Burn3").particleEmitter.emit = false;
		if (Health <= MaxHealth * 0.2f)
			GameObject.Find("UpperBody/Burn4").particleEmitter.emit = true;
		else
			GameObject.Find("UpperBody/Burn4").particleEmitter.emit = false;
		if (Health <= MaxHealth * 0.1f)
			GameObject.Find("UpperBody/Burn5").particleEmitter.emit = true;
		else
			GameObject.Find("UpperBody/Burn5").particleEmitter.emit = false;
		// On death, six parts each get a rigidbody, a collider and a force alternating ±50. They
		// are unparented first, so they survive when the player is destroyed at the end of this
		// block.
		if (Health <= 0){
			Instantiate(DeadEffect, transform.position, transform.rotation);
			LeftGun.gameObject.AddComponent<Rigidbody>();
			LeftGun.rigidbody.AddForceAtPosition (Vector3.one * 50, transform.position);
			LeftGun.gameObject.AddComponent<BoxCollider>();
			LeftGun.parent = null;
			RightGun.gameObject.AddComponent<Rigidbody>();
			RightGun.rigidbody.AddForceAtPosition (Vector3.one * -50, transform.position);
			RightGun.gameObject.AddComponent<BoxCollider>();
			RightGun.parent = null;
			LeftGunTip.gameObject.AddComponent<Rigidbody>();
			LeftGunTip.rigidbody.AddForceAtPosition (Vector3.one * 50, transform.position);
			LeftGunTip.gameObject.AddComponent<BoxCollider>();
			LeftGunTip.parent = null;
			RightGunTip.gameObject.AddComponent<Rigidbody>();
			RightGunTip.rigidbody.AddForceAtPosition (Vector3.one * -50, transform.position);
			RightGunTip.gameObject.AddComponent<BoxCollider>();
			RightGunTip.parent = null;
			LaserTip.gameObject.AddComponent<Rigidbody>();
			LaserTip.rigidbody.AddForceAtPosition (Vector3.one * 50, transform.position);
			LaserTip.gameObject.AddComponent<BoxCollider>();
			LaserTip.parent = null;
			Rocket.gameObject.AddComponent<Rigidbody>();
			Rocket.rigidbody.AddForceAtPosition (Vector3.one * -50, transform.position);
			Rocket.gameObject.AddComponent<BoxCollider>();
			Rocket.parent = null;
			// Records the seconds since the level loaded as the play time.
			RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentTimePlayed", Time.timeSinceLevelLoad);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// OnGUI can run several times per frame, so the HUD slide and the score count step once per
	/// call, not once per frame.
	/// </summary>
	public virtual void  OnGUI(){
		GUI.skin = GUIskin;
		// Eases the HUD 10% of the way toward the right edge minus the texture width on each call.
		// With a 1024-wide screen and a 256-wide texture, the first step moves from 1024 to 998.4.
		HUDPosX -= (HUDPosX - (Screen.width - HUDTexture.width)) * 0.1f;
		GUI.DrawTexture(new Rect(HUDPosX, HUDPosY, 256, 256), HUDTexture);
		// Bar width is 152 pixels times the fraction remaining. A bar is not drawn at zero or when
		// the value exceeds its maximum.
		if (Health > 0 && Health <= MaxHealth)
			GUI.Box(new Rect(HUDPosX + 17, HUDPosY + 11, 152 * (Health / MaxHealth), 32), string.Empty, "Health");
		if (Shield > 0 &&Shield <= MaxShield)
			GUI.Box(new Rect(HUDPosX + 17, HUDPosY + 64, 152 * (Shield / MaxShield), 32), string.Empty, "Shield");
		if (CurrentWeapon == 1){
			// Weapon icon and ammo count for the selected weapon.
			GUI.DrawTexture(new Rect(HUDPosX + 147, HUDPosY - 21, 128, 128), HUDGunTexture);
			GUI.Box(new Rect(HUDPosX + 182, HUDPosY + 88, 64, 32), GunAmmo.ToString(), "Ammo");
		}
		else if (CurrentWeapon == 2){
			GUI.DrawTexture(new Rect(HUDPosX + 147, HUDPosY - 21, 128, 128), HUDRocketTexture);
			GUI.Box(new Rect(HUDPosX + 182, HUDPosY + 88, 64, 32), RocketAmmo.ToString(), "Ammo");
		}
		else if (CurrentWeapon == 3){
			GUI.DrawTexture(new Rect(HUDPosX + 147, HUDPosY - 21, 128, 128), HUDLaserTexture);
			// The laser uses no ammo, so a dash is shown.
			GUI.Box(new Rect(HUDPosX + 182, HUDPosY + 88, 64, 32), "-", "Ammo");
		}
		// The shown score climbs by one per call until it matches HighScore.
		if (DisplayedScore < HighScore)
			++DisplayedScore;
		GUI.Box(new Rect(5, 5,192, 64), DisplayedScore.ToString());
	}
}
