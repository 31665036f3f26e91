/*
 * Calls the services from ServiceFactory.SharedFactory directly, with state kept through
 * PreviewLabs.PlayerPrefs and read back through the same services. Game mode 2 is set before most
 * KPI reports, and in KpiRulesModeCharactersBestValueRankAndDisposable a score reported before it
 * does not count. BuildPlayer assembles just enough objects for a Player to wake without a run.
 * SaveDailyList writes today's date with a fixed list, so the daily list is read back rather than
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

namespace GameTests;

using Assert = Xunit.Assert;

// Task, badge, tool, skill and tail jobs through ServiceFactory.SharedFactory.
public class ServiceTests : GameTest
{
	protected static ServiceFactory F => ServiceFactory.SharedFactory;
	protected static TaskService Tasks => (TaskService)F.GetTaskService();
	/// <summary>
	/// Lists are compared by their ids in order.
	/// </summary>
	protected static int[] Ids(IEnumerable<Task> tasks) => tasks.Select(t => t.id).ToArray();

	// The objects Player.Awake looks up: parent child 0, own children 0 and 3, 35 sounds, "Tianguang" with a parent.
	static Player BuildPlayer()
	{
		// "target" is added first so that it is child 0 of the parent.
		Transform momo = new GameObject("Momo").transform;
		new GameObject("target").transform.parent = momo;
		GameObject p = new GameObject("Player");
		p.transform.parent = momo;
		// Four children, so index 3 exists.
		for (int i = 0; i < 4; i++) new GameObject("child" + i).transform.parent = p.transform;
		for (int i = 0; i < 35; i++) p.AddComponent<AudioSource>();
		new GameObject("Tianguang").transform.parent = new GameObject("sky").transform;
		return p.AddComponent<Player>();
	}

	[Fact]
	public void KpiChangeCompletesASkillTaskAndFiresItsSkill()
	{
		Player player = BuildPlayer();
		F.GetGameModeService().SetCurrentGameMode(2);
		F.GetSkillService().SetAllGameSkillList();
		player.isFlight = true;
		// Fifty coins in flight, in mode 2, complete task 1008 and add 50 to achievement 2104,
		// while 1013 stays at 0 and SkillScoreMultiplier stays at 1.
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_COLLECT_COIN, 50);
		Assert.True(Tasks.GetTaskIsComplete(1008));
		Assert.Equal(1f, player.SkillScoreMultiplier);
		Assert.Equal(0, Tasks.GetTaskProgressCurrentCount(1013));
		Assert.Equal(50, Tasks.GetTaskProgressCurrentCount(2104));
		NoException();
	}

	[Fact]
	public void DailyTasksListRefreshAndClaimReward()
	{
		IList<Task> today = Tasks.GetTodayDailyTasks();
		// Five entries of five different daily types; entries 2 to 4 reward 1200, 1000 and 800.
		Assert.Equal(5, today.Select(t => t.taskTypeForDaliy).Distinct().Count());
		Assert.Equal(new[] { 1200, 1000, 800 }, today.Skip(2).Select(t => t.rewards[0].rewardCount));
		// A second read on the same day returns the same ids.
		Assert.Equal(Ids(today), Ids(Tasks.GetTodayDailyTasks()));
		Task done = today[4];
		F.GetGameModeService().SetCurrentGameMode(2);
		Tasks.OnKPIChanged(done.targetType, done.targetCount);
		Assert.True(Tasks.GetTaskIsComplete(done.id));
		// A refresh keeps the completed task at index 4, replaces the open ones with another set
		// that still has five types, and counts as one refresh.
		Tasks.RefreshDailyTasks();
		IList<Task> refreshed = Tasks.GetTodayDailyTasks();
		Assert.Equal(done.id, refreshed[4].id);
		Assert.NotEqual(Ids(today), Ids(refreshed));
		Assert.Equal(5, refreshed.Select(t => t.taskTypeForDaliy).Distinct().Count());
		Assert.Equal(1, Tasks.GetDailyTaskRefreshCount());
		// Rewards are collected by hand and then flagged; the coin count 800 is the reward of
		// index 4.
		foreach (Reward r in done.rewards) F.GetRewardService().CollectReward(r.rewardType, r.rewardCount);
		Tasks.SetTaskIsGetReward(done.id, true);
		Assert.Equal(800, F.GetUserInfoService().GetCoinCount());
		Assert.True(Tasks.GetTaskIsGetReward(done.id));
	}

	[Fact]
	public void NewDayRebuildsTheDailyListAndRefreshOnlyWhileATaskIsOpen()
	{
		IList<Task> today = Tasks.GetTodayDailyTasks();
		foreach (Task t in today) Tasks.SetTaskIsComplete(t.id, true);
		// With every task complete, a refresh changes nothing and is not counted.
		Tasks.RefreshDailyTasks();
		Assert.Equal(0, Tasks.GetDailyTaskRefreshCount());
		Assert.Equal(Ids(today), Ids(Tasks.GetTodayDailyTasks()));
		Tasks.SetDailyTaskRefreshCount(3);
		// Storing yesterday's date makes the next read rebuild the list: the refresh count goes
		// back to 0, no task is complete, and the key holds today's date.
		PlayerPrefs.SetString("DAILY_TASK_DATE_KEY", DateTime.Now.Date.AddDays(-1).ToString());
		Tasks.GetTodayDailyTasks();
		Assert.Equal(0, Tasks.GetDailyTaskRefreshCount());
		Assert.DoesNotContain(today, t => Tasks.GetTaskIsComplete(t.id));
		Assert.Equal(DateTime.Now.Date.ToString(), PlayerPrefs.GetString("DAILY_TASK_DATE_KEY"));
	}

	[Fact]
	public void AchievementsShowEachChainStepAndComplete()
	{
		Assert.Equal(new[] { 2101, 2102, 2103, 2104 }, Ids(Tasks.GetAchievementTaskList()));
		// Achievement 2105 starts at progress 1.
		Assert.Equal(1, Tasks.GetTaskProgressCurrentCount(2105));
		F.GetGameModeService().SetCurrentGameMode(2);
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_GAME_METERS, 3000);
		Assert.False(Tasks.GetTaskIsComplete(2101));
		// 3000 metres does not complete 2101, but a second 3000 does; a further 100 leaves
		// progress at 5000, though 6100 metres were reported.
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_GAME_METERS, 3000);
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_GAME_METERS, 100);
		Assert.True(Tasks.GetTaskIsComplete(2101));
		Assert.Equal(5000, Tasks.GetTaskProgressCurrentCount(2101));
	}

	// A saved daily list of tasks that need no run objects: 3002 jump (disposable), 3003 shield, 3004 score, 3005 rank, 3006 relay with character 103.
	static void SaveDailyList()
	{
		// Today's date keeps GetTodayDailyTasks from replacing the saved list.
		PlayerPrefs.SetString("DAILY_TASK_DATE_KEY", DateTime.Now.Date.ToString());
		PlayerPrefs.SetString("DAILY_TASK_LIST_KEY", "[3002,3003,3004,3005,3006]");
	}

	[Fact]
	public void KpiRulesModeCharactersBestValueRankAndDisposable()
	{
		SaveDailyList();
		// Before mode 2 is set, a score of 30000 gives no progress.
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_SCORE, 30000);
		Assert.Equal(0, Tasks.GetTaskProgressCurrentCount(3004));
		F.GetGameModeService().SetCurrentGameMode(2);
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_SCORE, 15000);
		// Two scores of 15000 give 15000 rather than 30000, so the best value is kept, and that is
		// still short of completion.
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_SCORE, 15000);
		Assert.Equal(15000, Tasks.GetTaskProgressCurrentCount(3004));
		Assert.False(Tasks.GetTaskIsComplete(3004));
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_GET_RANK, 5);
		Assert.Equal(0, Tasks.GetTaskProgressCurrentCount(3005));
		// Rank 5 gives nothing; rank 2 completes task 3005.
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_GET_RANK, 2);
		Assert.True(Tasks.GetTaskIsComplete(3005));
		F.GetLineUpService().SetTeamLineup(1, 3, -1, -1);
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_JIELI, 1);
		Assert.Equal(0, Tasks.GetTaskProgressCurrentCount(3006));
		// A relay with lineup 1 and 3 gives no progress; after the change to 1 and 2 the same
		// relay counts.
		F.GetLineUpService().ChangeToLineup(1, 2);
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_JIELI, 1);
		Assert.Equal(1, Tasks.GetTaskProgressCurrentCount(3006));
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_JUMP, 10);
		Tasks.OnKPIChanged(TaskService.TARGET_TYPE_SHIELD_COLLECT, 1);
		// The reset clears the jump task 3002 and keeps the shield task 3003 at 1.
		Tasks.ResetDisposableTasks();
		Assert.Equal(0, Tasks.GetTaskProgressCurrentCount(3002));
		Assert.Equal(1, Tasks.GetTaskProgressCurrentCount(3003));
	}

	[Fact]
	public void BadgeTasksBallsAndLevelUpWithReward()
	{
		// Badge task counts for levels 0 to 5.
		Assert.Equal(new[] { 1, 2, 3, 3, 3, 0 }, Enumerable.Range(0, 6).Select(l => Tasks.GetBadgeTasks(l).Count));
		GameObject button = new GameObject("BadgeButton");
		new GameObject("icon").AddComponent<UISprite>().transform.parent = button.transform;
		button.AddComponent<BadgeButtonRefresh>();
		GameObject page = new GameObject("BadgePage");
		page.AddComponent<BadgePageController>();
		// One frame lets the new components start before the page gets UpgradeBadge.
		Engine.Frame();
		page.SendMessage("UpgradeBadge");
		Assert.Equal(1, F.GetBadgeService().GetBadgeLevel());
		Assert.True(PlayerPrefs.GetBool("SLOT_UNLOCK_KEY1"));
		Assert.Equal("huizhang_xiao_1", button.GetComponentInChildren<UISprite>().spriteName);
		Tasks.SetTaskProgressCurrentCount(4003, 10);
		IList<ChallangeBall> balls = F.GetChallangeBallService().GetChallangeBalls(4003, false);
		// With 4003 at progress 10 the two balls read 1 and 0.5; with the flag set the second
		// reads 0.
		Assert.Equal(new[] { 1f, 0.5f }, balls.Select(b => b.percentage));
		Assert.Equal(0f, F.GetChallangeBallService().GetChallangeBalls(4003, true)[1].percentage);
		Assert.False(Tasks.GetTaskIsComplete(2019));
		page.SendMessage("UpgradeBadge");
		// Only the second upgrade completes 2019.
		Assert.True(Tasks.GetTaskIsComplete(2019));
		NoException();
	}

	[Fact]
	public void ToolsCountLevelUpgradeDurationAndMysteryBox()
	{
		IToolService tools = F.GetToolService();
		ToolService service = (ToolService)tools;
		tools.AddToolCount(TOOL_TYPE.SHIELD, 2);
		// 2 added and 1 removed leave 1 shield.
		tools.AddToolCount(TOOL_TYPE.SHIELD, -1);
		tools.SetToolCount(TOOL_TYPE.MAGNET, 4);
		Assert.Equal(1, tools.GetToolCount(TOOL_TYPE.SHIELD));
		Assert.Equal(4, tools.GetToolCount(TOOL_TYPE.MAGNET));
		// Base durations: DIE_RUSH 110, SHIELD 9, MAGNET 7, PET_ADDITION 0.
		Assert.Equal(new[] { 110f, 9f, 7f, 0f }, new[] { TOOL_TYPE.DIE_RUSH, TOOL_TYPE.SHIELD, TOOL_TYPE.MAGNET, TOOL_TYPE.PET_ADDITION }.Select(tools.GetToolDuration));
		// The upgrade raises the shield to level 1, its duration from 9 to 10, and completes
		// achievement 2105.
		service.UpgradeLevel(TOOL_TYPE.SHIELD);
		Assert.Equal(1, tools.GetToolLevel(TOOL_TYPE.SHIELD));
		Assert.Equal(10f, tools.GetToolDuration(TOOL_TYPE.SHIELD));
		Assert.True(Tasks.GetTaskIsComplete(2105));
		Assert.Null(tools.GetNowActiveMyseriousBoxSkill());
		MyseriousBox box = service.BuyMyseriousBox();
		Assert.Equal(box, service.GetActiveMyseriousBox());
		// The active box's first skill, as a string, is what the tool service reports; using the
		// box clears it.
		Assert.Equal(box.skill[0].ToString(), tools.GetNowActiveMyseriousBoxSkill()[0]);
		tools.UseMyseriousBox();
		Assert.Null(tools.GetNowActiveMyseriousBoxSkill());
	}

	[Fact]
	public void LoadoutSkillsGivePermanentAndPreAndPostGameBonuses()
	{
		SkillService skills = (SkillService)F.GetSkillService();
		F.GetGameModeService().SetCurrentGameMode(2);
		skills.SetAllGameSkillList();
		Assert.Equal(0.1f, skills.GetFligthStatusCoinGetAddPercent(), 3);
		// In mode 2 the loadout skills lift the magnet from its base 7 to 9 and give a 0.1 flight
		// coin bonus.
		Assert.Equal(9f, F.GetToolService().GetToolDuration(TOOL_TYPE.MAGNET));
		Assert.Null(skills.GetPreGameScoreMultiplierDelta());
		// Pet 102 together with box index 1 gives the single pre-game delta of 0.5 and a
		// mystery-box rush, raising DIE_RUSH from 110 to 165.
		F.GetPetDataService().SetDefaultPet(102);
		((ToolService)F.GetToolService()).BuyMyseriousBoxIndex(1);
		skills.SetAllGameSkillList();
		Assert.Equal(0.5f, skills.GetPreGameScoreMultiplierDelta().Single().uiScroreAddCount);
		Assert.True(skills.GetIfcanDierushFromMyserious());
		Assert.Equal(165f, F.GetToolService().GetToolDuration(TOOL_TYPE.DIE_RUSH));
		// Pet 103 instead gives the post-game bonus of 500 score and 0.1 coins.
		F.GetPetDataService().SetDefaultPet(103);
		skills.SetAllGameSkillList();
		PostGameBonusData post = skills.GetPostGameMultiplierDelta();
		Assert.Equal(500, post.gameOverScoreCount);
		Assert.Equal(0.1f, post.gameOverCoinpercent, 3);
	}

	[Fact]
	public void SkillRulesCarryConditionModeAndBoxOnlyShieldSkill()
	{
		SkillService skills = (SkillService)F.GetSkillService();
		TailService tails = (TailService)F.GetTailService();
		skills.SetAllGameSkillList();
		// Outside mode 2 the flight coin bonus is 0.
		Assert.Equal(0f, skills.GetFligthStatusCoinGetAddPercent());
		F.GetGameModeService().SetCurrentGameMode(2);
		F.GetLineUpService().SetTeamLineup(1, 2, -1, -1);
		tails.UseTail(4);
		skills.SetAllGameSkillList();
		// With lineup 1 and 2 and tail 4 the magnet stays at its base 7 and double coins gain 0.1;
		// with member 2 alone the bonus is 0.
		Assert.Equal(7f, F.GetToolService().GetToolDuration(TOOL_TYPE.MAGNET));
		Assert.Equal(0.1f, skills.GetDoubleCoinExtraPercent(), 3);
		F.GetLineUpService().SetTeamLineup(2, -1, -1, -1);
		skills.SetAllGameSkillList();
		Assert.Equal(0f, skills.GetDoubleCoinExtraPercent());
		tails.UseTail(8);
		skills.SetAllGameSkillList();
		// Tail 8 alone leaves the shield at its base 9; only with box index 0 bought does it reach
		// 13.
		Assert.Equal(9f, F.GetToolService().GetToolDuration(TOOL_TYPE.SHIELD));
		((ToolService)F.GetToolService()).BuyMyseriousBoxIndex(0);
		skills.SetAllGameSkillList();
		Assert.Equal(13f, F.GetToolService().GetToolDuration(TOOL_TYPE.SHIELD));
	}

	[Fact]
	public void TailsBuyGiveUpgradeAndUse()
	{
		TailService tails = (TailService)F.GetTailService();
		Assert.Null(tails.GetUsedTail());
		tails.BuyTail(2);
		tails.UseTail(2);
		Assert.True(tails.GetTail(2).isBought);
		// Tail 2 gives skill s050; tail 1 gives none.
		Assert.Equal(new[] { "s050" }, tails.GetNowUsedTailSkills());
		tails.UseTail(1);
		Assert.Null(tails.GetNowUsedTailSkills());
		tails.GiveTail(3);
		Assert.True(tails.GetTail(3).isBought);
		// A second gift of a tail already owned raises its level to 2.
		tails.GiveTail(3);
		Assert.Equal(2, tails.GetTail(3).level);
		tails.UpgradeTail(2);
		// Only the second upgrade of tail 2 completes 2106.
		Assert.False(Tasks.GetTaskIsComplete(2106));
		tails.UpgradeTail(2);
		Assert.True(Tasks.GetTaskIsComplete(2106));
		// Four more gifts from level 2 would give 6, but the level reads 5.
		for (int i = 0; i < 4; i++) tails.GiveTail(3);
		Assert.Equal(5, tails.GetTail(3).level);
		// A fresh TailService reads the saved state: tail 2 at level 3 after two upgrades, tail 3
		// owned, tail 1 in use.
		TailService reloaded = new TailService();
		Assert.Equal(3, reloaded.GetTail(2).level);
		Assert.True(reloaded.GetTail(3).isBought);
		Assert.Equal(1, reloaded.GetUsedTail().id);
	}
}
