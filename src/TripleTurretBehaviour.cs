/*
 * Fires three projectiles together on a repeating timer after an initial delay, by cloning three
 * template objects.
 */
using UnityEngine;

// Instead of one projectile it fires three
public class TripleTurretBehaviour : MonoBehaviour {
	public float TimeBetweenShots;

	public GameObject Projectile, Projectile2 ,Projectile3;
	public float StartDelay;

	float _countdown;

	AudioSource _audioSource;
	public AudioClip TurretFireSound;

	// Use this for initialization
	void Start () {
		_countdown = TimeBetweenShots;
	}
	void Awake(){
		_audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		// StartDelay counts down first and the shot timer only runs once it is spent, so with
		// StartDelay 1 and TimeBetweenShots 2 the first volley comes about 3 seconds in.
		if (StartDelay <= 0.0f) {
			_countdown -= Time.deltaTime;
			if(_countdown <= 0){
				_countdown = TimeBetweenShots;
				if (!GameController.instance.EndOfLevel) {
					_audioSource.PlayOneShot (TurretFireSound);
				}
				
				// Clones copy their template's active state, so each is switched on; the first
				// takes the turret's facing, the other two their own template's facing.
				GameObject tempProj = Instantiate(Projectile, Projectile.transform.position, Quaternion.identity);
				tempProj.SetActive(true);
				tempProj.transform.up = transform.up;
				
				GameObject tempProj2 = Instantiate(Projectile2, Projectile2.transform.position, Quaternion.identity);
				tempProj2.SetActive(true);
				tempProj2.transform.up = Projectile2.transform.up;
				
				GameObject tempProj3 = Instantiate(Projectile3, Projectile3.transform.position, Quaternion.identity);
				tempProj3.SetActive(true);
				tempProj3.transform.up = Projectile3.transform.up;
			}
		} else {
			StartDelay -= Time.deltaTime;
		}
	}

	void FixedUpdate(){
	}
}
