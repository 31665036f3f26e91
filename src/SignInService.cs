/*
 * Tracks the player's monthly sign-in and the prize for each signed day. LoadSignInPrize reads a
 * prize table from the SignInList text resource into a list indexed by day. CheckMonthChange
 * resets the day count and reopens the daily allowance when the month changes. SetSignIn spends
 * that allowance to add one day, and CollectSignPrize sends the prize for the current count to the
 * reward service. Counters are kept in PreviewLabs PlayerPrefs, and the time service holds the
 * allowance under SIGN_IN_IS_COMPLETE_KEY.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// SignInService 签到服务类
/// </summary>
public class SignInService : ISignInService
{
	private TextAsset allSignInPrizeTextData;

	/// <summary>
	/// Filled only by LoadSignInPrize; entry n holds the prize for signed day n+1.
	/// </summary>
	private IList<SignInPrize> allSignInPrize;

	//该月签到
	public static string SIGN_IN_IS_COMPLETE_KEY = "SIGN_IN_IS_COMPLETE_KEY";
	//当月连续签到天数
	public static string SIGN_IN_TOTAL_DAY_KEY = "SIGN_IN_TOTAL_DAY_KEY";
	//签到月份
	public static string SIGN_IN_MONTH_KEY = "SIGN_IN_MONTH_KEY";

	//预加载当月签到奖励列表信息(加载来自本地的文本数据)
	public void LoadSignInPrize()
	{
		allSignInPrize = new List<SignInPrize>();
		
		allSignInPrizeTextData = (TextAsset)Resources.Load("SignInList");
		
		string[] data = allSignInPrizeTextData.text.Split('\n');
		
		int num = 0;
		
		// Sets how many lines to read: num becomes one past the first empty line, or the total
		// line count if no line is empty. For example, the lines "hdr", "A 5", "B 2" and "" give
		// num 4.
		for(int p = 0;p < data.Length;p++)
		{
			if(data[p].Length == 0)
			{
				num = p + 1;
				
				break;
			}
			else
			{
				num = data.Length;
			}
		}
		
		for(int i = 1; i < num;i++)
		{
			SignInPrize signInPrize = new SignInPrize();

			//如果没有数据则停止添加
			if(data[i].Trim().Length == 0)
			{
				break;
			}

			// Fields are split on tabs and spaces. Column 0 is kept as the prize type text, and
			// column 1 must parse as an integer; otherwise int.Parse throws, leaving the list with
			// only the earlier rows.
			string[] object_signInPrizes = data[i].Split(new char[]{'\t',' '});
			
			object_signInPrizes = DeleteStringBlank.DeleteBlank(object_signInPrizes);
			
			//对象编号
			string prizType = object_signInPrizes[0];
			
			signInPrize.prizeTypeNumber = prizType;

			//奖品数量
			int prizCount = int.Parse(object_signInPrizes[1]);

			signInPrize.count = prizCount;

			//添加奖品
			allSignInPrize.Add(signInPrize);
		}
	}

	//取得该月奖励列表信息
	public IList<SignInPrize> GetAllSignInPrize()
	{
		return allSignInPrize;
	}
	
	//取得当月天数
	public int GetDaysOfCurrentMounth()
	{
		DateTime dt = DateTime.Now;

		return DateTime.DaysInMonth(dt.Year, dt.Month);
	}
	
	//取得本月签到天数
	public int GetSignInTotalDay()
	{
		//如果没有签到记录，则设置一个初始化的默认值(0天)
		if(!PlayerPrefs.HasKey(SIGN_IN_TOTAL_DAY_KEY))
		{
			// Stores 0 so that a first-time player reads a count of 0.
			PlayerPrefs.SetInt(SIGN_IN_TOTAL_DAY_KEY, 0, true);
		}

		return PlayerPrefs.GetInt(SIGN_IN_TOTAL_DAY_KEY);
	}
	
	//设定签到属性
	public void SetSignIn()
	{
		// A day is added only while the time service reports an allowance above 0 for the key.
		// Spending that allowance means a repeated call adds nothing until CheckMonthChange
		// registers the allowance again.
		if(ServiceFactory.SharedFactory.GetTimeService().GetDailyAmount(SIGN_IN_IS_COMPLETE_KEY) > 0)
		{
			int currentSignInDay = GetSignInTotalDay();

			PlayerPrefs.SetInt(SIGN_IN_TOTAL_DAY_KEY, currentSignInDay + 1, true);
			
			ServiceFactory.SharedFactory.GetTimeService().UseDailyAmountCount(SIGN_IN_IS_COMPLETE_KEY);
		}
	}
	
	//检查月份
	public void CheckMonthChange()
	{
		DateTime dt = DateTime.Now;

		if(!PlayerPrefs.HasKey(SIGN_IN_MONTH_KEY))
		{
			// On the first run this stores the current month and opens one sign-in, so the
			// comparison below finds no change.
			PlayerPrefs.SetInt(SIGN_IN_MONTH_KEY, dt.Month, true);
			ServiceFactory.SharedFactory.GetTimeService().RegisterDailyAmount(SIGN_IN_IS_COMPLETE_KEY, 1);
		}

		int userMouth = PlayerPrefs.GetInt(SIGN_IN_MONTH_KEY);

		// When the stored month differs from the current one, the day's sign-in is open again and
		// the day count goes back to 0. Only the month number is compared, so the same month a year
		// later is not treated as a change.
		if(userMouth != dt.Month)
		{
			PlayerPrefs.SetInt(SIGN_IN_MONTH_KEY, dt.Month, true);
			//清空签到
			ServiceFactory.SharedFactory.GetTimeService().RegisterDailyAmount(SIGN_IN_IS_COMPLETE_KEY, 1);

			PlayerPrefs.SetInt(SIGN_IN_TOTAL_DAY_KEY, 0, true);
		}
	}
	
	//领取签到奖励
	public void CollectSignPrize()
	{
		//第几天
		int days = GetSignInTotalDay();
		
		IList<SignInPrize> signInPrizeList = GetAllSignInPrize();

		// Day n takes list index n-1, so the count must be at least 1 (after SetSignIn) and no
		// larger than the number of loaded prizes, or the indexer throws.
		SignInPrize signInPrize = signInPrizeList[days - 1];

		//发送领取签到奖励请求
		ServiceFactory.SharedFactory.GetRewardService().CollectReward(signInPrize.prizeTypeNumber, signInPrize.count);
	}
}
