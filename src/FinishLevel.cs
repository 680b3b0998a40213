using UnityEngine;

public class FinishLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// When player entered the finish line, show the complete screen
	private void OnTriggerEnter2D(Collider2D col)
	{

		// Only colliders tagged Player end the level; the controller decides the outcome from the
		// current game mode.
		if (col.gameObject.CompareTag("Player"))
		{
			GameController.instance.FinishLevel();
		}

	}
}
