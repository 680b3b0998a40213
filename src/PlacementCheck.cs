using UnityEngine;

/// <summary>
/// Follows the pointer each frame and clears CanPlaceObj and CanThrust while it overlaps anything
/// other than the player. NonPlacementZone tags also block thrust.
/// </summary>
public class PlacementCheck : MonoBehaviour {


	// Use this for initialization
	void Start () {
	// Only needed to make sure, the game doesn't break because some extreme situations.
		GameController.instance.CanPlaceObj = true;
		GameController.instance.CanThrust = true;
	}
	
	// Update is called once per frame
	void Update () {
	//Gets the position of the input device, be it mouse or tap
		transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}


	//If the gameObject is not the Player disable thrust. This is used so the player cannot place thrust near simple blocks
	void OnTriggerEnter2D(Collider2D col){

		// Only an exit resets the flags, so with two blocks overlapping, leaving one sets
		// CanPlaceObj true while the other is still under the pointer.
		if (!col.gameObject.CompareTag("Player")) {
			GameController.instance.CanPlaceObj = false;

			// A NonPlacementZone blocks both flags. Any other non-player tag blocks only
			// placement.
			if (col.gameObject.CompareTag("NonPlacementZone")) {
				GameController.instance.CanThrust = false;
			}
		}
	}


	//If the gameObject is not the Player disable thrust. This is used so the player cannot place thrust near simple blocks
    void OnTriggerStay2D(Collider2D col){
		 
		// Stay repeats the Enter checks every physics step, which puts the flags back to false if
		// another collider's exit turned them on.
		if (!col.gameObject.CompareTag("Player")) {
			GameController.instance.CanPlaceObj = false;

			if (col.gameObject.CompareTag("NonPlacementZone")) {
				GameController.instance.CanThrust = false;
			}
		}
	}


	//If the gameObject is not the Player enable thrust. This is used so the player cannot place thrust near simple blocks
	void OnTriggerExit2D(Collider2D col){

		if (!col.gameObject.CompareTag("Player")) {
			GameController.instance.CanPlaceObj = true;

			if (col.gameObject.CompareTag("NonPlacementZone")) {
				GameController.instance.CanThrust = true;
			}
		}
	}
}
