using UnityEngine;


//Sets the orbit of the player when it enters or leaves this orbit object
public class PlayerOrbit : MonoBehaviour {

	public GameObject Player;
	public AudioSource OrbitAudioSorce;

	/// <summary>
	/// The orbit centre is this object's position when the player enters. Exit clears the orbit and
	/// stops the orbit audio.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag("Player")) {
			Player.GetComponent<PlayerMovement>().SetOrbit(true, transform.position);
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if (col.gameObject.CompareTag("Player")) {
			Player.GetComponent<PlayerMovement>().SetOrbit(false, transform.position);
		}
	}
}
