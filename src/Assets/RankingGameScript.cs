/*
 * Clicking this object either asks for a player name or, when SelfPlayManager.name already holds
 * one, sets ApplicationScript.isranking and loads the "start" scene. An empty name sets isname,
 * which makes OnGUI draw a full-screen box with an error label, a text field and a button.
 * Accepting a name stores it time-stamped in SelfPlayManager.name and saves through
 * SaveData.saveFile.
 */
using UnityEngine;
using System;

public class RankingGameScript : MonoBehaviour {
		float startX,endX,resultX;
		bool isname;

		public GUISkin mySkin;

		public AudioSource buttonAudio;

		void Start () {
		}
		private float cx=10;
		string nameText = string.Empty;
		float width = 9;
		float height = 9;
		int dl_w = 9;
		int dl_h = 12;
		string errorText = string.Empty;

		void OnGUI(){
				if (isname) {
						GUI.Box (new Rect (0,0,Screen.width,Screen.height), string.Empty);

						// Screen sizes are ints, so this is integer division: a 900-pixel-wide
						// screen gives 900/9*6 = 600.
						width = Screen.width/dl_w*6;
						height = Screen.height/dl_h;

						GUI.Label(new Rect((Screen.width-width)/2,((Screen.height-height)/2-height),width,height),errorText,mySkin.label);

						nameText =GUI.TextField(new Rect((Screen.width-width)/2,((Screen.height-height)/2),width,height),nameText,mySkin.textField);
					width = Screen.width/dl_w*2;
						if(GUI.Button(new Rect((Screen.width-width)/2,((Screen.height-height)/2+height+20),width,height),string.Empty,mySkin.button)){
								buttonAudio.Play();
							if(nameText.Trim() == string.Empty||nameText.Trim().Length > 8
								){
								errorText = "Enter 16 characters or less(no special characters)";
							}else{
								// Assigns this object's name, prefixed with the current Windows
								// file time, so input "Bob" becomes "<filetime>_Bob".
								name=DateTime.Now.ToFileTime()+"_"+nameText;
								isname = false;
								SelfPlayManager.name = name;
								//保存一下数据
								SaveData.saveFile();
							}

						}

				}

		}
		
		void OnMouseUp(){
        buttonAudio.Play();
				// isname stays true until a valid name is accepted, keeping the prompt on screen.
				if (SelfPlayManager.name == string.Empty|| SelfPlayManager.name.Equals(string.Empty)) {
						isname = true;
				} else {
						ApplicationScript.isranking = true;
            Application.LoadLevel("start");
				}
       
		}
}
