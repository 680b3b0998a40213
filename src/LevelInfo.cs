/*
 * Carries one level's settings, set in the inspector, and copies them into the GameController
 * singleton in Start. Awake runs before any Start, so GameController.instance is already set when
 * this runs.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {

    public int NextLevel;
    public int CurrentLevel;
    public int MaxThrusts;
    public int MaxOrbits;

    public int ForSilverT;
    public int ForSilverO;
    public int ForGoldT;
    public int ForGoldO;

    // Use this for initialization
    void Start () {
        GameController.instance.NextLevel = NextLevel;
        GameController.instance.OrbitTarget = MaxOrbits;
        GameController.instance.ThrustTarget = MaxThrusts;

        GameController.instance.LevelNo = CurrentLevel;

        //The medal passes are set in GameController.SetMedalTargets()
        GameController.instance.SetMedalTargets(this.ForGoldT,
                                                this.ForGoldO,
                                                this.ForSilverT,
                                                this.ForSilverO,
                                                this.MaxThrusts,
                                                this.MaxOrbits);
        // Refreshes the labels with the new targets, so they are correct whichever of the two
        // Start methods runs first.
        GameController.instance.UpdateUIText();
	}

    //Nothing fancy
    private void Awake()
    {
       
    }

    void Update () {

    }
}
