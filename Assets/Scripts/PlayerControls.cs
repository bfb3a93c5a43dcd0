/*
 * Drives a player character from keyboard and mouse input and draws its HUD. Start captures the
 * maximum health, shield and speed from the starting values and finds the child parts by path.
 * Each unpaused Update moves and turns the body, aims the upper body at the mouse point, fires the
 * current weapon, regenerates the shield, shows damage smoke and finally breaks the body apart
 * when health reaches zero. OnGUI reads the same health, shield, ammo, weapon and score fields to
 * draw the HUD. Shot counts, distance walked and time played are written to a "Statistics" object
 * found by name.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class PlayerControls : MonoBehaviour
{
	public float Health = 100;
	public float Shield = 100;
	public float ShieldRegenerate = 0.01f;
	/// <summary>
	/// Copied into MaxSpeedX and MaxSpeedY in Start, so changing it later has no effect on
	/// movement.
	/// </summary>
	public  float MaxSpeed = 1;
	public float MaxSpeedX;
	public float MaxSpeedY;
	/// <summary>
	/// Added to the speed once per frame, not per second, so the time to reach top speed depends on
	/// frame rate.
	/// </summary>
	public float Acceleration = 0.1f;
	public  Transform Reticle;
	public Transform GunShot;
	public  Transform RocketShot;
	public  Transform LaserShot;
	public  int GunAmmo = 100;
	public  int RocketAmmo = 20;
	public Transform GunShotMuzzle;
	public Transform RocketShotMuzzle;
	public Transform LaserShotMuzzle;
	public Transform GunShotBarrel;
	/// <summary>
	/// The gun and rocket timers advance on every unpaused frame whatever weapon is selected, so a
	/// weapon is ready at once after switching if its rate has already passed.
	/// </summary>
	private float TimeSinceLastGunShot;
	private float TimeSinceLastRocketShot;
	private float TimeSinceLastLaserShot;
	/// <summary>
	/// Seconds of laser charge, capped at LaserShotPowerUpTime; it scales the damage and width of
	/// the next laser shot and is reset only when a shot fires.
	/// </summary>
	private float TimeSinceLaserPowerUp;
	public float GunShotSpeed = 100;
	public float GunShotRate = 0.2f;
	public float GunShotSpread = 5;
	public float GunShotDamage = 1;
	public float RocketShotRate = 0.2f;
	public float RocketShotDamage = 20;
	public float LaserShotRate = 1;
	public float LaserShotMinDamage = 1;
	public float LaserShotMaxDamage = 10;
	public float LaserShotPowerUpTime = 3;
	private float LaserShotDamage;
	public float LaserShotMinWidth = 0.01f;
	public float LaserShotMaxWidth = 0.2f;
	private float LaserShotWidth;
	private float SpeedX;
	private float SpeedY;
	public float Speed;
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
	/// Euler angles the body turns toward, set by the movement keys; it keeps its last value when
	/// no key is held.
	/// </summary>
	private Vector3 RotateTarget;
	/// <summary>
	/// Selects the weapon: 1 gun, 2 rocket, 3 laser. Update and OnGUI both branch on these three
	/// values.
	/// </summary>
	public int CurrentWeapon = 1;
	public Transform ShieldEffect;
	public float ShieldRange = 0.5f;
	/// <summary>
	/// Half-size of the movement area on x and z, centred on the origin.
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
	private float GunTipRotation;
	private float LaserTipRotation;
	/// <summary>
	/// Holds the most recently spawned object; the rocket muzzle reads its position, so it must be
	/// set by the rocket block first.
	/// </summary>
	private System.Object ObjectCopy;
	private System.Object MuzzleCopy;
	/// <summary>
	/// Set from the starting Health and Shield in Start; the bars, regeneration and smoke
	/// thresholds are all relative to them.
	/// </summary>
	public float MaxHealth;
	public float MaxShield;
	public int HighScore;
	private int DisplayedScore;
	public bool AreWePaused = false;
	public GUISkin GUIskin;
	public Texture2D HUDTexture;
	public Texture2D HUDHealthTexture;
	public Texture2D HUDShieldTexture;
	public Texture2D HUDGunTexture;
	public Texture2D HUDRocketTexture;
	public Texture2D HUDLaserTexture;
	private float HUDPosX;
	private float HUDPosY;
	
	public virtual void  Start (){
		// These must be captured before anything lowers Health or Shield, because every later
		// ratio divides by them.
		MaxSpeedX = MaxSpeedY = MaxSpeed;
		MaxHealth = Health;
		MaxShield = Shield;
		
		// Each part is found by a path under this object; a missing part leaves a null that later
		// frames dereference.
		LowerBody = transform.Find("LowerBody");
		UpperBody = transform.Find("UpperBody");
		LeftGun = transform.Find("UpperBody/LeftGun");
		RightGun = transform.Find("UpperBody/RightGun");
		LeftGunTip = transform.Find("UpperBody/LeftGunTip");
		RightGunTip = transform.Find("UpperBody/RightGunTip");
		LaserTip = transform.Find("UpperBody/LaserTip");
		Rocket = transform.Find("UpperBody/Rocket");
		PowerUp = transform.Find("UpperBody/PowerUp");
		
		// The HUD starts at the right screen edge so OnGUI can slide it in.
		HUDPosX = Screen.width;
		HUDPosY = 0;
	}
	
	public virtual void  Update (){
		// The pause toggle is read before the pause check, so it still works while paused; setting
		// Time.timeScale to 0 stops physics and makes Time.deltaTime zero.
		if (Input.GetKeyDown ("r") || Input.GetKeyDown ("p")){
			if (AreWePaused == false){
				AreWePaused = true;
				Time.timeScale = 0;
			}
			else{
				AreWePaused = false;
				Time.timeScale = 1;
			}
		}
			
		if (AreWePaused == false){

			if (Input.GetKey ("d")){
		
				// Holding a key adds Acceleration each frame until the speed passes the limit, and
				// the next frame clamps it back. With MaxSpeed 1 and Acceleration 0.1, about ten
				// frames reach full speed.
				if (SpeedX < MaxSpeedX)
					SpeedX += Acceleration;
				else
					SpeedX = MaxSpeedX;
				
				// Each key sets a facing target; the diagonal checks further down override these
				// when two keys are held.
				RotateTarget = new Vector3(270, 180, 0);	
			}
			else if (Input.GetKey ("a")){
				if (SpeedX > -MaxSpeedX)
					SpeedX -= Acceleration;
				else
					SpeedX = -MaxSpeedX;
				
				RotateTarget = new Vector3(270, 0, 0);	
			}
			else 
				SpeedX *= 0.9f;

			// The translation is applied before the clamp, so the position is corrected on the
			// same frame it leaves the box.
			transform.Translate (Vector3.right * SpeedX * Time.deltaTime, Space.World);
		
		
			if (transform.position.x > BoxMovementLimit.x)
			{transform.position = new Vector3(BoxMovementLimit.x, transform.position.y, transform.position.z);}
		
			if (transform.position.x < -BoxMovementLimit.x)
			{transform.position = new Vector3(-BoxMovementLimit.x, transform.position.y, transform.position.z);}
		
		
			if (Input.GetKey ("w")){
		
				if (SpeedY < MaxSpeedY)
					SpeedY += Acceleration;
				else
					SpeedY = MaxSpeedY;
				
				RotateTarget = new Vector3(270, 90, 0);	
			}
			else if (Input.GetKey ("s")){
				if (SpeedY > -MaxSpeedY)
					SpeedY -= Acceleration;
				else
					SpeedY = -MaxSpeedY;
				
				RotateTarget = new Vector3(270, 270, 0);	
			}
			else 
				SpeedY *= 0.9f;				
			
			transform.Translate (Vector3.forward * SpeedY * Time.deltaTime, Space.World);
			
			
			if (transform.position.z >BoxMovementLimit.y)
			{transform.position = new Vector3(transform.position.x, transform.position.y, BoxMovementLimit.y);}
			
			if (transform.position.z < -BoxMovementLimit.y)
			{transform.position = new Vector3(transform.position.x, transform.position.y, -BoxMovementLimit.y);}
		
			// Diagonals are tested after both axes, so they replace the single-key facing set
			// above.
			if (Input.GetKey ("w") && Input.GetKey ("a") && Input.GetKey ("d")) RotateTarget = new Vector3(270, 135, 0);
			else if (Input.GetKey ("w") && Input.GetKey ("a")) RotateTarget = new Vector3(270, 45, 0);
			else if (Input.GetKey ("w") && Input.GetKey ("d")) RotateTarget = new Vector3(270, 135, 0);
			else if (Input.GetKey ("s") && Input.GetKey ("d")) RotateTarget = new Vector3(270, 225, 0);
			else if (Input.GetKey ("s") && Input.GetKey ("a")) RotateTarget = new Vector3(270, 315, 0);
		
			// Turns the whole body 10% of the way toward the target each frame, measured from the
			// lower body's current angle. For example, at 0 degrees with a target of 90 the angle
			// rises by 9 this frame.
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - (LowerBody.eulerAngles.y - RotateTarget.y) * 0.1f , transform.eulerAngles.z);
			LowerBody.animation.Play("Walk");
			if (Mathf.Abs(SpeedX) > Mathf.Abs(SpeedY)){
				// The walk animation speed follows the dominant axis at twice its signed speed, so
				// a negative speed runs the clip backwards.
				LowerBody.animation["Walk"].speed =SpeedX*2;
				Speed = SpeedX;
			// Distance walked adds the absolute speed once per frame, not scaled by frame time,
			// through late-bound property access on the Statistics component.
			RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentDistanceWalked", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentDistanceWalked"), Mathf.Abs(SpeedX)));}
			
			else{
				LowerBody.animation["Walk"].speed = SpeedY*2;
				Speed = SpeedY;
						RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentDistanceWalked", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentDistanceWalked"), Mathf.Abs(SpeedY)));
			}
		
			// Aiming intersects the mouse ray with a horizontal plane at the player's height; if
			// the ray misses the plane, the reticle and upper body keep their previous pose.
			Plane playerPlane = new Plane(Vector3.up, transform.position + new Vector3(0,0,0));
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
			float hitdist = 0.0f;
			if (playerPlane.Raycast (ray, out hitdist)) 
			{
				Vector3 targetPoint = ray.GetPoint(hitdist);
				Reticle.position = targetPoint;
				UpperBody.LookAt(Reticle.position + new Vector3(0, 0.75f, 0));
				// Looking at a point 0.75 above the reticle can tilt the upper body, so pitch is
				// reset to zero to leave only the turn around the vertical axis.
				UpperBody.eulerAngles = new Vector3(0, UpperBody.eulerAngles.y, UpperBody.eulerAngles.z);
			}
			
			TimeSinceLastGunShot += Time.deltaTime;
			TimeSinceLastRocketShot += Time.deltaTime;
		
			if (CurrentWeapon == 1){
				// Holding the button fires a volley whenever more than GunShotRate seconds have
				// passed, one shot from each gun.
				if (Input.GetKey("mouse 0") && GunAmmo > 0){
					if (TimeSinceLastGunShot > GunShotRate){
						TimeSinceLastGunShot = 0;
					
						if (GunShot)
						{
							// Each shot is nudged forward by a small random amount, moved 0.3
							// ahead of the upper body, and given a random angle within plus or
							// minus GunShotSpread; the force is applied along the shot's right
							// axis.
							ObjectCopy = Instantiate(GunShot, LeftGun.position, LeftGun.rotation);
							((Transform)ObjectCopy).Translate(LeftGun.forward * UnityEngine.Random.Range(-0.01f, 0.03f), Space.Self);
							((Transform)ObjectCopy).Translate(UpperBody.forward * 0.3f, Space.World);
							((Transform)ObjectCopy).Rotate(LeftGun.right * UnityEngine.Random.Range(-GunShotSpread,GunShotSpread), Space.Self);
							((Rigidbody)UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody")).AddForce(((Vector3)UnityRuntimeServices.GetProperty(ObjectCopy, "right")) * GunShotSpeed);
							// The damage is written by name onto the spawned shot's GunShot
							// component.
							RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(ObjectCopy, "GetComponent", new object[] {
											"GunShot"}, typeof(MonoBehaviour)), "Damage", GunShotDamage);
						
							ObjectCopy = Instantiate(GunShot, RightGun.position, LeftGun.rotation);
							((Transform)ObjectCopy).Translate(RightGun.forward * UnityEngine.Random.Range(-0.01f, 0.03f), Space.Self);
							((Transform)ObjectCopy).Translate(UpperBody.forward * 0.3f, Space.World);
							((Transform)ObjectCopy).Rotate(RightGun.right * UnityEngine.Random.Range(-GunShotSpread,GunShotSpread), Space.Self);
							((Rigidbody)UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody")).AddForce(((Vector3)UnityRuntimeServices.GetProperty(ObjectCopy, "right")) * GunShotSpeed);
							RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(ObjectCopy, "GetComponent", new object[] {
											"GunShot"}, typeof(MonoBehaviour)), "Damage", GunShotDamage);
						}
						
						if (GunShotMuzzle)
						{
							ObjectCopy = Instantiate(GunShotMuzzle, LeftGun.position, LeftGun.rotation);
							((Transform)ObjectCopy).Translate(LeftGun.right * 0.2f, Space.World);
							// Each muzzle flash gets a random scale and is removed after 0.1
							// seconds.
							RuntimeServices.SetProperty(ObjectCopy, "localScale", new Vector3(UnityEngine.Random.Range(0.5f,1), UnityEngine.Random.Range(0.3f,0.6f), UnityEngine.Random.Range(0.3f,0.6f)));
							Destroy((GameObject)UnityRuntimeServices.GetProperty(ObjectCopy, "gameObject"), 0.1f);
						
							ObjectCopy = Instantiate(GunShotMuzzle, RightGun.position, LeftGun.rotation);
							((Transform)ObjectCopy).Translate(RightGun.right * -0.2f, Space.World);
							RuntimeServices.SetProperty(ObjectCopy, "localScale", new Vector3(UnityEngine.Random.Range(0.5f,1), UnityEngine.Random.Range(0.3f,0.6f), UnityEngine.Random.Range(0.3f,0.6f)));
							Destroy((GameObject)UnityRuntimeServices.GetProperty(ObjectCopy, "gameObject"), 0.1f);
						}
						
						if (GunShotBarrel)
						{
							// Spent casings are thrown with opposite up forces on the two sides
							// and removed after 10 seconds.
							ObjectCopy = Instantiate(GunShotBarrel, LeftGun.position, LeftGun.rotation);
							((Transform)ObjectCopy).Translate(LeftGun.forward * UnityEngine.Random.Range(-0.01f, 0.03f), Space.Self);
							((Transform)ObjectCopy).Rotate(LeftGun.up * 90, Space.World);
							((Transform)ObjectCopy).Rotate(LeftGun.forward * UnityEngine.Random.Range(-45,45), Space.World);
							((Rigidbody)UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody")).AddForce(((Vector3)UnityRuntimeServices.GetProperty(ObjectCopy, "up")) * 30);
							((Rigidbody)UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody")).AddForce(((Vector3)UnityRuntimeServices.GetProperty(ObjectCopy, "right")) * -80);
							Destroy((GameObject)UnityRuntimeServices.GetProperty(ObjectCopy, "gameObject"), 10);
						
							ObjectCopy = Instantiate(GunShotBarrel, RightGun.position, LeftGun.rotation);
							((Transform)ObjectCopy).Translate(RightGun.forward * UnityEngine.Random.Range(-0.01f, 0.03f), Space.Self);
							((Transform)ObjectCopy).Rotate(LeftGun.up * 90, Space.World);
							((Transform)ObjectCopy).Rotate(LeftGun.forward * UnityEngine.Random.Range(-45,45), Space.World);
							((Rigidbody)UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody")).AddForce(((Vector3)UnityRuntimeServices.GetProperty(ObjectCopy, "up")) * -30);
							((Rigidbody)UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody")).AddForce(((Vector3)UnityRuntimeServices.GetProperty(ObjectCopy, "right")) * -80);
							Destroy((GameObject)UnityRuntimeServices.GetProperty(ObjectCopy, "gameObject"), 10);
						}
						
						// Two rounds are counted per volley, matching the two shots spawned.
						GunAmmo -= 2;
						RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentGunShots", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentGunShots"), 2));
						audio.PlayOneShot(GunShotSound);
					}
					// Holding the button with ammo keeps the barrel spin at full speed even
					// between volleys; the decay below slows it after release.
					GunTipRotation = 1400;
				}
				if (Input.GetKeyUp("mouse 0")){
					// The end sound only plays if the last volley was less than a second before
					// the release.
					if (TimeSinceLastGunShot<1)
						audio.PlayOneShot(GunShotEndSound);
				}
			}
			else if (CurrentWeapon == 2){
				// A rocket fires while the button is held, ammo remains and more than
				// RocketShotRate seconds have passed.
				if (RocketAmmo> 0 && Input.GetKey("mouse 0") && TimeSinceLastRocketShot > RocketShotRate){
					TimeSinceLastRocketShot = 0;
								
				
					if (RocketShot)
					{
						ObjectCopy = Instantiate(RocketShot, Rocket.position, Rocket.rotation);
						RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(ObjectCopy, "GetComponent", new object[] {
										"RocketShot"}, typeof(MonoBehaviour)), "Damage", RocketShotDamage);
											
						// The rocket starts 0.05 to the left or right at random, and half the time
						// also 0.05 forward, before being pushed along its negative up axis.
						if (UnityEngine.Random.value > 0.5f) ((Transform)ObjectCopy).Translate(Rocket.right * -0.05f, Space.World);
						else ((Transform)ObjectCopy).Translate(Rocket.right * 0.05f, Space.World);
									
						if (UnityEngine.Random.value > 0.5f) ((Transform)ObjectCopy).Translate(Rocket.forward * 0.05f, Space.World);
									
						((Rigidbody)UnityRuntimeServices.GetProperty(ObjectCopy, "rigidbody")).AddForce(((Vector3)UnityRuntimeServices.GetProperty(ObjectCopy, "up")) * -150);
					
					}
					
					if (RocketShotMuzzle)
					{
						// The muzzle effect is placed at the rocket's position read from
						// ObjectCopy, using the upper body's rotation, then moved 0.1 along its
						// own forward axis.
						MuzzleCopy =   Instantiate(RocketShotMuzzle, (Vector3)UnityRuntimeServices.GetProperty(ObjectCopy, "position"), UpperBody.rotation);
						UnityRuntimeServices.Invoke(MuzzleCopy, "Translate", new object[] {
									RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(MuzzleCopy, "transform"), "forward"), 0.1f), Space.World}, typeof(MonoBehaviour));
									
					}
					
					RocketAmmo--;
					RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentRocketShots", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentRocketShots"), 1));
					audio.PlayOneShot(RocketShotSound);
				}
			}
			else if (CurrentWeapon == 3){
				if (Input.GetKey("mouse 0")){
					// The laser's shot timer and charge timer both grow only while the button is
					// held.
					TimeSinceLastLaserShot += Time.deltaTime;
					TimeSinceLaserPowerUp += Time.deltaTime;
					if (TimeSinceLaserPowerUp > LaserShotPowerUpTime)
						TimeSinceLaserPowerUp = LaserShotPowerUpTime;	
						
					// The laser tip spin grows with the charge each frame until it reaches 2000.
					if (LaserTipRotation < 2000)
						LaserTipRotation += TimeSinceLaserPowerUp * 50;
					
					PowerUp.particleEmitter.emit = true;
					
					// The power-up sound starts once, on the press that begins the charge.
					if (LaserShotPowerUpSound && Input.GetKeyDown("mouse 0"))
						audio.PlayOneShot(LaserShotPowerUpSound);
				}
				
				// Any release stops the power-up glow. A release before LaserShotRate has passed
				// fires nothing but keeps the accumulated charge, because TimeSinceLaserPowerUp is
				// only reset after a shot.
				if (Input.GetKeyUp("mouse 0"))
					PowerUp.particleEmitter.emit = false;
				// A shot fires on release only if the held time since the last shot exceeds
				// LaserShotRate.
				if (Input.GetKeyUp("mouse 0") && TimeSinceLastLaserShot > LaserShotRate){
					TimeSinceLastLaserShot = 0;
					// Damage scales linearly with charge. With the defaults and 1.5 seconds of a
					// 3-second charge: 1 + 9 × 0.5 = 5.5.
					LaserShotDamage = LaserShotMinDamage + (LaserShotMaxDamage - LaserShotMinDamage) * (TimeSinceLaserPowerUp / LaserShotPowerUpTime);
									
					ObjectCopy = Instantiate(LaserShot, LaserTip.position , UpperBody.rotation);
					((Transform)ObjectCopy).Rotate((UpperBody.up) * -90, Space.Self);
					((Transform)ObjectCopy).Translate(UpperBody.forward * -0.1f, Space.World);
									
					// Width uses the same ratio: with half charge, 0.01 + 0.19 × 0.5 = 0.105,
					// applied to both ends of the line.
					LaserShotWidth = LaserShotMinWidth + (LaserShotMaxWidth - LaserShotMinWidth) * (TimeSinceLaserPowerUp / LaserShotPowerUpTime);
					((LineRenderer)UnityRuntimeServices.Invoke(ObjectCopy, "GetComponent", new object[] {
									"LineRenderer"}, typeof(MonoBehaviour))).SetWidth(LaserShotWidth, LaserShotWidth);
					// The width and damage are written by name to the LaserShot component of the
					// spawned object.
					RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "transform"), "GetComponent", new object[] {
									"LaserShot"}, typeof(MonoBehaviour)), "LaserWidth", LaserShotWidth);
					RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(ObjectCopy, "transform"), "GetComponent", new object[] {
									"LaserShot"}, typeof(MonoBehaviour)), "Damage", LaserShotDamage);
					
					// The reset comes after damage and width are computed, since both read the
					// charge.
					TimeSinceLaserPowerUp = 0;
									
					// The muzzle's particle emission scales with damage; at 5.5 damage it emits 11
					// to 22.
					ObjectCopy = Instantiate(LaserShotMuzzle, LaserTip.position , UpperBody.rotation);
					((Transform)ObjectCopy).particleEmitter.minEmission = LaserShotDamage * 2;
					((Transform)ObjectCopy).particleEmitter.maxEmission = LaserShotDamage * 4;
					
					RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentLaserShots", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentLaserShots"), 1));
					audio.PlayOneShot(LaserShotSound);
				}
			}
		
			// Barrel spin decays by 5% per frame, for example 1400 then 1330, without ever quite
			// stopping.
			if (GunTipRotation > 0){
				LeftGunTip.Rotate(Vector3.right, GunTipRotation * Time.deltaTime, Space.Self);
				RightGunTip.Rotate(Vector3.right, GunTipRotation * Time.deltaTime, Space.Self);	
				GunTipRotation *= 0.95f;
			}
		
			// The laser tip decays more slowly, 2% per frame.
			if (LaserTipRotation > 0){
				LaserTip.Rotate (Vector3.up, LaserTipRotation * Time.deltaTime, Space.Self);
				LaserTipRotation *= 0.98f;
			}
		
			// Any scroll, in either direction, cycles the weapon 1 to 2 to 3 and back to 1.
			if (Input.GetAxis("Mouse ScrollWheel") != 0){
				if (CurrentWeapon < 3)
					CurrentWeapon++;
				else
					CurrentWeapon = 1;
			}
			if (Input.GetKeyDown("1") && CurrentWeapon != 1)
				CurrentWeapon = 1;
			
			if (Input.GetKeyDown("2") && CurrentWeapon != 2)
				CurrentWeapon = 2;
			
			if (Input.GetKeyDown("3") && CurrentWeapon != 3)
				CurrentWeapon = 3;
			
		
			// The shield regains ShieldRegenerate per frame, not per second, and the clamp keeps
			// it within 0 and MaxShield.
			if (Shield < MaxShield)
				Shield += ShieldRegenerate;
			else if (Shield != MaxShield)
				Shield = MaxShield;
				
			Shield = Mathf.Clamp(Shield, 0, MaxShield);
			
			// The smoke thresholds add up as health falls: at 25% of MaxHealth, Burn1 to Burn3
			// emit and Burn4 and Burn5 do not.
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
					
			// On death each weapon part gets a rigidbody, a push and a collider, and is detached
			// so it stays in the scene after the player object is destroyed.
			if (Health <=0){
				Instantiate(DeadEffect, transform.position, transform.rotation);
				
				LeftGun.gameObject.AddComponent(typeof(Rigidbody));
				LeftGun.rigidbody.AddForceAtPosition(Vector3.one * 50, transform.position);
				LeftGun.gameObject.AddComponent(typeof(BoxCollider));
				LeftGun.parent = null;
				
				RightGun.gameObject.AddComponent(typeof(Rigidbody));
				RightGun.rigidbody.AddForceAtPosition(Vector3.one * -50, transform.position);
				RightGun.gameObject.AddComponent(typeof(BoxCollider));
				RightGun.parent = null;
				
				LeftGunTip.gameObject.AddComponent(typeof(Rigidbody));
				LeftGunTip.rigidbody.AddForceAtPosition(Vector3.one * 50, transform.position);
				LeftGunTip.gameObject.AddComponent(typeof(BoxCollider));
				LeftGunTip.parent = null;
				
				RightGunTip.gameObject.AddComponent(typeof(Rigidbody));
				RightGunTip.rigidbody.AddForceAtPosition(Vector3.one * -50, transform.position);
				RightGunTip.gameObject.AddComponent(typeof(BoxCollider));
				RightGunTip.parent = null;
				
				LaserTip.gameObject.AddComponent(typeof(Rigidbody));
				LaserTip.rigidbody.AddForceAtPosition(Vector3.one * 50, transform.position);
				LaserTip.gameObject.AddComponent(typeof(BoxCollider));
				LaserTip.parent = null;
				
				Rocket.gameObject.AddComponent(typeof(Rigidbody));
				Rocket.rigidbody.AddForceAtPosition(Vector3.one * -50, transform.position);
				Rocket.gameObject.AddComponent(typeof(BoxCollider));
				Rocket.parent = null;
				// The time played is stored before the player is destroyed at the end of this
				// frame.
				RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentTimePlayed", Time.timeSinceLevelLoad);
				Destroy(gameObject);
			}
		}
	}
	
	public virtual void OnGUI (){
		GUI.skin = GUIskin;
		// The HUD moves 10% of the remaining distance toward its resting spot each OnGUI call.
		// With a 1024-wide screen and a 256-wide texture the target is 768, so the first call
		// gives 998.4. OnGUI can run several times per frame, so the slide does not follow frame
		// rate.
		HUDPosX -= (HUDPosX - (Screen.width - HUDTexture.width)) * 0.1f;
		GUI.DrawTexture(new Rect(HUDPosX, HUDPosY, 256, 256), HUDTexture);
		// Each bar is 152 pixels at full and shrinks with the ratio; it is hidden at zero or when
		// the value is above its maximum.
		if (Health >0 && Health <= MaxHealth)
			GUI.Box(new Rect(HUDPosX+17, HUDPosY+11, 152 * (Health/MaxHealth), 32), string.Empty, "Health");
	
		if (Shield >0 && Shield <= MaxShield)
			GUI.Box(new Rect(HUDPosX+17, HUDPosY+64, 152 * (Shield/MaxShield), 32), string.Empty, "Shield");
			
		// The weapon icon and ammo count follow CurrentWeapon; the laser has no ammo and shows a
		// dash.
		if (CurrentWeapon == 1){
			GUI.DrawTexture(new Rect(HUDPosX+147, HUDPosY-21, 128, 128), HUDGunTexture);
			GUI.Box(new Rect(HUDPosX+182, HUDPosY+88, 64, 32), GunAmmo.ToString(), "Ammo");
		}
		else if (CurrentWeapon == 2){
			GUI.DrawTexture(new Rect(HUDPosX+147, HUDPosY-21, 128, 128), HUDRocketTexture);
			GUI.Box(new Rect(HUDPosX+182, HUDPosY+88, 64, 32), RocketAmmo.ToString(), "Ammo");
		}
		else if (CurrentWeapon == 3){
			GUI.DrawTexture(new Rect(HUDPosX+147, HUDPosY-21, 128, 128), HUDLaserTexture);
			GUI.Box(new Rect(HUDPosX+182, HUDPosY+88, 64, 32), "-", "Ammo");
		}
		
		// The shown score counts up by 10 or down by 100 per OnGUI call toward HighScore, so a
		// rise from 0 to 50 takes five calls.
		if (DisplayedScore < HighScore)
			DisplayedScore += 10;
		else if (DisplayedScore > HighScore)
			DisplayedScore -= 100;
		
		GUI.Box(new Rect (5, 5, 192, 64), DisplayedScore.ToString());
	}
}
