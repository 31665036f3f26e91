/*
 * Shows the result page once after being enabled: it credits the latest coin gain to the coin
 * total, moves itself to its parent's origin and fills four labels with score, coins, distance and
 * multiplier.
 */
using UnityEngine;

public class ResultControl : MonoBehaviour
{
	private bool shown;

	void Awake()
	{
		enabled = false;
	}

	void Update()
	{
		if (shown)
			return;
		// Set first, so the coins are credited only once however long the component stays enabled.
		shown = true;
		IUserInfoService us = ServiceFactory.SharedFactory.GetUserInfoService();
		us.AddCoinCount(us.GetLatestCoinGain());
		transform.localPosition = Vector3.zero;
		Transform page = transform.GetChild(0);
		page.gameObject.SetActive(true);
		page.GetChild(0).GetComponent<UILabel>().text = us.GetLatestScore() + "";
		page.GetChild(1).GetComponent<UILabel>().text = us.GetLatestCoinGain() + "";
		page.GetChild(2).GetComponent<UILabel>().text = us.GetLatestDist() + "";
		page.GetChild(3).GetComponent<UILabel>().text = "x" + us.GetLatestInGameScoreMultiplier().ToString("f1");
	}
}
