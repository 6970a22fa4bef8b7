/*
 * Drives the menu and ranking scene. Start sets localized column headers, loads the saved player,
 * and asks highScores either to submit the best score or only to fetch the board. When a fetch
 * sets ApplicationScript.loadDataSuccess and the ranking panel is open, Update builds the list
 * once and clears the flag. Mouse clicks are routed by the name of the raycast hit, and Escape
 * leaves the scene or quits. OnGUI shows a name prompt when a rank request finds no saved name.
 * Stored names carry a timestamp prefix before '_', which every display strips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SettingMainControllerScript : MonoBehaviour {
	private string name;
	/// <summary>
	/// The page index starts at 1, and each page fills the trs slots with totalNo rows.
	/// </summary>
	private int pageno = 1;
	private int totalNo = 10;
	public GameObject rankingUI ;
	public GameObject[] trs;
	public UILabel pageMessage;
	public AudioSource buttonAudio;
	private int totalpage ;
	private System.Collections.ArrayList listdata;
	private Dictionary<string, float> dictionaryData;
	private User userPlay;
	
	public GameObject[] mingcis;
	public GameObject[] names;
	public GameObject[] scores;
	
	
	
	private float cx = 10;
	private float startX;
	private float endX;
	private float resultX;
	
	//键盘控制
	//输入名称flag
	private bool	isname;
	private string 	nameText = string.Empty;
	
	//显示界面Rect
	private float	width  = 9;
	private float	height = 9;
	public  GUISkin mySkin ;
	private int 	dl_w = 9;
	private int 	dl_h = 12;
	
	private string 	errorText = string.Empty;
		
	public UILabel user_mc;
	public UILabel user_name;
	public UILabel user_score;
	public GameObject tr;
	public Transform table;
	public UIDraggablePanel dpContents;
	
	public int count = 30;

	// Use this for initialization
	void Awake () {

	}

	void Start () {
		string rankingStr = "Ranking";
		string nameStr = "Name";
		string scoreStr = "Score";
		if(Application.systemLanguage == SystemLanguage.Chinese){
			rankingStr = "名次";
			nameStr = "姓名";
			scoreStr = "分数";
		}
		for(int i=0;i<mingcis.Length;i++){
			mingcis[i].GetComponent<UILabel>().text = rankingStr;
			names[i].GetComponent<UILabel>().text = nameStr;
			scores[i].GetComponent<UILabel>().text = scoreStr;
		}
		
		SaveData.loadFile();
		
		if(ApplicationScript.isranking){
			rankingUI.SetActive(true);
			highScores.instance.OnStartSubmitScore();
		}else{
			highScores.instance.OnStartGetScore();
		}
	}
	// Update is called once per frame
	void Update () {
		// Runs once per completed fetch, because the flag is reset right after; it also waits
		// until a player name exists.
		if(ApplicationScript.loadDataSuccess && SelfPlayManager.name != string.Empty && rankingUI.active){
			OnRankingButton();
			ApplicationScript.loadDataSuccess = false;
		}
		
		if(rankingUI.active){
			if(Input.GetKeyDown(KeyCode.Escape)){
 				ApplicationScript.isranking = false;
				clearData();	
 				Application.LoadLevel("start");
 			}
		}else{
			if(Input.GetKeyDown(KeyCode.Escape)){
 				Debug.Log("Quit......");
				Application.Quit();
 			}
		}
		
		if(Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit; 
			if(Physics.Raycast(ray, out hit)){
				string name = hit.transform.name;
				if(name == "PLAY") {
 					buttonAudio.Play();
					Application.LoadLevel("game");
				}else if(name == "Rank") {
 					buttonAudio.Play();
 					//判断名称需要输入
					if(SelfPlayManager.name == string.Empty || SelfPlayManager.name.Equals(string.Empty)){
 						isname = true;
					}else{
						rankingUI.SetActive(true);
					}					
				}else if(name == "NEXT"){
					buttonAudio.Play();
                    // Clamped to totalpage: with 3 pages, NEXT on page 3 stays at 3.
                    pageno = pageno+1 >= totalpage ? totalpage : pageno+1;
					OnUpdateData();
				}else if(name=="PREVIOUS"){
					buttonAudio.Play();
					pageno = pageno-1 <= 1 ? 1 : pageno-1;
					OnUpdateData();
				}else if(name == "BACK"){
					buttonAudio.Play();
					rankingUI.SetActive(false);
				}
			}
		}
	}
	
	void OnGUI()
	{
		if (isname)
		{		
 			GUI.Box(new Rect (0,0,Screen.width,Screen.height),string.Empty);
			
			// Uses integer division: with Screen.width 1280, 1280/9 = 142, times 6 = 852 pixels.
			width		= Screen.width/dl_w*6;
			height		= Screen.height/dl_h;
			UnityEngine.GUI.Label(new Rect((Screen.width-width)/2,(Screen.height-height)/2-height,width,height), errorText, mySkin.label);
			nameText	= UnityEngine.GUI.TextField(new Rect( (Screen.width-width)/2, (Screen.height-height)/2, width, height ), nameText, mySkin.textField);
			
			
			width	= Screen.width/dl_w*2;
			if(UnityEngine.GUI.Button(new Rect((Screen.width-width)/2, (Screen.height-height)/2+height+20, width, height),string.Empty,mySkin.button)){
				buttonAudio.Play();
				// The trimmed name must be 1 to 8 characters long.
				if(nameText.Trim() == string.Empty || nameText.Trim().Length > 8){
					errorText = "Enter 8 characters or less(no special characters)";
				}else{
					// The file-time prefix plus '_' sets the stored name apart; display code
					// splits at the first '_' to recover the typed text, so the typed part may
					// itself contain '_'.
					name = DateTime.Now.ToFileTime()+"_"+nameText; 
					dictionaryData = highScores.instance.dictionaryData;
					isname = false;
					SelfPlayManager.name = name;
					SaveData.saveFile();
				}
            }


			if(Input.GetKeyDown(KeyCode.Escape)){
				Application.LoadLevel("start");
 			}
		}
	}
	
	void OnRankingButton(){
		listdata = highScores.instance.listData;
		userPlay = highScores.instance.userPlay;
		
		if(userPlay != null){
			user_mc.text = userPlay.mingci.ToString();
			// userPlay is set only when the fetched board contains this player's name.
			user_name.text = userPlay.username.Split(new char[]{'_'}, 2)[1];
			user_score.text = userPlay.score.ToString();
		}else{
			user_mc.text = "无名次";
			user_name.text = SelfPlayManager.name.Split(new char[]{'_'}, 2)[1];
			user_score.text = "0";
		}
		 
		
		int len = listdata.Count;
		// Ceiling division with at least one page: 25 entries at 10 per page gives (25+9)/10 = 3,
		// and 0 entries gives 1.
		totalpage = Math.Max(1, (len + totalNo - 1) / totalNo);
		OnUpdateAllData();
		table.GetComponent<UIGrid>().repositionNow = true;
	}
	
	private void clearTr(){
		pageMessage.text = string.Empty;
		foreach(GameObject tr in trs){
			UILabel[] labels = tr.GetComponentsInChildren<UILabel>();
			foreach(UILabel l in labels){
				l.text = string.Empty;
			}
		}
	}
	
	private void clearData(){
		pageMessage.text = string.Empty;
		// Destroys every active object tagged "tr", which removes the rows built by
		// OnUpdateAllData before new ones are added.
		GameObject[] clones = GameObject.FindGameObjectsWithTag("tr");
		foreach(GameObject o in clones){
			Destroy(o);
		}
	}
	
	private void OnUpdateAllData(){
		clearData();
		pageMessage.text = "Global Top 1000";
 		// Caps the rows at 1000, the same cap used in highScores.embedData.
 		int trLen = listdata.Count > 1000 ? 1000 : listdata.Count;
		for(int i=0; i< trLen;i++){
   			User u = (User)listdata[i];
			GameObject clone = (GameObject)Instantiate(tr);
			clone.SetActive(true);
			clone.transform.parent = table;
			clone.transform.localScale = Vector3.one;
			// Each row is linked to the draggable panel so that dragging a row scrolls the list.
			clone.GetComponent<UIDragPanelContents>().draggablePanel = dpContents;
			UILabel[] labels = clone.GetComponentsInChildren<UILabel>();
			foreach(UILabel l in labels){
 				if(l.name == "mingci"){
					l.text = u.mingci.ToString();
				}else if(l.name == "name"){
					l.text = u.username.Split(new char[]{'_'}, 2)[1];
				}else if(l.name == "score"){
					l.text = u.score.ToString();
				}
 			}
		}
	}
	
	private void OnUpdateData(){
		clearTr();
		pageMessage.text = "共"+listdata.Count+"条记录   "+pageno+"/"+totalpage+" ";
		// The first list index for the page: page 3 at 10 per page starts at index 20.
		int index = (pageno-1) * totalNo;		
		for(int i=0;i<totalNo;i++){
			// Stops early on a short last page, and the remaining slots stay blank from clearTr.
			if(index >= listdata.Count) return;
			UILabel[] labels = trs[i].GetComponentsInChildren<UILabel>();
			User u = (User)listdata[index];
 			foreach(UILabel l in labels){
				if(l.name == "mingci"){
					l.text = u.mingci.ToString();
				}else if(l.name == "name"){
					l.text = u.username.Split(new char[]{'_'}, 2)[1];
				}else if(l.name == "score"){
					l.text = u.score.ToString();
				}
 			}
			index ++ ;
		}
	}
}
