using UnityEngine;
public class ingamelogo : MonoBehaviour {
	public Texture2D logo;
	public GUIStyle mainStyle;
 
	// Use this for initialization
	void Start () {
	 		
	}
	
	// Update is called once per frame
	void Update () {
 
	}
 
	void OnGUI(){
	 // Button sits in the bottom-right corner, 200x75, its left edge 200 pixels in and top 80 up
	 // so it fits on screen.
	 if(GUI.Button(new Rect(Screen.width-200,Screen.height-80,200,75),logo,mainStyle))
		 	{
		 			Application.OpenURL("http://www.gamestudio.example");
		 	}
	}
}
