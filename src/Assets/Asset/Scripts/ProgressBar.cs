using UnityEngine;

public class ProgressBar : MonoBehaviour {
	public int sleep = 30;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
 			this.transform.Translate(Vector3.right*sleep*Time.deltaTime ); 
			// The bar jumps back to x = 5.9 once x is -6 or less. The loop only repeats while the
			// motion heads toward negative x.
			if(this.transform.position.x <= -6){
  				this.transform.position = new Vector3(5.9f, this.transform.position.y, this.transform.position.z);
 			}
	}
}
