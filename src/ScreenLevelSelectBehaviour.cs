using UnityEngine;
using System.Collections.Generic;

public class ScreenLevelSelectBehaviour : MonoBehaviour {

	//Objects that are used
	public GameObject Screen1, Screen2, Screen3, Screen4, Screen5, Screen6, Screen7, Screen8, MainMenuObj;
	StartMenuBehaviour _menuBehavior;
	//Limit
	public int MaxScreens;
	//List helper class
	List<GameObject> Screens;
	//Current Screen shown
	int _currentScreen;

	void Start () {
		// _currentScreen is 1-based, and Screens is indexed as _currentScreen - 1.
		_currentScreen = 1;

		//Init and fill list
		Screens = new List<GameObject> ();
		Screens.Add (Screen1);
		Screens.Add (Screen2);
		Screens.Add (Screen3);
		Screens.Add (Screen4);
		Screens.Add (Screen5);
		Screens.Add (Screen6);
		Screens.Add (Screen7);
		Screens.Add (Screen8);
	

		//Deactivate all levels
		foreach (GameObject item in Screens) {
			item.SetActive(false);
		}

		//First levels is always ON
		Screens [0].SetActive (true);
		_menuBehavior = MainMenuObj.GetComponent<StartMenuBehaviour> ();
	}
	

	void Update () {
	
	}

	//Function that gets the next Screen in the sequence
	public void NextScreen(){
		_currentScreen++;
		UpdateScreens ();
		_menuBehavior.PlayForwardSound ();
	}

	//Function that gets the previous Screen in the sequence
	public void PreviousScreen(){
		_currentScreen--;
		UpdateScreens ();
		_menuBehavior.PlayBackSound ();
	}

	//clears the Screens
	void UpdateScreens(){
		CheckCurrentScreenNum ();
		SetActiveScreen ();
		// The current screen is switched on before the others are switched off, so there is never
		// a frame with no screen showing.
		DeActivateOtherScreens ();
	}

	//Gets Out of the level Selection
	public void ExitScreen(){
		// Returns to the first screen before hiding, so reopening starts at screen 1.
		_currentScreen = 1;
		UpdateScreens ();
		gameObject.SetActive (false);
		_menuBehavior.PlayBackSound ();
	}

	//Ensures the wrapping of the level select
	void CheckCurrentScreenNum(){
		// Wraps from MaxScreens to 1 and from 1 to MaxScreens. MaxScreens must not exceed 8, the
		// size of the list, or the screen index goes out of range.
		if (_currentScreen > MaxScreens) {
			_currentScreen = 1;
		}else if (_currentScreen < 1) {
			_currentScreen = MaxScreens;
		}
	}

	//Activates current screen
	void SetActiveScreen(){
		Screens [_currentScreen - 1].SetActive (true);

		switch (_currentScreen) 
		{
		case 1:
			break;	
		case 2:
			break;	
		case 3:
			break;
		case 4:
			break;
		case 5:
			break;
		case 6:
		break;
		case 7:
			break;
		case 8:
			break;
		default:
			break;
		}
	}

	//Deactivates all other screens to avoid overlap
	void DeActivateOtherScreens(){
		for (int i = 0; i < Screens.Count; i++) {
			if(i != (_currentScreen-1)){
				Screens[i].SetActive(false);
			}
		}
	}
}
