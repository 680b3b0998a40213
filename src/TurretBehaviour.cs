using UnityEngine;

public class TurretBehaviour : MonoBehaviour {

	public float TimeBetweenShots;

	public GameObject Projectile;
	public float StartDelay;

	float _countdown;

	AudioSource _audioSource;
	public AudioClip TurretFireSound;

	// Use this for initialization
	void Start () {
	
		_countdown = TimeBetweenShots;

	}
	// Grab the AudioSource
	void Awake(){
		_audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {

		//If start delay is zero
		if (StartDelay <= 0.0f) {

			_countdown -= Time.deltaTime;
			if(_countdown <= 0){
				_countdown = TimeBetweenShots;

				//Fires the projectile in the looking direction of the Turret
				GameObject tempProj = Instantiate(Projectile, Projectile.transform.position, Quaternion.identity);
				tempProj.SetActive(true);
				tempProj.transform.up = transform.up;

				if (!GameController.instance.EndOfLevel) {
					_audioSource.PlayOneShot (TurretFireSound);
				}
			}

		} else {
		
			StartDelay -= Time.deltaTime;
		}
	}

	void FixedUpdate(){
	}
}
