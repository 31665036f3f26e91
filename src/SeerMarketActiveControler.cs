/*
 * Shows and hides this object's first child on the market show and hide notifications registered
 * in Start; hiding also posts a home guide check notification.
 */
using UnityEngine;

public class SeerMarketActiveControler : MonoBehaviour {
	
	GameObject marketController;
	
	// Use this for initialization
	void Start () {
		
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.UI_MARKET_SHOW);
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.UI_MARKET_HIDE);
		marketController = transform.GetChild(0).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void MarketShow(){
		
		marketController.SetActive(true);
	
	}
	
	public void MarketHide(){
		marketController.SetActive(false);
		NotificationCenter.DefaultCenter.PostNotification(this,NotificationConstant.UI_HOME_ACTIVE_CHECK_GUIDE);
	}
}
