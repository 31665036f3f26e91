/*
 * Each fact starts a run, steers the player with simulated key presses, advances frames or
 * simulated time until a condition holds, and then checks player flags, positions, shown panels,
 * labels and service counts. PitAhead and ToThePitsLane are meant to be called in that order: the
 * first picks the left lane and returns the pit, and the second runs past Obstacle_2 and changes
 * lanes twice. UnlockOffer brings the run to the paused unlock panel for the two unlock facts. The
 * player P, the engine log and ServiceFactory.SharedFactory are read through helpers the class
 * inherits from RunTest.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// Road and world jobs of a run in "sceneSeer": hazards the levels lay on the road, reached by the player's
// "PlayerNoumenon" trigger as the run moves along. The left lane runs through every level alive; lv_seer_01 lays the
// slope (left) at world z 296 and the relay (right) at 416, lv_seer_02 the pit (right) 260 into the level.
public class RunWorldTests : RunTest
{
	/// <summary>
	/// Read again from the lineup service on each access, so a comparison made after a relay sees
	/// the rotated order; every lineup compared here has four entries.
	/// </summary>
	static int[] Lineup => ServiceFactory.SharedFactory.GetLineUpService().GetLineUp();
	/// <summary>
	/// Local y of the current run's player; the ground level is 1 and the raised ground is 6.3.
	/// </summary>
	static float Y => P.transform.localPosition.y;

	// From the left lane, the pit laid ahead (lv_seer_02: Obstacle_2 in the middle 130 before it).
	static FallDemise PitAhead()
	{
		Engine.KeyDown("left");
		return Ahead<FallDemise>();
	}

	// Past the level's Obstacle_2, over to the pit's right lane before the lanes freeze.
	static void ToThePitsLane(FallDemise pit)
	{
		// Obstacle_2 stands 130 before the pit, so stopping 124 before it leaves the player 6 past
		// the obstacle, where the middle lane is clear.
		RunTo(pit.transform.position.z - 124f);
		// Two presses go left to middle to right; the frame between them lets the first lane
		// change register before the second key arrives.
		Engine.KeyDown("right");
		Engine.Frame();
		Engine.KeyDown("right");
	}

	[Fact]
	public void SlopeLiftsThePlayerOntoTheRaisedGroundAndItsFloorsEndDropsItBack()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		// Up to 900 frames to reach lv_seer_01's slope at z 296, then at most 8 frames for the
		// climb to finish.
		FramesUntil(() => player.IsSlopingUp(), 900);
		FramesUntil(() => !player.IsSlopingUp(), 8);
		// Ground level 1 plus the raised ground's 5.3 gives 6.3.
		Assert.Equal(1f + 5.3f, player.currentGroundLevel, 3);
		// The far edge of TopKeeper's collider is where the raised floor ends: one unit short of
		// it the player still stands at 6.3, and one unit past it the ground level is back to 1.
		float end = Laid<TopKeeper>().GetComponent<Collider>().bounds.max.z;
		RunTo(end - 1f);
		Assert.Equal(6.3f, Y, 3);
		RunTo(end + 1f);
		Assert.Equal(1f, player.currentGroundLevel);
		// The ground level changes at once, but Y takes frames to fall back, so this waits up to
		// 60 frames for it.
		FramesUntil(() => Y == 1f, 60);
		NoException();
	}

	[Fact]
	public void NoJumpWhileSlopingUpButAJumpFromTheRaisedGroundLandsOnIt()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		FramesUntil(() => player.IsSlopingUp(), 900);
		// Pressed mid-slope; after the slope ends and 10 more frames Y is still 6.3, which shows
		// this press was dropped and not queued.
		Engine.KeyDown("up");
		FramesUntil(() => !player.IsSlopingUp(), 8);
		Engine.Frames(10);
		Assert.Equal(6.3f, Y, 3);
		Engine.KeyDown("up");
		Engine.RunFor(0.5f);
		// Half a second into the second jump the player is more than 3 above the raised ground,
		// and 1.5 seconds later it is back on 6.3 rather than falling to 1.
		Assert.True(Y > 6.3f + 3f);
		Engine.RunFor(1.5f);
		Assert.Equal(6.3f, Y, 3);
		NoException();
	}

	[Fact]
	public void FreezeZoneHoldsTheLaneUntilTheDefreezer()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		Ahead<LeftRightFreezer>();
		FramesUntil(() => player.isFreezeLeftRight());
		Engine.KeyDown("right");
		// While the freeze holds, the right press leaves x at WIDTH_LEFT even after 0.8 seconds;
		// after the defreezer one press reaches the middle, x 0.
		Engine.RunFor(0.8f);
		Assert.Equal(Player.WIDTH_LEFT, player.transform.localPosition.x, 3);
		FramesUntil(() => !player.isFreezeLeftRight());
		Engine.KeyDown("right");
		Engine.RunFor(0.8f);
		Assert.Equal(0f, player.transform.localPosition.x, 3);
		NoException();
	}

	[Fact]
	public void SideOfALittleObstacleBouncesTheLaneChangeBack()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		Transform side = Ahead<LittleObstacleSide>().transform;
		// Two units before the side, so the lane change meets it; the bounce must start within 15
		// frames.
		RunTo(side.position.z - 2f);
		Engine.KeyDown("right");
		FramesUntil(() => player.IsBouncingFromSide(), 15);
		// A second right press during the bounce also fails: after 0.8 seconds the player is still
		// in the left lane.
		Engine.KeyDown("right");
		Engine.RunFor(0.8f);
		Assert.Equal(Player.WIDTH_LEFT, player.transform.localPosition.x, 3);
		Assert.Equal(LeftRightStatus.LEFT, player.leftRightStatus);
		Assert.True(player.saiXiaoXiCrash.isPlaying);
		Transform spark = player.GetComponent<ToolParticleActiveManager>().touchSideObsticeleParicle.transform;
		// The x scale of -1 mirrors the spark for a bounce to the right.
		Assert.Equal((new Vector3(0.2f, 0.25f, 0f), new Vector3(-1f, 1f, 1f)), (spark.localPosition, spark.localScale));
		NoException();
	}

	[Fact]
	public void FallingIntoAPitEndsInTheFallDeath()
	{
		Player player = StartRun();
		ToThePitsLane(PitAhead());
		// This fact sets no LIFE_RELAY count, and the offer it checks is SeerRebirth; by the time
		// the run pauses the player has dropped below y -6.
		FramesUntil(() => player.fallDie);
		Assert.False(player.isControl);
		FramesUntil(() => player.isPause);
		Assert.True(Y < -6f);
		Assert.True(Camera.main.GetComponent<Animation>().IsPlaying("playerFallDieCamera"));
		Assert.True(Shown("SeerRebirth"));
		NoException();
	}

	[Fact]
	public void PitIsPassedOverInTheBlinkThatEndsAnEnlarge()
	{
		Tools.SetToolCount(TOOL_TYPE.ENLARGE, 1);
		Player player = StartRun();
		FallDemise pit = PitAhead();
		// Tapped 240 before the pit so that the invincible blink at the enlarge's end is on when
		// the pit comes; FramesUntil waits for the blink before RunTo crosses the pit.
		RunTo(pit.transform.position.z - 240f);
		Tap("0-enlarge");
		ToThePitsLane(pit);
		FramesUntil(() => player.isInvincible());
		RunTo(pit.transform.position.z + 5f);
		Assert.False(player.fallDie);
		// Still in the right lane on ground level 1 five units past the pit, so the pit did not
		// take the player.
		Assert.Equal((Player.WIDTH_RIGHT, 1f), (player.transform.localPosition.x, Y));
		NoException();
	}

	[Fact]
	public void LifeRelayRevivesAtTheRelivePointAheadWithThreeSecondsInvincibleOncePerRun()
	{
		Tools.SetToolCount(TOOL_TYPE.LIFE_RELAY, 2);
		Player player = StartRun();
		FallDemise pit = PitAhead();
		ToThePitsLane(pit);
		FramesUntil(() => player.isPause);
		Assert.True(Shown("ToolRebirth"));
		// Taking the tool offer spends one of the two relays and does not lead on to
		// NormalRebirth.
		Send("RebirthPageController toolRebirthButtonClick");
		Assert.Equal(1, Tools.GetToolCount(TOOL_TYPE.LIFE_RELAY));
		Assert.False(Shown("NormalRebirth"));
		FramesUntil(() => !player.isPause, 20);
		Assert.True(player.isInvincible() && player.isControl);
		Engine.Frame();
		// One frame after control returns the player is in the middle lane on the ground, 40 to 42
		// past the pit's z.
		Assert.Equal((0f, 1f), (player.transform.position.x, player.transform.position.y));
		Assert.InRange(player.transform.position.z - pit.transform.position.z, 40f, 42f);
		// 3.1 seconds is just past the three-second invincibility.
		Engine.RunFor(3.1f);
		Assert.False(player.isInvincible());
		Assert.True(player.alive && !player.isPause);
		// The next death within 1500 frames has one relay left, yet only SeerRebirth is shown: the
		// tool revive is offered once per run.
		FramesUntil(() => player.isPause, 1500);
		Assert.False(Shown("ToolRebirth"));
		Assert.True(Shown("SeerRebirth"));
		NoException();
	}

	[Fact]
	public void ToolReviveOfferLapsesAfterThreeSecondsToThePaidOffer()
	{
		Tools.SetToolCount(TOOL_TYPE.LIFE_RELAY, 1);
		Player player = StartRun();
		ToThePitsLane(PitAhead());
		FramesUntil(() => player.isPause);
		UISprite bar = GameObject.Find("ToolRebirth").GetComponentInChildren<UISprite>();
		Engine.RunFor(1.5f);
		// The bar's width is checked midway through the three seconds.
		Assert.InRange(bar.width, 66, 72);
		Engine.RunFor(1.6f);
		Assert.False(Shown("ToolRebirth"));
		Assert.True(Shown("SeerRebirth"));
		// When the offer lapses, the relay count stays at 1.
		Assert.Equal(1, Tools.GetToolCount(TOOL_TYPE.LIFE_RELAY));
		NoException();
	}

	[Fact]
	public void RestartFromThePauseMenuStartsANewRun()
	{
		Player player = StartRun();
		// Stamina is read before the restart so its cost can be checked.
		int stamina = ServiceFactory.SharedFactory.GetUserInfoService().GetStrengthCount();
		Host.Program.Send("Button TogglePause");
		Host.Program.Send("Button Restart");
		Assert.True(Shown("PopUpUIRoot/0/1/Loading"));
		// A new Player instance replaces the old one within 60 frames.
		FramesUntil(() => Player.sharedPlayer() != player && Player.sharedPlayer() != null, 60);
		Assert.Equal(stamina - 1, ServiceFactory.SharedFactory.GetUserInfoService().GetStrengthCount());
		FramesUntil(() => Player.sharedPlayer().isControl);
		// Once the new run has control, timeScale is back at 1.
		Assert.Equal(1f, Time.timeScale);
		NoException();
	}

	[Fact]
	public void BackToMenuFromThePauseMenuLoadsTheHomePage()
	{
		StartRun();
		Host.Program.Send("Button TogglePause");
		Host.Program.Send("Button BackToMenu");
		// timeScale is back at 1 right after the button, before the home scene loads within 10
		// frames.
		Assert.Equal(1f, Time.timeScale);
		FramesUntil(() => Application.loadedLevelName == "seer_homepage", 10);
		Assert.Null(Player.sharedPlayer());
		NoException();
	}

	[Fact]
	public void NextLevelFollowsTheMapAndEachLevelStartSwitchesTheTheme()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		LevelManager levels = player.levelManager;
		// Records each theme carried by the scene-change notification.
		Heard heard = Listen(NotificationConstant.INGAME_SEER_SCENE_CHANGE);
		Transform sky = GameObject.Find("Skybox").transform;
		SceneManager theme = Object.FindObjectsOfType<SceneManager>()[0];
		FramesUntil(() => levels.getLastLevel() != null);
		Assert.Equal("lv_seer_01", levels.getLastLevel());
		Assert.Contains(levels.GetCurrentLevel(), levels.levelGroupToLevels["g_easy"]);
		// The road the player follows is a child of the first road listed for the current level.
		Assert.Equal(levels.levelToRoads[levels.GetCurrentLevel()][0], player.roadFollower.pathAhead.transform.parent.name);
		// Waits up to 1500 frames for three theme notifications; neighbouring themes differ.
		FramesUntil(() => heard.themes.Count == 3, 1500);
		Assert.NotEqual(heard.themes[0], heard.themes[1]);
		Assert.NotEqual(heard.themes[1], heard.themes[2]);
		int now = heard.themes[2];
		// The fog settings match the theme arrays at the latest theme's index.
		Assert.Equal((theme.fogColor[now], theme.fogDensity[now], theme.fogStart[now], theme.fogEnd[now]), (RenderSettings.fogColor, RenderSettings.fogDensity, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
		// The first skybox child is off; the third is on only for theme 1 and the second for any
		// other theme. Theme 1 gives {false, false, true}, and theme 2 gives {false, true, false}.
		Assert.Equal(new[] { false, now != 1, now == 1 }, sky.Cast<Transform>().Select(t => t.gameObject.activeSelf));
		NoException();
	}

	[Fact]
	public void PastTheLastBigGroupTheMapResumesAtGroupNineteen()
	{
		LevelManager levels = StartRun().levelManager;
		// Each big group adds the length of its longest sub-list, and one more is added on top.
		// Lengths 3 and 4 would give 8 calls, more than any walk through the map, so the map has
		// to loop past its end.
		for (int i = 0; i < levels.levelMap.Sum(g => g.Max(s => s.Count)) + 1; i++)
			levels.GotoNextLevel();
		Assert.Contains("loop back! 20", Engine.Log);
		// After looping, the last bigGroupIdx logged is 19.
		Assert.Equal("Error: bigGroupIdx:19", Engine.Log.Last(l => l.StartsWith("Error: bigGroupIdx")));
		NoException();
	}

	[Fact]
	public void RelayMemberSwitchesToTheNextModelAndRotatesTheLineup()
	{
		Player player = StartRun();
		Engine.KeyDown("right");
		// Every card of character 103 gets level 1, so the relay switches models. In UnlockOffer
		// the same relay pauses on the unlock panel instead.
		foreach (Card card in ServiceFactory.SharedFactory.GetCardService().GetAllCards().Where(c => c.characterId == 103))
			card.level = 1;
		int relays = ServiceFactory.SharedFactory.GetTaskService().GetTaskProgressCurrentCount(2102);
		// The relay in the right lane of lv_seer_01, at z 416, is reached within 900 frames; the
		// first member moves to the back, turning {1,2,3,-1} into {2,3,1,-1}.
		FramesUntil(() => Lineup[0] == 2, 900);
		Assert.Equal(new[] { 2, 3, 1, -1 }, Lineup);
		// Child 0 of the player's child 3 holds the models; exactly one is active, and it is
		// character103.
		Transform models = player.transform.GetChild(3).GetChild(0);
		Assert.Equal("character103", models.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
		Assert.True(player.kaLuLuEatJieli.isPlaying && GameObject.Find("beishu_ui").GetComponent<Animation>().isPlaying);
		// Each relay adds one to task 2102's progress, and the run does not pause.
		Assert.Equal(relays + 1, ServiceFactory.SharedFactory.GetTaskService().GetTaskProgressCurrentCount(2102));
		Assert.False(player.isPause);
		Assert.True(GameObject.Find("jieliEffect").transform.GetChild(0).gameObject.activeSelf);
		Engine.RunFor(2.1f);
		// After the 2.1-second switch the multiplier label reads x1.5.
		Assert.Equal("x1.5", Text("UIMultiplier"));
		NoException();
	}

	// The relay (lv_seer_01, right lane) with the next member locked: the run pauses on the unlock offer.
	static Transform UnlockOffer()
	{
		StartRun();
		Engine.KeyDown("right");
		// The unlock panel is child 2 of PlayingUI/Panel; up to 900 frames to reach the relay, and
		// the run is then frozen with timeScale 0.
		Transform panel = GameObject.Find("PlayingUI/Panel").transform.GetChild(2);
		FramesUntil(() => panel.gameObject.activeSelf, 900);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(P.isPause);
		return panel;
	}

	[Fact]
	public void LockedMemberOffersTheUnlockAndCancelRunsOnWithTheLineupKept()
	{
		Transform panel = UnlockOffer();
		Transform offer = GameObject.Find("UnlockPlayer").transform;
		// The label text and the clone name of the model shown for the locked member.
		Assert.Equal(("10", "KaluluFront(Clone)"), (offer.GetComponentInChildren<UILabel>().text, offer.GetChild(1).name));
		Send("UnlockPlayer Cancel");
		Engine.Frame();
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(P.isPause);
		Engine.RunFor(2.1f);
		// Cancel resumes the run, and after the 2.1 seconds a relay would take the lineup is still
		// unchanged.
		Assert.Equal(new[] { 1, 2, 3, -1 }, Lineup);
		NoException();
	}

	[Fact]
	public void PaidUnlockOfTheLockedMemberSwitchesAfterTheCountdown()
	{
		Transform panel = UnlockOffer();
		// The platform bridge is set to report the payment as made.
		AndroidBridge.SimOperator = "CMCC";
		AndroidBridge.AnswerPaid = true;
		Send("UnlockPlayer Buy");
		Engine.Frames(3);
		Assert.False(panel.gameObject.activeSelf);
		// Right after the purchase the lineup is unchanged; the rotation comes only after the
		// 2.1-second countdown.
		Assert.Equal(new[] { 1, 2, 3, -1 }, Lineup);
		Engine.RunFor(2.1f);
		Assert.Equal(new[] { 2, 3, 1, -1 }, Lineup);
		Assert.False(P.isPause);
		NoException();
	}

	[Fact]
	public void ScoreAndMultiplierLabelsFollowTheRun()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		Engine.RunFor(2f);
		// The label shows the score truncated to an integer; after 2 seconds in the left lane it
		// lies between 45 and 55.
		Assert.Equal(((int)player.score).ToString(), Text("UIScore"));
		Assert.InRange(player.score, 45f, 55f);
		Assert.Equal(("x1.0", "1.0"), (Text("UIMultiplier"), Text("UIScoreMultiplier")));
		float score = player.score;
		// Adds 0.5 to the multiplier, 1.0 to 1.5; the Multiplier label shows the added x0.5.
		player.UpdataCurrentScoreMultiplier(0.5f, true, false);
		Engine.Frame();
		Assert.Equal(("x1.5", "1.5", "x0.5"), (Text("UIMultiplier"), Text("UIScoreMultiplier"), Text("Multiplier")));
		// One frame later the score is at least 1.5 times the earlier value and at most 2 above
		// that, so the new multiplier rescales the score already gathered.
		Assert.InRange(player.score, score * 1.5f, score * 1.5f + 2f);
		Assert.Equal(((int)player.score).ToString(), Text("UIScore"));
		NoException();
	}

	[Fact]
	public void EachThousandMetresPostsANewDistanceMilestone()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		Heard heard = Listen(NotificationConstant.INGAME_NEW_DISTANCE_REACHED);
		float start = Time.time;
		// The first 1000 metres arrive about 40 seconds in and the second about 80, so the
		// distance grows 1000 every 40 seconds; each step may take up to 1300 frames.
		FramesUntil(() => heard.miles == 1, 1300);
		Assert.InRange(Time.time - start, 39.5f, 40.5f);
		FramesUntil(() => heard.miles == 2, 1300);
		Assert.InRange(Time.time - start, 79.5f, 80.5f);
		Assert.Equal(2000, player.GetLastDistance());
		NoException();
	}
}
