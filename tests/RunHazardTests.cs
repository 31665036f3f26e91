using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// Road hazards laid on the road ahead that act when the player's "PlayerNoumenon" trigger enters them (or comes near).
public class RunHazardTests : RunTest
{
	static float Y => P.transform.localPosition.y;
	static float Near(Component c) => Vector3.Distance(c.transform.position, P.transform.position);
	static float Top(System.Func<bool> until) { float top = 0f; FramesUntil(() => { top = Mathf.Max(top, Y); return until(); }, 120); return top; }
	static void SendToPlayer(string message) => GameObject.Find("Player").SendMessage(message);

	[Fact]
	public void GlideUpRefusesAJumpHoldsALaunchAtTheCeilingAndItsEndDropsThePlayerBack()
	{
		Player player = StartRun();
		LayAhead(("PlayerUpStart", 0f, 10f), ("Superjump", 0f, 20f), ("PlayerUpEnd", 0f, 40f));
		FramesUntil(() => player.upFactorSwitch);
		Engine.KeyDown("up");
		Engine.Frames(3);
		Assert.Equal(1f, Y);
		Assert.Equal(Player.HEIGHT_UP, Top(() => !player.upFactorSwitch));
		Assert.Equal((0f, -14f), (player.velocityY, player.gravity));
		FramesUntil(() => Y == 1f, 40);
		Assert.Equal(0f, player.gravity);
		NoException();
	}

	[Fact]
	public void GlideDownRefusesTheDiveAndItsEndLiftsThePlayerUpToTheNextGlidesCeiling()
	{
		Player player = StartRun();
		LayAhead(("PlayerDownStart", 0f, 10f), ("PlayerDownEnd", 0f, 30f), ("PlayerUpStart", 0f, 35f), ("PlayerUpEnd", 0f, 80f));
		Transform body = GameObject.Find("PlayerNoumenon").transform;
		float bodyY = body.localPosition.y;
		FramesUntil(() => player.downFactorSwitch);
		Engine.KeyDown("down");
		Engine.Frames(3);
		Assert.Equal(bodyY, body.localPosition.y);
		FramesUntil(() => !player.downFactorSwitch);
		Assert.Equal((0f, 14f), (player.velocityY, player.gravity));
		FramesUntil(() => player.upFactorSwitch);
		Assert.Equal(Player.HEIGHT_UP, Top(() => !player.upFactorSwitch));
		NoException();
	}

	[Fact]
	public void InvincibleAutoJumpLeapsTheRaisedGroundAheadAndLandsBack()
	{
		Player player = StartRun(dieRush: 1);
		LayAhead(("InvincibleAutoJump", 0f, 20f));
		FramesUntil(() => player.isJumpingByAutoPilot);
		Assert.Equal(1f + 5.3f, player.nextGroundLevel, 3);
		Assert.True(Top(() => !player.isJumpingByAutoPilot) > 6.3f);
		Engine.Frames(5);
		Assert.Equal(1f, Y, 3);
		NoException();
	}

	[Fact]
	public void AutoJumpNeedsInvincibilityOrEnlargeUnlessTheTriggerIgnoresEnlarge()
	{
		Player player = StartRun();
		LayAhead(("InvincibleAutoJump", 0f, 20f));
		FramesUntil(() => player.nextGroundLevel > 6f);
		Engine.Frames(10);
		Assert.Equal(1f, Y);
		SendToPlayer("OnEnlarge");
		LayAhead(("InvincibleAutoJumpIgnoringEnlarge", 0f, 20f), ("InvincibleAutoJump", 0f, 60f));
		Transform ignoring = Object.FindObjectsOfType<InvincibleAutoJump>().Single(j => j.noResponseToEnlarge).transform;
		FramesUntil(() => P.transform.position.z > ignoring.position.z + 3f);
		Assert.Equal(1f, Y);
		FramesUntil(() => player.isJumpingByAutoPilot);
		NoException();
	}

	[Fact]
	public void JumpAndSlideBoxesCountPassedObstaclesExceptWhileEnlarged()
	{
		Player player = StartRun();
		TaskService tasks = (TaskService)ServiceFactory.SharedFactory.GetTaskService();
		// The data has no task counting passed obstacles: two daily tasks are given those targets.
		tasks.GetAssignTask(3002).targetType = TaskService.TARGET_TYPE_jUMP_OVER_OBSTACLES;
		tasks.GetAssignTask(3003).targetType = TaskService.TARGET_TYPE_SLIDE_OVER_OBSTACLES;
		tasks.AddActiveTask(new List<int> { 3002, 3003 });
		SendToPlayer("OnEnlarge");
		LayAhead(("JumpOverBox", 0f, 10f), ("SlideOverBox", 0f, 20f));
		FramesUntil(() => !player.enlargeInvincible, 300);
		LayAhead(("JumpOverBox", 0f, 10f), ("SlideOverBox", 0f, 20f), ("JumpOverBox", 0f, 30f));
		Assert.Equal((0, 0), (tasks.GetTaskProgressCurrentCount(3002), tasks.GetTaskProgressCurrentCount(3003)));
		FramesUntil(() => tasks.GetTaskProgressCurrentCount(3002) == 2);
		Assert.Equal(1, tasks.GetTaskProgressCurrentCount(3003));
		NoException();
	}

	[Fact]
	public void SharkInReachBitesOnceAndBitesAgainWhenItsPieceIsReused()
	{
		Player player = StartRun();
		LayAhead(("SideSharkBite", 0f, 60f));
		SideSharkBite shark = Laid<SideSharkBite>();
		Transform side = shark.transform.GetChild(1);
		Engine.Frame();
		Assert.Equal(Animator.StringToHash("Base Layer.bite"), side.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).nameHash);
		Assert.True(shark.biteStarted);
		Engine.RunFor(0.2f);
		Assert.True(player.sharkBiteAudio.isPlaying);
		Transform effect = side.GetChild(1);
		Assert.Equal(("sharkBite", new Vector3(-0.058f, 0.075f, 0.199f)), (effect.name, effect.localScale));
		Assert.Equal(1f, Timed(() => !effect.gameObject.activeSelf), 1);
		ObstacleManager.ClearPattern(player.roadFollower.GetNextPathScript());
		LayAhead(("SideSharkBite", 0f, 60f));
		Assert.Same(shark, Laid<SideSharkBite>());
		Assert.False(shark.biteStarted);
		Engine.Frame();
		Assert.True(shark.biteStarted);
		NoException();
	}

	[Fact]
	public void FallingAndShakingRoadsWobbleAsThePlayerComesNear()
	{
		StartRun();
		foreach (string name in new[] { "RoadFallDown", "RoadShakeDown" })
		{
			LayAhead((name, 0f, 60f));
			Transform road = name == "RoadFallDown" ? Laid<RoadFallDown>().transform : Laid<RoadShakeDown>().transform;
			Transform piece = road.GetChild(1).GetChild(0), dust = road.GetChild(2);
			FramesUntil(() => dust.gameObject.activeSelf, 900);
			Assert.InRange(Near(road.GetChild(1)), 29f, 30f);
			Engine.Frame();
			Assert.NotEqual(Vector3.zero, piece.localPosition);
			Assert.Equal(name == "RoadFallDown" ? 2.8f : 3.6f, Timed(() => !dust.gameObject.activeSelf), 1);
		}
		NoException();
	}

	[Fact]
	public void FishSwimsAtItsRatioOfTheRunsPaceOnceThePlayerPassesAndTheFarFishComesAndGoes()
	{
		StartRun();
		LayAhead(("FishEnabler", 0f, 20f), ("FishFarChanger", 0f, 0f), ("FishFarShow", 0f, 30f), ("FishFarHide", 0f, 60f));
		Transform root = Laid<FishEnabler>().transform.parent, fish = root.GetChild(1);
		GameObject far = Laid<FishFarChanger>().transform.GetChild(0).gameObject;
		Assert.False(root.GetChild(2).gameObject.activeSelf);
		Vector3 at = fish.position;
		FramesUntil(() => fish.position != at);
		Assert.Equal(37.5f, fish.GetComponent<RoadFollower>().speed);
		float z = fish.position.z;
		Assert.InRange(root.TransformPoint(new Vector3(0f, 0f, 60f)).z - z, 0f, 1.25f);
		Engine.Frames(30);
		Assert.Equal(z - 37.5f, fish.position.z, 1);
		FramesUntil(() => far.activeSelf);
		FramesUntil(() => !far.activeSelf);
		NoException();
	}

	[Fact]
	public void LandscapeAndObstacleSpawnAheadAndGoAfterFiveSecondsOfUnpausedPlay()
	{
		StartRun();
		LayAhead(("LandscapeCreator", -2.9f, 10f), ("ObstacleCreator", 2.9f, 10f));
		LandscapeCreator landscapes = Laid<LandscapeCreator>();
		ObstacleCreator obstacles = Laid<ObstacleCreator>();
		FramesUntil(() => landscapes.landscape != null && obstacles.obstacle != null);
		GameObject land = landscapes.landscape, obstacle = obstacles.obstacle;
		Vector3 at = landscapes.transform.position;
		Assert.Equal(new Vector3(at.x, -1f, at.z + 20f), land.transform.position);
		Assert.StartsWith("Obstacle_", obstacle.name);
		Assert.Equal(new Vector3(obstacles.transform.position.x, -1f, at.z + 20f), obstacle.transform.position);
		Engine.RunFor(2f);
		GameObject pause = GameObject.Find("Button");
		pause.SendMessage("TogglePause");
		Engine.Frames(30);
		pause.SendMessage("TogglePause");
		Assert.Equal(2f + 3.4f, Timed(() => land == null && obstacle == null), 1);
		NoException();
	}

	[Fact]
	public void ResumerPostsOnEachPassOfThePlayerNotOfItsMagnetField()
	{
		StartRun();
		Heard heard = Listen(NotificationConstant.INGAME_ON_RESUME_OBSTACLE_MANAGER);
		SendToPlayer("OnMagnet");
		LayAhead(("ObstacleManagerResumer", 0f, 30f), ("ObstacleManagerResumer", 0f, 60f));
		ObstacleManagerResumer first = Laid<ObstacleManagerResumer>();
		FramesUntil(() => heard.resumes == 1);
		Assert.True(Near(first) < 3f);
		FramesUntil(() => heard.resumes == 2);
		NoException();
	}
}
