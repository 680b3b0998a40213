using UnityEngine;
using UnityEngine.UI;

//GameType used for challenge, freeplay and campaign mode
public enum gameType{
	Challenge,Freeplay,Story
}

//Main Menu BBehaviour
public class StartMenuBehaviour : MonoBehaviour {


	public GameObject CampaignPanel, LevelSelectionScreen, CreditsScreen;

	public Button CampaignStartBttn;
	public Button CampaignLvlSlctBttn;
	public Button ChallengeModeButton;

	public Text CampaignContinueText;

	int _unlockedLevels;

	//Static Game Type
	public static gameType CurrentGameMode;

	public AudioClip ForwardClip,HoverClip,BackClip,StartGame;
	AudioSource _audioSource;



	// Use this for initialization
	void Start () {



		// LEVELSUNLOCKED reads as 0 when missing, which shows Start. A value of 40 means
		// everything is unlocked and enables challenge mode.
		_unlockedLevels = PlayerPrefs.GetInt ("LEVELSUNLOCKED");

		CurrentGameMode = gameType.Story;

		//if locked deacitvate
		if (_unlockedLevels < 40) {
			ChallengeModeButton.interactable = false;
			ChallengeModeButton.GetComponentInChildren<Text>().text = string.Empty;
		}

		// if first play changes the name of the buttons to New Game and first level
		if (_unlockedLevels == 0) {
		
			CampaignContinueText.text = "Start";	
		} else if (_unlockedLevels == 40) {

			// With all levels unlocked, the start button is disabled and level select moves into
			// its place.
			CampaignStartBttn.enabled = false;
			CampaignLvlSlctBttn.transform.position = CampaignStartBttn.transform.position;
		}else{
			CampaignContinueText.text = "Continue";

		}
	}

	void Awake(){
		_audioSource = GetComponent<AudioSource> ();

	}


	//Starts story campaign
	public void ShowCampaignMenu(){
		
		CurrentGameMode = gameType.Story;
		PlayForwardSound ();
		CampaignPanel.SetActive (true);
		if (_unlockedLevels == 40) {
			
			CampaignStartBttn.enabled = false;
			CampaignLvlSlctBttn.transform.position = CampaignStartBttn.transform.position;
		}
	}

	//Closes Story Campaign Menu
	public void CloseCampaignPanel(){
		CampaignPanel.SetActive (false);
		PlayBackSound ();
	}

	public void ShowOptions(){

		PlayForwardSound ();
	}

	//Shows Credits
	public void ShowCredits(){

		PlayForwardSound ();
		CreditsScreen.SetActive (true);
	}

	//Starts challenge mode if all levels are unlocked
	public void StartChallengeMode(){

		PlayForwardSound ();
		// The button is already non-interactive below 40, but this check blocks the call too.
		if (_unlockedLevels == 40) {
		
			CurrentGameMode = gameType.Challenge;
			LevelSelectionScreen.SetActive (true);
		}
	}

	//Starts Free play Mode
	public void StartFreePlay(){

		CurrentGameMode = gameType.Freeplay;
		PlayForwardSound ();
		LevelSelectionScreen.SetActive (true);
	}

	//Continue Story mode
	public void ContinueCampaign(){

		PlayStartSound ();
		// This local shadows the field, so the value is read fresh from PlayerPrefs.
		int _unlockedLevels = PlayerPrefs.GetInt ("LEVELSUNLOCKED");

		if (_unlockedLevels == 0) {
			Application.LoadLevel(1);
		}else{

			// Scene index is the unlocked count plus one. Example: 5 unlocked loads scene 6. A
			// value of 0 loads scene 1.
			Application.LoadLevel(_unlockedLevels + 1);
		}
	}

	//Quits the game
	public void ExitGame(){
		PlayBackSound ();

		Application.Quit ();
	}

	//Closes credits screen
	public void CloseCredits(){

		PlayBackSound ();
		CreditsScreen.SetActive (false);
	}

	//Opens Level Selection Screen
	public void SelectCampaignLevel(){
		
		PlayForwardSound ();
		LevelSelectionScreen.SetActive (true);
		CloseCampaignPanel();
	}


	//Sounds
	
	public void PlayForwardSound(){

		_audioSource.PlayOneShot (ForwardClip);
	}

	public void PlayBackSound(){
		_audioSource.PlayOneShot (BackClip);
	}

	
	public void PlayHoverSound(){
		_audioSource.PlayOneShot (HoverClip);
	}

	public void PlayStartSound(){
		_audioSource.PlayOneShot (StartGame);
	}
}
