using UnityEngine;
using System.Collections;

public class TheEndBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The time scale is reset in case the previous scene left it changed, because
		// WaitForSeconds uses scaled time.
		Time.timeScale = 1.0f;
		StartCoroutine (TheEnd ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//At the end of the game waits for a while and loads the opening scene, also time scale is 1.0 which was a potential bug fix 
	IEnumerator TheEnd(){
		yield return new WaitForSeconds (2.7f);
		Application.LoadLevel (0);
	}
}
