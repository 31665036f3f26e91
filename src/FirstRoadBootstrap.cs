using System.Collections;
using UnityEngine;

public class FirstRoadBootstrap : MonoBehaviour
{
	// Runs once after ObjectPreloader enables it: the follower starts on "road-sea-start" and the roads after it are laid.
	void Update()
	{
		enabled = false;
		Path path = GameObject.Find("road-sea-start").transform.GetChild(0).GetComponent<Path>();
		Hashtable data = new Hashtable();
		data[ObstacleManager.NEXT_ROAD_KEY] = path;
		NotificationCenter.DefaultCenter.PostNotification(new Notification(this, NotificationConstant.INGAME_ON_SWITCH_TO_NEXT_ROAD, data));
		Player.sharedPlayer().roadFollower.setPath(path);
	}
}
