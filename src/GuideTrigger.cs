using UnityEngine;

/// <summary>
/// A point of the tutorial level: the player passing it moves the guide a step on and posts the
/// step's notification (the finger and coach of the new step, or the guide end). An introType of 0
/// or more (0 left, 1 right, 2 up, 3 down) stops the player until that input, which the intro
/// accepts while the player has no control.
/// </summary>
public class GuideTrigger : MonoBehaviour
{
	public float introType = -1f;
	public string notification = NotificationConstant.UI_START_MOVE_FINGER;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "PlayerNoumenon")
		{
			ServiceFactory.SharedFactory.GetGuideService().SetGuideStepToNext();
			NotificationCenter.DefaultCenter.PostNotification(this, notification);
			if (introType >= 0f)
			{
				Player.sharedPlayer().setIntroType(introType);
				Player.sharedPlayer().introPause = true;
			}
		}
	}
}
