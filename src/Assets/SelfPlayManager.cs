/*
 * Controls the player character. It picks one of three material arrays at random, cycles its
 * frames every 0.1 seconds and clamps its height. Passing through a "center" trigger scores a
 * point; any other trigger ends the game. Score digits are cloned objects with per-digit
 * materials. On game over it stops obstacle spawning, updates maxScore with a medal and saves
 * through SaveData.
 */
using UnityEngine;
using System.Collections;

public class SelfPlayManager : MonoBehaviour {

		public int num;

		/// <summary>
		/// Static and shared with RankingGameScript; empty means no player name has been entered
		/// yet.
		/// </summary>
		public static string name = string.Empty;

		//定义了记录最大分数
		public static int maxScore;
		//定义给外部脚本访问自己的自身
		public static SelfPlayManager Instance;
		//定义判断游戏是否重新开始的标志
		private bool flag;
		int index;
		//定义角色三种颜色的变化
		//蓝色
		public Material[] blueMaterial_0;
		//黄色
		public Material[] yellowMaterial_1;
		//红色
		public Material[] redMaterial_2;
		int i;
		//是角色发生变化
		Material[] selfMaterial;
		//显示积分的纹理纹理
		public Texture scoreImage;
		//定义一个记录数字的材质的数组
		public Material[] numMaterial;
		//定义一个样式
		public GUIStyle nullstyle;
		//定义游戏各种效果的音频剪辑
		public AudioSource hitAudio;
		public AudioSource dieAudio;
		public AudioSource pointAudio;
		public AudioSource swooshingAudio;

		//定义一个gamover的界面
		public GameObject ui_gameover;
		//定义角色得分位图的数字材质
		public GameObject numObject;
		//这个是gameover时候记录的最佳成绩数字材质
		public GameObject bestObject;
		//积分的数字
		public GameObject scoreObject;
		//定义一个金币对象
		public GameObject jinbiObject;
		public Texture[] jinbiTextures;

		bool numCreated;
		bool gameoverCreated;

		bool isPlaying;
		//定义一个new 粒子素材对象
		public GameObject newObject;
		//定义持续时间
		float time_=0.1f;

		//定义切割的图片数量
		int slicingNum = 9;
		
		ArrayList numListObject = new ArrayList();
		// Use this for initialization
		void Start () {
		Instance = this;

		//显示最大加载最大积分
		SaveData.loadFile();
		//随机一种颜色
		index = Random.Range (0, 3);

		switch(index){
		case 0:selfMaterial = blueMaterial_0;break;
		case 1:selfMaterial = yellowMaterial_1;break;
		case 2:selfMaterial = redMaterial_2;break;
		}
		//不停的更新角色变化
		Invoke("UpdateSelfMaterial",time_);
		}

		/// <summary>
		/// Keeps y between -1.75 and 5.3; at the top the velocity is also zeroed so the body
		/// doesn't keep pushing upward.
		/// </summary>
		void LateUpdate(){
				Vector3 p = transform.position;
				if (p.y >= 5.3f) {
						rigidbody.velocity = Vector3.zero;
						transform.position = new Vector3(-1.5f,5.3f,0);
				}
				if (p.y <= -1.7f) {
						transform.position = new Vector3 (-1.5f, -1.75f, 0);
				}
		}
		//更新角色材质
		void UpdateSelfMaterial(){
				// Uses i before advancing it, so frames go 0,1,2,0…; each material array needs at
				// least three entries. After obstacles stop, i is pinned to 1.
				gameObject.GetComponent<MeshRenderer>().material = selfMaterial[i];
				if(RundomObstaclesScript.instance.flag){
						i = 1;//如果游戏相同障碍也结束了，那么角色颜色不改变了
				}else{
						i ++;
						//如果障碍没有结束，角色继续变动
						i = i>=3?0:i;
				}
				Invoke("UpdateSelfMaterial",time_);
		}

		/// <summary>
		/// numCreated is cleared on every point, so the in-game digits are rebuilt once per score
		/// change rather than every GUI call.
		/// </summary>
		void OnGUI(){
				if(flag){
						ui_gameover.SetActive(true);
						if(!gameoverCreated){
								//声明一个创建数字格式的方法（游戏第一得分）
								createNumObject(num,scoreObject,0.27f,false);
								createNumObject(maxScore,bestObject,0.27f,false);
								gameoverCreated = true;
						}
				}else{
						if(!numCreated){
								createNumObject(num,numObject,0.56f,true);
								numCreated = true;
						}
				}
		}
		//创建数字格式的方法
		void createNumObject(int number,GameObject digitObject,float spacing,bool isAdd){
				// Only clones made with isAdd are tracked, so game-over digits are never destroyed
				// here.
				foreach(GameObject gameo in numListObject){
						Destroy(gameo);
				}
				numListObject.Clear();

				//返回一个三位数的长度
				int length = number.ToString().Length;
				for (int i=0; i<length; i++) {
						int j = int.Parse(number.ToString()[i].ToString());
						//取得三个数字的三个坐标
						Vector3 p = digitObject.transform.position;
						//计算出数字应该在的坐标
						float x = p.x-(spacing/2)*(length-1)+spacing*i;
						//克隆出显示数字的预设对象

						GameObject digit = (GameObject)Instantiate(digitObject);
						digit.transform.position = new Vector3(x,p.y,p.z);
						//控制数字图片的显示材质
						digit.GetComponent<MeshRenderer>().material = numMaterial[j];
						//将该对象添加放集合中
						if(isAdd){
								numListObject.Add(digit);
						}
				}
		}
		void OnTriggerEnter(Collider other){
				if(other.name != "center"){
						//游戏可以音效
						if(!isPlaying){
								dieAudio.Play();
								hitAudio.Play();
								isPlaying = true;
						}
						if(hitAudio.isPlaying){
							swooshingAudio.Play();
							flag = true;
						}
						//游戏结束后停止障碍物产生
						RundomObstaclesScript.instance.flag = true;
						//6定义判断是否游戏结束后记录最大的分数
						if(maxScore<num){
								maxScore = num;
								newObject.SetActive(true);
								jinbiObject.SetActive(true ) ;
								// Medal by score: below 10 the medal renderer is hidden, 10–29
								// uses texture 0, and 35, for example, uses texture 1.
								if(num<10){
										jinbiObject.GetComponent<MeshRenderer>().enabled = false; 
								}else if(num>=10 && num<30){
										jinbiObject.GetComponent<MeshRenderer>().material.mainTexture = jinbiTextures[0];
								}else if(num>=30 && num<50){
										jinbiObject.GetComponent<MeshRenderer>().material.mainTexture = jinbiTextures[1];
								}else if(num>=50 && num<70){
										jinbiObject.GetComponent<MeshRenderer>().material.mainTexture = jinbiTextures[2];
								}else if(num>=70){
										jinbiObject.GetComponent<MeshRenderer>().material.mainTexture = jinbiTextures[3];
								}
						}
						//这个时候保存一下数据
						SaveData.saveFile();
				}else{
						// Destroying the center trigger stops the same gap from scoring twice.
						Destroy(other.gameObject);
						pointAudio.Play();
						num ++;
						numCreated = false;
				}
		}
}
