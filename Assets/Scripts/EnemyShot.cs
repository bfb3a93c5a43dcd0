/*
 * Each frame, checks how close this shot is to its Target. On contact it applies Damage through
 * the target's PlayerControls, plays the matching sound and destroys itself. A target with shield
 * is hit at its ShieldRange and loses shield first; one without shield is hit at HitRange, loses
 * health and shakes the main camera.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class EnemyShot : MonoBehaviour
{
	public Transform Target;
	public float DestroyAfter = 2;
	public float HitRange = 0.3f;
	public int Damage = 1;
	private object ObjectCopy;
		
	public virtual void Start ()
	{
		// Shots that never come within range remove themselves after DestroyAfter seconds.
		UnityEngine.Object.Destroy(gameObject, DestroyAfter);
	}
	
	public virtual void Update ()
	{
		if (Target)
		{
			if (Target.GetComponent<PlayerControls>().Shield > 0)
			{
				if (Vector3.Distance(transform.position, Target.position) < Target.GetComponent<PlayerControls>().ShieldRange)
				{
					if (Target.GetComponent<PlayerControls>().Shield > Damage)
					{
						Target.GetComponent<PlayerControls>().Shield = Target.GetComponent<PlayerControls>().Shield - Damage;
					}
					else
					{
						// Damage left over after the shield is used up goes to health: Shield 1
						// with Damage 3 leaves Damage 2, Shield 0 and Health lowered by 2.
						Damage = System.Convert.ToInt32(Damage - Target.GetComponent<PlayerControls>().Shield);
						Target.GetComponent<PlayerControls>().Shield = 0;
						Target.GetComponent<PlayerControls>().Health = Target.GetComponent<PlayerControls>().Health - Damage;
						if (Target.GetComponent<PlayerControls>().Shield < 0)
						{
							Target.GetComponent<PlayerControls>().Shield = 0;
						}
						if (Target.GetComponent<PlayerControls>().Shield > Target.GetComponent<PlayerControls>().MaxShield)
						{
							Target.GetComponent<PlayerControls>().Shield = Target.GetComponent<PlayerControls>().MaxShield;
						}
					}
					if (Target.GetComponent<PlayerControls>().ShieldEffect)
					{
						// The effect is spawned on the target, its Shield component is given the
						// target's transform, and it is turned to face the shot.
						ObjectCopy = UnityEngine.Object.Instantiate(Target.GetComponent<PlayerControls>().ShieldEffect, Target.transform.position, Target.transform.rotation);
						Transform copyTransform = ObjectCopy is GameObject ? ((GameObject)ObjectCopy).transform : ((Component)ObjectCopy).transform;
						copyTransform.GetComponent<Shield>().Target = Target.transform;
						copyTransform.LookAt(transform.position);
					}
					// The trail stops emitting, is set to be destroyed in 2 seconds and is
					// unparented, so destroying the shot does not remove it at once.
					transform.Find("Trail").particleEmitter.emit = false;
					UnityEngine.Object.Destroy(transform.Find("Trail").gameObject, 2);
					transform.Find("Trail").parent = null;
					Target.audio.PlayOneShot(Target.GetComponent<PlayerControls>().ShieldDamageSound);
					UnityEngine.Object.Destroy(gameObject);
				}
			}
			else
			{
				if (Vector3.Distance(transform.position, Target.position) < HitRange)
				{
					if (Target.GetComponent<PlayerControls>())
					{
						Target.GetComponent<PlayerControls>().Health = Target.GetComponent<PlayerControls>().Health - Damage;
					}
					// Random.value lies between 0 and 1, so the shake set here falls between 20
					// and 40.
					Camera.main.GetComponent<OverviewCamera>().CameraShake = UnityEngine.Random.value * 20 + 20;
					Target.audio.PlayOneShot(Target.GetComponent<PlayerControls>().HealthDamageSound);
					UnityEngine.Object.Destroy(gameObject);
				}
			}
		}
	}
}
