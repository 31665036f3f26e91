/*
 * Covers the time service's countdowns and its daily, offset and total allowances, each stored in
 * PlayerPrefs under a key prefix plus the allowance's name. Time is wound back by writing an older
 * stamp under that key, and the next read settles the elapsed time. Sign-in, guide progress, user
 * currencies with stamina refill, and reward collection by type are checked against the same
 * stored state.
 */
using System;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

namespace GameTests;

using Assert = Xunit.Assert;

// Time, sign-in, guide, user-info and reward jobs through ServiceFactory.SharedFactory.
public class AccountServiceTests : GameTest
{
	static ServiceFactory F => ServiceFactory.SharedFactory;
	/// <summary>
	/// Inside this class, Time names this TimeService property, not UnityEngine.Time.
	/// </summary>
	static TimeService Time => (TimeService)F.GetTimeService();
	/// <summary>
	/// Yesterday's day of the month as two digits, written where a daily allowance stores its last
	/// day.
	/// </summary>
	static string Yesterday => DateTime.Now.AddDays(-1).ToString("dd");

	[Fact]
	public void CountdownRemainsAndCountsElapsedIntervals()
	{
		Time.RegisterCountDown("CD", 60);
		Assert.InRange(Time.GetCountDownRemainedDuration("CD"), 58, 60);
		Assert.Equal(0, Time.GetCountDownAmount("CD"));
		PlayerPrefs.SetString(TimeService.countLastTime + "CD", DateTime.Now.AddSeconds(-130).ToString());
		// 130 seconds ago gives two whole 60-second intervals, and 60 - 130 = -70 remains, inside
		// -72 to -69.
		Assert.Equal(2, Time.GetCountDownAmount("CD"));
		Assert.InRange(Time.GetCountDownRemainedDuration("CD"), -72, -69);
		Time.ResetCountDown("CD");
		Assert.InRange(Time.GetCountDownRemainedDuration("CD"), 58, 60);
		// An unregistered name throws rather than returning a default.
		Assert.Throws<Exception>(() => Time.GetCountDownRemainedDuration("none"));
		Assert.Throws<Exception>(() => Time.UseDailyAmountCount("none"));
	}

	[Fact]
	public void DailyAllowanceRefillsOnANewDayAndTotalNeverDoes()
	{
		Time.RegisterDailyAmount("D", 2);
		// A third use of an allowance of 2 leaves 0, not -1.
		for (int i = 0; i < 3; i++) Time.UseDailyAmountCount("D");
		Assert.Equal(0, Time.GetDailyAmount("D"));
		PlayerPrefs.SetString(TimeService.dailyLastTime + "D", Yesterday);
		// A stored day of yesterday refills the allowance to 2.
		Assert.Equal(2, Time.GetDailyAmount("D"));
		Time.UseDailyAmountCount("D");
		Assert.Equal(1, Time.GetDailyAmount("D"));
		Time.RegisterTotalAmount("T", 1);
		Time.UseTotalAmountCount("T");
		Time.UseTotalAmountCount("T");
		// Two uses of a total of 1 leave 0, and no new day refills it.
		Assert.Equal(0, Time.GetTotalAmount("T"));
	}

	[Fact]
	public void OffsetAllowanceBeforeTheResetHourStaysOnOneDay()
	{
		// The reset hour is an hour from now, so both uses fall in the same offset day.
		Time.RegisterDailyAmountOffSet("O", 3, DateTime.Now.Hour + 1);
		Time.UseDailyAmountCountOffSet("O");
		Time.UseDailyAmountCountOffSet("O");
		Assert.Equal(1, Time.GetDailyAmountOffSet("O"));
		// This allowance stores its day as an int; two days back refills it to 3.
		PlayerPrefs.SetInt(TimeService.dailyOffSetLastTime + "O", int.Parse(DateTime.Now.AddDays(-2).ToString("dd")));
		Assert.Equal(3, Time.GetDailyAmountOffSet("O"));
	}

	[Fact]
	public void SignInOncePerDayCollectsTheDaysPrizeAndMonthChangeRestarts()
	{
		GameObject page = new GameObject("SignInPage");
		page.AddComponent<SignInPageController>();
		SignInService signIn = (SignInService)F.GetSignInService();
		page.SendMessage("SignIn");
		// A second sign-in on the same day adds no day; the first pays 500 coins.
		page.SendMessage("SignIn");
		Assert.Equal(1, signIn.GetSignInTotalDay());
		Assert.Equal(500, F.GetUserInfoService().GetCoinCount());
		// Moving the stored day back allows day 2, which pays one shield.
		PlayerPrefs.SetString(TimeService.dailyLastTime + SignInService.SIGN_IN_IS_COMPLETE_KEY, Yesterday);
		page.SendMessage("SignIn");
		Assert.Equal(2, signIn.GetSignInTotalDay());
		Assert.Equal(1, F.GetToolService().GetToolCount(TOOL_TYPE.SHIELD));
		// Month % 12 + 1 is next month, December wrapping to 1; the changed month restarts the
		// count at day 1, and that day's 500 coins bring the total to 1000.
		PlayerPrefs.SetInt(SignInService.SIGN_IN_MONTH_KEY, DateTime.Now.Month % 12 + 1);
		page.SendMessage("SignIn");
		Assert.Equal(1, signIn.GetSignInTotalDay());
		Assert.Equal(1000, F.GetUserInfoService().GetCoinCount());
		Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void GuideTriggerNodeFlagsAndRecycleList()
	{
		GuideService guide = (GuideService)F.GetGuideService();
		Assert.Equal(11, guide.GetGuideLength());
		// At index -1 there is no finger data.
		guide.SetGuideIndex(-1);
		Assert.Null(guide.GetGuideStepFingerMoveData());
		MyButton.isFreeze = true;
		// Going to the next step clears MyButton.isFreeze.
		guide.SetGuideStepToNext();
		Assert.False(MyButton.isFreeze);
		Assert.True(guide.GetIsFirstLigtGuide(3));
		guide.SetIsFirstLigtGuide(3);
		Assert.False(guide.GetIsFirstLigtGuide(3));
		Assert.True(guide.GetIsFirstTool());
		guide.SetIsFirstTool(false);
		Assert.False(guide.GetIsFirstTool());
		// 2, 4, 2 stores "2" and "4": a repeat is not added again.
		foreach (int i in new[] { 2, 4, 2 }) guide.AddRecycleList(i);
		Assert.Equal(new[] { "2", "4" }, guide.GetRecycleList());
		guide.RemoveRecycleList(2);
		guide.RemoveRecycleList(4);
		guide.AddRecycleList(24);
		Assert.Equal(new[] { "24" }, guide.GetRecycleList());
		// Of "4" and "24", the entry held in the list, 24, is activated at step 0.
		guide.ActiveRecycle(new[] { "4", "24" });
		Assert.Equal((24, 0), (guide.GetGuideIndex(), guide.GetGuideStep()));
		guide.SetGuideIndex(4);
		// With index 4 current and nothing passed, the list gains "4" after "24".
		guide.ActiveRecycle(new string[0]);
		Assert.Equal(new[] { "24", "4" }, guide.GetRecycleList());
	}

	[Fact]
	public void UserInfoCoinsDiamondsAndStrengthSpendAndRefill()
	{
		IUserInfoService user = F.GetUserInfoService();
		user.AddCoinCount(500);
		user.AddCoinCount(-200);
		user.AddDiamondCount(7);
		Assert.Equal((300, 7), (user.GetCoinCount(), user.GetDiamondCount()));
		Assert.Equal(5, user.GetStrengthCount());
		// Spending 3 of 5 stamina leaves 2 and starts the 300-second refill countdown.
		user.AddStrengthCount(-3, true);
		Assert.Equal(2, user.GetStrengthCount());
		Assert.InRange(Time.GetCountDownRemainedDuration(UserInfoService.CD_STRENGTH_KEY), 298, 300);
		// 650 seconds is two full 300-second refills, 2 to 4, with 50 seconds used, so 250 remain.
		PlayerPrefs.SetString(TimeService.countLastTime + UserInfoService.CD_STRENGTH_KEY, DateTime.Now.AddSeconds(-650).ToString());
		Assert.Equal(4, user.GetStrengthCount());
		Assert.InRange(Time.GetCountDownRemainedDuration(UserInfoService.CD_STRENGTH_KEY), 248, 250);
		PlayerPrefs.SetString(TimeService.countLastTime + UserInfoService.CD_STRENGTH_KEY, DateTime.Now.AddHours(-1).ToString());
		// An hour ago would allow twelve refills, but stamina stops at 5.
		Assert.Equal(5, user.GetStrengthCount());
	}

	[Fact]
	public void RewardsAreCollectedByType()
	{
		IRewardService rewards = F.GetRewardService();
		// Each of the seven types is given with count 2.
		foreach (string type in new[] { "d010", "t008", "d011", "d012", "t000", "t005", "x999" }) rewards.CollectReward(type, 2);
		IUserInfoService user = F.GetUserInfoService();
		// Stamina reads 7, the starting 5 plus 2, and the shield count stays at 0.
		Assert.Equal((4, 2, 7), (user.GetCoinCount(), user.GetDiamondCount(), user.GetStrengthCount()));
		Assert.Equal(2, F.GetToolService().GetToolCount(TOOL_TYPE.DIE_RUSH));
		Assert.Equal(2, F.GetToolService().GetToolCount(TOOL_TYPE.MAGNET));
		Assert.Equal(0, F.GetToolService().GetToolCount(TOOL_TYPE.SHIELD));
	}
}
