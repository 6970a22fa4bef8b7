/*
 * Clicking advances ApplicationScript.num, wrapping from 10 to 0, plays the click sound and loads
 * the game scene.
 */
using UnityEngine;

public class PlayGameScript : MonoBehaviour {
	public AudioSource buttonAudio;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseUp(){
		ApplicationScript.num++;
		if(ApplicationScript.num == 10){
			ApplicationScript.num = 0;
		}
		
		buttonAudio.Play();
		Application.LoadLevel("game");
			
	}
}
