/*
 * Sets the road follower's speed from its backup value: a die rush multiplies the backup by
 * Player.rushSpeedFactor, and both ending calls restore the backup.
 */
using UnityEngine;

public class SpeedManager : MonoBehaviour
{
	RoadFollower Follower
	{
		get { return GetComponent<Player>().roadFollower; }
	}

	public void OnDieRush()
	{
		Follower.speed = Follower.speedBackup * Player.rushSpeedFactor;
	}

	public void OnDieRushEnd()
	{
		Follower.speed = Follower.speedBackup;
	}

	/// <summary>
	/// Acceleration is read as any speed above the backup, and gives false when the Player has no
	/// RoadFollower.
	/// </summary>
	public bool isInAccelerator()
	{
		return Follower != null && Follower.speed > Follower.speedBackup;
	}

	public void EndAccelerator()
	{
		Follower.speed = Follower.speedBackup;
	}
}
