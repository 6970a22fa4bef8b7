/*
 * Static state read and written across scenes: round counter and ranking flags.
 */
using UnityEngine;

public class ApplicationScript : MonoBehaviour {
	//关卡计数（0..9），决定背景
	public static int num;
	//主菜单以排行榜模式打开
	public static bool isranking;
	//排行榜数据已返回
	public static bool loadDataSuccess;
}
