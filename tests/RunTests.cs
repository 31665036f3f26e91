using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// A run in "sceneSeer", started from the home page as the game starts it, driven by keys and taps.
public class RunTests : RunTest
{
	static IUserInfoService User => ServiceFactory.SharedFactory.GetUserInfoService();

	// The obstacle laid on the road; no component of the game calls Player.Die on contact, so tests call it.
	static GameObject Obstacle() => Object.FindObjectsOfType<ObstacleFlyawayTrigger>()[0].gameObject;

	[Fact]
	public void RunStartPreloadsThenPlaysTheIntroAndTheStartRush()
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		ServiceFactory.SharedFactory.GetToolService().SetToolCount(TOOL_TYPE.DIE_RUSH, 1);
		int stamina = User.GetStrengthCount();
		Engine.LoadScene("seer_homepage");
		GameStarter.SharedGameStarter.StartGame(2);
		FramesUntil(() => Application.loadedLevelName == "sceneSeer");
		Assert.Equal(stamina - 1, User.GetStrengthCount());
		Player player = Player.sharedPlayer();
		GameObject cover = GameObject.Find("SeerLoadingCover");
		FramesUntil(() => !cover.activeSelf);
		Assert.Equal("road-sea-start", player.roadFollower.pathScript.transform.parent.name);
		Assert.True(player.transform.GetChild(3).GetComponent<Animation>().IsPlaying("playerStartGame"));
		Assert.True(Camera.main.transform.parent.GetComponent<Animation>().IsPlaying("startCamera"));
		Assert.Equal(0f, player.roadFollower.speed);
		float introStart = Time.time;
		FramesUntil(() => player.isControl);
		Assert.Equal(5f, Time.time - introStart, 0);
		Engine.Frames(2);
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
		Engine.Frames(8);
		Engine.KeyDown("escape");
		Engine.Frame();
		Assert.True(Shown("EscapeDialog"));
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
		Send("EscapeEnsure OnClick");
		Assert.True(Engine.QuitRequested);
		NoException();
	}

	[Fact]
	public void KeysChangeLanesJumpAndDive()
	{
		Player player = StartRun();
		Transform body = player.transform;
		foreach (var (key, x) in new[] { ("left", Player.WIDTH_LEFT), ("left", Player.WIDTH_LEFT), ("right", 0f), ("right", Player.WIDTH_RIGHT), ("right", Player.WIDTH_RIGHT) })
		{
			Engine.KeyDown(key);
			Engine.RunFor(0.8f);
			Assert.Equal(x, body.localPosition.x, 3);
		}
		Assert.Equal(LeftRightStatus.RIGHT, player.leftRightStatus);
		Engine.KeyDown("up");
		Engine.RunFor(1f);
		Assert.Equal(1f + player.swimUpHeight, body.localPosition.y, 0);
		Engine.RunFor(1.3f);
		Assert.Equal(1f, body.localPosition.y, 3);
		Engine.KeyDown("down");
		Engine.Frame();
		Assert.Equal(player.swimDownHeight, body.GetChild(0).localPosition.y);
		Engine.RunFor(2.1f);
		Assert.True(body.GetChild(0).localPosition.y > 0f);
		NoException();
	}

	[Fact]
	public void CoinsRaiseTheCountTheLabelAndTheScore()
	{
		Player player = StartRun();
		Assert.Contains(Object.FindObjectsOfType<Magnet>(), coin => coin.name == "Coin");
		float score = player.score;
		for (int i = 0; i < 5; i++)
			GameObject.Find("Player").SendMessage("UpdateCoin");
		Engine.Frame();
		Assert.Equal(5, player.coin);
		Assert.Equal("5", GameObject.Find("UICoin").GetComponent<UILabel>().text);
		Assert.InRange(player.score - score, 40f * player.currentScoreMultiplier, 42f * player.currentScoreMultiplier);
		NoException();
	}

	[Fact]
	public void DeathByAnObstacleOpensTheRebirthPage()
	{
		Player player = StartRun();
		GameObject score = GameObject.Find("UIScore");
		player.Die(Obstacle(), false);
		Assert.False(player.isControl);
		Assert.True(Camera.main.GetComponent<Animation>().IsPlaying("playerCrashDieCameraMiddle"));
		FramesUntil(() => player.isPause);
		Assert.NotNull(GameObject.Find("SeerRebirth"));
		Assert.False(score.activeSelf);
		Assert.True(player.alive);
		NoException();
	}

	[Fact]
	public void CrashesAreIgnoredWhileInvincibleAndDuringTheFirstGuides()
	{
		Player player = StartRun(dieRush: 1);
		Engine.Frames(2);
		GameObject obstacle = Obstacle();
		player.Die(obstacle, false);
		Engine.RunFor(5.2f);
		Assert.False(player.isInvincible());
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(1);
		player.Die(obstacle, false);
		Engine.RunFor(2f);
		Assert.True(player.isControl);
		Assert.False(player.isPause);
		NoException();
	}

	[Fact]
	public void DecliningRebirthShowsTheCountedResultAndSavesTheRun()
	{
		Player player = StartRun();
		Engine.RunFor(3f);
		player.Die(Obstacle(), false);
		FramesUntil(() => player.isPause);
		GameObject.Find("RebirthPageController").SendMessage("SeerGameOver");
		Assert.False(player.alive);
		Assert.Equal((int)player.score, User.GetLatestScore());
		Assert.True(User.GetLatestDist() > 70);
		Assert.InRange(ServiceFactory.SharedFactory.GetTaskService().GetTaskProgressCurrentCount(2101), User.GetLatestDist() - 1, User.GetLatestDist() + 1);
		Engine.Frames(3);
		UILabel label = GameObject.Find("ResultControl/Page/Score").GetComponent<UILabel>();
		Assert.NotEqual("得分:" + (int)player.score, label.text);
		FramesUntil(() => label.text == "得分:" + (int)player.score, 200);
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
		Assert.Equal(at, player.transform.position);
		pause.SendMessage("TogglePause");
		Assert.Equal(1f, Time.timeScale);
		Transform countdown = GameObject.Find("PlayingUI").transform.GetChild(0).GetChild(0);
		Assert.Equal("seer_daojishi(Clone)", countdown.GetChild(countdown.childCount - 1).name);
		Engine.RunFor(1.9f);
		Assert.Equal(at, player.transform.position);
		Engine.RunFor(0.2f);
		Assert.False(player.isPause);
		Engine.Frames(2);
		Assert.NotEqual(at, player.transform.position);
		NoException();
	}
}
