/*
 * Drives one level as a scene-wide singleton: it turns mouse and Escape input into thrusts, orbit
 * placement and pausing, counts what the player used and the elapsed time, and ends the level
 * through one of several death or finish paths. Per-level limits and medal targets are pushed in
 * from outside through public fields and SetMedalTargets, and UpdateUIText mirrors the counters
 * and targets onto the HUD and pause labels. FinishLevel branches on the game mode read from
 * StartMenuBehaviour: story grades a medal, freeplay always succeeds, and any other mode compares
 * against the best score saved in PlayerPrefs. Every ending runs a splash, then a timed coroutine
 * that activates the level complete screen and hands the result to LevelCompleteManager.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Set in Awake; other scripts reach the controller through this static rather than holding
    /// their own reference.
    /// </summary>
    public static GameController instance = null;

    //_thrustSelected indicates the mode of operation. If false, it will go back to orbit mode. Start with thrusts as that's harder.
    private bool _thrustSelected = false;

    //Other bools used to check if buttons are held etc.
    private bool _orbitSelected = false;
    /// <summary>
    /// Together with _lastState this pairs each left press with its release: a release only
    /// finishes a thrust if the matching press was registered while input was being handled.
    /// </summary>
    private bool _isMouseLDown = false;
    private bool _lastState = false;
    
    //Current gamemode detected from Main Menu behaviour
    private gameType _gameType;

    /// <summary>
    /// Reset in Start, raised by IncreaseThrustUsed and IncreaseOrbitsUsed, and read by
    /// CheckMedalPass and the challenge score check.
    /// </summary>
    private int _usedThrusts = 0;
    private int _usedOrbits = 0;
    /// <summary>
    /// Grows by scaled Time.deltaTime, so it stops while timeScale is 0 during pause and once
    /// EndOfLevel is set.
    /// </summary>
    private float _totalTime = 0;

    public GameObject ThrustObj;
    [HideInInspector]
    public bool CanPlaceObj = false;
    [HideInInspector]
    public bool Paused = false;
    [HideInInspector]
    public bool EndOfLevel = false;
    [HideInInspector]
    public bool DyingByLaser = false;
    
    //Instance of objects (player and orbit)
    public GameObject Player;
    public GameObject Orbit;

    //Constant information passed from LevelData
    public int NextLevel;       //Build no of next level
    public int LevelNo;         //Current level build no
    public int ThrustTarget;    //Thrust limit for passing
    public int OrbitTarget;     //Orbit limit for passing

    //Private tuples to hold medal passing targets
    private int _forGoldT = 0;
    /// <summary>
    /// All six targets are written by SetMedalTargets and compared with &lt;=, so a lower target is
    /// stricter.
    /// </summary>
    private int _forGoldO = 0;
    private int _forSilverT = 0;
    private int _forSilverO = 0;
    private int _forBronzeT = 0;
    private int _forBronzeO = 0;

    //UI canvas text
    public Text TargetThrustText;
    public Text TargetOrbitText;
    public Text CurrentThrustText;
    public Text CurrentOrbitText;

    //Pause screen text
    public Text PauseThrustSilver;
    public Text PauseThrustGold;
    public Text PauseOrbitSilver;
    public Text PauseOrbitGold;

    //Level complete screen UI object containing the script
    public GameObject LevelCompleteUIObj;  

    //Pause screen UI object
    public GameObject PauseMenu;

    //Holder for the level complete script
    private LevelCompleteManager _levelComMan;

    //player explosion particle system
    public ParticleSystem PlayerExplosionPS;

    //splashes for failing or sucessfully completing a level
    public GameObject FailSplash;
    public GameObject SucessSplash;

    [HideInInspector]
    public bool CanThrust = true;

    // Use this for initialization
    void Start () {

        _thrustSelected = true;
        // The mode is chosen on the start menu and read from its static, so it stays fixed for the
        // whole level.
        _gameType = StartMenuBehaviour.CurrentGameMode;

        _usedOrbits = 0;
        _usedThrusts = 0;
        
        if(TargetOrbitText != null && TargetThrustText != null)
        {
            TargetOrbitText.text = OrbitTarget.ToString();
            TargetThrustText.text = ThrustTarget.ToString();
        }

        _levelComMan = LevelCompleteUIObj.GetComponent<LevelCompleteManager>();
        // Only logs; the next line still dereferences _levelComMan.
        if (_levelComMan == null)
        {
            Debug.LogError("LevelCompleteMenu Manager has not loaded");
        }

        // Tells the end screen which mode's panels and texts to enable when it is shown.
        _levelComMan._gameType = _gameType;

        UpdateUIText();

        // Time.timeScale is global and survives scene loads, so resetting it here undoes a pause
        // left over from the previous scene.
        UnPauseGame();
        EndOfLevel = false;
        DyingByLaser = false;
    }

    private void Awake()
    {
        // Keeps the first controller and destroys the game object of any later one, so instance
        // always points at a single controller.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        if (TargetOrbitText != null && TargetThrustText != null)
        {
            TargetOrbitText.text = OrbitTarget.ToString();
            TargetThrustText.text = ThrustTarget.ToString();
        }

        UnPauseGame();
    }

    // Update is called once per frame
    void Update ()
    {
        //Update total time until the level ends.
        if (!EndOfLevel)
            _totalTime += Time.deltaTime;

        //Pause Screen
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the pause menu only during play; pressed while paused or after the
            // level ended, it unpauses instead.
            if (!Paused && !EndOfLevel)
            {
                PauseGame();
            }
            else
            {
                UnPauseGame();
            }
        }

        //Player input handlers
        if (!Paused && !EndOfLevel)
        {

            //Thrust Modes controls
            if (Input.GetMouseButtonDown(0))
            {
                // A press begins a thrust only if none is already held; _isMouseLDown is set even
                // when CanThrust is false, so the release still pairs with this press.
                if (_thrustSelected && !_isMouseLDown)
                {
                    if (CanThrust)
                    {
                        StartThrust();
                    }
                    _isMouseLDown = true;
                }
                _lastState = _isMouseLDown;
            }

            if (Input.GetMouseButtonUp(0))
            {
                _isMouseLDown = false;

                // Release after a registered press: _isMouseLDown is now false but _lastState is
                // still true, so they differ and the thrust is applied. A release whose press came
                // while paused leaves both false and does nothing.
                if (_isMouseLDown != _lastState)
                {
                    if (CanThrust)
                    {
                        FinishThrust();
                    }
                }
                _lastState = _isMouseLDown;
            }

            //Orbit Mode Controls
            if (Input.GetMouseButtonUp(1) && CanPlaceObj)
            {
                // The cursor's screen position is mapped to world space and z is zeroed so the
                // orbit sits on the 2D play plane.
                Vector3 worldSpacePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                worldSpacePos.z = 0;
                GameObject orbit;
                orbit = Instantiate(Orbit, worldSpacePos, Quaternion.identity);
                // The new orbit gets the player reference it needs; Instantiate copies a prefab
                // without scene references.
                orbit.GetComponent<PlayerOrbit>().Player = Player;
                IncreaseOrbitsUsed();
            }
        }        
	}

    private void StartThrust()
    {
        Vector3 worldSpacePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        ThrustObj.GetComponent<ThrustBehavior>().StartThrust(worldSpacePos);
    }

    private void FinishThrust()
    {
        Vector3 worldSpacePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        ThrustObj.GetComponent<ThrustBehavior>().ApplyThrust(worldSpacePos);
    }

    /// <summary>
    /// Public because StartThrust and FinishThrust do not count thrusts themselves; the count comes
    /// from a caller.
    /// </summary>
    public void IncreaseThrustUsed()
    {
        _usedThrusts += 1;
        UpdateUIText();
    }

    private void IncreaseOrbitsUsed()
    {
        _usedOrbits++;
        UpdateUIText();
    }

    private bool CheckTargets()
    {
        bool levelFail = false;
        if (_usedThrusts > ThrustTarget)
            levelFail = true;
        if (_usedOrbits > OrbitTarget)
            levelFail = true;

        return levelFail;
    }

    /// <summary>
    /// Returns 1 for gold, 2 for silver, 3 for bronze, 0 for none, checking the strictest tier
    /// first. Example with gold 2/1, silver 3/2, bronze 5/3 (thrusts/orbits) and 3 thrusts plus 1
    /// orbit used: gold fails on 3 &gt; 2, silver passes, so the result is 2.
    /// </summary>
    private int CheckMedalPass()
    {
        int pass;

        if(_usedOrbits <= _forGoldO && _usedThrusts <= _forGoldT)
        {
            pass = 1;
        }
        else if(_usedThrusts <= _forSilverT && _usedOrbits <= _forSilverO)
        {
            pass = 2;
        }
        else if (_usedThrusts <= _forBronzeT && _usedOrbits <= _forBronzeO)
        {
            pass = 3;
        }
        else
        {
            pass = 0;
        }
        return pass;
    }

    //this method is public so the Thrust behavior can update the UI
    public void UpdateUIText()
    {
        if (CurrentOrbitText != null && CurrentThrustText != null)
        {
            CurrentOrbitText.text = _usedOrbits.ToString();
            CurrentThrustText.text = _usedThrusts.ToString();
        }

        if(TargetOrbitText != null && TargetThrustText != null)
        {
            // The HUD targets show the bronze limits, which replaces the ThrustTarget and
            // OrbitTarget values written in Start and Awake.
            TargetOrbitText.text = _forBronzeO.ToString();
            TargetThrustText.text = _forBronzeT.ToString();
        }

        PauseOrbitSilver.text = _forSilverO.ToString();
        PauseOrbitGold.text = _forGoldO.ToString();
        PauseThrustSilver.text = _forSilverT.ToString();
        PauseThrustGold.text = _forGoldT.ToString();

    }

    /// <summary>
    /// Sets EndOfLevel first, which stops input handling and the timer in Update, then removes the
    /// player in every mode before choosing the ending.
    /// </summary>
    public void FinishLevel()
    {
        EndOfLevel = true;
        ThrustObj.GetComponent<ThrustBehavior>().KillThrustPlacement();

        //for story mode only.
        if(_gameType == gameType.Story)
        {
            KillPlayer();

            int pass = CheckMedalPass();

            // A laser death that reached the finish counts as failure even when a medal was
            // earned.
            if (pass != 0 && !DyingByLaser)
            {
                StartCoroutine(Sucess(pass));
            }
            else
            {
                ShowEOLAfterFailAnim();
            }
        }
        else if(_gameType == gameType.Freeplay)
        {
            KillPlayer();
            StartCoroutine(FreePlaySucess());
        }
        else
        {
            KillPlayer();
            // Any mode that is neither story nor freeplay is scored against the stored challenge
            // best.
            CheckAndSaveChallangeScore(_usedThrusts, _usedOrbits, _totalTime);
        }
    }

    public void SetMedalTargets(int forGoldT, int forGoldO, int forSilverT, int forSilverO, int forBronzeT, int forBronzeO)
    {
        _forGoldT = forGoldT;
        _forGoldO = forGoldO;
        _forSilverT = forSilverT;
        _forSilverO = forSilverO;
        _forBronzeT = forBronzeT;
        _forBronzeO = forBronzeO;

    }

    public void KillPlayer()
    {
        // Destroys the player object outright, without any death animation.
        Destroy(Player);        
        Debug.Log("player killed");
    }

    //Kill player instantly
    public void FusionKillPlayer()
    {
        // Skips the fusion death if the player is already dying by laser, so two death sequences
        // cannot overlap.
        if(!Player.GetComponent<PlayerMovement>()._dyingByLaser)
        {
            Player.GetComponent<PlayerMovement>().FusionKill();
            StartCoroutine(ShowEOLAfterFailAnim(1.5f));
        }
    }

    public void LaserKillPlayer()
    {
        Debug.Log("laser kill gc");
        KillPlayer();
        StartCoroutine(ShowEOLAfterFailAnim(2f));
    }

    public void KillPlayerByProjectile()
    {
        if (!Player.GetComponent<PlayerMovement>()._dyingByLaser)
        {
            ParticleSystem explosion;
            // The explosion is placed at the player's position before the player is destroyed,
            // because that position is gone afterwards.
            explosion = Instantiate(PlayerExplosionPS, Player.transform.position, Quaternion.identity);
            explosion.Play();
            Destroy(Player);
            StartCoroutine(ShowEOLAfterFailAnim(1f));
        }
    }

    public void GameOver()
    {
        LevelCompleteUIObj.SetActive(true);
        _levelComMan.Fail();
    }

	public void LoadNextLevel()
	{
        SceneManager.LoadScene(NextLevel);
	}

    public void ReloadLevel()
    {
        SceneManager.LoadScene(LevelNo);
    }

    public void SaveStoryProgress(int Medal)
    {
        SaveStoryProgress(LevelNo, Medal, _totalTime);
    }

    public void SaveStoryProgress(int levelNo, int Medal, float bestTime)
	{
		try
		{
            //update level progress
            if (PlayerPrefs.GetInt("LEVELSUNLOCKED") == 0 || PlayerPrefs.GetInt("LEVELSUNLOCKED") < levelNo)
            {
                // The unlocked value only ever rises; it stores the level number just completed.
                // GetInt returns 0 for a missing key, which counts as nothing unlocked yet.
                PlayerPrefs.SetInt("LEVELSUNLOCKED", levelNo);
            }

            //update prev medal if current is better
            if (PlayerPrefs.GetInt("LEVEL" + levelNo.ToString()+"MEDAL") == 0 || PlayerPrefs.GetInt("LEVEL" + levelNo.ToString() + "MEDAL") > Medal || PlayerPrefs.GetInt("LEVELSUNLOCKED") == 0 )
            {
                // Lower medal numbers are better and 0 means none stored, so a stored 3 (bronze)
                // is replaced by a new 1 (gold) but not the other way round.
                PlayerPrefs.SetInt("LEVEL" + levelNo.ToString() + "MEDAL", Medal);
            }

            //update prev time if current is faster
            if (PlayerPrefs.GetFloat("LEVEL" + levelNo.ToString() + "TIME") == 0 || PlayerPrefs.GetFloat("LEVEL" + levelNo.ToString() + "TIME") > bestTime)
            {
                // A stored time of 0 means no time yet; otherwise only a faster time replaces it.
                PlayerPrefs.SetFloat("LEVEL"+levelNo.ToString()+"TIME", bestTime);
            }

            //write data
            PlayerPrefs.Save();
		}
		catch (PlayerPrefsException e)
		{
			Debug.LogError(e);
		}
	}
    
    public void CheckAndSaveChallangeScore(int thrustsUsed, int orbitsUsed, float timeTaken)
    {
        int bThrust = PlayerPrefs.GetInt("LEVEL"+ LevelNo.ToString() + "BESTTHRUST");
        int bOrbit = PlayerPrefs.GetInt("LEVEL"+ LevelNo.ToString() + "BESTORBIT");
        float bTime = PlayerPrefs.GetFloat("LEVEL" + LevelNo.ToString() + "BESTTIME");

        // All three values at 0 means no record exists, so the first finish always saves. After
        // that, fewer thrusts plus orbits wins, and a tie is broken by lower time: best 3+2
        // against a new 2+2 saves, while a new 3+2 in more time fails.
        if (bThrust == 0 && bOrbit == 0 && bTime == 0.0f)
        {
            SaveChallengeScore(thrustsUsed, orbitsUsed, timeTaken);
            StartCoroutine(ChallengeSucess());
        }
        else if (thrustsUsed + orbitsUsed < bThrust + bOrbit)
        {
            SaveChallengeScore(thrustsUsed, orbitsUsed, timeTaken);
            StartCoroutine(ChallengeSucess());
        }
        else if (thrustsUsed + orbitsUsed == bThrust + bOrbit)
        {
            if (timeTaken < bTime)
            {
                SaveChallengeScore(thrustsUsed, orbitsUsed, timeTaken);
                StartCoroutine(ChallengeSucess());
            }
            else
            {
                ShowEOLAfterFailAnim();
            }
        }
        else
        {
            ShowEOLAfterFailAnim();
        }
    }

    private void SaveChallengeScore(int bThrust, int bOrbit, float bTime)
    {
        PlayerPrefs.SetInt("LEVEL"+ LevelNo.ToString() + "BESTTHRUST", bThrust);
        PlayerPrefs.SetInt("LEVEL" + LevelNo.ToString() + "BESTORBIT", bOrbit);
        PlayerPrefs.SetFloat("LEVEL" + LevelNo.ToString() + "BESTTIME", bTime);
        PlayerPrefs.Save();
    }

    public void PauseGame()
    {
        Paused = true;
        // Setting timeScale to 0 also freezes Time.deltaTime and every WaitForSeconds coroutine in
        // this class until UnPauseGame.
        Time.timeScale = 0; 
        PauseMenu.SetActive(true);  
    }

    public void UnPauseGame()
    {
        Paused = false;
        Time.timeScale = 1;
        PauseMenu.SetActive(false);
    }

    /// <summary>
    /// Waits in scaled time, then opens the end screen in its fail state.
    /// </summary>
    private IEnumerator WaitAndGameOver(float time)
    {
        yield return new WaitForSeconds(time);
        GameOver();
    }

    /// <summary>
    /// Fail sequence: shows the fail splash, stops thrust placement and opens the end screen 2
    /// seconds later.
    /// </summary>
    private void ShowEOLAfterFailAnim()
    {
        FailSplash.SetActive(true);
        ThrustObj.GetComponent<ThrustBehavior>().KillThrustPlacement();
        StartCoroutine(WaitAndGameOver(2f));
    }

    /// <summary>
    /// Sets EndOfLevel immediately so input and the timer stop while the death animation plays,
    /// then runs the fail sequence after the delay.
    /// </summary>
    private IEnumerator ShowEOLAfterFailAnim(float time)
    {
        EndOfLevel = true;
        yield return new WaitForSeconds(time);
        ShowEOLAfterFailAnim();
    }

    /// <summary>
    /// Shows the success splash, waits 1.2 seconds, then passes the medal to the end screen, which
    /// saves story progress.
    /// </summary>
    private IEnumerator Sucess(int pass)
    {
        SucessSplash.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        LevelCompleteUIObj.SetActive(true);
        _levelComMan.Sucess(pass);
    }

    private IEnumerator FreePlaySucess()
    {
        SucessSplash.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        LevelCompleteUIObj.SetActive(true);
        _levelComMan.Sucess();
    }

    private IEnumerator ChallengeSucess()
    {
        SucessSplash.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        LevelCompleteUIObj.SetActive(true);
        // The best values were already saved before this coroutine started, so the end screen's
        // best labels show the new record.
        _levelComMan.Sucess(_usedThrusts, _usedOrbits, _totalTime, LevelNo);
    }
}
