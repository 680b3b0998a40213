/*
 * Runs one level button on the level select screen: it locks the button when its level is beyond
 * the saved unlock progress, fills the medal target labels from inspector values, and shows the
 * earned medal only in story mode. OnEnable switches the footer for the current mode and shows or
 * hides medals; Start then loads lock state and the saved medal. Because OnEnable runs before
 * Start, the first EnableMedals call sees _medalPass still at 0, and Start calls it again once the
 * medal is loaded. OnMouseDown and OnClick both load the level's scene, and only when it is
 * unlocked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectScreenBehaviour : MonoBehaviour {

    public int LevelToLoad;

    public GameObject LockedOverlay;
    private bool isLocked;

    public GameObject GoldMedal;
    public GameObject SilverMedal;
    public GameObject BronzeMedal;

    public int ThrustBronze;
    public int ThrustSilver;
    public int ThrustGold;
    public int OrbitSilver;
    public int OrbitGold;
    public int OrbitBronze;

    public Text ThrustGoldText;
    public Text ThrustSilverText;
    public Text ThrustBronzeText;

    public Text OrbitGoldText;
    public Text OrbitSilverText;
    public Text OrbitBronzeText;

    public GameObject CampaignFooter;
    public GameObject ChallengeFooter;
    public GameObject FreePlayFooter;

    private gameType _gameMode;
    /// <summary>
    /// 0 means no medal, then 1 gold, 2 silver, 3 bronze, as stored under the level's MEDAL key.
    /// </summary>
    private int _medalPass;


    // Use this for initialization
    void Start()
    {
        //get prefs folder
        int levelsUnlocked = PlayerPrefs.GetInt("LEVELSUNLOCKED");
        _gameMode = StartMenuBehaviour.CurrentGameMode;

        // GetInt returns 0 when nothing is saved. Example: with 5 stored, a button for level 6 is
        // locked and shows the overlay, while level 5 stays open.
        if (LevelToLoad <= levelsUnlocked)
        {
            isLocked = false;
        }
        else
        {
            isLocked = true;
        }

        if (isLocked)
        {
            LockedOverlay.SetActive(true);
        }

        // These labels show the thresholds set on this button, not values read from the level or
        // from PlayerPrefs.
        ThrustGoldText.text = ThrustGold.ToString();
        ThrustSilverText.text = ThrustSilver.ToString();
        ThrustBronzeText.text = ThrustBronze.ToString();
        OrbitGoldText.text = OrbitGold.ToString();
        OrbitSilverText.text = OrbitSilver.ToString();
        OrbitBronzeText.text = OrbitBronze.ToString();

        //prevent prefs error
        if (PlayerPrefs.HasKey("LEVEL" + LevelToLoad.ToString() + "MEDAL"))
        {
            // Without the key _medalPass keeps its default 0, so no medal is shown.
            _medalPass = PlayerPrefs.GetInt("LEVEL" + LevelToLoad.ToString() + "MEDAL");
        }

        if(_gameMode == gameType.Story)
        {
            EnableMedals();
        }
	}

    public void OnEnable()
    {
        _gameMode = StartMenuBehaviour.CurrentGameMode;
        // Runs every time the button is re-enabled, so switching modes on the start menu updates
        // the footer and medals without a reload.
        switch (_gameMode)
        {
            case gameType.Freeplay:
                FreePlayFooter.SetActive(true);
                ChallengeFooter.SetActive(false);
                CampaignFooter.SetActive(false);
                DisableMedals();
                break;

            case gameType.Challenge:
                ChallengeFooter.SetActive(true);
                FreePlayFooter.SetActive(false);
                CampaignFooter.SetActive(false);
                DisableMedals();
                break;

            case gameType.Story:
                CampaignFooter.SetActive(true);
                ChallengeFooter.SetActive(false);
                FreePlayFooter.SetActive(false);
                EnableMedals();
                break;
        }
    }
    
    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Loads the level only when it is open, as OnClick does.
    /// </summary>
    void OnMouseDown()
    {
        Debug.Log("clicked");
        // The lock check keeps a locked level from loading by either click route.
        if(!isLocked)
        SceneManager.LoadScene(LevelToLoad);
    }

    public void OnClick()
    {
        if(!isLocked)
        SceneManager.LoadScene(LevelToLoad);
        Debug.Log("click clicked");
    }

    private void DisableMedals()
    {
        GoldMedal.SetActive(false);
        SilverMedal.SetActive(false);
        BronzeMedal.SetActive(false);
    }

    /// <summary>
    /// Only activates the earned medal and never hides the others; DisableMedals clears them for
    /// the non-story modes.
    /// </summary>
    private void EnableMedals()
    {
        switch (_medalPass)
        {
            case 0:
                break;
            case 1:
                GoldMedal.SetActive(true);
                break;
            case 2:
                SilverMedal.SetActive(true);
                break;
            case 3:
                BronzeMedal.SetActive(true);
                break;
            default:
                break;
        }
    }
}
