/*
 * Sets up the level complete screen for whichever result GameController reports. The three Sucess
 * overloads share the plain one, which switches on the success texts and re-enables the Next Level
 * button; the medal overload first shows a medal and saves story progress, and the score overload
 * first fills the player's and stored best values. Fail does the reverse and disables the Next
 * Level button. Both end in EnableGUIForGameMode, which shows only the button row and panel for
 * the mode held in _gameType, set by GameController before the screen is activated.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteManager : MonoBehaviour {

    //Mode identifiers
    public gameType _gameType = gameType.Story;

    //Text holders for completion and failures
    public GameObject SucessText;
    public GameObject FailureText;
    public GameObject ChallengeModeSucessText;
    public GameObject ChallengeFailText;
    public GameObject FreeplaySucessText;
    public GameObject FreeplayFailText;


    //Medal icons
    public GameObject BronzeMedal;
    public GameObject SilverMedal;
    public GameObject GoldMedal;
    
    public GameObject DropShadow;

    //Button fields (Story mode or challenge mode etc)
    public GameObject StoryModeBttns;
    public GameObject FreeChllgnBttns;

    public GameObject ChallengeModeGUI;
    public GameObject StoryModeGUI;
    public GameObject FreePlayGUI;

    //Challenge mode holders
    public GameObject NewHighScoreText;
    public Text UserThrust;
    public Text UserOrbit;
    public Text UserTime;
    public Text BestThrust;
    public Text BestOrbit;
    public Text BestTime;

    //Button to reduce repeated code.
    public Button nextLevelButton;

	// Use this for initialization
	void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    /// <summary>
    /// The success texts of every mode are switched on together; EnableGUIForGameMode then decides
    /// which mode's panel is visible.
    /// </summary>
    public void Sucess()
    {
        FailureText.SetActive(false);
        SucessText.SetActive(true);
        ChallengeModeSucessText.SetActive(true);

        ChallengeFailText.SetActive(false);
        FreeplayFailText.SetActive(false);
        FreeplaySucessText.SetActive(true);

        EnableGUIForGameMode(_gameType);

        //reactivate the Next Level button
        if (nextLevelButton != null)
        {
            // Undoes Fail, which disables this button and clears its label.
            nextLevelButton.interactable = true;
            nextLevelButton.GetComponentInChildren<Text>().text = "Next Level";
        }
    }

    /// <summary>
    /// MedalType 1, 2 and 3 show gold, silver and bronze; any other value shows no medal but still
    /// shows the drop shadow and saves progress.
    /// </summary>
    public void Sucess(int MedalType)
    {
        switch (MedalType)
        {
            case 1:
                GoldMedal.SetActive(true);
                break;
            case 2:
                SilverMedal.SetActive(true);
                break;
            case 3:
                BronzeMedal.SetActive(true);
                break;
        }

        DropShadow.SetActive(true);
        // Saving goes back through the controller, which adds the current level number and elapsed
        // time.
        GameController.instance.SaveStoryProgress(MedalType);
        Sucess();
    }

    public void Sucess(int thrusts, int orbits, float time, int levelNo)
    {
        // Best values are the ones the controller keeps under the LEVEL keys.
        BestThrust.text = PlayerPrefs.GetInt("LEVEL" + levelNo.ToString() + "BESTTHRUST").ToString();
        BestOrbit.text = PlayerPrefs.GetInt("LEVEL" + levelNo.ToString() + "BESTORBIT").ToString();
        BestTime.text = PlayerPrefs.GetFloat("LEVEL" + levelNo.ToString() + "BESTTIME").ToString();
        UserThrust.text = thrusts.ToString();
        UserOrbit.text = orbits.ToString();
        UserTime.text = time.ToString();

        // The new high score banner is only for challenge mode, even though this overload fills
        // the score labels in any mode.
        if(_gameType == gameType.Challenge)
        {
            NewHighScoreText.SetActive(true);
        }
        Sucess();
        
    }

    public void Fail()
    {
        FailureText.SetActive(true);
        SucessText.SetActive(false);
        ChallengeModeSucessText.SetActive(false);

        ChallengeFailText.SetActive(true);
        FreeplayFailText.SetActive(true);
        FreeplaySucessText.SetActive(false);

        nextLevelButton.interactable = false;
        nextLevelButton.GetComponentInChildren<Text>().text = string.Empty;

        // Runs after the texts are set, so the chosen mode's panel appears already filled in.
        EnableGUIForGameMode(_gameType);
    }

    // Enables the GUI buttons
    private void EnableGUIForGameMode(gameType gameMode)
    {
        // A mode other than the three handled leaves every panel and button row as it was.
        if (gameMode == gameType.Story)
        {
            FreeChllgnBttns.SetActive(false);
            StoryModeBttns.SetActive(true);
            ChallengeModeGUI.SetActive(false);
            StoryModeGUI.SetActive(true);
            FreePlayGUI.SetActive(false);
        }
        else if (gameMode == gameType.Challenge)
        {
            FreeChllgnBttns.SetActive(true);
            StoryModeBttns.SetActive(false);
            StoryModeGUI.SetActive(false);
            ChallengeModeGUI.SetActive(true);
            FreePlayGUI.SetActive(false);
        }
        else if (gameMode == gameType.Freeplay)
        {
            FreeChllgnBttns.SetActive(true);
            StoryModeBttns.SetActive(false);
            StoryModeGUI.SetActive(false);
            ChallengeModeGUI.SetActive(false);
            FreePlayGUI.SetActive(true);
        }
    }
}
