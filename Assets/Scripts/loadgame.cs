using UnityEngine;
 
public class loadgame : MonoBehaviour {
 
	// Use this for initialization
	void Start () {
	 		// Runs openGame by name after five seconds; renaming the method breaks this silently.
	 		Invoke("openGame", 5f);	
	}
	 
	
	// Update is called once per frame
	void Update () {
	
	}
	void openGame(){
		Application.LoadLevel("start");
	}
}
