/*
 * Enlarge pickup: when the player's body enters it outside a death rush, it runs the public static
 * EnlargeStaticBehavior and then deactivates itself.
 */
using UnityEngine;

public class EnlargeStarter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "PlayerNoumenon") {
			// Any deathRushDuration of zero or above skips the pickup and leaves it active.
			if (Player.sharedPlayer().deathRushDuration >= 0) {
				return;
			}

			EnlargeStaticBehavior();

			// 放大
			gameObject.SetActive(false);
		}
	}
	
	public static void EnlargeStaticBehavior(){
		Player player = Player.sharedPlayer();
		player.GetComponent<Enlarge>().OnEnlarge();
		
		// Only ids 103, 102 and 104 play an eat effect; any other id still enlarges and counts the
		// pickup.
		int characterID = ServiceFactory.SharedFactory.GetLineUpService().GetLineUpFirstPostionCharacterId();
		if(characterID == 103){
			player.kaLuLuEatEnlarge.Play();
		}else if(characterID == 102){
			player.saiXiaoXiEatEnlarge.Play();		
		}else if(characterID == 104){
			player.aTieDaEatEnlarge.Play();		
		}
		
		// increase badge
		player.GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_ENLARGE_COLLECT, 1);
	}
}
