using UnityEngine;

public class FusionBlockBehaviour : MonoBehaviour {

    public AudioClip PlayerDeathByFusion;

    // _electro to be used to ensure that the player only dies once.
    // Otherwise the player would die about 10 times because of particle explosion attached.
    private bool _electro = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    // The fusion block shouldn't be destroyed if the player collides.
    // It can kill the player on the first hit
    public void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Player") && !_electro)
        {
            // The flag is set after the kill call, so repeated contacts from this block in later
            // collisions are ignored; the block itself is never destroyed.
            GameController.instance.FusionKillPlayer();
            AudioSource.PlayClipAtPoint(PlayerDeathByFusion, transform.position);
            _electro = true;
        }
    }
}
