/*
 * Toggles this object's light on a roughly 10% chance each frame, making it flicker at random.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class Flicker : MonoBehaviour
{
	public virtual void Update ()
	{
		if (UnityEngine.Random.value > 0.9f)
		{
			if (light.enabled)
			{
				light.enabled = false;
			}
			else
			{
				light.enabled = true;
			}
		}
		
	}
}
