/*
 * When the object named PlayerNoumenon enters this trigger, starts the downward glide by turning
 * on the shared player's downFactorSwitch.
 */
using UnityEngine;

public class PlayerDownStart : MonoBehaviour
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
			playerScript.downFactorSwitch = true;
			UnityEngine.Debug.Log("glide Start!");
		}
	}
}
