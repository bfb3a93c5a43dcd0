/*
 * A corpse that slides forward with a speed that decays each frame, sinks DecomposeSpeed units per
 * frame, and destroys itself RemoveAfter seconds after spawning.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyDead : MonoBehaviour {
	public float RemoveAfter = 5;
	
	public float DecomposeSpeed = 0.001f;
	public Transform DecomposeEffect;
	
	public float SpeedLoss = 0.99f;
	private float DecomposeRate;
	internal float Speed;

	public virtual void Start() {
		Destroy(this.gameObject, RemoveAfter);
	}

	public virtual void Update() {
		this.transform.Translate(Vector3.forward * Time.deltaTime * Speed);
		this.transform.Translate(Vector3.up * -DecomposeSpeed, Space.World);
		Speed *= SpeedLoss;
		
		// DecomposeRate grows by 0.5 per frame, so it is a whole number, and the effect spawns, on
		// every other frame starting with the first.
		if (DecomposeEffect && DecomposeRate % 1 == 0) {
			Instantiate(DecomposeEffect, this.transform.position, this.transform.rotation);
		}
		
		DecomposeRate += 0.5f;
	}

}
