/*
 * Plays the defeat screen. A breath sound repeats with a delay that starts at 2.4 seconds and
 * grows by 0.3 each time, while the volume drops 0.05 per breath and, once at or below 0.7, a
 * further 0.02 every frame. The button plays a click and loads the start scene.
 */
using UnityEngine;

[System.Serializable]
public class Lose : MonoBehaviour {

	public GUISkin GUIskin;
	public AudioClip BreathSound;
	public AudioClip ClickSound;
	float TimeSinceLastBreath;
	float BreathDelay;
	
	public Lose () {
		BreathDelay = 2.4f;
	}
	
	public virtual void Start () {
		audio.PlayOneShot(BreathSound);
	}
	
	public virtual void Update () {
		TimeSinceLastBreath += Time.deltaTime;
		if (TimeSinceLastBreath > BreathDelay) {
			TimeSinceLastBreath = 0;
			audio.PlayOneShot(BreathSound);
			if (audio.volume > 0) {
				audio.volume = audio.volume - 0.05f;
			}
			BreathDelay += 0.3f;
		}
		if (audio.volume <= 0.7f) {
			audio.volume = audio.volume - 0.02f;
		}
	}
	
	public virtual void OnGUI () {
		GUI.skin = GUIskin;
		if (GUI.Button(new Rect(Screen.width * 0.5f - 200, Screen.height * 0.9f - 50, 400, 100), "D O N ' T  G I V E  U P\n C O N T I N U E  T H E  F I G H T !")) {
			audio.PlayOneShot(ClickSound);
			Application.LoadLevel("start");
		}
	}
}
