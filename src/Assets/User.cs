/*
 * Holds one player's ranking entry as public serialized fields.
 */
using UnityEngine;
public class User {
		[SerializeField] public int mingci;//排名次
		[SerializeField] public string username;//玩家用户名
		[SerializeField] public float score;//玩家最高分
}
