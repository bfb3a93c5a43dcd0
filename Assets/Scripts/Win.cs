/*
 * Victory screen that shows the saved score, with a button that plays a click and loads the
 * "start" scene.
 */
using UnityEngine;

[System.Serializable]
public class Win : MonoBehaviour 
{
	public GUISkin GUIskin;
	public AudioClip ClickSound;
	
	void OnGUI()
	{
		GUI.skin = GUIskin;
			
			// PlayerPrefs returns 0 when no score has been saved.
			GUI.Box(new Rect(Screen.width*0.5f-150, Screen.height*0.1f-25,300,50), "SCORE: " + PlayerPrefs.GetInt("HighScore"));
			
			if(GUI.Button(new Rect(Screen.width*0.5f-200, Screen.height*0.7f-50,400,100), "Y O U   A R E   V I C T O R I O U S !\n CLICK TO PLAY AGAIN"))
			{
				audio.PlayOneShot(ClickSound);
				Application.LoadLevel("start");
			}
	}
}
