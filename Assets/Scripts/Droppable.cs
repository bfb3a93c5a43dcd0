/*
 * A pickup that spins in place and drifts toward its Target player once within PickupRange. On
 * reaching the player it adds its gun ammo, rocket ammo and repair, capping Health at MaxHealth.
 * If nobody collects it, it sinks during its last second and is destroyed after RemoveAfter
 * seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class Droppable : MonoBehaviour {
	public Transform Target;
	
	public float SpinSpeed = 90;
	public float PickupRange = 1;
	public float RemoveAfter = 12;
	
	public int GunAmmo = 100;
	public int RocketAmmo = 10;
	public int Repair = 20;

	public Transform PickupEffect;
	
	private float TimeSinceCreated;

	public virtual void Update() {
		// Spin for fun!
		this.transform.Rotate(Vector3.up, SpinSpeed * Time.deltaTime, Space.World);
		
		if (Target) {
			// Collection needs the player within .3 units, independent of PickupRange.
			if (Vector3.Distance(this.transform.position, Target.position) < .3f) {
				if (PickupEffect) {
					Instantiate(PickupEffect, this.transform.position, this.transform.rotation);
				}
				Target.GetComponent<PlayerControls>().GunAmmo += GunAmmo;
				Target.GetComponent<PlayerControls>().RocketAmmo += RocketAmmo;
				
				Target.GetComponent<PlayerControls>().Health += Repair;
				
				// Repair can push Health past the cap, so it is clamped back; for example, 95 + 20
				// with MaxHealth 100 becomes 100.
				if (Target.GetComponent<PlayerControls>().Health > Target.GetComponent<PlayerControls>().MaxHealth) {
					Target.GetComponent<PlayerControls>().Health = Target.GetComponent<PlayerControls>().MaxHealth;
				}
				
				Destroy(this.gameObject);
			} else if (Vector3.Distance(this.transform.position, Target.position) < PickupRange) {
				Vector3 position = this.transform.position;
				// Each frame closes 30% of the x and z gap while height stays the same; a gap of 1
				// becomes 0.7, then 0.49.
				position.x -= (this.transform.position.x - Target.position.x) * 0.3f;
				this.transform.position = position;
				position = this.transform.position;
				position.z -= (this.transform.position.z - Target.position.z) * 0.3f;
				this.transform.position = position;
			}
		}
		
		TimeSinceCreated += Time.deltaTime;
		
		if (TimeSinceCreated > RemoveAfter) {
			Destroy(this.gameObject);
		} else if (TimeSinceCreated > (RemoveAfter - 1)) {
			this.transform.Translate(Vector3.up * Time.deltaTime * -1, Space.World);
		}
	}

}
