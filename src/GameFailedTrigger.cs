using UnityEngine;

public class GameFailedTrigger : MonoBehaviour {
	
	// Use this for initialization
	void  Start () {
	
	}
	
	// Update is called once per frame
	void  Update () {
	
	}
	
	void  OnTriggerEnter (Collider other){
		// Tags match case-sensitively: "endPoint" here, unlike GameEnd's "endpoint".
		if(other.gameObject.tag=="endPoint"){
			Timer.failed = true;
		}
		
	}
	
}
