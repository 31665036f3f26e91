/*
 * Plays runs end to end: the start sequence, keys for lanes, jump and dive, coin pickup, crashes
 * and the rebirth page, revives, the result page, pause, and going to the background. Most tests
 * first mark the guide done, start a run through StartRun or by hand, then step frames and check
 * Player fields, UI labels, Time.timeScale and the saved user values read from the services.
 * Timings are read from Time.time around FramesUntil and RunFor.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// A run in "sceneSeer", started from the home page as the game starts it, driven by keys and taps.
public class RunTests : RunTest
{
	/// <summary>
	/// User info service for stamina, coins, and the latest run's saved results.
	/// </summary>
	static IUserInfoService User => ServiceFactory.SharedFactory.GetUserInfoService();

	[Fact]
	public void RunStartPreloadsThenPlaysTheIntroAndTheStartRush()
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		ServiceFactory.SharedFactory.GetToolService().SetToolCount(TOOL_TYPE.DIE_RUSH, 1);
		// Starting a run costs one stamina, checked once sceneSeer is loaded.
		int stamina = User.GetStrengthCount();
		Engine.LoadScene("seer_homepage");
		GameStarter.SharedGameStarter.StartGame(2);
		FramesUntil(() => Application.loadedLevelName == "sceneSeer");
		Assert.Equal(stamina - 1, User.GetStrengthCount());
		Player player = Player.sharedPlayer();
		GameObject cover = GameObject.Find("SeerLoadingCover");
		// After the loading cover hides, the player sits on the start road with speed 0 while the
		// start animations play.
		FramesUntil(() => !cover.activeSelf);
		Assert.Equal("road-sea-start", player.roadFollower.pathScript.transform.parent.name);
		Assert.True(player.transform.GetChild(3).GetComponent<Animation>().IsPlaying("playerStartGame"));
		Assert.True(Camera.main.transform.parent.GetComponent<Animation>().IsPlaying("startCamera"));
		Assert.Equal(0f, player.roadFollower.speed);
		float introStart = Time.time;
		FramesUntil(() => player.isControl);
		// The intro takes about 5 s before control is given.
		Assert.Equal(5f, Time.time - introStart, 0);
		Engine.Frames(2);
		// With one DIE_RUSH set, two frames after control the speed is the backup speed times
		// rushSpeedFactor, the player is invincible and the tool is spent. 2.1 s later the speed
		// is back to the backup.
		Assert.Equal(player.roadFollower.speedBackup * Player.rushSpeedFactor, player.roadFollower.speed);
		Assert.True(player.isInvincible());
		Assert.Equal(0, ServiceFactory.SharedFactory.GetToolService().GetToolCount(TOOL_TYPE.DIE_RUSH));
		Engine.RunFor(2.1f);
		Assert.Equal(player.roadFollower.speedBackup, player.roadFollower.speed);
		NoException();
	}

	[Fact]
	public void EscapeOpensTheQuitDialogAtHomeAndInARunWhichItPauses()
	{
		AndroidBridge.SimOperator = "CMCC";
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		// Eight frames give the home page time to come up before the key is pressed.
		Engine.Frames(8);
		Engine.KeyDown("escape");
		Engine.Frame();
		Assert.True(Shown("EscapeDialog"));
		// At home the dialog opens without touching timeScale. In a run, as below, it pauses at 0
		// and Cancel restores 1.
		Assert.Equal(1f, Time.timeScale);
		Send("EscapeCancel OnClick");
		Assert.False(Shown("EscapeDialog"));
		StartRun();
		Engine.KeyDown("escape");
		Engine.Frame();
		Assert.Equal(0f, Time.timeScale);
		Send("EscapeCancel OnClick");
		Assert.Equal(1f, Time.timeScale);
		Engine.KeyDown("escape");
		Engine.Frame();
		// Confirming the dialog sets Engine.QuitRequested.
		Send("EscapeEnsure OnClick");
		Assert.True(Engine.QuitRequested);
		NoException();
	}

	[Fact]
	public void KeysChangeLanesJumpAndDive()
	{
		Player player = StartRun();
		Transform body = player.transform;
		// Two lefts both end at WIDTH_LEFT, the first right returns to 0, and further rights stop
		// at WIDTH_RIGHT. A press past an edge leaves the lane as it is.
		foreach (var (key, x) in new[] { ("left", Player.WIDTH_LEFT), ("left", Player.WIDTH_LEFT), ("right", 0f), ("right", Player.WIDTH_RIGHT), ("right", Player.WIDTH_RIGHT) })
		{
			Engine.KeyDown(key);
			Engine.RunFor(0.8f);
			Assert.Equal(x, body.localPosition.x, 3);
		}
		Assert.Equal(LeftRightStatus.RIGHT, player.leftRightStatus);
		Engine.KeyDown("up");
		Engine.RunFor(1f);
		// Up raises the body by swimUpHeight within 1 s, and it is back at 1 after 2.3 s in all.
		Assert.Equal(1f + player.swimUpHeight, body.localPosition.y, 0);
		Engine.RunFor(1.3f);
		Assert.Equal(1f, body.localPosition.y, 3);
		Engine.KeyDown("down");
		Engine.Frame();
		// Down moves child 0 to swimDownHeight in one frame, and it is above 0 again 2.1 s later.
		Assert.Equal(player.swimDownHeight, body.GetChild(0).localPosition.y);
		Engine.RunFor(2.1f);
		Assert.True(body.GetChild(0).localPosition.y > 0f);
		NoException();
	}

	// The first level lays five coins in the middle lane at world z 124..140 and Obstacle_1 there at 186.
	[Fact]
	public void CoinsTouchedAreCountedOnceAndGoBackToThePool()
	{
		Player player = StartRun();
		// The five middle coins are the Magnet components at x 0 below z 150.
		Magnet[] coins = Object.FindObjectsOfType<Magnet>().Where(c => c.transform.position.x == 0f && c.transform.position.z < 150f).ToArray();
		Assert.Equal(5, coins.Length);
		int before = player.coin;
		RunTo(145);
		Assert.Equal(before + 5, player.coin);
		Assert.Equal((before + 5).ToString(), Text("UICoin"));
		// Taken coins are hidden, not destroyed, so the same objects can still be checked.
		Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));
		NoException();
	}

	[Fact]
	public void CrashIntoAnObstacleOpensTheRebirthPage()
	{
		Player player = StartRun();
		GameObject score = GameObject.Find("UIScore");
		// Without steering, the middle lane meets Obstacle_1 and control is lost between 184 and
		// 186.
		FramesUntil(() => !player.isControl, 900);
		Assert.InRange(player.transform.position.z, 184f, 186f);
		Assert.True(Camera.main.GetComponent<Animation>().IsPlaying("playerCrashDieCameraMiddle"));
		FramesUntil(() => player.isPause);
		Assert.True(Shown("SeerRebirth"));
		// The score UI hides, but the player stays alive while the rebirth page waits.
		Assert.False(score.activeSelf);
		Assert.True(player.alive);
		NoException();
	}

	[Fact]
	public void LifeRelayRevivesAtTheRelivePointPastTheObstacle()
	{
		Tools.SetToolCount(TOOL_TYPE.LIFE_RELAY, 1);
		Player player = StartRun();
		FramesUntil(() => player.isPause, 900);
		// The tool revive button spends the LIFE_RELAY, and the run resumes within 20 frames.
		Send("RebirthPageController toolRebirthButtonClick");
		FramesUntil(() => !player.isPause, 20);
		Engine.Frame();
		float z = player.transform.position.z;
		// The revive places the player at 206..207, 90 past the level start, centred at local (0,
		// 1, 0).
		Assert.InRange(z, 116f + 90f, 116f + 91f);
		Assert.Equal(new Vector3(0f, 1f, 0f), player.transform.localPosition);
		Assert.True(player.isInvincible() && player.isControl);
		Engine.RunFor(1f);
		// The player moves 25 in the next second and is no longer invincible 3.1 s after the
		// revive.
		Assert.Equal(z + 25f, player.transform.position.z, 0);
		Engine.RunFor(2.1f);
		Assert.False(player.isInvincible());
		NoException();
	}

	[Fact]
	public void CrashesAreIgnoredWhileInvincibleAndDuringTheFirstGuides()
	{
		Player player = StartRun(dieRush: 1);
		// The death rush carries the player past the obstacle at 186 without a pause.
		RunTo(190);
		Assert.False(player.isPause);
		// Guide index 1 is set. 2.5 s later the rush has ended, yet passing the next flyaway
		// obstacle keeps control.
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(1);
		Engine.RunFor(2.5f);
		Assert.False(player.isInvincible());
		RunTo(Ahead<ObstacleFlyawayTrigger>().transform.position.z + 2f);
		Assert.True(player.isControl);
		Assert.False(player.isPause);
		NoException();
	}

	// Past the first level the map plays lv_seer_02 to 04, whose layouts lay the other hazards; the left lane passes them all alive.
	[Fact]
	public void TheLevelsLayEveryHazardOnTheRoadOfAFewThousandFrames()
	{
		string[] hazards = { "FallDemise", "PlayerUpStart", "PlayerUpEnd", "PlayerDownStart", "PlayerDownEnd", "LeftRightFreezer", "LeftRightDefreezer",
			"LittleObstacleSide", "FishEnabler", "LandscapeCreator", "ObstacleCreator", "Obstacle_1", "Obstacle_2", "Obstacle_3", "SideSharkBite", "RoadFallDown",
			"RoadShakeDown", "RockFall", "DominoRoad", "TopKeeper", "RelivePoint" };
		var passed = new System.Collections.Generic.HashSet<string>();
		Player player = StartRun();
		Engine.KeyDown("left");
		// Runs at most 2400 frames, stopping early once every name has been seen.
		for (int frame = 0; frame < 2400 && passed.Count < hazards.Length; frame++)
		{
			Engine.Frame();
			foreach (GameObject laid in Engine.Roots)
				if (laid.activeSelf && hazards.Contains(laid.name) && laid.transform.position.z < player.transform.position.z)
					passed.Add(laid.name);
		}
		// Both sides are sorted, so the check compares the names regardless of the order they were
		// passed.
		Assert.Equal(hazards.OrderBy(h => h), passed.OrderBy(h => h));
		Assert.True(player.alive && !player.isPause);
		NoException();
	}

	// Declined revive: the result page shows the run, its coins go to the wallet, and its button goes home.
	[Fact]
	public void DecliningRebirthShowsTheResultAndAddsTheRunsCoinsToTheWallet()
	{
		Player player = StartRun();
		int wallet = User.GetCoinCount();
		FramesUntil(() => player.isPause, 900);
		// SeerGameOver ends the run. alive goes false, and the score, the distance and the
		// progress of task 2101 are saved.
		Send("RebirthPageController SeerGameOver");
		Assert.False(player.alive);
		Assert.Equal((int)player.score, User.GetLatestScore());
		Assert.InRange(User.GetLatestDist(), 170, 186);
		Assert.InRange(ServiceFactory.SharedFactory.GetTaskService().GetTaskProgressCurrentCount(2101), User.GetLatestDist() - 1, User.GetLatestDist() + 1);
		Engine.Frames(3);
		Assert.Equal(player.coin.ToString(), Text("ResultControl/Page/Coins"));
		UILabel label = GameObject.Find("ResultControl/Page/Score").GetComponent<UILabel>();
		// The score label counts up and must reach the final value within 300 frames.
		FramesUntil(() => label.text == "得分:" + (int)player.score, 300);
		GameObject.Find("ResultControl/Page/Button").SendMessage("BackToMenu");
		FramesUntil(() => Application.loadedLevelName == "seer_homepage", 10);
		Engine.Frames(10);
		// Back home, the run's coins have been added to the wallet and to its label.
		Assert.Equal(wallet + player.coin, User.GetCoinCount());
		Assert.Equal((wallet + player.coin).ToString(), Text("UITotalCoin"));
		NoException();
	}

	[Fact]
	public void PauseFreezesTheRunAndResumeCountsDownTwoSeconds()
	{
		Player player = StartRun();
		GameObject pause = GameObject.Find("Button");
		pause.SendMessage("TogglePause");
		Assert.Equal(0f, Time.timeScale);
		Vector3 at = player.transform.position;
		Engine.Frames(30);
		// 30 paused frames leave the position unchanged.
		Assert.Equal(at, player.transform.position);
		pause.SendMessage("TogglePause");
		Assert.Equal(1f, Time.timeScale);
		Transform countdown = GameObject.Find("PlayingUI").transform.GetChild(0).GetChild(0);
		// Resume adds the countdown as the last child and keeps the player still for 2 s, although
		// timeScale is already 1.
		Assert.Equal("seer_daojishi(Clone)", countdown.GetChild(countdown.childCount - 1).name);
		Engine.RunFor(1.9f);
		Assert.Equal(at, player.transform.position);
		Engine.RunFor(0.2f);
		Assert.False(player.isPause);
		Engine.Frames(2);
		Assert.NotEqual(at, player.transform.position);
		NoException();
	}

	[Fact]
	public void BackgroundPausesARunPastTheGuideOnly()
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(3);
		Engine.LoadScene("seer_homepage");
		GameStarter.SharedGameStarter.StartGame(2);
		FramesUntil(() => Player.sharedPlayer() != null && Player.sharedPlayer().isControl);
		// Play feeds a script line to the host. At guide index 3, a background event leaves the
		// run going.
		Host.Program.Play(new StringReader("0 background"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Object.FindObjectsOfType<UIPause>()[0].isPaues);
		// StartRun sets the guide index back to -1, so going to the background now matters.
		Player player = StartRun();
		UIPause pause = Object.FindObjectsOfType<UIPause>()[0];
		Send("0-enlarge buyActiveTool");
		// While the purchase panel is open, a background and foreground pair leaves isPaues false.
		Host.Program.Play(new StringReader("0 background\n0 foreground"));
		Assert.False(pause.isPaues);
		Send("BuySeerDouEnsurePanel Cancel");
		// After Cancel, going to the background alone pauses both the game and the player.
		Host.Program.Play(new StringReader("0 background"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.isPaues && player.isPause);
		NoException();
	}
}
