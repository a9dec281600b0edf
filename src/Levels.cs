/*
 * Level-select screen: unlock flags in PlayerPrefs decide which buttons show the lock sprite and
 * whether a level button loads its race scene, and Escape returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels: MonoBehaviour {
	public Sprite lockImg;
	public GameObject Loading;
	public Button[] Levelsbutton;

	// Use this for initialization
	void Start () {
		Loading.SetActive (false);
	
	}
	
	// Update is called once per frame
	void Update () {
	StartScene.shoulPlay = true;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel("MainMenu");					
		}

		// Buttons 0, 1 and 2 follow keys b2, b3 and b4; a missing key reads as 0 and stays locked.
		if (PlayerPrefs.GetInt ("b2") != 1) {
			Levelsbutton[0].image.sprite=lockImg;
		} 
		if (PlayerPrefs.GetInt ("b3") != 1) {
			Levelsbutton[1].image.sprite=lockImg;
		} 
		if (PlayerPrefs.GetInt ("b4") != 1) {
			Levelsbutton[2].image.sprite=lockImg;
		} 
		// Buttons 3 to 5 show the lock sprite regardless of saved flags.
		Levelsbutton[3].image.sprite=lockImg;
		Levelsbutton[4].image.sprite=lockImg;
		Levelsbutton[5].image.sprite=lockImg;
	}			
	public void playLevel1(){	
		Admob.intertialshow = true;
		Loading.SetActive (true);
		Application.LoadLevel ("CarRace");

	}
	public void playLevel2(){
		Admob.intertialshow = true;
		// The ad flag is set even when the level stays locked and no scene loads.
		if (PlayerPrefs.GetInt ("b2") == 1) {
			Loading.SetActive (true);
			Application.LoadLevel ("CarRace2");
		}

	}
	public void playLevel3(){
		Admob.intertialshow = true;
		if (PlayerPrefs.GetInt ("b3") == 1) {
			Loading.SetActive (true);
			Application.LoadLevel ("CarRace2");
		}

	}


}
