/*
 * Shows the player's badge level as a sprite. Start registers for the badge refresh notification,
 * and RefreshBadgeButton sets the first child's sprite name from the badge service's current
 * level.
 */
using UnityEngine;

/// <summary>
/// Badge button refresh.
/// 
/// This script manages badge button gameObject refresh.
/// </summary>
public class BadgeButtonRefresh:MonoBehaviour
{
	public BadgeButtonRefresh ()
	{
	}
	
	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_BADGE_BUTTON_REFRESH);
	}

	void Update ()
	{
	}
	
	void RefreshBadgeButton ()
	{
		int badgeLevel = ServiceFactory.SharedFactory.GetBadgeService ().GetBadgeLevel ();
		// Levels above 5 reuse the level-5 sprite, so level 7 shows "huizhang_xiao_5". Level 3
		// gives "huizhang_xiao_3".
		if (badgeLevel >= 5) {
			transform.GetChild (0).GetComponent<UISprite> ().spriteName = "huizhang_xiao_5";
		} else {
			transform.GetChild (0).GetComponent<UISprite> ().spriteName = "huizhang_xiao_" + badgeLevel.ToString ();
		}
	}
}
