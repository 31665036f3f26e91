/*
 * Keeps badge progress in the PreviewLabs PlayerPrefs store and maps each badge level to fixed
 * thresholds, names and rewards. Each getter writes a default (0, -1 or false) the first time its
 * key is missing, so the key exists from then on. UpdateBadgeLock compares the user's base score
 * multiplier against the current level's required multiple and, once it is met, raises both the
 * can-do and notice flags. UpdateToNextBadge raises the level, clears the can-do flag and rechecks
 * the lock for the new level. GetBadgeChallangeReward unlocks lineup slots for some levels.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;


public class BadgeService: IBadgeService
{
	public static string BADGE_LEVEL_KEY="BADGE_LEVEL_KEY";
	//任务ID
	static string LAST_ACTIVE_BADGE_TASK_ID_KEY="LAST_ACTIVE_BADGE_TASK_KEY";//一直都存储着
	static string BADGE_TASK_COMPLETE_KEY="BADGE_TASK_COMPLETE_KEY";//一直都存储着
	
	/// <summary>
	/// Set true once the multiplier reaches the current level's threshold and cleared on every
	/// level-up.
	/// </summary>
	static string CAN_DO_BADGE_CHALLANGE_KEY = "CAN_DO_BADGE_CHALLANGE_KEY";
	/// <summary>
	/// UpdateBadgeLock raises this together with the can-do flag, but UpdateToNextBadge never
	/// clears it, so it stays set until SetNoticeBadgeChallange is called.
	/// </summary>
	static string NOTICE_BADGE_CHALLANGE_KEY = "NOTICE_BADGE_CHALLANGE_KEY";

	public int GetBadgeLevel ()
	{
		// The first read seeds level 0, so a new player starts at level 0.
		if(!PlayerPrefs.HasKey(BADGE_LEVEL_KEY)){
			PlayerPrefs.SetInt(BADGE_LEVEL_KEY,0,true);
		}
		return PlayerPrefs.GetInt(BADGE_LEVEL_KEY);
	}

	public void SetBadgeLevel (int level)
	{
		PlayerPrefs.SetInt(BADGE_LEVEL_KEY,level,true);
	}

	/// <summary>
	/// Gives the base score multiplier needed to unlock the challenge at a level; at level 1, a
	/// multiplier of 8.5 unlocks it and 8.4 does not.
	/// </summary>
	public float GetBadgeRequiredScoreMultiple (int badgeLevel)
	{
		if (badgeLevel == 0) {
			return 3.5f;
		} else if (badgeLevel == 1) {
			return 8.5f;
		} else if (badgeLevel == 2) {
			return 10f;
		} else if (badgeLevel == 3) {
			return 12f;
		} else if (badgeLevel == 4) {
			return 53f;
		} else if (badgeLevel == 5) {
			return 99f;
		} else if (badgeLevel == 6) {
			return 99f;
		} else if (badgeLevel == 7) {
			return 99f;
		} else if (badgeLevel == 8) {
			return 99f;
		}
		// Levels outside 0–8 give -1, and in UpdateBadgeLock any multiplier of at least -1 meets
		// that.
		return -1.0f;
	}

	/// <summary>
	/// Covers levels 0–9, one more than the other tables; level 8 jumps to 10 and level 9 to 15,
	/// and any other level gives -1.
	/// </summary>
	public float GetBadgeScoreMultiple (int badgeLevel)
	{
		if (badgeLevel == 0) {
			return 0;
		} else if (badgeLevel == 1) {
			return 1f;
		} else if (badgeLevel == 2) {
			return 2f;
		} else if (badgeLevel == 3) {
			return 3f;
		} else if (badgeLevel == 4) {
			return 4f;
		} else if (badgeLevel == 5) {
			return 5f;
		} else if (badgeLevel == 6) {
			return 6f;
		} else if (badgeLevel == 7) {
			return 7f;
		} else if (badgeLevel == 8) {
			return 10f;
		} else if (badgeLevel == 9) {
			return 15f;
		} 
		return -1.0f;
	}

	/// <summary>
	/// Names exist for levels 0–8 only; any other level returns an empty string.
	/// </summary>
	public string GetBadgeChallangeName (int badgeLevel)
	{
		if (badgeLevel == 0) {
			return "青铜挑战";
		} else if (badgeLevel == 1) {
			return "白银挑战";
		} else if (badgeLevel == 2) {
			return "黄金挑战";
		} else if (badgeLevel == 3) {
			return "铂金挑战";
		} else if (badgeLevel == 4) {
			return "钻石挑战";
		} else if (badgeLevel == 5) {
			return "王者挑战";
		} else if (badgeLevel == 6) {
			return "阿瑞斯挑战";
		} else if (badgeLevel == 7) {
			return "阿波罗挑战";
		} else if (badgeLevel == 8) {
			return "雅典娜挑战";
		} 
		return string.Empty;
	}

	/// <summary>
	/// Uses the same level keys as GetBadgeChallangeName, so for any level both return a name or
	/// both return empty.
	/// </summary>
	public string GetNextBadgeName (int badgeLevel)
	{
		if (badgeLevel == 0) {
			return "青铜徽章";
		} else if (badgeLevel == 1) {
			return "白银徽章";
		} else if (badgeLevel == 2) {
			return "黄金徽章";
		} else if (badgeLevel == 3) {
			return "铂金徽章";
		} else if (badgeLevel == 4) {
			return "钻石徽章";
		} else if (badgeLevel == 5) {
			return "王者徽章";
		} else if (badgeLevel == 6) {
			return "阿瑞斯徽章";
		} else if (badgeLevel == 7) {
			return "阿波罗徽章";
		} else if (badgeLevel == 8) {
			return "雅典娜徽章";
		} 
		return string.Empty;
	}

	public string GetRewardDescription (int badgeLevel)
	{
		if (badgeLevel == 0) {
			return "2号队伍位置";
		} else if (badgeLevel == 1) {
			return "日赛资格";
		} else if (badgeLevel == 2) {
			return "宠物功能";
		} else if (badgeLevel == 3) {
			return "周赛资格";
		} else if (badgeLevel == 4) {
			return "3号队伍位置";
		} else if (badgeLevel == 5) {
			return "精灵功能";
		} else if (badgeLevel == 6) {
			return "4号队伍位置";
		} else if (badgeLevel == 7) {
			// Levels 7 and 8 return null while out-of-range levels return an empty string, so
			// callers must handle both.
			return null;
		} else if (badgeLevel == 8) {
			return null;
		} 
		return string.Empty;
	}
	//存储进度第几个任务的id
	public int GetLastActiveBadgeTaskId ()
	{
		// -1 is the default when no task id has been stored yet.
		if(!PlayerPrefs.HasKey(LAST_ACTIVE_BADGE_TASK_ID_KEY)){
			PlayerPrefs.SetInt(LAST_ACTIVE_BADGE_TASK_ID_KEY,-1,true);
		}
		return PlayerPrefs.GetInt(LAST_ACTIVE_BADGE_TASK_ID_KEY);
	}

	public void SetLastActiveBadgeTaskId (int id)
	{
		PlayerPrefs.SetInt(LAST_ACTIVE_BADGE_TASK_ID_KEY,id,true);
	}
	
	//判断 当前徽章任务是否完成
	public bool JudgeCompleteBadgeTask ()
	{
		if(!PlayerPrefs.HasKey(BADGE_TASK_COMPLETE_KEY)){
			PlayerPrefs.SetBool(BADGE_TASK_COMPLETE_KEY,false,true);
		}
		return PlayerPrefs.GetBool(BADGE_TASK_COMPLETE_KEY);

	}
	
	public void SetCompleteBadgeTask (bool boolean)
	{
		PlayerPrefs.SetBool(BADGE_TASK_COMPLETE_KEY,boolean,true);
	}

	public bool GetCanDoBadgeChallange ()
	{
		// Defaults to false, so a new player cannot start a challenge until UpdateBadgeLock has
		// passed.
		if(!PlayerPrefs.HasKey(CAN_DO_BADGE_CHALLANGE_KEY)){
			PlayerPrefs.SetBool(CAN_DO_BADGE_CHALLANGE_KEY,false,true);
		}
		return PlayerPrefs.GetBool(CAN_DO_BADGE_CHALLANGE_KEY);
	}

	public void SetCanDoBadgeChallange (bool boolean)
	{
		PlayerPrefs.SetBool(CAN_DO_BADGE_CHALLANGE_KEY,boolean,true);
	}
	
	public bool GetNoticeBadgeChallange ()
	{
		if(!PlayerPrefs.HasKey(NOTICE_BADGE_CHALLANGE_KEY)){
			PlayerPrefs.SetBool(NOTICE_BADGE_CHALLANGE_KEY,false,true);
		}
		return PlayerPrefs.GetBool(NOTICE_BADGE_CHALLANGE_KEY);
	}
	
	public void SetNoticeBadgeChallange (bool boolean)
	{
		PlayerPrefs.SetBool(NOTICE_BADGE_CHALLANGE_KEY,boolean,true);
	}

	public void UpdateBadgeLock ()
	{
		bool canDoBadgeChallange = this.GetCanDoBadgeChallange();
		// Acts only while the challenge is still locked, so repeated calls after unlocking leave
		// both flags unchanged.
		if(!canDoBadgeChallange)//还没有开启
		{

			//如果满足条件
			int level = this.GetBadgeLevel();
			// At level 0 a multiplier of 4.0 is at least 3.5, so both flags are set.
			if (UserInfoService.SharedUserInfoService.GetBaseScoreMultiplier() >= this.GetBadgeRequiredScoreMultiple(level)) {
				//开启，需要闪烁
				this.SetCanDoBadgeChallange(true);
				this.SetNoticeBadgeChallange(true);
			}
		}
	}
	
	public void UpdateToNextBadge ()
	{
		
		int badgeLevel = this.GetBadgeLevel ();
		// Writes the key directly instead of calling SetBadgeLevel, with the same effect.
		PlayerPrefs.SetInt(BADGE_LEVEL_KEY,badgeLevel + 1,true);
		this.SetCanDoBadgeChallange(false);//只重置开启状态，而通知是在更新的时候处理
		// This must follow the reset above, because UpdateBadgeLock only checks while the flag is
		// false. Going from level 0 to 1 with a multiplier of 9 (at least 8.5) opens the next
		// challenge at once.
		this.UpdateBadgeLock();//已解锁下一个徽章
        // Only new levels 2 to 5 are reported; going from 1 to 2 reports 2, and going from 5 to 6
        // reports nothing.
        if ((badgeLevel + 1) >= 2 && (badgeLevel + 1) <= 5) {
			ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_GET_BADGE, badgeLevel + 1);	
		}
	}

	public void GetBadgeChallangeReward ()
	{
		// Reads the level stored now, so whether this runs before or after UpdateToNextBadge
		// decides which level's reward is granted.
		int badgeLevel = this.GetBadgeLevel ();
		if (badgeLevel == 0) {
			// Levels 0 and 4 unlock lineup slots 1 and 2; levels 1–3 and 5–8 change nothing here.
			ServiceFactory.SharedFactory.GetLineUpService().SetSlotStatusToUnLock(1);
		} else if (badgeLevel == 1) {
			//添加资格，在我这里没必要dosomething
		} else if (badgeLevel == 2) {
			//不用处理
		} else if (badgeLevel == 3) {
			//添加资格，在我这里没必要dosomething
		} else if (badgeLevel == 4) {
			ServiceFactory.SharedFactory.GetLineUpService().SetSlotStatusToUnLock(2);
		} else if (badgeLevel == 5) {
		} else if (badgeLevel == 6) {
		} else if (badgeLevel == 7) {

		} else if (badgeLevel == 8) {
			//do nothing
		} else {
			// Reached only for levels outside 0–8, and only logs.
			Debug.Log("Level out of range");
		}
	}
}
