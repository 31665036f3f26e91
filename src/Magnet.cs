/*
 * Pulls a pooled coin toward the player's magnet trigger once Suck has been called, and collects
 * it on contact with the player. Each frame, while isSuck is set, the coin moves a fraction of the
 * way toward the trigger. That fraction grows as the coin gets closer and as the road speed rises.
 * Once the coin falls behind the player, it switches to a stronger fixed pull. When the player's
 * collider touches the coin, a coin is added, the flags are cleared and the coin goes back to the
 * object pool.
 */
using UnityEngine;

public class Magnet : MonoBehaviour 
{
	public bool isSuck;
	private bool isFar;
	private GameObject magnet;

	public void Reset()
	{
		isSuck = false;
		isFar = false;
	}
	
	void Update()
	{
		if(isSuck)
		{
			// The trigger is looked up lazily by child name under the player and then cached for
			// the life of this pooled coin.
			if(magnet == null)
				magnet = Player.sharedPlayer().gameObject.transform.FindChild("MagnetTrigger").gameObject;

			// Pull scales with road speed: 1 at speed 25, 2 at speed 50.
			float flyawaySpeedFactor = Player.sharedPlayer().roadFollower.speed / 25f;

			if(!isFar){
				// Closeness is distance over 40, clamped to 1. For example, 10 units gives 0.25
				// and a ratio of 0.75, while 40 or more units gives a ratio of 0 and no pull.
				float linearValue = Vector3.Distance(transform.position, magnet.transform.position) / 40f;
				if(linearValue > 1){
					linearValue = 1;
				}
				
				float ratio = 1 - linearValue;
				
				Vector3 p = Player.sharedPlayer().transform.parent.InverseTransformPoint(transform.position);
				// The position is taken in the player's parent space, so z below -1 means the coin
				// is behind the player. isFar then stays set until Reset.
				if(p.z < -1f){
					isFar = true;
				}else{
					float ratioModified = Player.dt * ratio * 15 * flyawaySpeedFactor;

					transform.position = new Vector3(transform.position.x + (magnet.transform.position.x - transform.position.x) * ratioModified,
													transform.position.y + (magnet.transform.position.y - transform.position.y) * ratioModified,
													transform.position.z + (magnet.transform.position.z - transform.position.z) * ratioModified);
				}
			}else{
				// Behind the player, the pull no longer depends on distance and uses 25 in place
				// of 15 times the ratio.
				float ratioModified = Player.dt * 25 * flyawaySpeedFactor;
				
				transform.position = new Vector3(transform.position.x + (magnet.transform.position.x - transform.position.x) * ratioModified,
				                                transform.position.y + (magnet.transform.position.y - transform.position.y) * ratioModified,
				                                transform.position.z + (magnet.transform.position.z - transform.position.z) * ratioModified);
			}			
		}
	}

	public void Suck()
	{
		isSuck = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "PlayerNoumenon")
		{
			Player.sharedPlayer().UpdateCoin();
			// Flags are cleared before pooling so that a reused coin does not start out already
			// being sucked.
			Reset();
			ObjectPool.DefaultObjectPool.returnObjectToPool(gameObject);
		}
	}
}
