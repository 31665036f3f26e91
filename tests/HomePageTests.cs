/*
 * Checks the home page's task, reward, badge, sign-in, equipment, pet carousel and tutorial panels
 * by reading the UI tree by child index. Home sets the guide index and step before loading
 * seer_homepage and running eight frames. Most tests first put the task, badge, tail, pet or guide
 * services into a state, then open a panel with a tap or notification. After that they compare
 * labels, sprite names, positions and active flags.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class HomePageTests : GameTest
{
	static ServiceFactory F => ServiceFactory.SharedFactory;
	static ITaskService Tasks => F.GetTaskService();
	static IGuideService Guide => F.GetGuideService();
	static BadgeService Badge => (BadgeService)F.GetBadgeService();

	/// <summary>
	/// Setting both index and step lets a test start the home guide in the middle of a step.
	/// </summary>
	static void Home(int guideIndex = -1, int guideStep = 0)
	{
		Guide.SetGuideIndex(guideIndex);
		Guide.SetGuideStep(guideStep);
		Engine.LoadScene("seer_homepage");
		Engine.Frames(8);
	}

	static Transform Find(string path) { return GameObject.Find(path).transform; }
	static string Text(Transform t, int child) { return t.GetChild(child).GetComponent<UILabel>().text; }
	/// <summary>
	/// Reports the child's own active flag, not whether it is visible in the hierarchy.
	/// </summary>
	static bool On(Transform t, int child) { return t.GetChild(child).gameObject.activeSelf; }

	[Fact]
	public void TaskPageListsTodaysTasksClaimsARewardAndShowsAchievements()
	{
		Home();
		IList<Task> today = Tasks.GetTodayDailyTasks();
		// The third daily task is made complete and left unclaimed, and the first gets a progress
		// of 1.
		Task done = today[2];
		Tasks.SetTaskProgressCurrentCount(done.id, done.targetCount);
		Tasks.SetTaskIsComplete(done.id, true);
		Tasks.SetTaskProgressCurrentCount(today[0].id, 1);
		Send("SeerTaskPage TaskPanelShow");
		Transform content = Find("SeerTaskPage/DailyPanel/DailyList/ScrollView/Content");
		// Rows follow the service's order, and each row's first child is named after its task id.
		Assert.Equal(today.Select(t => t.id.ToString()), content.Cast<Transform>().Select(r => r.GetChild(0).name));
		Transform first = content.GetChild(0).GetChild(0), row = content.GetChild(2).GetChild(0);
		Assert.Equal((today[0].disc, "1/" + today[0].targetCount), (Text(first, 1), Text(first, 2)));
		// The bar width is 210 times progress over target, truncated. With progress 1 and a target
		// of 3 that gives 70.
		Assert.Equal((int)(210f / today[0].targetCount), first.GetChild(4).GetChild(0).GetComponent<UISprite>().width);
		Assert.True(On(first, 4) && On(first.GetChild(5), 0) && !On(first, 3));
		Assert.Equal(("x1200", "jiangli_saierdou"), (Text(row, 6), row.GetChild(0).GetComponent<UISprite>().spriteName));
		// A complete, unclaimed row shows child 3, with state child 1 active and state child 0
		// hidden.
		Assert.True(On(row, 3) && On(row.GetChild(5), 1) && !On(row.GetChild(5), 0));
		int coins = F.GetUserInfoService().GetCoinCount();
		Send("SeerTaskPage DailyTaskGetReward " + done.id);
		// Claiming adds the 1200 coins to the wallet label, and the diamond label reads 5.
		Assert.Equal(((coins + 1200).ToString(), "5"), (Text("UITotalCoin"), Text("UITotalDiamond")));
		Assert.True(Tasks.GetTaskIsGetReward(done.id));
		// The claimed task stays in the list, now with state child 2 active.
		Assert.Equal(today.Count, content.childCount);
		Assert.True(On(content.GetChild(2).GetChild(0).GetChild(5), 2));

		Send("SeerTaskPage AchievementTaskPanelShow");
		Transform achievements = Find("SeerTaskPage/AchievementPanel/ScrollPanel/ScrollView/Content");
		string[] titles = { "天行者", "星际好队友", "穿越达人", "银河大富翁" };
		Assert.Equal(titles, achievements.Cast<Transform>().Select(r => Text(r.GetChild(0), 7)));
		Transform chain1 = achievements.GetChild(0).GetChild(0);
		// The first achievement chain starts at task 2101, stage 1, with 0 of 5000 and a 2000
		// reward.
		Assert.Equal(("2101", "阶段1", "0/5000", "x2000"), (chain1.name, Text(chain1, 9), Text(chain1, 2), Text(chain1, 6)));
		Assert.False(On(chain1, 1));
		Send("SeerTaskPage AchievementTaskPanelHide");
		Assert.False(Find("SeerTaskPage").GetChild(1).gameObject.activeSelf);
		NoException();
	}

	[Fact]
	public void RewardPanelShowsACardPerRewardAndCloses()
	{
		Home();
		GameObject panel = GameObject.Find("RewardPanel");
		// The show handler is called directly with a Notification whose data holds the task under
		// GET_REWARD_TASK_KEY. Task 3004 gives two cards.
		panel.SendMessage("GetRewardPanelShow", new Notification(null, "", new Hashtable { { TaskService.GET_REWARD_TASK_KEY, Tasks.GetAssignTask(3004) } }));
		Transform cards = Find("RewardPanel/RewardCards/Cards");
		Assert.Equal(2, cards.childCount);
		Transform diamond = cards.GetChild(1);
		Assert.Equal(("goumaichenggong_zuanshi", "钻石", "5"), (diamond.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName, Text(diamond, 1), Text(diamond, 2)));
		// With two cards, the first sits at x 0 and the second at -77.9054.
		Assert.Equal(new[] { 0f, -77.9054f }, cards.Cast<Transform>().Select(c => c.localPosition.x));
		// Showing again rebuilds the cards rather than adding to them: task 2106 leaves one card.
		panel.SendMessage("GetRewardPanelShow", new Notification(null, "", new Hashtable { { TaskService.GET_REWARD_TASK_KEY, Tasks.GetAssignTask(2106) } }));
		Assert.Equal(1, cards.childCount);
		Transform water = cards.GetChild(0);
		Assert.Equal(("水滴", "2"), (Text(water, 1), Text(water, 2)));
		Assert.Equal("renwu_shuidi", water.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName);
		Send("RewardPanel ConfirmCollectReward");
		// Confirming destroys the cards object itself, not just the panel.
		Assert.Null(GameObject.Find("RewardCards"));
		NoException();
	}

	[Fact]
	public void BadgeUpgradeRaisesTheLevelIconAndRefillsTheChallengeBalls()
	{
		// Progress 500 on task 4001 is set before loading, so the home page starts with ball alpha
		// 0.5 and label "30".
		Tasks.SetTaskProgressCurrentCount(4001, 500);
		Home();
		Transform balls = Find("ChallangeBalls/BallBoard/Balls");
		IconCutOffBlendModifier Ball(int i) => balls.GetChild(1).GetChild(i).GetChild(2).GetComponent<IconCutOffBlendModifier>();
		Assert.Equal((0.5f, "30"), (Ball(0).alpha, Text(balls, 0)));
		Send("BadgeUpgrade UpgradeBadge");
		Assert.Equal(1, Badge.GetBadgeLevel());
		Assert.Equal("huizhang_xiao_1", Find("BadgeIcon").GetComponent<UISprite>().spriteName);
		Engine.Frame();
		// The balls are refilled only after a frame: both alphas drop to 0 and the label becomes
		// "60".
		Assert.Equal((0f, 0f, "60"), (Ball(0).alpha, Ball(1).alpha, Text(balls, 0)));
		Send("BadgeClose BadgePanelHide");
		Assert.Null(GameObject.Find("BadgePage"));
		NoException();
	}

	[Fact]
	public void ChallengeBallLabelCountsTheCurrentBallAndHidesFromTwoFull()
	{
		// At badge level 2, with 4004 complete and 7500 progress on 4005, the label shows "45" and
		// child 3 is on.
		Badge.SetBadgeLevel(2);
		Tasks.SetTaskIsComplete(4004, true);
		Tasks.SetTaskProgressCurrentCount(4005, 7500);
		Home();
		Transform balls = Find("ChallangeBalls/BallBoard/Balls");
		Assert.Equal(("45", true), (Text(balls, 0), On(balls, 3)));
		Tasks.SetTaskIsComplete(4005, true);
		// The level is raised to 5 before the upgrade tap, so the icon shows level 5.
		Badge.SetBadgeLevel(5);
		Send("BadgeUpgrade UpgradeBadge");
		Assert.Equal("huizhang_xiao_5", Find("BadgeIcon").GetComponent<UISprite>().spriteName);
		Badge.SetBadgeLevel(2);
		// Posting the ball notification for 4006, marked as not new, hides both the label and
		// child 3.
		NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.UI_SHOW_CHALLANGE_BALL,
			new Hashtable { { BadgePageController.FIRST_UNCOMPLETE_TASK_ID_KEY, 4006 }, { BadgePageController.BADGE_TASK_IS_NEW_KEY, false } });
		Assert.False(On(balls, 0) || On(balls, 3));
		NoException();
	}

	[Fact]
	public void SignInFromADayButtonCollectsTheDaysPrizeOnce()
	{
		Home();
		// The day button is tapped before the sign-in button. One sign-in sets the total to 1 day
		// and the coin label to 500.
		Send("SignInDay SignInByDay");
		Send("SignInButton SignIn");
		Assert.Equal(1, ((SignInService)F.GetSignInService()).GetSignInTotalDay());
		Assert.Equal("500", Text("UITotalCoin"));
		Send("SignInClose SignInPageHide");
		Assert.Null(GameObject.Find("SignInPage"));
		NoException();
	}

	[Fact]
	public void EquipedTailAndPetShowTheirNamesAndIconsOrHide()
	{
		Home();
		Transform tail = Find("EquipedTail"), pet = Find("EquipedPet");
		Send("EquipedTailAndPet RefreshEquipedTailAndPet");
		Assert.False(tail.gameObject.activeSelf || pet.gameObject.activeSelf);
		// With nothing equipped both entries hide, and the pet stays at x -210. Once a tail is
		// shown, the pet moves to -45.
		Assert.Equal(-210f, pet.localPosition.x);
		((TailService)F.GetTailService()).UseTail(2);
		F.GetPetDataService().SetDefaultPet(101);
		Send("EquipedTailAndPet RefreshEquipedTailAndPet");
		Assert.Equal(("火焰尾巴", "weiba_2"), (Text(tail, 1), tail.GetChild(0).GetComponent<UISprite>().spriteName));
		Assert.Equal(("泡泡鱼", "chongwu_101"), (Text(pet, 1), pet.GetChild(0).GetComponent<UISprite>().spriteName));
		Assert.Equal(-45f, pet.localPosition.x);
		NoException();
	}

	[Fact]
	public void PetCarouselShowsTheLastFivePetsWithTheCentredOneBig()
	{
		Home();
		Transform grid = Find("PetGrid"), big = Find("BigPet");
		Transform Model(int item) => grid.Find(item.ToString()).GetChild(0).GetChild(0).GetChild(0);
		// The five grid items 0 to 4 hold clones of pets 100 to 104 in order.
		Assert.Equal(Enumerable.Range(100, 5).Select(id => "pet" + id + "(Clone)"), Enumerable.Range(0, 5).Select(i => Model(i).name));
		Assert.Equal(8, Model(0).GetChild(1).GetChild(0).gameObject.layer);
		Assert.Equal(("PetFront102(Clone)", "pet102(Clone)"), (big.GetChild(0).name, big.GetChild(0).GetChild(0).GetChild(0).name));
		// The big pet is scaled 2.5, the centred grid item 1.4 and the edge item 1.
		Assert.Equal((2.5f, 1.4f, 1f), (big.GetChild(0).GetChild(0).GetChild(0).localScale.x, Model(2).localScale.x, Model(4).localScale.x));
		// Tapping item 4 scrolls the view to x -300 and moves the big size to that item. The old
		// centre item goes back to 1.
		Send("PetPage/PetSlider/PetScrollView/PetGrid/4 OnClick");
		Engine.Frame();
		Assert.Equal(-300f, Find("PetScrollView").localPosition.x);
		// The big pet holder is emptied before the new model is added, so one child remains.
		Assert.Equal(1, big.childCount);
		Assert.Equal("pet104(Clone)", big.GetChild(0).GetChild(0).GetChild(0).name);
		Assert.Equal((1f, 1.4f), (Model(2).localScale.x, Model(4).localScale.x));
		NoException();
	}

	[Fact]
	public void TutorialOverlayTalksMovesTheFingerAndGivesTheLightGuideTools()
	{
		// Starting home at index 1, step 2 moves the guide on to index 2 with the talk shown.
		Home(1, 2);
		Transform guide = Find("GuidePage"), finger = guide.GetChild(0).GetChild(1);
		Assert.Equal(2, Guide.GetGuideIndex());
		Assert.True(On(guide, 1));
		Assert.Equal(new Vector3(-250, 365, 0), finger.localPosition);

		// At guide indexes 6 and 7, each conversation tap gives two of that tool and clears that
		// index's first light-guide flag.
		foreach (var (index, tool) in new[] { (6, TOOL_TYPE.PET_ADDITION), (7, TOOL_TYPE.TAIL_ADDITION) })
		{
			int before = F.GetToolService().GetToolCount(tool);
			Guide.SetGuideIndex(index);
			NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.UI_START_MOVE_FINGER);
			Assert.True(On(guide, 1));
			Send("GuidePage ClickConversationToNext");
			Assert.Equal(before + 2, F.GetToolService().GetToolCount(tool));
			Assert.False(Guide.GetIsFirstLigtGuide(index));
		}
		// With the guide over, the finger request hides both the talk and the finger.
		Guide.SetGuideIndex(-1);
		NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.UI_START_MOVE_FINGER);
		Assert.False(On(guide, 1) || finger.gameObject.activeSelf);
		NoException();
	}

	[Fact]
	public void SimulatedSwipeScrollsTheEventListAndMovesToTheNextStep()
	{
		Home();
		Guide.SetGuideIndex(8);
		// Child 2 is the swipe hint, which the test turns on by hand at guide index 8.
		GameObject swipe = Find("EventDetailPage_ok_really").GetChild(2).gameObject;
		swipe.SetActive(true);
		Engine.Frame();
		Engine.Touch(TouchPhase.Began, new Vector2(100, 100));
		Engine.Frame();
		// Began at y 100 and ended at y 140 is a 40-pixel swipe, which hides the hint's first
		// child.
		Engine.Touch(TouchPhase.Ended, new Vector2(100, 140));
		Engine.Frame();
		Assert.False(swipe.transform.GetChild(0).gameObject.activeSelf);
		Engine.RunFor(1.4f);
		// After 1.4 s the list has scrolled into y 400 to 427, the guide is at (8, 1), the finger
		// has moved and the hint is off.
		Assert.InRange(Find("EventScrollView").localPosition.y, 400f, 427f);
		Assert.Equal((8, 1), (Guide.GetGuideIndex(), Guide.GetGuideStep()));
		Assert.Equal(new Vector3(23.5f, -88, 0), Find("GuidePage").GetChild(0).GetChild(1).localPosition);
		Assert.False(swipe.activeSelf);
		NoException();
	}
}
