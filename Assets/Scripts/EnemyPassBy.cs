/*
 * Moves an object forward 0.05 units each frame and snaps it back to its starting position after a
 * random whole-second delay, first 4 to 7 seconds and then 12 to 21.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyPassBy : MonoBehaviour {
	private Vector3 InitPos;
	
	private float TimeSinceLastPass;
	private float PassDelay;

	public virtual void Start() {
		InitPos = this.transform.position;
		PassDelay = UnityEngine.Random.Range(4, 8);
	}

	public virtual void Update() {
		TimeSinceLastPass += Time.deltaTime;
		
		if (TimeSinceLastPass > PassDelay) {
			TimeSinceLastPass = 0;
			this.transform.position = InitPos;
			PassDelay = UnityEngine.Random.Range(12, 22);
		}
		
		this.transform.Translate(Vector3.forward * 0.05f, Space.Self);
	}

}
