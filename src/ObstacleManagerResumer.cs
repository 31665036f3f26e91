using UnityEngine;

public class ObstacleManagerResumer : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "PlayerNoumenon")
		{
			// Each pass tells the obstacle manager to resume.
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_RESUME_OBSTACLE_MANAGER);
		}
	}

}
