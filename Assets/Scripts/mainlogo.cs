using UnityEngine;
public class mainlogo : MonoBehaviour {
	public Texture2D logo;
	public GUIStyle mainStyle;
 
	// Use this for initialization
	void Start () {
	 		
	}
	
	// Update is called once per frame
	void Update () {
 
	}
 
	void OnGUI(){
	 // Button sits in the bottom-left corner, 150x50, ten pixels in and 80 up.
	 if(GUI.Button(new Rect(10,Screen.height-80,150,50),logo,mainStyle))
		 	{
		 			Application.OpenURL("http://www.gamestudio.example");
		 	}
	}
}
