/*
 * When the player's body enters, instantiates the 'Landscape' resource 20 units ahead at y -1.
 * That object is destroyed after 5.4 seconds of unpaused time; PauseGame and ReturnGame stop and
 * resume the timer.
 */
using UnityEngine;

public class LandscapeCreator : MonoBehaviour {

	// Use this for initialization
	public GameObject landscape;
	private float existLife;
	private bool existStart = false;
	private bool paues = false;
	NotificationCenter pauseCenter;
	void Start () {
		pauseCenter = NotificationCenter.DefaultCenter;
		pauseCenter.AddObserver (this, "PauseGame", null);
		pauseCenter.AddObserver (this, "ReturnGame", null);

	}
	
	// Update is called once per frame
	void Update () {


		// existStart is never cleared, so after a destroy the timer keeps counting again from 0.
		if (existStart == true) {
			if(paues==false){
				existLife += Time.deltaTime;
				
				if(existLife >= 5.4f)
				{
					Debug.Log("Destroy landscape！");
					existLife = 0;
					Object.Destroy(landscape);
				}
			}
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name == "PlayerNoumenon") 
		{
			existStart = true;
			Debug.Log("start landscape");
			// Integer Random.Range excludes the upper bound, so seed is 1, 2 or 3 and one branch
			// always assigns landscape.
			int seed = Random.Range(1,4);
			if(seed == 1){
				landscape = (GameObject)Instantiate(Resources.Load("Landscape"));

				
			}else if(seed == 2){
				landscape = (GameObject)Instantiate(Resources.Load("Landscape"));
				
				
			}else if(seed == 3){
				landscape = (GameObject)Instantiate(Resources.Load("Landscape"));
				
			}
			landscape.transform.position = new Vector3(transform.position.x,-1.0f,transform.position.z+20);

		}
	}

	void ReturnGame(){
		paues = false;

	}

	void PauseGame(){
		paues = true;

	}
}
