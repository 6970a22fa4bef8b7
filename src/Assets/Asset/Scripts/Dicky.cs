/*
 * Cycles this object's material through the first three dickyMaterial entries, switching every
 * time_ seconds by re-invoking itself.
 */
using UnityEngine;

public class Dicky : MonoBehaviour {
	public Material[] dickyMaterial;
	private int i;
	private float time_ = 0.2f;
	// Use this for initialization
	void Start () {
		Invoke("generateObstacles",time_);
	}
	
	private void generateObstacles(){
		gameObject.GetComponent<MeshRenderer>().material = dickyMaterial[i];
		i++;
		i = i >= 3? 0: i;
			
		Invoke("generateObstacles",time_);
	}
}
