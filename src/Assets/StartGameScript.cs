/*
 * Starts obstacle spawning on scene load through the spawner's static instance.
 */
using UnityEngine;

public class StartGameScript : MonoBehaviour {
		
		void Start () {
				//2随机障碍时用到这个障碍中的perform（）方法
				RundomObstaclesScript.instance.perform();
		}
		
		
		void Update () {
		
		}
}
