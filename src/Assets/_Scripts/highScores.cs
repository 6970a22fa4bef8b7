/*
 * Singleton that reaches an online leaderboard over HTTP through WWW coroutines.
 * OnStartSubmitScore sends the saved name and best score to the add-pipe endpoint, and
 * OnStartGetScore requests the pipe listing. Both store the response text, parse it with embedData
 * and then set ApplicationScript.loadDataSuccess, which the ranking screen polls. Awake must run
 * before either call so that instance is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class highScores : MonoBehaviour {
	public static highScores instance;
	public User userPlay;
	public string PRIVATEURL = "http://dreamlo.com/lb/YOUR_PRIVATE_KEY";
	public string PUBLICURL = "http://dreamlo.com/lb/YOUR_PUBLIC_CODE";
	private string highScoresString = string.Empty;
	
	public Dictionary<string,float> dictionaryData = new Dictionary<string,float>();
	
	public ArrayList listData = new ArrayList();
		
	IEnumerator AddScoreWithPipe() {
		Debug.Log("maxscore : "+SelfPlayManager.maxScore);
		// The name is URL-escaped because it forms a path segment.
		WWW www = new WWW(PRIVATEURL + "/add-pipe/" + WWW.EscapeURL(SelfPlayManager.name) + "/" + SelfPlayManager.maxScore);
		yield return www;
		highScoresString = www.text;
		embedData();
		
		ApplicationScript.loadDataSuccess = true;
		AirScript.startAirSmartWallAd();
	}	
	
	IEnumerator GetScores() {
		WWW www = new WWW(PUBLICURL + "/pipe");
		yield return www;
		highScoresString = www.text;
		embedData();
		
		ApplicationScript.loadDataSuccess = true;
	}
	
	void embedData(){
		dictionaryData.Clear();
		listData.Clear();
		// Each line is one entry in the order received, and an entry's rank is its 1-based line
		// position.
		string[] strArray = highScoresString.Trim().Split(new char[]{'\n'});
		if(strArray != null && strArray.Length > 0){
			int strArrayLen = strArray.Length > 1000 ? 1000 : strArray.Length;
			for(int i=0; i< strArrayLen;i++){
 				
				User u = new User();
				u.mingci = i+1;
 				
				string[] tmpArray = strArray[i].Trim().Split(new char[]{'|'});
				// Lines with fewer than two '|' fields are skipped but still use up a rank number.
				if(tmpArray != null && tmpArray.Length > 1){				
					u.username = tmpArray[0];
					u.score = float.Parse(tmpArray[1]);
					
					// Response names may encode spaces as '+', so those are turned back into
					// spaces before matching the local player.
					if(tmpArray[0].Replace('+',' ').Trim().Equals(SelfPlayManager.name)){
						userPlay = u;
					}

					listData.Add(u);
				
					dictionaryData.Add(tmpArray[0],float.Parse(tmpArray[1]));
				}
 			}
		}
	}
	
	private string Clean(string s){
		s = s.Replace("/", string.Empty);
		s = s.Replace("|", string.Empty);
		return s;
	}

	void Awake(){
		instance = this;
	}
	
	public void OnStartSubmitScore(){
		StartCoroutine("AddScoreWithPipe");
	}
		
	public void OnStartGetScore(){
		StartCoroutine("GetScores");
	}	
	
	// Update is called once per frame
	void Update () {
		
	}
}
