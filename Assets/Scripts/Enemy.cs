/*
 * Drives an enemy that turns toward and walks after its Target player, steers around obstacles
 * with two short raycasts, and attacks on a cooldown once within AttackRange. AttackType picks the
 * attack: 1 and 4 deal damage directly, 2 launches a projectile, and 3 bursts into projectiles by
 * dying; type 4 also never stops walking. Die leaves a corpse, rolls for a pickup and credits the
 * score.
 */
using UnityEngine;
using System;

[Serializable]
public class Enemy : MonoBehaviour {
	public float Speed = 1;
	public float RotateSpeed = 360;
	
	public int Health = 5;
	public int ScoreValue = 100;
	
	public Transform Target;
	
	public int AttackType = 1;
	public int AttackDamage = 1;
	public float AttackRange = 1;
	public float AttackDelay = 1;
	
	public Transform AttackShot;
	public Transform DeadEnemy;
	
	public int CountStart = 1;
	public int CountIncrease = 2;
	
	private float TimeSinceLastAttack;
	
	private Transform ObjectCopy;
	
	private int TiltAngle;
	
	public bool HitByLaser;
	
	public float DropGunAmmoChance = .03f;
	public float DropRocketAmmoChance = .04f;
	public float DropRepairChance = .06f;
	public Transform GunAmmoDroppable;
	public Transform RocketAmmoDroppable;
	public Transform RepairDroppable;
	private float RandomValue;

	private Transform DroppableCopy;

	public virtual void Start() {
		if (Target) {
			this.transform.LookAt(Target.position);
		}
	}

	public virtual void Update() {
		if (Target == null) {
			// With no Target the enemy stays where it is and plays its attack animation.
			this.animation.CrossFade("Attack");
		} else {
			Vector3 relativePoint = transform.InverseTransformPoint(Target.position);
			// Bearing to the target in degrees from the enemy's forward axis; positive means the
			// target is to the right, negative to the left.
			float TargetAngle = Mathf.Atan2(relativePoint.x, relativePoint.z) * Mathf.Rad2Deg;
			
			// Turning is capped at RotateSpeed degrees per second; at 360 and 0.02 s per frame
			// that is 7.2 degrees, and a smaller remaining angle snaps straight onto the target.
			if (TargetAngle > RotateSpeed * Time.deltaTime) {
				this.transform.Rotate(new Vector3(0, RotateSpeed, 0) * Time.deltaTime);
			} else if (TargetAngle < -RotateSpeed * Time.deltaTime) {
				this.transform.Rotate(new Vector3(0, -RotateSpeed, 0) * Time.deltaTime);
			} else {
				this.transform.LookAt(Target.position);
			}
			
			// Two half-unit feeler rays angle slightly left and right of forward; a left hit turns
			// right at double rate and a right hit turns left, with the left ray checked first.
			if (Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.forward - new Vector3(.2f,0,0)), .5f)) {
				print ("collision from left");
				this.transform.Rotate(new Vector3(0, RotateSpeed * 2, 0) * Time.deltaTime);
			} else if (Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.forward - new Vector3(-.2f,0,0)), .5f)) {
				print ("collision from right");
				this.transform.Rotate(new Vector3(0, -RotateSpeed * 2, 0) * Time.deltaTime);
			}
			
			// Types below 4 stop at AttackRange and while the attack animation plays; type 4 keeps
			// walking into the player.
			if (AttackType < 4) {
				if (Vector3.Distance(this.transform.position, Target.position) > AttackRange && !(this.animation.IsPlaying("Attack"))) {
					this.transform.Translate(Vector3.forward * Time.deltaTime * Speed);
				}
			} else {
				this.transform.Translate(Vector3.forward * Time.deltaTime * Speed);
			}
			
			this.animation.CrossFade("Walk");
			
			TimeSinceLastAttack += Time.deltaTime;
			
			if (Vector3.Distance(this.transform.position, Target.position) <= AttackRange) {
				if (TimeSinceLastAttack > AttackDelay) {
					TimeSinceLastAttack = 0;
					if (AttackType == 1 || AttackType == 4) {
						Target.GetComponent<PlayerControls>().Health -= AttackDamage;
						
						// Health is clamped to 0..MaxHealth; the upper clamp matters only for a
						// negative AttackDamage.
						if (Target.GetComponent<PlayerControls>().Health < 0) {
							Target.GetComponent<PlayerControls>().Health = 0;
						}
						
						if (Target.GetComponent<PlayerControls>().Health > Target.GetComponent<PlayerControls>().MaxHealth) {
							Target.GetComponent<PlayerControls>().Health = Target.GetComponent<PlayerControls>().MaxHealth;
						}
						
						// Requires a scene object named OverviewCamera; shake strength is an
						// integer from 15 to 29, since the integer Range excludes its maximum.
						if (GameObject.Find("OverviewCamera").GetComponent("OverviewCamera")) {
							GameObject.Find("OverviewCamera").GetComponent<OverviewCamera>().CameraShake = UnityEngine.Random.Range(15, 30);
						}
						
						Target.audio.PlayOneShot(Target.GetComponent<PlayerControls>().HealthDamageSound);
					} else if (AttackType == 2) {
						// The shot starts at the enemy, nudged up, and is launched forward and
						// upward with spin, carrying the target and damage to apply.
						ObjectCopy = (Transform)Instantiate(AttackShot, this.transform.position, this.transform.rotation);
						ObjectCopy.Translate(this.transform.up * .1f, Space.Self);
						ObjectCopy.rigidbody.AddForce(this.transform.forward * 3, ForceMode.Impulse);
						ObjectCopy.rigidbody.AddForce(this.transform.up * 3, ForceMode.Impulse);
						ObjectCopy.rigidbody.AddTorque(this.transform.right * 15);
						ObjectCopy.GetComponent<EnemyShot>().Target = Target;
						ObjectCopy.GetComponent<EnemyShot>().Damage = AttackDamage;
					} else if (AttackType == 3) {
						// A type 3 enemy's attack is its own death, which scatters shots from Die.
						// Returning keeps the health check below from dying a second time.
						Die();
						return;
					}
				}
				// The attack animation restarts on every frame in range, even between attacks,
				// which also holds type 1 to 3 enemies in place.
				this.animation.Play("Attack");
			}
		}
		
		if (Health <= 0) {
			Die();
		}

		if (Input.GetKeyDown("mouse 0")) {
			HitByLaser = false;
		}
	}

	public virtual void Die() {
		// A type 3 enemy scatters 12 shots in random directions whether it was killed or
		// self-destructed.
		if (AttackType == 3 && AttackShot) {
			for (int i = 12; i > 0; i--) {
				ObjectCopy = (Transform)Instantiate(AttackShot, this.transform.position, UnityEngine.Random.rotation);
				ObjectCopy.rigidbody.AddForce(ObjectCopy.transform.forward * 3, ForceMode.Impulse);
				ObjectCopy.rigidbody.AddForce(ObjectCopy.transform.up * 3, ForceMode.Impulse);
				ObjectCopy.rigidbody.AddTorque(ObjectCopy.transform.right * 15);
				ObjectCopy.GetComponent<EnemyShot>().Target = Target;
				ObjectCopy.GetComponent<EnemyShot>().Damage = AttackDamage;
			}
		}
		
		if (DeadEnemy) {
			ObjectCopy = (Transform)Instantiate(DeadEnemy, this.transform.position, this.transform.rotation);
			if (Target) {
				// An enemy killed beyond attack range leaves a corpse that slides on at its
				// walking speed; otherwise the corpse's Speed stays at its default of zero.
				if (Vector3.Distance(this.transform.position, Target.position) > AttackRange) {
					ObjectCopy.GetComponent<EnemyDead>().Speed = Speed;
				}
			}
		}

		this.Droppable();
		

		if (Target) {
			Target.GetComponent<PlayerControls>().HighScore += ScoreValue;
		}
		
		GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighScore += ScoreValue;

		Destroy(this.gameObject);
	}

	public virtual void Droppable() {
		// Uses the same cumulative roll as Destructible: with defaults, 3% gun ammo, 1% rocket
		// ammo and 2% repair.
		RandomValue = UnityEngine.Random.value;

		if (RandomValue < DropGunAmmoChance) {
			DroppableCopy = (Transform)Instantiate(GunAmmoDroppable, this.transform.position, Quaternion.identity);
			DroppableCopy.GetComponent<Droppable>().Target = Target;
		} else if (RandomValue > DropGunAmmoChance && RandomValue < DropRocketAmmoChance) {
			DroppableCopy = (Transform)Instantiate(RocketAmmoDroppable, this.transform.position, Quaternion.identity);
			DroppableCopy.GetComponent<Droppable>().Target = Target;
		} else if (RandomValue > DropRocketAmmoChance && RandomValue < DropRepairChance) {
			DroppableCopy = (Transform)Instantiate(RepairDroppable, this.transform.position, Quaternion.identity);
			DroppableCopy.GetComponent<Droppable>().Target = Target;
		}
	}

	public virtual void OnDrawGizmos() {
	    // Draws both obstacle feelers in the editor, red for left and green for right, matching
	    // the raycasts' angles and half-unit length.
	    Gizmos.color = Color.red;
	    Vector3 left = this.transform.TransformDirection(Vector3.forward - new Vector3(.2f,0,0)) * .5f;
	    Gizmos.DrawRay(this.transform.position, left);
	    Gizmos.color = Color.green;
	    Vector3 right = this.transform.TransformDirection(Vector3.forward - new Vector3(-.2f,0,0)) * .5f;
	    Gizmos.DrawRay(this.transform.position, right);
	}

}
