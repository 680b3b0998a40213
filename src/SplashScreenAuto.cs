using UnityEngine;

//Script used for the start of the game. This is the first scene for builds. If there is no previous data in the playerPrefs it initalises it
//if not it marks the game as played.
public class SplashScreenAuto : MonoBehaviour 

{
	// Use this for initialization
	void Start () 
	{
		// Progress keys are written only when PLAYED is missing, so existing TUTORIAL and
		// LEVELSUNLOCKED values are kept.
		if (PlayerPrefs.HasKey("PLAYED")) 
		{
			if(PlayerPrefs.GetInt("PLAYED")==0)
			{
				PlayerPrefs.SetInt("PLAYED", 1);
			}
		}

		else
		{
			PlayerPrefs.SetInt("PLAYED", 1);
			PlayerPrefs.SetInt("TUTORIAL",0);
			PlayerPrefs.SetInt("LEVELSUNLOCKED",0);
		}

		PlayerPrefs.Save ();

		// Saves before the scene change so the first-run keys are stored even if the game closes
		// right away.
		Application.LoadLevel (43);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
