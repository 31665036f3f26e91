/*
 * When PlayerNoumenon enters this trigger, ends the upward glide by clearing vertical velocity,
 * setting gravity to -14 and turning upFactorSwitch off.
 */
using UnityEngine;

public class PlayerUpEnd : MonoBehaviour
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
			playerScript.gravity = -14f;
			playerScript.upFactorSwitch = false;
			UnityEngine.Debug.Log("up glide End!");
		}
	}
}
