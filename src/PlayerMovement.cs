using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour {

	Vector2 _startPos;
	Vector2 _currentPos;
	float _playerHalfWidth;

	//Play area bounds
	float xMin, xMax, yMin, yMax;

	Vector3 _orbitCentre;
	Vector3 _orbitSpeed;

	//placeholder values for none currently used functions
    float _orbitRadius = 3.0f;
	public bool Thrust = true;

	bool _isDown;
	bool _lastState;
	bool _isThrusting;
	float _thrustCoolDown;
	float _currentThrustTime;
	bool _isOrbiting = false;

	Vector3 desiredPosition = new Vector3();

	//Thrust Strength
	public float Force;
	public float OrbitStrength;

    public float MaxVelocity;

	public Text VelText;


	public Camera MainCamera;
	public ParticleSystem Trail;

	public AudioSource OrbitAudioSorce;

	//Sounds to be played when bounce on simple blocks
	public AudioSource PlayerBounceSource;
	public AudioClip PlayerBounce;
	public AudioClip PlayerBounce2;
	//helper value so only one bounce sound is played
	bool _playBounceSound;

	ParticleSystem _laserDeathPS;
	public bool _dyingByLaser;

	Animator _animator;
	bool _dying;

	public GameObject FusionFlash;

	//simple counter so sound clip changes from type 1 to type 2 to type 1 to type 2
	int _soundSwap = 0;



	// Use this for initialization
	void Start () {
	
		// The bounds are the camera's world corners widened by half the player's width, so the
		// ball leaves the screen completely before it wraps.
		Vector3 upperCorner = MainCamera.ViewportToWorldPoint (new Vector3 (1.0f, 1.0f, MainCamera.transform.position.z));
		Vector3 lowerCorner = MainCamera.ViewportToWorldPoint (new Vector3 (0, 0, MainCamera.transform.position.z));

		Renderer rend = GetComponent<Renderer> ();
		_playerHalfWidth = rend.bounds.extents.x;

		// Example: with corners at x -8 and 8 and a half width of 0.5, wrapping happens at -8.5
		// and 8.5.
		xMin = lowerCorner.x - _playerHalfWidth;
		xMax = upperCorner.x + _playerHalfWidth;
		yMin = lowerCorner.y - _playerHalfWidth;
		yMax = upperCorner.y + _playerHalfWidth;

		Debug.Log ("normal" + new Vector2 (2.0f, 3.0f).normalized);

		// After ApplyThrust, the orbit pull pauses for this many seconds (0.5), which gives the
		// push time to take effect.
		_thrustCoolDown = 0.5f;
		_currentThrustTime = _thrustCoolDown;

		_dying = false;

	}

	// Gets the ParticleSystem and the Animator
	void Awake(){

		_laserDeathPS = GetComponentInChildren<ParticleSystem> ();
		_animator = GetComponent<Animator> ();
	}


	// Update is called once per frame
	void Update () {

		//Substracts Delta time from the Cool down time
		if (_isThrusting) {

			// Once the timer runs out it is refilled to the cooldown, so every thrust gets the
			// same pause.
			_currentThrustTime -= Time.deltaTime;

			if (_currentThrustTime <= 0) {
				_isThrusting = false;
				_currentThrustTime = _thrustCoolDown;
			}
		}
	}


	void FixedUpdate(){

		//If it is orbiting, use the Orbit strength towards the planet
		if (_isOrbiting && (!_isThrusting)) {
			desiredPosition = transform.position - _orbitCentre;
			GetComponent<Rigidbody2D> ().AddForce (-desiredPosition.normalized * OrbitStrength * Time.fixedDeltaTime);
		}

		//If it is Dying by the laser, and the Particle system is still playing kill PLAYER
		if (_dyingByLaser && (_laserDeathPS.GetComponentInChildren<ParticleSystem>().isPlaying) && !_dying) {
			Debug.Log ("is dying, start coroutine to kill");
			StartCoroutine (LaserDeath (2.0f));
		}


		//Wraping:
		Vector3 newPosition = transform.position;
		// A position past one edge is moved to the opposite edge. Velocity is unchanged, so the
		// ball keeps moving in the same direction.
		if (transform.position.x > xMax){
			newPosition.x = xMin;
		}else if (newPosition.x < xMin){
			newPosition.x = xMax;
		}
		if (newPosition.y < yMin){
			newPosition.y =  yMax;
		}else if (newPosition.y > yMax){
			newPosition.y =  yMin;
		}

		transform.position = newPosition;

		//Gets the velocity ov the player and clamps the values
		Vector2 vel = GetComponent<Rigidbody2D> ().velocity;
		// Each axis is clamped separately, so the diagonal speed can reach MaxVelocity times the
		// square root of 2.
		vel.x = Mathf.Clamp (vel.x, -MaxVelocity, MaxVelocity);
		vel.y = Mathf.Clamp (vel.y, -MaxVelocity, MaxVelocity);
		GetComponent<Rigidbody2D> ().velocity = vel;

	}

	void OnMouseOver(){

		if (_lastState && !_isDown) {
			if (Thrust) {
			}
		}

		_lastState = _isDown;
	}


	//Activates the simple block bounce, only for the first collision, then it is reseted on OnCollisionExit2D
	void OnCollisionEnter2D(Collision2D col){
		
		// The sound plays on exit instead of enter. The flag makes one contact produce one sound.
		if (col.gameObject.CompareTag ("SimpleBlock") && (!_playBounceSound)) {
			_playBounceSound = true;
		}
	}

	//Resets boun sound to avoid, multiple back to back sounds
	void OnCollisionExit2D(Collision2D col){
		
		if (col.gameObject.CompareTag ("SimpleBlock") && (_playBounceSound)) {
			_playBounceSound = false;

			// Random.Range on ints excludes its upper bound, so the pitch comes out as 0.99, 1.00
			// or 1.01.
			PlayerBounceSource.pitch = 1.0f + Random.Range(-1,2) * 0.01f;

			if (_soundSwap == 0) {
				PlayerBounceSource.PlayOneShot(PlayerBounce);
			}else if (_soundSwap == 1) {
				PlayerBounceSource.PlayOneShot(PlayerBounce2);
			}

			// Cycles between 0 and 1 so the two bounce clips alternate.
			_soundSwap++;
			_soundSwap = _soundSwap % 2;
		}
	}

	//Helper function to set orbit from Orbit Object
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag ("OrbitObj")) {
			_isOrbiting = true;
			_orbitCentre = col.gameObject.transform.position;
		}

		if (col.gameObject.CompareTag ("Laser")) {

			// The _dyingByLaser check means a second laser hit during the death sequence is
			// ignored.
			if ((_laserDeathPS != null) && (!_dyingByLaser)) {
				Trail.Stop();
				Trail.enableEmission = false;

				_laserDeathPS.Play();
				_dyingByLaser = true;
				GameController.instance.DyingByLaser = true;
				ReduceAlphaToZero();
			}
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if (col.gameObject.CompareTag ("OrbitObj")) {
			
			_isOrbiting = false;
		}
	}

	//Setter function to set orbit to allow expansion in the future
	public void SetOrbit(bool orb, Vector3 centre){
		_isOrbiting = orb;
		_orbitCentre = centre;
		_orbitSpeed = GetComponent<Rigidbody2D>().velocity;

		if (orb){
			OrbitAudioSorce.Play();
		}else {
			OrbitAudioSorce.Stop();
		}

	}

	// applys thrust to the player from the Placement Script
	public void ApplyThrust(Vector3 start, Vector3 finish){

		_startPos = start;
		_currentPos = finish;
		
		float dist = Vector2.Distance(_startPos,_currentPos);

		Vector2 dir = (_currentPos - _startPos).normalized;
		
		// Here the force grows with drag length and has no cap. The MaxLength overload caps it.
		Vector2 result = dir * Force * dist;

		GetComponent<Rigidbody2D>().AddForce(result);

		_isThrusting = true;
		_orbitSpeed = GetComponent<Rigidbody2D>().velocity;

	}

	public void ApplyThrust(Vector3 start, Vector3 finish, float MaxLength){
		
		_startPos = start;
		_currentPos = finish;
		
		float dist = Vector2.Distance(_startPos,_currentPos);
		
		Vector2 dir = (_currentPos - _startPos).normalized;
		

		// Drag length is scaled to 0..1 of MaxLength. Example: a drag of 2 with MaxLength 4 gives
		// half of Force. Any drag of MaxLength or more gives full Force.
		float tempThrust = Mathf.Clamp01 (dist / MaxLength);
		Vector2 result = dir * Force * tempThrust;
		
		GetComponent<Rigidbody2D>().AddForce(result);
		
		_isThrusting = true;
		_orbitSpeed = GetComponent<Rigidbody2D>().velocity;
		
	}

	//Makes the player die after given times, allows for a short delay before death
	IEnumerator KillAfterTime(float time){
		
		_dying = true;
		yield return new WaitForSeconds (time);
		
		GameController.instance.KillPlayer ();
	}


	//Stops the player and plays the fusion death animation and flash, only used when killing player by fusion
	public void FusionKill(){
		if (_animator != null) {
			_animator.SetBool("FusionKill",true);
		}
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		_dying = true;
		FusionFlash.SetActive (true);
	}


	//Makes the player die after given times, allows for a short delay before death, only used when killing player by Laser
	IEnumerator LaserDeath(float time){
		
		_dying = true;
		yield return new WaitForSeconds (time);
		
		GameController.instance.LaserKillPlayer ();
	}

	//Sets  Material alpha to zero, player fades on death
	void ReduceAlphaToZero ()
	{
		// The fade comes from the animator's LaserDeath state and not from a direct material
		// change.
		_animator.SetBool ("LaserDeath", true);
	}
}
