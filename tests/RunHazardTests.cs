/*
 * Each test starts a run through the shared helpers, steers it to the left lane, and then waits
 * frame by frame until Ahead<T> finds the hazard under test lying ahead of the shared Player P. It
 * then checks the hazard's child transforms, flags and timings against the player's position. Y,
 * Near and Top read the player's height, its distance from a piece, and the highest point it
 * reaches while waiting. Time is measured through Time.time and the frame limits given to
 * FramesUntil.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// Road hazards the levels lay that act when the player's "PlayerNoumenon" trigger enters them (or comes near),
// met from the left lane, which runs through every level alive: the glides of lv_seer_02, the moving road pieces
// and fish of lv_seer_03, the boxes, auto-jumps, creators and resumer of lv_seer_04.
public class RunHazardTests : RunTest
{
	/// <summary>
	/// Player height in its parent's space; 1 is the ground height the tests below return to.
	/// </summary>
	static float Y => P.transform.localPosition.y;
	/// <summary>
	/// World-space distance from a piece to the player, used to check how near the player is when a
	/// piece starts to act.
	/// </summary>
	static float Near(Component c) => Vector3.Distance(c.transform.position, P.transform.position);
	/// <summary>
	/// Steps up to 120 frames until the condition holds, keeping the greatest Y seen. The maximum
	/// is taken before the stop test, so the frame that ends the wait still counts.
	/// </summary>
	static float Top(System.Func<bool> until) { float top = 0f; FramesUntil(() => { top = Mathf.Max(top, Y); return until(); }, 120); return top; }

	// A run steered to the left lane, with one of each given in-run tool.
	static Player LeftLaneRun(params TOOL_TYPE[] tools)
	{
		// Each tool given is set to a count of one before the run starts, so its in-run button has
		// one to spend.
		foreach (TOOL_TYPE tool in tools)
			Tools.SetToolCount(tool, 1);
		Player player = StartRun();
		// StartRun returns only once the player has control, so this lane change is taken at once.
		Engine.KeyDown("left");
		return player;
	}

	[Fact]
	public void GlideDownRefusesTheDiveItsEndLiftsThePlayerToTheGlideUpsCeilingAndThatEndDropsItBack()
	{
		Player player = LeftLaneRun();
		Transform body = GameObject.Find("PlayerNoumenon").transform;
		float bodyY = body.localPosition.y;
		// Waits up to 900 frames for the glide-down section to switch downFactorSwitch on.
		FramesUntil(() => player.downFactorSwitch, 900);
		// A dive pressed inside the glide down must leave the body's height unchanged three frames
		// later.
		Engine.KeyDown("down");
		Engine.Frames(3);
		Assert.Equal(bodyY, body.localPosition.y);
		// When the glide down ends, the player is left with speed 0 and gravity 14, and the test
		// then waits for the glide up.
		FramesUntil(() => !player.downFactorSwitch);
		Assert.Equal((0f, 14f), (player.velocityY, player.gravity));
		FramesUntil(() => player.upFactorSwitch);
		// Top records the peak while upFactorSwitch stays on. The peak must equal Player.HEIGHT_UP
		// exactly, so the climb stops at that ceiling.
		Assert.Equal(Player.HEIGHT_UP, Top(() => !player.upFactorSwitch));
		// At the glide-up end gravity becomes -14 with speed 0. The player then drops back to
		// ground height 1, where gravity returns to 0.
		Assert.Equal((0f, -14f), (player.velocityY, player.gravity));
		FramesUntil(() => Y == 1f, 60);
		Assert.Equal(0f, player.gravity);
		NoException();
	}

	[Fact]
	public void AutoJumpLeapsTheRaisedGroundAheadWhileEnlargedUnlessTheTriggerIgnoresEnlarge()
	{
		Player player = LeftLaneRun(TOOL_TYPE.ENLARGE);
		// The nearest auto-jump ahead must be one with noResponseToEnlarge set; the test then
		// checks that it still leaps while the player is enlarged.
		InvincibleAutoJump ignoring = Ahead<InvincibleAutoJump>();
		Assert.True(ignoring.noResponseToEnlarge);
		RunTo(ignoring.transform.position.z - 20f);
		// Enlarge is bought 20 before the trigger, so it is active when the player passes the
		// trigger.
		Tap("0-enlarge");
		RunTo(ignoring.transform.position.z + 3f);
		// At 3 past the trigger the next ground level is 1 + 5.3 = 6.3 while the player is still
		// at 1. The peak check below therefore expects more than 6.3.
		Assert.Equal(1f + 5.3f, player.nextGroundLevel, 3);
		Assert.Equal(1f, Y);
		FramesUntil(() => player.isJumpingByAutoPilot);
		// During the auto-jump enlargeInvincible is on but isInvincible() is false, so the two
		// flags report different states.
		Assert.True(player.enlargeInvincible && !player.isInvincible());
		Assert.True(Top(() => !player.isJumpingByAutoPilot) > 6.3f);
		Engine.Frames(5);
		// Five frames after the jump ends, the player is back at ground height 1 to three places.
		Assert.Equal(1f, Y, 3);
		NoException();
	}

	[Fact]
	public void JumpAndSlideBoxesCountPassedObstaclesExceptWhileEnlarged()
	{
		LeftLaneRun(TOOL_TYPE.ENLARGE);
		// The concrete TaskService is needed to reach GetAssignTask and its writable targetType.
		TaskService tasks = (TaskService)ServiceFactory.SharedFactory.GetTaskService();
		// The data has no task counting passed obstacles: two daily tasks are given those targets.
		tasks.GetAssignTask(3002).targetType = TaskService.TARGET_TYPE_jUMP_OVER_OBSTACLES;
		tasks.GetAssignTask(3003).targetType = TaskService.TARGET_TYPE_SLIDE_OVER_OBSTACLES;
		// Both edited tasks are made active so that their progress counts during this run.
		tasks.AddActiveTask(new List<int> { 3002, 3003 });
		Ahead<InGameActionTrigger>();
		// The first action trigger ahead must raise both the slide count and the jump count to 1.
		FramesUntil(() => tasks.GetTaskProgressCurrentCount(3003) == 1);
		Assert.Equal(1, tasks.GetTaskProgressCurrentCount(3002));
		Tap("0-enlarge");
		// While enlarged, passing the next action trigger 15 past it leaves both counts at 1.
		RunTo(Ahead<InGameActionTrigger>().transform.position.z + 15f);
		Assert.True(P.enlargeInvincible);
		Assert.Equal((1, 1), (tasks.GetTaskProgressCurrentCount(3002), tasks.GetTaskProgressCurrentCount(3003)));
		NoException();
	}

	[Fact]
	public void SharkSlidesInAndBitesAsThePlayerComesNearAndAgainWhenItsPieceIsReused()
	{
		Player player = LeftLaneRun();
		SideSharkBite shark = Ahead<SideSharkBite>();
		Transform side = shark.transform.GetChild(1);
		// The shark's side piece rests at local x 12, the value it is reset to below. On the first
		// frame it is below 12, the shark must be 50 to 53 ahead of the player.
		FramesUntil(() => side.localPosition.x < 12f);
		Assert.InRange(shark.transform.position.z - player.transform.position.z, 50f, 53f);
		Assert.False(shark.biteStarted);
		// The bite starts within 60 frames of the slide, with the side piece then at x 2 to 3 and
		// its animator in the bite state.
		FramesUntil(() => shark.biteStarted, 60);
		Assert.InRange(side.localPosition.x, 2f, 3f);
		Assert.Equal(Animator.StringToHash("Base Layer.bite"), side.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).nameHash);
		// After 0.2 s the player's bite sound plays and the effect child carries the sharkBite
		// scale shown.
		Engine.RunFor(0.2f);
		Assert.True(player.sharkBiteAudio.isPlaying);
		Transform effect = side.GetChild(1);
		Assert.Equal(("sharkBite", new Vector3(-0.058f, 0.075f, 0.199f)), (effect.name, effect.localScale));
		// The effect hides about 1 s later, to one decimal place.
		Assert.Equal(1f, Timed(() => !effect.gameObject.activeSelf), 1);
		RunTo(shark.transform.position.z + 5f);
		// Past the shark, the next SideSharkBite found ahead within 3000 frames must be the same
		// component. The piece is reused, reset to x 12 with biteStarted cleared, and it bites
		// again.
		Assert.Same(shark, Ahead<SideSharkBite>(3000));
		Assert.Equal((false, 12f), (shark.biteStarted, side.localPosition.x));
		FramesUntil(() => shark.biteStarted, 400);
		NoException();
	}

	[Fact]
	public void FallingAndShakingRoadsWobbleAsThePlayerComesNearAndSinkAndTheFallingOneHides()
	{
		LeftLaneRun();
		Transform fall = Ahead<RoadFallDown>().transform, shake = Ahead<RoadShakeDown>().transform;
		GameObject fallDust = fall.GetChild(2).gameObject, shakeDust = shake.GetChild(2).gameObject;
		// The falling road's dust shows when the player is 29 to 30 from its road child. Time.time
		// is kept to time how long the dust stays.
		FramesUntil(() => fallDust.activeSelf, 900);
		float fallShown = Time.time;
		Assert.InRange(Near(fall.GetChild(1)), 29f, 30f);
		Engine.Frame();
		// One frame later the inner piece has been moved off zero.
		Assert.NotEqual(Vector3.zero, fall.GetChild(1).GetChild(0).localPosition);
		FramesUntil(() => !fall.GetChild(1).gameObject.activeSelf);
		// The road child hides after sinking to local y -10.
		Assert.Equal(-10f, fall.GetChild(1).localPosition.y, 3);
		FramesUntil(() => shakeDust.activeSelf);
		float shakeShown = Time.time;
		Assert.InRange(Near(shake.GetChild(1)), 29f, 30f);
		FramesUntil(() => !fallDust.activeSelf);
		// Dust lasts about 2.8 s on the falling road and 3.6 s on the shaking one, whose road
		// child stays active at y -10.
		Assert.Equal(2.8f, Time.time - fallShown, 1);
		FramesUntil(() => !shakeDust.activeSelf);
		Assert.Equal(3.6f, Time.time - shakeShown, 1);
		Assert.Equal((true, -10f), (shake.GetChild(1).gameObject.activeSelf, shake.GetChild(1).localPosition.y));
		NoException();
	}

	[Fact]
	public void RockFallsIntoTheRightLaneWithDustAndEndsARunThereAndTheDominoRoadPlaysAsThePlayerComesNear()
	{
		LeftLaneRun();
		RockFall fall = Ahead<RockFall>();
		Transform rock = fall.transform.GetChild(1);
		GameObject dust = fall.transform.GetChild(2).gameObject;
		Animation domino = Ahead<DominoRoad>().GetComponent<Animation>();
		RunTo(fall.transform.position.z - 80f);
		// Two right presses a frame apart carry the player from the left lane over the middle into
		// the right lane, 80 before the rock.
		Engine.KeyDown("right");
		Engine.Frame();
		Engine.KeyDown("right");
		// The rock starts dropping below local y 7 when it is 50 to 53 ahead of the player. The
		// domino road starts its animation at the same distance.
		FramesUntil(() => rock.localPosition.y < 7f);
		Assert.InRange(fall.transform.position.z - P.transform.position.z, 50f, 53f);
		Assert.False(domino.isPlaying);
		FramesUntil(() => domino.isPlaying);
		Assert.InRange(domino.transform.position.z - P.transform.position.z, 50f, 53f);
		Assert.False(dust.activeSelf);
		// The dust shows once the rock has landed at y 0. Within 60 frames the run stops within 2
		// of the rock, on the rebirth page.
		FramesUntil(() => dust.activeSelf);
		Assert.Equal(0f, rock.localPosition.y, 3);
		FramesUntil(() => P.isPause, 60);
		Assert.InRange(fall.transform.position.z - P.transform.position.z, 0f, 2f);
		Assert.True(Shown("SeerRebirth"));
		NoException();
	}

	// Steered from the left lane 60 before the piece: the shark slides into the right lane and the falling road leaves a
	// pit in the middle; a run in that lane ends there on the rebirth page, which offers no diamond revive.
	[Theory]
	[InlineData("SideSharkBite", 2)]
	[InlineData("RoadFallDown", 1)]
	public void MovingPieceEndsTheRunInTheLaneItMovesInto(string piece, int rights)
	{
		LeftLaneRun();
		Component found = piece == "SideSharkBite" ? Ahead<SideSharkBite>() : Ahead<RoadFallDown>();
		float z = found.transform.position.z;
		RunTo(z - 60f);
		// Each press is followed by a frame through the loop's iterator. Two presses reach the
		// right lane and one reaches the middle lane.
		for (int i = 0; i < rights; i++, Engine.Frame())
			Engine.KeyDown("right");
		// Either ending counts: a pause from a crash, or fallDie from the pit. The player must
		// then be within 2 of the piece.
		FramesUntil(() => P.isPause || P.fallDie, 300);
		Assert.InRange(P.transform.position.z - z, -2f, 2f);
		// A fall also ends in the pause, and the rebirth page shows without the diamond one.
		FramesUntil(() => P.isPause);
		Assert.True(Shown("SeerRebirth") && !Shown("DiamondRebirth"));
		NoException();
	}

	[Fact]
	public void FishSwimsAtItsRatioOfTheRunsPaceOnceThePlayerPassesAndTheFarFishComesAndGoes()
	{
		LeftLaneRun();
		// The far fish's first child is the part that shows and hides.
		GameObject far = Ahead<FishFarChanger>().transform.GetChild(0).gameObject;
		// The fish is child 1 of the FishEnabler's parent, and child 2 stays inactive.
		Transform root = Ahead<FishEnabler>().transform.parent, fish = root.GetChild(1);
		Assert.False(root.GetChild(2).gameObject.activeSelf);
		Vector3 at = fish.position;
		// When the fish first moves, it must lie within 1.25 behind the root's point at local z
		// 60.
		FramesUntil(() => fish.position != at);
		Assert.Equal(37.5f, fish.GetComponent<RoadFollower>().speed);
		float z = fish.position.z;
		Assert.InRange(root.TransformPoint(new Vector3(0f, 0f, 60f)).z - z, 0f, 1.25f);
		Engine.Frames(30);
		// Over 30 frames the fish moves back 37.5 along z, against the run's direction.
		Assert.Equal(z - 37.5f, fish.position.z, 1);
		// The far fish then shows and hides again.
		FramesUntil(() => far.activeSelf);
		FramesUntil(() => !far.activeSelf);
		NoException();
	}

	[Fact]
	public void LandscapeAndObstacleSpawnAheadAndGoAfterFiveSecondsOfUnpausedPlay()
	{
		LeftLaneRun();
		LandscapeCreator landscapes = Ahead<LandscapeCreator>();
		ObstacleCreator obstacles = Ahead<ObstacleCreator>();
		RunTo(landscapes.transform.position.z - 40f);
		Engine.KeyDown("right");
		// Steering right 40 before the creators leads to both spawning. Each spawned object is
		// read from its creator's public field.
		FramesUntil(() => landscapes.landscape != null && obstacles.obstacle != null);
		GameObject land = landscapes.landscape, obstacle = obstacles.obstacle;
		Vector3 at = landscapes.transform.position;
		// Both objects spawn at y -1, 20 past the landscape creator in z. The obstacle takes its
		// own creator's x.
		Assert.Equal(new Vector3(at.x, -1f, at.z + 20f), land.transform.position);
		Assert.StartsWith("Obstacle_", obstacle.name);
		Assert.Equal(new Vector3(obstacles.transform.position.x, -1f, at.z + 20f), obstacle.transform.position);
		// A 30-frame pause comes 2 s after spawning, and the objects must still last the same
		// unpaused time.
		Engine.RunFor(2f);
		GameObject pause = GameObject.Find("Button");
		pause.SendMessage("TogglePause");
		Engine.Frames(30);
		pause.SendMessage("TogglePause");
		// Timed starts at the resume. The range 5.4 to 5.5 s is written as 2 + 3.4 to 2 + 3.5.
		Assert.InRange(Timed(() => land == null && obstacle == null), 2f + 3.4f, 2f + 3.5f);
		NoException();
	}

	[Fact]
	public void ResumerPostsWhenThePlayerPassesNotWhenItsMagnetFieldDoes()
	{
		LeftLaneRun(TOOL_TYPE.MAGNET);
		Heard heard = Listen(NotificationConstant.INGAME_ON_RESUME_OBSTACLE_MANAGER);
		ObstacleManagerResumer resumer = Ahead<ObstacleManagerResumer>();
		RunTo(resumer.transform.position.z - 40f);
		// The magnet is switched on 40 before the resumer and its trigger box is enabled. The post
		// must still wait for the player itself, 1.5 to 2.5 short of the resumer.
		Tap("2-magnet");
		Assert.True(GameObject.Find("MagnetTrigger").GetComponent<BoxCollider>().enabled);
		FramesUntil(() => heard.resumes == 1);
		Assert.InRange(resumer.transform.position.z - P.transform.position.z, 1.5f, 2.5f);
		NoException();
	}
}
