/*
 * When the object named PlayerNoumenon enters this trigger, ends the downward glide by zeroing
 * vertical velocity and restoring gravity to 14.
 */
using UnityEngine;

public class PlayerDownEnd : MonoBehaviour
{
	private Player playerScript;
	
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "PlayerNoumenon")
		{
			playerScript = Player.sharedPlayer();
			playerScript.velocityY = 0;
			playerScript.gravity = 14f;
			playerScript.downFactorSwitch = false;
			UnityEngine.Debug.Log("glide End!");
		}
	}
}
