/*
 * When PlayerNoumenon enters this trigger, starts the upward glide by turning on the shared
 * player's upFactorSwitch.
 */
using UnityEngine;

public class PlayerUpStart : MonoBehaviour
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
			playerScript.upFactorSwitch = true;
			UnityEngine.Debug.Log("glide Start!");
		}
	}
}
