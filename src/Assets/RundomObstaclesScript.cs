/*
 * Picks one of two background and obstacle texture sets by the parity of ApplicationScript.num,
 * then publishes itself in the static instance. perform() starts a self-rescheduling Invoke loop
 * that spawns a random obstacle prefab every time_ seconds at a fixed position. The loop stops
 * once flag is set, which SelfPlayManager does on a crash.
 */
using UnityEngine;

public class RundomObstaclesScript : MonoBehaviour {
		public Texture bgTexture01;
		public Texture bgTexture02;
		public Texture obstacleImageUp01;
		public Texture obstacleImageUp02;
		public Texture obstacleImageDown01;
		public Texture obstacleImageDown02;
		//定义材质对象
		public Material upMaterial;
		public Material downMaterial;
		public GameObject[] obstacles;
		public GameObject bg;
		
		/// <summary>
		/// Null until Start runs, so perform must not be reached through it before then.
		/// </summary>
		public static RundomObstaclesScript instance;
		//据说障碍不会产生了标志
		public bool flag;
	
		public float time_=1;
		void Start () {
				if (ApplicationScript.num%2 == 0) {
						bg.GetComponent<MeshRenderer>().material.mainTexture = bgTexture01;
						updateMaterialImage(obstacleImageUp01,obstacleImageDown01);
				} else {
						bg.GetComponent<MeshRenderer>().material.mainTexture = bgTexture02;
						updateMaterialImage(obstacleImageUp02,obstacleImageDown02);
				}
			
				//初始化障碍
				instance = this;
		}
	
		//作为一个开始障碍的方法
		internal void perform(){
				// Only the first spawn is scheduled here; each generateObstacles call schedules
				// the next.
				Invoke("generateObstacles",time_);
		}

	
		/** 
		 *产生障碍
		 * */
		void generateObstacles(){
				// When flag is true no new Invoke is queued, so spawning ends permanently for this
				// scene.
				if (!flag) {

						//取得障碍的数量
						int index = Random.Range (0, obstacles.Length);
						//new 几个 障碍物（2.1.3版）
						Instantiate (obstacles [index], new Vector3 (1f, 0, 0.25f), Quaternion.identity);

						Invoke ("generateObstacles", time_);
				}
		}

		/** 
		 *方法来让障碍依次
		 * */
		void updateMaterialImage(Texture upimage,Texture downImage){
				//依次给材质对象给图片（上下）
				upMaterial.mainTexture = upimage;
				downMaterial.mainTexture = downImage;

		}
}
