/*
 * Lazily shared service that credits a reward by type code: coin, diamond and strength codes go to
 * the user info service, the six tool codes map to tool types by position, each credit posts a
 * refresh notification, and unknown codes are only logged.
 */
using System;
using UnityEngine;

public class RewardService : IRewardService
{
	private static IRewardService sharedInstance;
	private static string[] TOOL_REWARDS = { "t000", "t001", "t002", "t003", "t004", "t005" };
	/// <summary>
	/// Parallel to TOOL_REWARDS: "t003" at index 3 adds to TAIL_ADDITION.
	/// </summary>
	private static TOOL_TYPE[] REWARD_TOOLS = { TOOL_TYPE.DIE_RUSH, TOOL_TYPE.SCORE_MULTIPLIER_UP, TOOL_TYPE.PET_ADDITION, TOOL_TYPE.TAIL_ADDITION, TOOL_TYPE.SHIELD, TOOL_TYPE.MAGNET };

	public static IRewardService SharedRewardService
	{
		get { return sharedInstance ?? (sharedInstance = new RewardService()); }
	}

	public void CollectReward(string rewardType, int count)
	{
		IUserInfoService userInfo = ServiceFactory.SharedFactory.GetUserInfoService();
		// Computed before the branches; it is -1 for any code that is not a tool, which then falls
		// through to the log.
		int tool = Array.IndexOf(TOOL_REWARDS, rewardType);
		if (rewardType == "d010" || rewardType == "t008")
		{
			userInfo.AddCoinCount(count);
			NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.UI_REFRESH_COIN_COUNT);
		}
		else if (rewardType == "d011")
		{
			userInfo.AddDiamondCount(count);
			NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.UI_REFRESH_DIAMOND_COUNT);
		}
		else if (rewardType == "d012")
		{
			userInfo.AddStrengthCount(count, true);
			NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.UI_REFRESH_STAMINA_COUNT);
		}
		else if (tool >= 0)
		{
			ServiceFactory.SharedFactory.GetToolService().AddToolCount(REWARD_TOOLS[tool], count);
			NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.UI_REFRESH_TOOL_COUNT);
		}
		else
		{
			Debug.Log("reward not collected: " + rewardType + " x" + count);
		}
	}
}
