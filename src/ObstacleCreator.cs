/*
 * Spawns one of three obstacle prefabs 20 units ahead when the player enters the trigger, and
 * destroys it after 5.4 seconds of unpaused time.
 */
using UnityEngine;

public class ObstacleCreator : MonoBehaviour 
{
	public GameObject obstacle;
	private float existLife;
	private bool existStart;
	private bool paues;
	private NotificationCenter pauseCenter;

	void Start()
	{
		pauseCenter = NotificationCenter.DefaultCenter;
		// This object is registered for "PauseGame" and "ReturnGame". The methods of those names
		// set and clear paues.
		pauseCenter.AddObserver(this, "PauseGame", null);
		pauseCenter.AddObserver(this, "ReturnGame",null);
	}

	void Update()
	{
		if (existStart && !paues)
		{
			existLife += Time.deltaTime;
			// After destruction the timer restarts from 0, while existStart stays set.
			if (existLife >= 5.4f)
			{
				Debug.Log("Destroy obsticle！");
				existLife = 0.0f;
				Destroy(obstacle);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "PlayerNoumenon")
		{	
			existStart = true;
			Debug.Log("start creat");
		
			// Random.Range with integer arguments excludes the maximum, so n is 1, 2 or 3.
			int n = Random.Range(1, 4);
		
			if (n == 1)
			{
				obstacle = (GameObject)Instantiate(Resources.Load("Obstacle_1"));
			}
			else if (n == 2)
			{
				obstacle = (GameObject)Instantiate(Resources.Load("Obstacle_2"));
			}
			else if (n == 3)
			{
				obstacle = (GameObject)Instantiate(Resources.Load("Obstacle_3"));
			}
		
			// The obstacle is placed at y = -1, 20 units ahead of this trigger along z.
			obstacle.transform.position = new Vector3(transform.position.x, -1, transform.position.z + 20);	
		}
	}

	void ReturnGame()
	{
		paues = false;
	}
	
	void PauseGame()
	{
		paues = true;
	}
}
