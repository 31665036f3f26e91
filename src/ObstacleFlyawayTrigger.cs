/*
 * When the player touches an obstacle part, the player dies unless enlargeInvincible is set. With
 * it set, the part's topmost ancestor is launched by the player's ObstacleFlyaway.
 */
using UnityEngine;

public class ObstacleFlyawayTrigger : MonoBehaviour 
{
	private ObstacleFlyaway flyaway;

	void Start () 
	{
		flyaway = Player.sharedPlayer().GetComponent<ObstacleFlyaway>();
	}
	
	void Update () 
	{
	
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "PlayerNoumenon"){
			if(!Player.sharedPlayer().enlargeInvincible){
				Player.sharedPlayer().Die(gameObject, false);
				return;
			}
			
			Transform t = this.transform;
			// The whole obstacle is launched, not just this part, by climbing to its root
			// transform.
			while(t.parent != null){
				t = t.transform.parent;
			}
			
			flyaway.Flyaway(t.gameObject);
			
			
		}
	}
}
