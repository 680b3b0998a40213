/*
 * Plays background music through the one AudioSource fetched in Awake. PlayMusic(int) swaps the
 * clip and starts it; PlayShortRandom turns looping off so that Update can chain another random
 * short track each time playback ends, until StopRandom turns looping back on. While
 * GameController.instance exists, Update sets the volume every frame, so a ChangeVolume value only
 * lasts until the next frame.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip ShortMix, LongMix, Short1, Short2;

	AudioSource _audioSource;
	bool _randomShort;

	void Awake(){
		_audioSource = GetComponent<AudioSource> ();
	}


	// Use this for initialization
	void Start () {
	
		_randomShort = false;
	}
	
	public void PlayMusic(){
		if (_audioSource != null) {
			_audioSource.Play ();
		}
	}

	public void PlayMusic(int track){
		switch (track) {
		case 1:
			_audioSource.clip = ShortMix;
			break;
		case 2:
			_audioSource.clip = LongMix;
			break;
		case 3:
			_audioSource.clip = Short1;
			break;
		case 4:
			_audioSource.clip = Short2;
			break;
		}
		
		PlayMusic();
	}

	public void PlayShortRandom(){
		_randomShort = true;
		_audioSource.loop = false;
		// Random.Range with ints excludes the upper bound, so this picks track 3 or 4.
		PlayMusic (Random.Range (3, 5));
	}

	public void StopRandom(){
		_randomShort = false;
		_audioSource.loop = true;
	}

	void Update(){

		if ((_randomShort)&&(!_audioSource.isPlaying)) {
			PlayShortRandom();
		}
		
		if (GameController.instance != null) {
		
			if ((GameController.instance.EndOfLevel)||(GameController.instance.Paused)) {
				_audioSource.volume = 0.03f;
			}else if(!GameController.instance.Paused){
				_audioSource.volume = 0.25f;
			}
		}
	}

	public void StopMusic(){
		if(_audioSource != null){
			_audioSource.Stop();
		}
	}

	public void ChangeVolume(float amount){
		if (_audioSource != null) {
			_audioSource.volume  =amount;
		}
	}
}
