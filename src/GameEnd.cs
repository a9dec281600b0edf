/*
 * Marks a race as won when an endpoint-tagged collider enters, setting Timer.success and the
 * PlayerPrefs key b2 in CarRace or b3 in CarRace2.
 */
using UnityEngine;

public class GameEnd : MonoBehaviour {
	
	// Use this for initialization
	void  Start () {
	
	}
	
	// Update is called once per frame
	void  Update () {
	
	}
	
	void  OnTriggerEnter (Collider other){
		print ("incollider"+other.name+","+other.tag);
		if (other.gameObject.tag == "endpoint") {
			
			if(Application.loadedLevelName == "CarRace"){
				Timer.success = true;
				PlayerPrefs.SetInt("b2",1);
			}else if ( Application.loadedLevelName == "CarRace2"){
				Timer.success = true;
				PlayerPrefs.SetInt("b3",1);
			}
		}
		
	}
	
}
