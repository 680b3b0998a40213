using UnityEngine;

//Simple script to slowly rotate the text of the main menu, but could be used elswhere
public class SlowlyRotate : MonoBehaviour {

	public float RotateSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void FixedUpdate(){
		// Rotates by RotateSpeed degrees every physics step, so the speed depends on the fixed
		// timestep and not on frame rate.
		transform.Rotate (new Vector3 (0,0,RotateSpeed));
	}
}
