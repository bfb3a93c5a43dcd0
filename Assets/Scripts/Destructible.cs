/*
 * Gives a scene object hit points; once Health is zero or below, Die spawns the optional effect
 * and wreck prefabs, may drop one pickup, credits ScoreValue to the Target player and the scene's
 * statistics, then destroys the object.
 */
using UnityEngine;
using System;

[Serializable]
public class Destructible : MonoBehaviour {
	public Transform Target;
	public int Health = 200;
	public int ScoreValue = 1000;
	public Transform DeathEffect;
	public Transform DeadObject;
	
	public bool HitByLaser;
	
	public float DropGunAmmoChance = .03f;
	public float DropRocketAmmoChance = .04f;
	public float DropRepairChance = .06f;
	public Transform GunAmmoDroppable;
	public Transform RocketAmmoDroppable;
	public Transform RepairDroppable;
	private float RandomValue;

	private Transform DroppableCopy;

	/// <summary>
	/// Health is lowered from outside and only watched here; Destroy takes effect at the end of the
	/// frame, so Die runs only once.
	/// </summary>
	public virtual void Update() {
		if (Health <= 0) {
			this.Die();
		}

		if (Input.GetKeyDown("mouse 0")) {
			HitByLaser = false;
		}
	}

	public virtual void Die() {
		if (DeathEffect) {
			Instantiate(DeathEffect, this.transform.position, UnityEngine.Random.rotation);
		}

		if (DeadObject) {
			Instantiate(DeadObject, this.transform.position, this.transform.rotation);
		}
		
		this.Droppable();

		if (Target) {
			Target.GetComponent<PlayerControls>().HighScore += ScoreValue;
		}
		
		// Requires a scene object named Statistics that carries the Statistics component.
		GameObject.Find("Statistics").GetComponent<Statistics>().CurrentHighScore += ScoreValue;
		
		Destroy(this.gameObject);
	}

	public virtual void Droppable() {
		// One roll picks at most one pickup because the thresholds are cumulative: with defaults,
		// below .03 gives gun ammo (3%), .03 to .04 rocket ammo (1%), .04 to .06 repair (2%), and
		// higher drops nothing; for example, 0.05 gives repair.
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

}
