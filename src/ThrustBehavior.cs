/*
 * Shows the drag of a thrust and hands it to the player. StartThrust anchors a line and two
 * particle emitters at the press point; while active, Update follows the mouse, stretches the line
 * and fades its colour with drag length. ApplyThrust ends the drag and pushes the player, while
 * KillThrustPlacement ends it with no push. The components are fetched in Start, so StartThrust
 * needs Start to have run first.
 */
using UnityEngine;

public class ThrustBehavior : MonoBehaviour {

	public GameObject Player;

	//Thrust Strength
	public float MaxLength;
	//End color is the color of the player thrust
	public Color StartColour, EndColour;

	//Start Partickle Effect, the second emitter for the visualisation
	public ParticleSystem StartParticleEffect;

	SpriteRenderer _spriterend;

	//Helpers variables for better computation
	bool _applyThrust;
	bool _startThrust;
	Vector3 _startVector;
	Vector3 _finishVector;
	float _distance;
	Vector2 _mousepos;

	LineRenderer _linerend;
	ParticleSystem _headPSyst, _orgnPSyst;

	//Sounds for the visualisation
	public AudioClip PlaceThrustSound, ApplyThrustSound, MissThrustSound;
	AudioSource _audioSorce;
	public AudioSource ThrustBgSource;

	//checks if over player
	bool _overPlayer;

	void Awake(){
		_audioSorce = GetComponent<AudioSource> ();
	}

	// Use this for initialization
	void Start () {

		_spriterend = GetComponent<SpriteRenderer> ();
		_linerend = GetComponent<LineRenderer>();
		_headPSyst = GetComponent<ParticleSystem> ();
		_linerend.enabled = false;
		_headPSyst.enableEmission = false;

		// Created once at _startVector, which is still zero here; StartThrust moves it to each new
		// start point.
		_orgnPSyst = Instantiate (StartParticleEffect, _startVector,Quaternion.identity);
		_orgnPSyst.enableEmission = false;

	}

	// visualises how strong the thrust is
	void Update () {
		if (_startThrust) {

			_mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			transform.position = _mousepos;
			_linerend.SetPosition(1, transform.position);
			// The texture scale grows by two repeats per world unit, so a 3-unit line gives a
			// scale of 6.
			_linerend.material.mainTextureScale = new Vector2(
			Vector3.Distance (_startVector, transform.position) * 2, 1);

			_headPSyst.transform.position = transform.position;

			_distance =Vector2.Distance (_startVector, _mousepos);
			
			// res runs from 0 to 1 as the drag reaches MaxLength and green is scaled by 1 - res:
			// with MaxLength 4, a drag of 3 keeps a quarter of EndColour's green, and a drag of 4
			// or more removes it.
			float res = Mathf.Clamp01(_distance/ MaxLength);
			float inv = 1.0f - res;

			Color Temp = EndColour;
			Temp.g *= inv;

			_linerend.SetColors(Temp,Temp);
			_headPSyst.startColor = Temp;
			_orgnPSyst.startColor = Temp;
		}
	}

	//Sets Over Player
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag ("Player")) {
			_overPlayer = true;
		}
	}

	//Resets Over Player
	void OnTriggerExit2D(Collider2D col){
		if (col.gameObject.CompareTag ("Player")) {
			_overPlayer = false;
		}
	}


	//Thrust visualisation
	public void StartThrust(Vector3 StartVec){
		_startVector = StartVec;
		_startVector.z = 0;
		// The cast to Vector2 drops z, so the head sits at z 0 like _startVector.
		transform.position = (Vector2)StartVec;
		_startThrust = true;
		_applyThrust = false;
		_linerend.enabled = true;
		_linerend.SetPosition (0, _startVector);
		_linerend.SetPosition (1, _startVector);
		_headPSyst.enableEmission = true;
		_headPSyst.transform.position = transform.position;
		_headPSyst.Play();
		_orgnPSyst.enableEmission = true;
		_orgnPSyst.transform.position = transform.position;
		_orgnPSyst.Play();
		_audioSorce.PlayOneShot (PlaceThrustSound);
		ThrustBgSource.Play ();
	}

	//Thrust visualisation and Application of Force function call
	public void ApplyThrust(Vector3 FinishVec){
		
		 _startThrust = false; 
		_finishVector = FinishVec;
		_linerend.enabled = false;
		ThrustBgSource.Stop ();
		// Force only reaches the player when this object's trigger overlaps the player at release;
		// otherwise just the miss sound plays.
		if (_overPlayer) {
			Player.GetComponent<PlayerMovement> ().ApplyThrust (_startVector, _finishVector, MaxLength);
			GameController.instance.IncreaseThrustUsed ();
			_audioSorce.PlayOneShot (ApplyThrustSound);
		} else {
			_audioSorce.PlayOneShot(MissThrustSound);
		}
		_headPSyst.enableEmission = false;
		_orgnPSyst.Stop ();
		_orgnPSyst.enableEmission = false;
	}

	//Thrust visualisation canelation
	public void KillThrustPlacement(){
		// Unlike ApplyThrust, this pushes nothing and plays no sound.
		_startThrust = false; 
		_linerend.enabled = false;
		ThrustBgSource.Stop ();
		_headPSyst.enableEmission = false;
		_orgnPSyst.Stop ();
		_orgnPSyst.enableEmission = false;
	}
}
