using UnityEngine;

// Not used
public class WallCollision : MonoBehaviour {
	// Use this for initialization
	void Start () {}
	// Update is called once per frame
	void Update () {}


	/// <summary>
	/// Unity calls OnCollisionEnter2D, Stay and Exit, not this name, so this method never runs from
	/// physics. The velocity it writes is the value it read.
	/// </summary>
	void OnCollision2D(Collision2D col){
		if (col.gameObject.CompareTag ("Player")) {

			Vector2 vel = col.gameObject.GetComponent<Rigidbody2D>().velocity;
			Vector2 plrPos = col.gameObject.transform.position;
			Vector2 wallPos = gameObject.transform.position;

			col.gameObject.GetComponent<Rigidbody2D>().velocity = vel ;
		}
	}

}
