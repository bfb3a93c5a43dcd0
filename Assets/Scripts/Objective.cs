/*
 * Once Target is set, shows a side-objective notice. Between one and three seconds after creation
 * it shows an announcement and plays the new-objective sound once, tracked by SoundPlayed; after
 * three seconds it shows Briefing. The timer runs in Update whether or not there is a Target.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Objective : MonoBehaviour {

	public Transform Target;
	public string Briefing;
	public int ObjectiveType;
	public Transform ObjectToDestroy;
	public Transform ObjectToDefend;
	public Vector3 AreaToReach;
	public float AreaToReachRange;
	public int WinAction;
	public int LoseAction;
	public int PrizeMoney;
	public AudioClip NewObjectiveSound;
	public AudioClip WinObjectiveSound;
	public AudioClip LoseObjectiveSound;
	float TimeSinceCreated;
	int SoundPlayed;
	Array ObjectsToDestroyArray;
	public GUISkin GUIskin;
	
	public Objective () {
		Briefing = "Destroy all enemy spawn points!";
		ObjectiveType = 1;
		WinAction = 1;
		LoseAction = 1;
		PrizeMoney = 10000;
		ObjectsToDestroyArray = new Array();
	}
	
	public virtual void Update () {
		TimeSinceCreated += Time.deltaTime;
	}
	
	public virtual void OnGUI () {
		if (Target) {
			GUI.skin = GUIskin;
			// At exactly 3 seconds neither label is drawn, because both bounds are strict.
			if (TimeSinceCreated > 1 && TimeSinceCreated < 3) {
				GUI.Label(new Rect(Screen.width * 0.45f - 200, 10, 400, 50), "New Side Objective Received!");
				if (NewObjectiveSound && SoundPlayed == 0) {
					audio.PlayOneShot(NewObjectiveSound);
					SoundPlayed = 1;
				}
			} else {
				if (TimeSinceCreated > 3) {
					GUI.Label(new Rect(Screen.width * 0.45f - 200, 10, 400, 50), Briefing);
				}
			}
		}
	}
}
