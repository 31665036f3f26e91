/*
 * Attaches the tail the player has in use to the player's fourth child, inside a new container at
 * that child's origin. With no tail in use, nothing is created.
 */
using UnityEngine;

public class TailPositionFix : MonoBehaviour
{
	public void SetupTailPosition()
	{
		Tail usedTail = ServiceFactory.SharedFactory.GetTailService().GetUsedTail();
		if (usedTail == null)
			return;
		GameObject container = new GameObject("tailContainer");
		container.transform.parent = Player.sharedPlayer().transform.GetChild(3);
		container.transform.localPosition = Vector3.zero;
		GameObject tailModel = (GameObject)Instantiate(Resources.Load("tails/" + usedTail.model));
		tailModel.transform.parent = container.transform;
		// The model sits half a unit above and one unit behind the container.
		tailModel.transform.localPosition = new Vector3(0f, 0.5f, -1f);
	}
}
