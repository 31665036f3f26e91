/*
 * Handles the buy button of one market tool slot, where the parent object's name ("0" to "5")
 * picks both the tool and its price row. ToolBuy either spends coins or diamonds directly, or
 * starts an external payment and sets isPaySuccess so that only this slot reacts to the result.
 * The three pay-result handlers return at once unless that flag is set. On success they grant the
 * tool; for coin packs they also credit the pack and then charge the tool price. Failure and
 * cancel handlers clear the flag and show a message. Start must run before ToolBuy, since it fills
 * thisItemNum from the parent name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using Holoville.HOTween;
using Holoville;
using ConstKey;
using USpeedUI;
using BH;
using MM;
using SeerData.Service;

public class SeerMarketToolBuy : MonoBehaviour
{
	#region VARIABLES
	/// <summary>
	/// Slot index parsed from the parent name in Start; it picks the analytics event, the payment
	/// item, and, in the success handler, which tool and price row apply.
	/// </summary>
	private int								thisItemNum			= 0;
	/// <summary>
	/// Despite its name, true means an external payment started by this slot is still awaiting its
	/// result. Each handler ignores notifications while it is false, and each matching result
	/// resets it.
	/// </summary>
	private bool							isPaySuccess		= false;
	#endregion

	#region PUBLIC_METHODS
	void Start ()
	{
		// int.Parse throws if the parent's name is not a whole number, so slot objects must be
		// named by their index.
		int idx				= int.Parse(transform.parent.name);
		thisItemNum			= idx;
		isPaySuccess		= false;
		//购买物品界面物品支付成功，失败或取消的通知
		NotificationCenter.DefaultCenter.AddObserver ( this, NotificationConstant.SEER_PAY_GAME_FAILED );
		NotificationCenter.DefaultCenter.AddObserver ( this, NotificationConstant.SEER_PAY_GAME_CANCEL );
		NotificationCenter.DefaultCenter.AddObserver ( this, NotificationConstant.SEER_PAY_GAME_SUCCESS );
	}
	//读取要购买的工具和价钱
	public void ToolBuy ()
	{
		// The parent name chooses both the price row and the tool; for example, a parent named "3"
		// gives idx 3 and MAGNET, so markettools[3] must describe the magnet.
		string itemKind				= transform.parent.name;
		int idx					= -1;
		//物品id
		TOOL_TYPE	itemId					= TOOL_TYPE.SHIELD;
		if ( itemKind == "0" )
		{
			idx					= 0;
			itemId				= TOOL_TYPE.PET_ADDITION;  //尾巴多重召唤
		}
		else if ( itemKind == "1" )
		{
			idx					= 1;
			itemId				= TOOL_TYPE.TAIL_ADDITION;   //酷炫光芒
		}
		else if ( itemKind == "2" )
		{
			idx					= 2;
			itemId				= TOOL_TYPE.SHIELD;
		}
		else if ( itemKind == "3" )
		{
			idx					= 3;
			itemId				= TOOL_TYPE.MAGNET;
		}
		else if ( itemKind == "4" )
		{
			idx					= 4;
			itemId				= TOOL_TYPE.DIE_RUSH;
		}
		else if ( itemKind == "5" )
		{
			idx					= 5;
			itemId				= TOOL_TYPE.SCORE_MULTIPLIER_UP;
		}
		//价格数据读取
		IList<MarketToolData>	markettools			= MarketToolDataProvider.GetAllMarketToolData  ();
		// Row order in the market tool data must match the slot indices 0 to 5 mapped above.
		MarketToolData	markettool			= markettools[idx];
		string 					payType				= markettool.costType;
		Debug.LogError(payType+ "     " + markettool.id);
		// The price is stored as text and parsed here, so a non-numeric entry throws before any
		// balance or tool count changes.
		int 					price				= int.Parse ( markettool.price );
		//位置读取
		Vector3 					thisNodePos			= transform.parent.position;
		int						roleToolCount		= ServiceFactory.SharedFactory.GetToolService().GetToolCount ( itemId );
		// Buying is allowed only while the owned count is below limitCount; for example, with a
		// limit of 5, a player owning 4 may buy a fifth, while one owning 5 gets the limit
		// message.
		if ( roleToolCount < markettool.limitCount )
		{
			if ( payType == "t008" ) //赛尔豆
			{
				int			seerBean			= ServiceFactory.SharedFactory.GetUserInfoService()
					.GetCoinCount ();
				// Coin path: the tool is added and the price subtracted locally, then the coin
				// display refresh is posted.
				if ( seerBean >= price )
				{
					ServiceFactory.SharedFactory.GetToolService()
						.AddToolCount ( itemId, 1 );
					ServiceFactory.SharedFactory.GetUserInfoService()
						.AddCoinCount ( - price );
					//任务kpi
					ServiceFactory.SharedFactory.GetTaskService()
						.OnKPIChanged ( TaskService.TARGET_TYPE_USE_CION, 1 );
					//弹出购买成功
					ConmonPop.	passShowSimpleMessage ( this, thisNodePos, "购买成功" );
					NotificationCenter.DefaultCenter.PostNotification ( this, NotificationConstant.UI_REFRESH_COIN_COUNT );
					// Only slots 2 to 5 log an analytics event on a coin purchase.
					if(thisItemNum == 4)
					{
						FlurryAgent.logEvent("BUY_TOOL_YUQIAN_JIASHU");
					}else if(thisItemNum == 5)
					{
						FlurryAgent.logEvent("BUY_TOOL_SHUANGBEI_DEIFEN");
					}else if(thisItemNum == 2)
					{
						FlurryAgent.logEvent("BUY_TOOL_SHIELD");
					}else if(thisItemNum == 3)
					{
						FlurryAgent.logEvent("BUY_TOOL_MAGNET");
					}
				}
				else
				{
					// The flag keeps a second tap from opening another coin top-up while one is
					// pending. The matching success handler later credits the pack and completes
					// this purchase.
					if ( !isPaySuccess )
					{
						isPaySuccess			= true; 
						SeerPayServer.SharedPaySDK.PaySeerDouIsNotEnough ( price, "000", false );
					}
				}
			}
			// The diamond path mirrors the coin path, but when the balance is short it posts
			// UI_DIAMOND_SHORTAGE instead of starting a payment.
			if ( payType == "t009" )
			{
				//赛尔钻石
				int			seerDiamond			= ServiceFactory.SharedFactory.GetUserInfoService()
					.	GetDiamondCount ();
				if ( seerDiamond >= price )
				{
					if ( itemId == TOOL_TYPE.MYSTERIOUS_BOX )
					{
						transform.parent.parent.parent.GetChild( 0 ).gameObject.SetActive( true );
					}
					else
					{
						ServiceFactory.SharedFactory.GetToolService()
							.AddToolCount ( itemId, 1 );
					}
					ServiceFactory.SharedFactory.GetUserInfoService()
						.AddDiamondCount ( - price );
					//任务kpi
					ServiceFactory.SharedFactory.GetTaskService()
						.OnKPIChanged ( TaskService.TARGET_TYPE_DIAMONDS_USE, 1 );
					NotificationCenter.DefaultCenter.PostNotification ( this, NotificationConstant.UI_REFRESH_TOOL_COUNT );
					ConmonPop.	passShowSimpleMessage ( this, thisNodePos, "购买成功" );
				}
				else
				{
					NotificationCenter.DefaultCenter.PostNotification ( this, NotificationConstant.UI_DIAMOND_SHORTAGE );
				}
			}
			// External payment path: nothing is granted here, and the tool is added only when
			// SeerGamePaySuccess gets a GIFTDAOJU result while the flag is still set.
			if ( payType == "t010" )
			{
				////支付宝或手机支付相应附加
				if ( !isPaySuccess )
				{
					isPaySuccess			= true;  //防止一次支付误刷成支付成功
					if ( thisItemNum == 0 )  //尾巴多重召唤
					{
						SeerPayServer.SharedPaySDK.PayItem ( "016" );
					}
					if ( thisItemNum == 1 )  //酷炫光芒
					{
						SeerPayServer.SharedPaySDK.PayItem ( "016" );
					}
				}
			}

            // Posted for every attempt within the limit, including short-balance and pending ones,
            // so the tool counts redraw.
            NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_REFRESH_TOOL_COUNT);
        }
		else
		{
			//超过物品最大限制值
            ConmonPop.passShowSimpleMessage(this, thisNodePos, "物品数量已达上限");
		}
	}
	//支付游戏成功通知
	public void SeerGamePaySuccess ( Notification notif )
	{
		if ( !isPaySuccess )
		{
			return;
		}
		// Enum.Parse throws if the PayItemType entry is not a member name of PayItemType.
		PayItemType			payType				= (PayItemType)Enum.Parse ( typeof ( PayItemType ), notif.data["PayItemType"].ToString() );
		// Stays at Vector3.zero if no branch below matches, and the final popup is then shown at
		// that position.
		Vector3				thisItemPos			= Vector3.zero;
		// GIFTDAOJU is honoured only by slots 0 and 1, the ones that request it in ToolBuy.
		if ( payType == PayItemType.GIFTDAOJU && thisItemNum == 0 ) //尾巴多重召唤
		{
			isPaySuccess		= false;
			thisItemPos			= transform.parent.position;
			ServiceFactory.SharedFactory.GetToolService()
				.AddToolCount ( TOOL_TYPE.PET_ADDITION, 1 );
			FlurryAgent.logEvent("PAY_FOR_DUOCHONGZHAOHUAN");
		}
		else if ( payType == PayItemType.GIFTDAOJU && thisItemNum == 1 ) //酷炫光芒
		{
			isPaySuccess		= false;
			thisItemPos			= transform.parent.position;
			ServiceFactory.SharedFactory.GetToolService()
				.AddToolCount ( TOOL_TYPE.TAIL_ADDITION, 1 );
			FlurryAgent.logEvent("PAY_FOR_KUXUANGUANGMANG");
		}
		else if ( payType == PayItemType.SEERDOU4000 )
		{
			FlurryAgent.logEvent("PAY_FOR_4000_SEER_DOU");
			isPaySuccess		= false;
			// Coin top-up success: the pack amount from market list row 2 is credited, then the
			// pending purchase is finished by granting the tool and charging its price. With pack
			// value V and price P, the balance changes by V minus P.
			IList				marketListDatas		= SeerMarketDataProvider.GetMarketlistDatas ();
			SeerMarketData		marketData			= marketListDatas[2] as SeerMarketData;
			ServiceFactory.SharedFactory.GetUserInfoService()
				.AddCoinCount ( marketData.value );
			// Slot 2 gives SHIELD, 3 gives MAGNET, 4 gives DIE_RUSH and any other slot gives
			// SCORE_MULTIPLIER_UP.
			TOOL_TYPE			markettoolId		= TOOL_TYPE.SHIELD;
			if ( thisItemNum == 2 )
			{
				markettoolId		= TOOL_TYPE.SHIELD;
			}
			else if ( thisItemNum == 3 )
			{
				markettoolId		= TOOL_TYPE.MAGNET;
			}
			else if ( thisItemNum == 4 )
			{
				markettoolId		= TOOL_TYPE.DIE_RUSH;
			}
			else
			{
				markettoolId		= TOOL_TYPE.SCORE_MULTIPLIER_UP;
			}
			ServiceFactory.SharedFactory.GetToolService()
				.AddToolCount ( markettoolId, 1 );
			//价格数据读取
			IList<MarketToolData>	markettools			= MarketToolDataProvider.GetAllMarketToolData  ();
			MarketToolData	markettool			= markettools[thisItemNum];
			thisItemPos		= transform.parent.position;
			ServiceFactory.SharedFactory.GetUserInfoService()
				.AddCoinCount ( -int.Parse (  markettool.price ));
			//任务kpi
			ServiceFactory.SharedFactory.GetTaskService()
				.OnKPIChanged ( TaskService.TARGET_TYPE_USE_CION, 1 );
			NotificationCenter.DefaultCenter.PostNotification ( this, NotificationConstant.UI_REFRESH_COIN_COUNT );
		}
		else if ( payType == PayItemType.SEERDOU60000 )
		{
			FlurryAgent.logEvent("PAY_FOR_60000_SEER_DOU");
			isPaySuccess		= false;
			IList				marketListDatas		= SeerMarketDataProvider.GetMarketlistDatas ();
			// Same sequence as the 4000 branch, but the credit comes from row 4 of the market
			// list.
			SeerMarketData		marketData			= marketListDatas[4] as SeerMarketData;
			ServiceFactory.SharedFactory.GetUserInfoService()
				.AddCoinCount ( marketData.value );
			TOOL_TYPE			markettoolId		= TOOL_TYPE.SHIELD;
			if ( thisItemNum == 2 )
			{
				markettoolId		= TOOL_TYPE.SHIELD;
			}
			else if ( thisItemNum == 3 )
			{
				markettoolId		= TOOL_TYPE.MAGNET;
			}
			else if ( thisItemNum == 4 )
			{
				markettoolId		= TOOL_TYPE.DIE_RUSH;
			}
			else
			{
				markettoolId		= TOOL_TYPE.SCORE_MULTIPLIER_UP;
			}
			ServiceFactory.SharedFactory.GetToolService()
				.AddToolCount ( markettoolId, 1 );
			//价格数据读取
			IList<MarketToolData>	markettools			= MarketToolDataProvider.GetAllMarketToolData  ();
			MarketToolData	markettool			= markettools[thisItemNum];
			thisItemPos		= transform.parent.position;
			ServiceFactory.SharedFactory.GetUserInfoService()
				.AddCoinCount ( -int.Parse (  markettool.price ));
			//任务kpi
			ServiceFactory.SharedFactory.GetTaskService()
				.OnKPIChanged ( TaskService.TARGET_TYPE_USE_CION, 1 );
			NotificationCenter.DefaultCenter.PostNotification ( this, NotificationConstant.UI_REFRESH_COIN_COUNT );
		}
		else if ( payType == PayItemType.SEERDOU25000 )
		{
			FlurryAgent.logEvent("PAY_FOR_25000_SEER_DOU");
			isPaySuccess		= false;
			IList				marketListDatas		= SeerMarketDataProvider.GetMarketlistDatas ();
			// Same sequence again, crediting row 3 of the market list.
			SeerMarketData		marketData			= marketListDatas[3] as SeerMarketData;
			ServiceFactory.SharedFactory.GetUserInfoService()
				.AddCoinCount ( marketData.value );
			TOOL_TYPE			markettoolId		= TOOL_TYPE.SHIELD;
			if ( thisItemNum == 2 )
			{
				markettoolId		= TOOL_TYPE.SHIELD;
			}
			else if ( thisItemNum == 3 )
			{
				markettoolId		= TOOL_TYPE.MAGNET;
			}
			else if ( thisItemNum == 4 )
			{
				markettoolId		= TOOL_TYPE.DIE_RUSH;
			}
			else
			{
				markettoolId		= TOOL_TYPE.SCORE_MULTIPLIER_UP;
			}
			ServiceFactory.SharedFactory.GetToolService()
				.AddToolCount ( markettoolId, 1 );
			//价格数据读取
			IList<MarketToolData>	markettools			= MarketToolDataProvider.GetAllMarketToolData  ();
			MarketToolData	markettool			= markettools[thisItemNum];
			thisItemPos		= transform.parent.position;
			ServiceFactory.SharedFactory.GetUserInfoService()
				.AddCoinCount ( -int.Parse (  markettool.price ));
			//任务kpi
			ServiceFactory.SharedFactory.GetTaskService()
				.OnKPIChanged ( TaskService.TARGET_TYPE_USE_CION, 1 );
			NotificationCenter.DefaultCenter.PostNotification ( this, NotificationConstant.UI_REFRESH_COIN_COUNT );
		}
		// Reached for any pay type once the flag was set, so the refresh and popup appear even
		// when no branch matched and the flag stays set.
		NotificationCenter.DefaultCenter.PostNotification ( this, NotificationConstant.UI_REFRESH_TOOL_COUNT );
		ConmonPop.	passShowSimpleMessage ( this, thisItemPos, "购买成功" );
	}
	//游戏支付失败
	public void SeerGamePayFailed ( Notification notif )
	{
		if ( !isPaySuccess )
		{
			return;
		}
		PayItemType			payType				= (PayItemType)Enum.Parse ( typeof ( PayItemType ), notif.data["PayItemType"].ToString() );
		Vector3				thisItemPos			= Vector3.zero;
		if ( payType == PayItemType.GIFTDAOJU && thisItemNum == 0 ) //尾巴多重召唤
		{
			// Only the flag is cleared, since nothing was granted or charged before the payment
			// result.
			isPaySuccess		= false;
			thisItemPos			= transform.parent.position;
		}
		else if ( payType == PayItemType.GIFTDAOJU && thisItemNum == 1 ) //酷炫光芒
		{
			isPaySuccess		= false;
			thisItemPos			= transform.parent.position;
		}
		else if ( payType == PayItemType.SEERDOU25000 || payType == PayItemType.SEERDOU4000 || payType == PayItemType.SEERDOU60000)
		{
			isPaySuccess		= false;
			thisItemPos			= transform.parent.position;
		}
		// Shown for every failure that passes the guard, at Vector3.zero when no branch matched.
		ConmonPop.	passShowSimpleMessage ( this, thisItemPos, "支付失败" );
			
	}
	//支付取消
	public void SeerGamePayCancle ( Notification notif )
	{
		if ( !isPaySuccess )
		{
			return;
		}
		// Same branching as the failure handler; only the popup text differs.
		PayItemType			payType				= (PayItemType)Enum.Parse ( typeof ( PayItemType ), notif.data["PayItemType"].ToString() );
		Vector3				thisItemPos			= Vector3.zero;
		if ( payType == PayItemType.GIFTDAOJU && thisItemNum == 0 ) //尾巴多重召唤
		{
			isPaySuccess		= false;
			thisItemPos			= transform.parent.position;
		}
		else if ( payType == PayItemType.GIFTDAOJU && thisItemNum == 1 ) //酷炫光芒
		{
			isPaySuccess		= false;
			thisItemPos			= transform.parent.position;
		}
		else if ( payType == PayItemType.SEERDOU25000 || payType == PayItemType.SEERDOU4000 || payType == PayItemType.SEERDOU60000)
		{
			isPaySuccess		= false;
			thisItemPos			= transform.parent.position;
		}
		ConmonPop.	passShowSimpleMessage ( this, thisItemPos, "取消了支付" );
	}
	#endregion
}
