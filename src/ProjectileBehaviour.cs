using UnityEngine;

//Script for projectiles fired from turrets, for future upgrades
public class ProjectileBehaviour : MonoBehaviour {
	public float InitialForce;
	public bool Bounces;
	public int BounceNumber;
	public float LifeTime;

	// Use this for initialization
	void Start () {
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		// transform.up is read here, so a spawner must set the rotation before Start runs, meaning
		// in the same frame it creates the projectile.
		rb.AddForce(transform.up * InitialForce);
	}
	
	// Update is called once per frame
	void Update () {
		LifeTime -= Time.deltaTime;

		if(LifeTime <= 0){
			KillProjectile();
		}

	}


	public void KillProjectile(){
		Destroy (gameObject);
	}

	//kills projectile or colliding player
    public void OnCollisionEnter2D(Collision2D col){
		if(col.gameObject.CompareTag("Player")){
			GameController.instance.KillPlayerByProjectile();
			KillProjectile();
		}

		// With Bounces on, BounceNumber counts down hits. The projectile is destroyed when it
		// reaches exactly 0, so a starting value of 0 or less never reaches 0 by counting down.
		if(Bounces){
			BounceNumber--;
		}

		if((BounceNumber == 0) || (!Bounces)){
			KillProjectile();
		}
	}
}
