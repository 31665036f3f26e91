/*
 * Sells one bundle through the pay server and reacts to the pay result notifications it registers
 * for in Start. buy sets the pending flag and sends the request. Each result handler returns at
 * once unless the flag is set, then clears it, so a result is handled once and only after this
 * button's request. Success grants items for the ASSISTOOL type; failure and cancel only show a
 * popup.
 */
using UnityEngine;

public class RampageGiftBagButton : MonoBehaviour {
	
	/// <summary>
	/// True from the moment buy sends a request until the first result handler clears it.
	/// </summary>
	bool isPaySuccess;
	
	// Use this for initialization
	void Start () {
		
		isPaySuccess = false;
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_FAILED);
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_CANCEL);
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_SUCCESS);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void buy(){
	
		isPaySuccess = true;
		SeerPayServer.SharedPaySDK.PaySeerDouIsNotEnough(1, "030", false);
	}
	
	public void SeerGamePaySuccess(Notification notif)
	{
		if (!isPaySuccess )
		{
			return;
		}
		isPaySuccess = false;
		
		// Enum.Parse throws if the notification's PayItemType text is neither a member name nor a
		// number.
		PayItemType type = (PayItemType)System.Enum.Parse(typeof (PayItemType), notif.data["PayItemType"].ToString());
		
		if (type == PayItemType.ASSISTOOL)
		{
			FlurryAgent.logEvent("PAY_FOR_BAOZOU_LIBAO");
			// Grants 6888 coins plus five each of the two tools, only when the result is for the
			// ASSISTOOL type.
			ServiceFactory.SharedFactory.GetUserInfoService().AddCoinCount(6888);
			ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.MAGNET,5);
			ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.ENLARGE,5);	
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_REFRESH_COIN_COUNT);
		}
		
		// The popup and both refresh notifications run for any type once the flag was set, not
		// just ASSISTOOL.
		ConmonPop.passShowSimpleMessage(this, gameObject.transform.parent.position, "购买成功", false);
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_REFRESH_COIN_COUNT);
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_REFRESH_TOOL_COUNT);
	}
	
	public void SeerGamePayFailed(Notification notif)
	{	
		if (!isPaySuccess )
		{
			return;
		}
		isPaySuccess = false;
		
		PayItemType type = (PayItemType)System.Enum.Parse(typeof (PayItemType), notif.data["PayItemType"].ToString());
		
		// The popup shows only for the listed types or the enum value zero; any other type clears
		// the flag silently.
		if(type == PayItemType.UNLOCKKLL || type == PayItemType.UNLOCKATD || type == PayItemType.UPGRADE4 ||
			type == PayItemType.UPGRADE5ATD || type == PayItemType.UPGRADE5KLL || type == PayItemType.UPGRADE5SXX || 
			type == PayItemType.UPGRADEMAXATD || type == PayItemType.UPGRADEMAXKLL || type == PayItemType.UPGRADEMAXSXX ||
			type == PayItemType.SEERDOU25000 || (int)type == 0 || type == PayItemType.SEERDOU60000 || type == PayItemType.ASSISTOOL)
			ConmonPop.passShowSimpleMessage(this, Vector3.zero, "支付失败", false);
		
	}
	
	public void SeerGamePayCancle(Notification notif)
	{	
		if (!isPaySuccess )
		{
			return;
		}
		isPaySuccess = false;
		
		PayItemType type = (PayItemType)System.Enum.Parse(typeof (PayItemType), notif.data["PayItemType"].ToString());
		
		if(type == PayItemType.UNLOCKKLL || type == PayItemType.UNLOCKATD || type == PayItemType.UPGRADE4 ||
			type == PayItemType.UPGRADE5ATD || type == PayItemType.UPGRADE5KLL || type == PayItemType.UPGRADE5SXX || 
			type == PayItemType.UPGRADEMAXATD || type == PayItemType.UPGRADEMAXKLL || type == PayItemType.UPGRADEMAXSXX ||
			type == PayItemType.SEERDOU25000 || (int)type == 0 || type == PayItemType.SEERDOU60000 || type == PayItemType.ASSISTOOL)
			ConmonPop.passShowSimpleMessage(this, Vector3.zero, "取消了支付", false);
	}
}
