/*
 * Shows the base score multiplier from the user info service at start and, on each refresh, the
 * player's current multiplier, both with one decimal.
 */
using UnityEngine;
using System.Collections;

public class UIScoreMultiplier : MonoBehaviour { 
	
	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_SCORE_MULTIPLIER_CONTROLLER);
		this.transform.GetComponent<UILabel>().text = ServiceFactory.SharedFactory.GetUserInfoService().GetBaseScoreMultiplier().ToString("f1");
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void UIInGameScoreMultiplierRefreshDelay()
	{
		// Turning child 0 off and on again re-runs its enable logic each refresh.
		transform.GetChild(0).gameObject.SetActive(false);
		transform.GetChild(0).gameObject.SetActive(true);
		this.transform.GetComponent<UILabel>().text = Player.sharedPlayer().currentScoreMultiplier.ToString("f1");
	}

	public IEnumerator UIInGameScoreMultiplierRefresh()
	{
		// All the work runs before the single yield, so starting this coroutine refreshes at once.
		UIInGameScoreMultiplierRefreshDelay();
		yield return null;
	}
}
