/*
 * Keeps the camera at a fixed horizontal offset from CameraTarget, taken from its starting
 * position. It eases the height toward the starting height plus the target's height plus the
 * absolute PlayerControls speed, so the view pulls back as the target speeds up. A CameraShake
 * value above zero jitters the position and counts down by one each frame.
 */
using UnityEngine;

[System.Serializable]
public class OverviewCamera : MonoBehaviour {

	public Transform CameraTarget;
	public float ZoomDamping;
	public float CameraShake;
	Vector3 InitialPosition;
	float ZoomTarget;
	
	public OverviewCamera () {
		ZoomDamping = 0.05f;
	}
	
	public virtual void Start () {
		transform.LookAt(CameraTarget);
		// The scene-placed position is captured before the target offset is added, and every later
		// frame reuses it as the offset.
		InitialPosition = transform.position;
		Vector3 position = transform.position;
		position.x = InitialPosition.x + CameraTarget.position.x;
		transform.position = position;
		position = transform.position;
		position.z = InitialPosition.z + CameraTarget.position.z;
		transform.position = position;
	}
	
	public virtual void Update () {
		if (CameraTarget) {
			ZoomTarget = (InitialPosition.y + CameraTarget.position.y) + Mathf.Abs((CameraTarget.GetComponent("PlayerControls") as PlayerControls).Speed);
			Vector3 position = transform.position;
			position.x = InitialPosition.x + CameraTarget.position.x;
			transform.position = position;
			position = transform.position;
			// At the default damping the height closes 5% of the gap per frame; from 20 toward 30
			// it goes 20.5, then 20.975.
			position.y = transform.position.y - (transform.position.y - ZoomTarget) * ZoomDamping;
			transform.position = position;
			position = transform.position;
			position.z = InitialPosition.z + CameraTarget.position.z;
			transform.position = position;
			if (CameraShake > 0) {
				CameraShake -= 1;
				// The jitter scales with the remaining count: at 100, each axis moves at most 0.1
				// units, shrinking to nothing as it counts down.
				transform.position = transform.position + new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f) * CameraShake * 0.002f;
			}
		}
	}
}
