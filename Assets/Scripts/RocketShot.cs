/*
 * Drives a rocket through three flight states in Update. While State is 0 it falls, facing its
 * last position. Once it is below FlightHeight it switches to gravity-free physics, spawns a
 * throttle effect once, and is then pushed by a growing force while it rolls. On its first
 * collision it shakes the camera, plays a sound, spawns a hit effect, frees its smoke trail and
 * destroys itself. It then deals splash and direct damage to enemies through late-bound Health
 * properties and counts rocket kills in the Statistics object.
 */
using UnityEngine;

using Boo.Lang.Runtime;

using UnityScript.Lang;

[System.Serializable]
public class RocketShot : MonoBehaviour
{
    public float FlightHeight;

    public float Speed;

    public float Acceleration;

    public Transform ThrottleEffect;

    public Transform RocketShotHit;

    public int Damage;

    public float HitRange;

    public AudioClip HitSound;

    private Vector3 PrevPos;

    /// <summary>
    /// Holds 0 while falling, 1 at ignition and 2 in powered flight. It only ever increases, and
    /// because Update uses separate ifs, more than one phase can run in the same frame.
    /// </summary>
    private int State;

    public RocketShot()
    {
        this.FlightHeight = 0.6f;
        this.Speed = 1;
        this.Acceleration = 1;
        this.Damage = 1;
        this.HitRange = 1;
    }

    public virtual void Start()
    {
        this.PrevPos = this.transform.position;
    }

    public virtual void Update()
    {
        if (this.State == 0)
        {
            // Below FlightHeight the rigidbody takes over without gravity, so from then on the
            // rocket is moved only by the forces added in state 2.
            if (this.transform.position.y < FlightHeight)
            {
                this.rigidbody.isKinematic = false;
                this.rigidbody.useGravity = false;
                this.rigidbody.Sleep();
                this.State = 1;
            }
            // Facing the previous frame's position points forward backward along the fall, which
            // is why state 2 pushes along -forward.
            this.transform.LookAt(this.PrevPos);
            this.PrevPos = this.transform.position;
        }
        if (this.State == 1)
        {
            // State 1 lasts a single pass: the throttle effect spawns once at the rocket's current
            // pose, and powered flight begins in the same frame.
            this.State = 2;
            if (this.ThrottleEffect)
                Instantiate(this.ThrottleEffect, this.transform.position, this.transform.rotation);
        }
        if (this.State == 2)
        {
            // Speed grows per frame, not per second. With the defaults the pushes are 1, 2, 3 and
            // so on.
            this.rigidbody.AddForce(this.transform.forward * -this.Speed);
            this.Speed += this.Acceleration;
            // Zeroing the x Euler angle holds the rocket level, then it rolls about its local
            // forward axis by Speed degrees, so the spin speeds up with the thrust.
            this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, this.transform.eulerAngles.z);
            this.transform.Rotate(Vector3.forward * this.Speed);
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        ContactPoint contactPoint = collision.contacts[0];
        // Only the first contact is used, and the hit effect is turned so its up axis matches the
        // surface normal.
        Quaternion hitRotation = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);
        Vector3 contactPointPos = contactPoint.point;
        // The shake value is an integer from 15 to 29, because the int overload of Random.Range
        // excludes its maximum.
        if (GameObject.Find("OverviewCamera").GetComponent("OverviewCamera"))
            RuntimeServices.SetProperty(GameObject.Find("OverviewCamera").GetComponent("OverviewCamera"), "CameraShake", Random.Range(15, 30));
        if (this.HitSound)
            this.audio.PlayOneShot(this.HitSound);
        if (this.RocketShotHit)
            Instantiate(this.RocketShotHit, contactPointPos, hitRotation);
        // The Smoke child stops emitting and is detached, so the trail it has already left
        // outlives the rocket.
        if (this.transform.Find("Smoke"))
        {
            this.transform.Find("Smoke").particleEmitter.emit = false;
            this.transform.Find("Smoke").parent = null;
        }
        // Unity defers Destroy until after the current update, so the code below can still read
        // this.transform.position.
        Destroy(this.gameObject);
        GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // Splash damage: every enemy within HitRange that still has health loses 40% of Damage,
        // rounded; Damage 5 gives 2.
        for (int i = 0; i < Enemies.Length; i++)
        {
            // An enemy qualifies only if it is strictly closer than HitRange and its Health is
            // above zero. With the default Damage of 1, the splash rounds 0.4 down to 0 and does
            // nothing.
            if ((Vector3.Distance((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(Enemies[i], "transform"), "position"), this.transform.position) < this.HitRange) && !RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(Enemies[i], "GetComponent", new object[] { "Enemy" }, typeof(MonoBehaviour)), "Health"), 0)))
            {
                RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(Enemies[i], "GetComponent", new object[] { "Enemy" }, typeof(MonoBehaviour)), "Health", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(Enemies[i], "GetComponent", new object[] { "Enemy" }, typeof(MonoBehaviour)), "Health"), Mathf.Round(this.Damage * 0.4f)));
                // A kill is counted only on the hit that takes Health from above zero to zero or
                // below.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(Enemies[i], "GetComponent", new object[] { "Enemy" }, typeof(MonoBehaviour)), "Health"), 0)))
                    RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentEnemiesKilledByRocket", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentEnemiesKilledByRocket"), 1));
            }
        }
        // A directly hit enemy that still has health after the splash takes full Damage as well,
        // so no kill is counted twice.
        if (collision.collider.tag == "Enemy" && !RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(collision.transform.GetComponent("Enemy"), "Health"), 0)))
        {
            RuntimeServices.SetProperty(collision.transform.GetComponent("Enemy"), "Health", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(collision.transform.GetComponent("Enemy"), "Health"), this.Damage));
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(collision.transform.GetComponent("Enemy"), "Health"), 0)))
                RuntimeServices.SetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentEnemiesKilledByRocket", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(GameObject.Find("Statistics").GetComponent("Statistics"), "CurrentEnemiesKilledByRocket"), 1));
        }
        // Destructible objects take full Damage with no health check, add nothing to the kill
        // count and get no splash.
        if (collision.collider.tag == "Destructible")
            RuntimeServices.SetProperty(collision.transform.GetComponent("Destructible"), "Health", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(collision.transform.GetComponent("Destructible"), "Health"), this.Damage));
    }
}
