/*
 * Spins the object about world up at SpinSpeed degrees per second, so the default -45 makes one
 * full turn every 8 seconds.
 */
using UnityEngine;

[System.Serializable]
public class Propeller : MonoBehaviour
{
    public float SpinSpeed;

    public Propeller()
    {
        SpinSpeed = -45;
    }

    public virtual void Update()
    {
        this.transform.Rotate(Vector3.up, this.SpinSpeed * Time.deltaTime, Space.World);
    }
}
