using UnityEngine;
public class logolink : MonoBehaviour {
 
	// Use this for initialization
	void Start () {
	 		
	}
	
	// Update is called once per frame
	void Update () {
 
	}
	/// <summary>
	/// Unity calls this only when the object has a collider under the mouse.
	/// </summary>
	public void OnMouseDown(){
		Application.OpenURL("http://www.gamestudio.example");
	}
 
}
