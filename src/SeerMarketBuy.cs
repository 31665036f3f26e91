/*
 * Each market button reads its item index from its parent's name, sends the matching pay code when
 * clicked, and reacts to pay result notifications. The pending flag set by Click blocks further
 * clicks and lets only a button with a request in flight act on results. A result counts as this
 * button's only when its PayItemType is the one paired with the index. Only then is the flag
 * cleared, and success grants rewards taken partly from SeerMarketDataProvider's list at the same
 * index.
 */
using UnityEngine;
using System.Collections;

public class SeerMarketBuy : MonoBehaviour {
	
	int thisItemNum;
	bool isPaySuccess;
	
	// Use this for initialization
	void Start () {
		// int.Parse throws if the parent's name is not a whole number; the index also selects the
		// entry in SeerMarketDataProvider's list.
		int thisitemnum = int.Parse(transform.parent.name);
		thisItemNum = thisitemnum;
		isPaySuccess = false;
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_FAILED);
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_CANCEL);
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_SUCCESS);
	}
	
	 void Click(){
		
		if(isPaySuccess)
		{
			return ;
		}
		// The index is read again on each click, so renaming the parent changes which item is
		// bought.
		int itempnum = int.Parse(transform.parent.name);
		thisItemNum = itempnum;
		
		isPaySuccess = true;
		// Indices 0 to 4 map to one pay code each; any other index sends no request.
		if(itempnum == 0)
			SeerPayServer.SharedPaySDK.PayItem("014");
		if(itempnum == 1)
			SeerPayServer.SharedPaySDK.PayItem("015");
		if(itempnum == 2)
			SeerPayServer.SharedPaySDK.PayItem("001");
		if(itempnum == 3)
			SeerPayServer.SharedPaySDK.PayItem("002");
		if(itempnum == 4)
			SeerPayServer.SharedPaySDK.PayItem("003");
		
	}
	
	public void SeerGamePaySuccess(Notification notif)
	{
		if (!isPaySuccess )
		{
			return;
		}
		
		PayItemType type = (PayItemType)System.Enum.Parse(typeof (PayItemType), notif.data["PayItemType"].ToString());
		RewardMarketItem(type);
	}
	
	public void RewardMarketItem(PayItemType type){
		
		IList market = SeerMarketDataProvider.GetMarketlistDatas();
		// For the three coin packs the amount is the entry's value: index 3 with SEERDOU25000 adds
		// 25000 coins. Gift packs use fixed amounts, since their value is 1.
		SeerMarketData reward = market[thisItemNum] as SeerMarketData;
		if((int)type == 0 && thisItemNum == 2)
		{
			ServiceFactory.SharedFactory.GetUserInfoService().AddCoinCount(reward.value);	
			isPaySuccess = false;
		}
		else if(type == PayItemType.SEERDOU25000 && thisItemNum == 3)
		{
			ServiceFactory.SharedFactory.GetUserInfoService().AddCoinCount(reward.value);					
			isPaySuccess = false;
		}
		else if(type == PayItemType.SEERDOU60000 && thisItemNum == 4)
		{
			ServiceFactory.SharedFactory.GetUserInfoService().AddCoinCount(reward.value);				
			isPaySuccess = false;
		}
		else if(type == PayItemType.GIFTKUXUAN && thisItemNum == 0)
		{	
			FlurryAgent.logEvent("PAY_FOR_KUXUAN_LIBAO");
			ServiceFactory.SharedFactory.GetUserInfoService().AddCoinCount(18888);
			ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.TAIL_ADDITION, 10);
			ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.PET_ADDITION, 10);
			
			isPaySuccess = false;
		}
		else if(type == PayItemType.GIFTCAOZHI && thisItemNum == 1)
		{	
			FlurryAgent.logEvent("PAY_FOR_CAOZHI_LIBAO");
			ServiceFactory.SharedFactory.GetUserInfoService().AddCoinCount(1888);
			ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.DIE_RUSH, 3);
			ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.SCORE_MULTIPLIER_UP, 3);
			isPaySuccess = false;
		}
		
		// The popup and coin refresh run even when type and index do not match, in which case the
		// flag stays set.
		ConmonPop.passShowSimpleMessage(this, transform.parent.position, "购买成功", false);
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_REFRESH_COIN_COUNT);
	}
	
	public void SeerGamePayFailed(Notification notif)
	{
		if (!isPaySuccess )
		{
			return;
		}
		
		PayItemType type = (PayItemType)System.Enum.Parse(typeof (PayItemType), notif.data["PayItemType"].ToString());
		Vector3 temp = Vector3.zero;
		
		// On a match the popup appears at the button's parent; otherwise it appears at the origin
		// and the flag stays set.
		if ((int)type == 0 && thisItemNum == 2)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		else if(type == PayItemType.SEERDOU25000 && thisItemNum == 3)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		else if(type == PayItemType.SEERDOU60000 && thisItemNum == 4)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		else if(type == PayItemType.GIFTKUXUAN && thisItemNum == 0)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		else if(type == PayItemType.GIFTCAOZHI && thisItemNum == 1)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		
		ConmonPop.passShowSimpleMessage(this, temp, "支付失败", false);
	}
	
	public void SeerGamePayCancle(Notification notif)
	{	
		if (!isPaySuccess )
		{
			return;
		}
		
		PayItemType type = (PayItemType)System.Enum.Parse(typeof (PayItemType), notif.data["PayItemType"].ToString());
		Vector3 temp = Vector3.zero;
		if ((int)type == 0 && thisItemNum == 2)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		else if(type == PayItemType.SEERDOU25000 && thisItemNum == 3)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		else if(type == PayItemType.SEERDOU60000 && thisItemNum == 4)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		else if(type == PayItemType.GIFTKUXUAN && thisItemNum == 0)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		else if(type == PayItemType.GIFTCAOZHI && thisItemNum == 1)
		{
			isPaySuccess = false;
			temp = transform.parent.position;
		}
		
		ConmonPop.passShowSimpleMessage(this, temp, "取消了支付", false);
	}
}
