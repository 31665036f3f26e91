/*
 * Magnet pickup: when the player touches it, the magnet power-up starts, the collect stat is
 * counted and the pickup is hidden. Touches are ignored while deathRushDuration is 0 or more.
 */
using UnityEngine;

public class MagnetStator : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "PlayerNoumenon")
		{
			if(Player.sharedPlayer().deathRushDuration >= 0)
			{
				return;
			}
			
			MagnetStaticBehavior();


			gameObject.SetActive(false);
		}
	}

	public static void MagnetStaticBehavior(){
		Player player = Player.sharedPlayer();
		
		player.GetComponent<MagnetManager>().OnMagnet();
		Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_MAGNET_COLLECT, 1);
	}

	
}
