using UnityEngine;
using System.Collections;

public class SplashMessageBehaviour : MonoBehaviour {

	public GameObject NoddingSplash;

	// Use this for initialization
	void Start () {
		StartCoroutine (LoadMainMenu ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Simple coroutine that shows the nodding side first and after gameobject is disabled the game moves on to main menu
	IEnumerator LoadMainMenu(){
		// Waits 1.5 s, hides the nodding splash, then waits 7 s more and loads scene 42.
		yield return new WaitForSeconds (1.5f);
		NoddingSplash.SetActive (false);
		yield return new WaitForSeconds (7.0f);
		Application.LoadLevel (42);
	}
}
