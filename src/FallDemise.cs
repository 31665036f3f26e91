/*
 * Fall trigger: the player's body entering calls fallDown unless the player is invincible or in an
 * autopilot jump, passing this object's LocalYRecorder height, or 0 when it has none.
 */
using UnityEngine;

public class FallDemise : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name == "PlayerNoumenon") 
		{
			if (Player.sharedPlayer().isInvincible() || Player.sharedPlayer().isJumpingByAutoPilot)
			{
				return;
			}
			else
			{
				LocalYRecorder localYRecorder = GetComponent<LocalYRecorder>();
				if (localYRecorder != null)
				{
					Player.sharedPlayer().fallDown(localYRecorder.GetLocalY());
				}
				else
				{
					Player.sharedPlayer().fallDown(0);
				}
			}
		}
	}
}
