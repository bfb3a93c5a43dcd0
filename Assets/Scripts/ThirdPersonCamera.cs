/*
 * Keeps the camera at a fixed horizontal offset from CameraTarget, with a constant height and the
 * orientation set in Start. While CameraShake is positive it adds a random jitter that shrinks
 * each frame.
 */
using UnityEngine;

[System.Serializable]
public class ThirdPersonCamera : MonoBehaviour
{
    public Transform CameraTarget;

    private float CameraShake;

    private Vector3 InitialPosition;

    public virtual void Start()
    {
        this.transform.LookAt(this.CameraTarget);
        // The camera's scene position becomes the x/z offset. With an InitialPosition x of 2 and a
        // target x of 5, the camera sits at x 7.
        this.InitialPosition = this.transform.position;
        this.transform.position = new Vector3(this.InitialPosition.x + this.CameraTarget.position.x, this.transform.position.y, this.transform.position.z);
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.InitialPosition.z + this.CameraTarget.position.z);
    }

    public virtual void Update()
    {
        if (this.CameraTarget)
        {
            this.transform.position = new Vector3(this.InitialPosition.x + this.CameraTarget.position.x, this.transform.position.y, this.transform.position.z);
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.InitialPosition.z + this.CameraTarget.position.z);
            if (this.CameraShake > 0)
            {
                // Shake drops by 1 per frame. Random.value - 0.5 spans ±0.5, and scaling by 0.002
                // gives ±0.001 per unit of shake, so a value of 19 jitters each axis by up to
                // ±0.019.
                this.CameraShake -= 1;
                this.transform.position = this.transform.position + new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f) * this.CameraShake * 0.002f;
            }
        }
    }
}
