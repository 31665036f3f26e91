/*
 * Puts the shared player on a lane by the sign of the number: any negative goes left, any positive
 * right, zero to the middle.
 */
using UnityEngine;

public class AutoTurner : MonoBehaviour
{
	// lane: -1 left, 0 middle, 1 right (Player.autoTurnerGivenPos, -2 = none).
	public static void PutOnCorrectLane(int lane)
	{
		Player player = Player.sharedPlayer();
		if (lane < 0)
			player.putOnLeft();
		else if (lane > 0)
			player.putOnRight();
		else
			player.setToMiddle();
	}
}
