/*
 * Exercises power-ups during a run: pickups met on the road, the in-run tool buttons with their
 * counts and cooldown, and the timer icons that track each running tool. Most tests start a run
 * with StartRun, steer with keys, wait with RunTo or FramesUntil, and then check Player flags,
 * coin counts and icon positions. The road layout noted in the class fixes which lane and z each
 * pickup is met at, and Icon maps the timer slots to tools.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// Power-ups in a run: pickups laid on the road ("PlayerNoumenon" runs into them), the in-run tool buttons, the timer icons.
public class RunPowerUpTests : RunTest
{
	// The first level starts at z 116: coins (middle) 124..140, shield (left) and magnet (right) at 156, obstacle (middle) 186, enlarge (left) 216,
	// pad (right) 256, coins (right) 316, coin (middle) 376, obstacle (middle) 406.
	// Timer icons: 0 DoubleCoin, 1 Enlarge, 2 Magnet, 3 Shield.
	static Transform Icon(int i) => GameObject.Find("ToolTimerController").transform.GetChild(0).GetChild(i);
	static string Text(Transform t) => t.GetComponent<UILabel>().text;

	[Fact]
	public void MagnetPullsTheCoinsOfAnotherLaneUntilItsTimeEnds()
	{
		Tools.SetToolCount(TOOL_TYPE.MAGNET, 1);
		Player player = StartRun();
		int before = player.coin;
		Tap("2-magnet");
		float start = Time.time;
		// The magnet is tapped in the middle lane before moving left, so the five middle coins at
		// 124..140 can only be taken by its pull.
		Engine.KeyDown("left");
		RunTo(145);
		Assert.Equal(before + 5, player.coin);
		FramesUntil(() => !player.magnetBuff);
		// The magnet lasts 9 s here. Its trigger box and icon 2 go with it.
		Assert.Equal(9f, Time.time - start, 0);
		Assert.False(GameObject.Find("MagnetTrigger").GetComponent<BoxCollider>().enabled);
		Assert.False(Icon(2).gameObject.activeSelf);
		NoException();
	}

	// The skills of the lineup are set for each run: 103 with 104 gives the magnet 2 s more.
	[Fact]
	public void EachRunSetsTheSkillsOfItsLineup()
	{
		ILineUpService lineUp = ServiceFactory.SharedFactory.GetLineUpService();
		// Each pass starts a new run. The second lineup's 9 s, after the first lineup's 7 s, shows
		// the skills are set again for each run.
		foreach (var (slots, seconds) in new[] { (new[] { 1, 2, -1, -1 }, 7f), (new[] { 1, 2, 3, -1 }, 9f) })
		{
			lineUp.SetTeamLineup(slots[0], slots[1], slots[2], slots[3]);
			Tools.SetToolCount(TOOL_TYPE.MAGNET, 1);
			Player player = StartRun();
			Tap("2-magnet");
			Engine.KeyDown("left");
			Assert.Equal(seconds, Timed(() => !player.magnetBuff), 0);
		}
		NoException();
	}

	[Fact]
	public void ShieldPickupTakesACrashAndTheRunGoesOn()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		// The left lane runs onto the shield pickup at 156.
		RunTo(150);
		GameObject pickup = Laid<ShieldStarter>().gameObject;
		FramesUntil(() => player.inShield);
		Engine.Frame();
		Assert.False(pickup.activeSelf);
		// The shield icon, the only one running, takes the top slot at y 393.
		Assert.Equal(new Vector3(-260f, 393f, 0f), Icon(3).localPosition);
		// Moving right puts the player in the middle lane with the obstacle at 186. The crash uses
		// up the shield and pauses the run.
		Engine.KeyDown("right");
		FramesUntil(() => !player.inShield);
		Assert.True(player.isPause);
		Assert.False(Icon(3).gameObject.activeSelf);
		// 0.85 s later the run goes on, invincible and with no rebirth page. After a further
		// second the player has moved 25.
		Engine.RunFor(0.85f);
		Assert.False(player.isPause);
		Assert.True(player.isControl && player.alive && player.isInvincible());
		Assert.Null(GameObject.Find("SeerRebirth"));
		float z = player.transform.position.z;
		Engine.RunFor(1f);
		Assert.Equal(z + 25f, player.transform.position.z, 0);
		NoException();
	}

	[Fact]
	public void EnlargePickupGrowsThePlayerAndThrowsObstaclesAway()
	{
		Player player = StartRun();
		RunTo(165);
		// The left move comes at 165, past the shield at 156, to meet the enlarge pickup at 216.
		Engine.KeyDown("left");
		GameObject pickup = Laid<EnlargeStarter>().gameObject;
		FramesUntil(() => player.enlargeInvincible);
		float start = Time.time;
		Assert.False(pickup.activeSelf);
		Assert.True(Icon(1).gameObject.activeSelf);
		Engine.RunFor(0.35f);
		// Child 3 reaches scale 2.5 about 0.35 s after the pickup.
		Assert.Equal(Vector3.one * 2.5f, player.transform.GetChild(3).localScale);
		GameObject obstacle = Ahead<ObstacleFlyawayTrigger>().gameObject;
		// Moving right puts the next obstacle in the path. It must rise to between 6 and 8 and end
		// more than 40 ahead of the player before it hides.
		Engine.KeyDown("right");
		float top = 0f;
		FramesUntil(() => { top = Mathf.Max(top, obstacle.transform.position.y); return !obstacle.activeSelf; }, 300);
		Assert.InRange(top, 6f, 8f);
		Assert.True(obstacle.transform.position.z > player.transform.position.z + 40f);
		FramesUntil(() => !player.enlargeInvincible, 300);
		// Enlarge lasts 8 s. 0.35 s later child 3 is back to scale 1 and the player is still
		// invincible.
		Assert.Equal(8f, Time.time - start, 0);
		Engine.RunFor(0.35f);
		Assert.Equal(Vector3.one, player.transform.GetChild(3).localScale);
		Assert.True(player.isInvincible());
		NoException();
	}

	[Fact]
	public void SuperjumpPadLaunchesThePlayerTenUp()
	{
		Player player = StartRun();
		RunTo(165);
		// From 165 the right lane leads to the pad at 256.
		Engine.KeyDown("right");
		RunTo(250);
		float top = 0f;
		// The wait ends on landing, when the peak is past 2 and the height is back at 1. A peak of
		// 11 is ground 1 plus the pad's 10.
		FramesUntil(() => { top = Mathf.Max(top, player.transform.localPosition.y); return top > 2f && player.transform.localPosition.y == 1f; }, 120);
		Assert.Equal(11f, top, 0);
		Assert.True(player.isControl);
		NoException();
	}

	[Fact]
	public void DoubleCoinCountsEachCoinTwiceUntilItsTimeEnds()
	{
		Player player = StartRun();
		int before = player.coin;
		// Double coin is started by sending its message straight to the Player object.
		GameObject.Find("Player").SendMessage("OnDoubleCoin");
		float start = Time.time;
		RunTo(145);
		Engine.KeyDown("right");
		// The five middle coins count 2 each, so the label shows 10 more.
		Assert.Equal((before + 10).ToString(), Text(GameObject.Find("UICoin").transform));
		Assert.True(Icon(0).gameObject.activeSelf);
		FramesUntil(() => player.coinMultiplier == 1);
		// coinMultiplier returns to 1 after 8 s and icon 0 hides.
		Assert.Equal(8f, Time.time - start, 0);
		Assert.False(Icon(0).gameObject.activeSelf);
		NoException();
	}

	// Mystery box 4's skill adds 20% of the coins taken while enlarged to the run's coin gain.
	[Fact]
	public void CoinsTakenWhileEnlargedGetTheEnlargeSkillBonus()
	{
		((ToolService)Tools).BuyMyseriousBoxIndex(4);
		Tools.SetToolCount(TOOL_TYPE.ENLARGE, 1);
		Player player = StartRun();
		Tap("0-enlarge");
		RunTo(145);
		// Enlarge, tapped at the start, covers all five middle coins. 20% of 5 is the 1 extra coin
		// in the gain checked after ActualDie.
		Assert.Equal(5, player.enlargeGetCoins);
		player.ActualDie();
		Assert.Equal(player.coin + 1, ServiceFactory.SharedFactory.GetUserInfoService().GetLatestCoinGain());
		NoException();
	}

	// Five coins in a row in the middle lane, then after the pad's leap the right lane's coin 2 s later.
	[Fact]
	public void CoinPitchRisesPerCoinAndResetsAfterAGap()
	{
		Player player = StartRun();
		AudioSource sound = player.GetComponents<AudioSource>()[1];
		for (int step = 0; step < 5; step++)
		{
			int coins = player.coin;
			FramesUntil(() => player.coin > coins);
			// Pitch rises a twelfth of an octave per coin from 0.8. Step 4 gives 0.8 × 2^(4/12) ≈
			// 1.008.
			Assert.Equal(0.8f * System.MathF.Pow(2f, step / 12f), sound.pitch, 4);
		}
		Engine.KeyDown("right");
		int passed = player.coin;
		FramesUntil(() => player.coin > passed);
		// After the gap, the next coin sounds at 0.8 again.
		Assert.Equal(0.8f, sound.pitch);
		NoException();
	}

	[Fact]
	public void ToolButtonSpendsOneAndWaitsForTheCooldown()
	{
		Player player = StartRun(dieRush: 1);
		Tools.SetToolCount(TOOL_TYPE.SHIELD, 2);
		Transform count = GameObject.Find("1-shield").transform.GetChild(1);
		Tap("1-shield");
		// Spending one takes the count label from 2 to 1 and starts the shield with icon 3.
		Assert.Equal("1", Text(count));
		Assert.True(player.inShield && Icon(3).gameObject.activeSelf);
		// A second tap while the shield runs spends nothing and logs the cooldown error.
		Tap("1-shield");
		Assert.Equal(1, Tools.GetToolCount(TOOL_TYPE.SHIELD));
		Assert.Contains("Error: 冷却中", Engine.Log);
		// The shield lasts 9 s, and only after it ends does the button spend the last one.
		Assert.Equal(9f, Timed(() => !player.inShield), 0);
		Tap("1-shield");
		Assert.Equal("0", Text(count));
		Assert.True(player.inShield);
		// A magnet tap here leaves magnetBuff off and time running.
		Tap("2-magnet");
		Assert.False(player.magnetBuff);
		Assert.Equal(1f, Time.timeScale);
		NoException();
	}

	[Fact]
	public void TimerIconsCountDownAndCloseUpWhenOneEnds()
	{
		StartRun(dieRush: 1);
		Tools.SetToolCount(TOOL_TYPE.MAGNET, 1);
		Tools.SetToolCount(TOOL_TYPE.SHIELD, 1);
		Transform magnet = Icon(2), shield = Icon(3);
		Tap("1-shield");
		Engine.RunFor(1f);
		Tap("2-magnet");
		// The icon started first holds the top slot at y 393, and the next sits 116 below at 277.
		Assert.Equal(new Vector3(-260f, 393f, 0f), shield.localPosition);
		Assert.Equal(new Vector3(-260f, 277f, 0f), magnet.localPosition);
		Engine.RunFor(2f);
		Assert.True(shield.GetChild(4).gameObject.activeSelf);
		// 3 s into the 9 s shield its text reads 6.0 s. Child 3 shows about 3.4 s later.
		Assert.Equal("6.0 s", Text(shield.GetChild(4)));
		Assert.Equal(3.4f, Timed(() => shield.GetChild(3).gameObject.activeSelf), 0);
		FramesUntil(() => !shield.gameObject.activeSelf);
		// When the shield ends at 9 s, the magnet moves up to the top slot. It hides about 1 s
		// later, since it was started 1 s after the shield.
		Assert.Equal(new Vector3(-260f, 393f, 0f), magnet.localPosition);
		Assert.Equal(1f, Timed(() => !magnet.gameObject.activeSelf), 0);
		NoException();
	}

	[Fact]
	public void PickupsAreLeftOnTheRoadDuringTheDeathRush()
	{
		Player player = StartRun(dieRush: 1);
		Engine.KeyDown("left");
		GameObject shield = Laid<ShieldStarter>().gameObject;
		// During the rush the shield pickup at 156 stays on the road and is not taken.
		RunTo(160);
		Assert.True(shield.activeSelf);
		Assert.False(player.inShield);
		// Once deathRushDuration drops below 0, the enlarge pickup at 216 is taken.
		FramesUntil(() => player.deathRushDuration < 0);
		RunTo(220);
		Assert.True(player.enlargeInvincible);
		NoException();
	}

	[Fact]
	public void ACrashWithoutShieldEndsEveryRunningTool()
	{
		Player player = StartRun();
		Tools.SetToolCount(TOOL_TYPE.MAGNET, 1);
		Tap("2-magnet");
		GameObject.Find("Player").SendMessage("OnDoubleCoin");
		// Without steering, the obstacle at 186 ends control. A frame later magnet, double coin
		// and their icons are all off.
		FramesUntil(() => !player.isControl, 900);
		Engine.Frame();
		Assert.False(player.magnetBuff);
		Assert.Equal(1, player.coinMultiplier);
		Assert.False(Icon(0).gameObject.activeSelf || Icon(2).gameObject.activeSelf);
		NoException();
	}

	[Fact]
	public void ASecondMagnetRestartsItsTimeInTheSameSlot()
	{
		Player player = StartRun();
		Tools.SetToolCount(TOOL_TYPE.MAGNET, 1);
		Tap("2-magnet");
		// In the right lane the player meets the magnet pickup at 156 while the tapped magnet is
		// still running.
		Engine.KeyDown("right");
		RunTo(150);
		GameObject pickup = Laid<MagnetStator>().gameObject;
		FramesUntil(() => !pickup.activeSelf);
		// The pickup restarts the same icon in the top slot with a full 9.0 s.
		Assert.Equal(new Vector3(-260f, 393f, 0f), Icon(2).localPosition);
		Assert.Equal("9.0 s", Text(Icon(2).GetChild(4)));
		Assert.Equal(9f, Timed(() => !player.magnetBuff), 0);
		NoException();
	}

	[Fact]
	public void EnlargeButtonWithNoneLeftSellsOneAndFreezesTheRunMeanwhile()
	{
		Player player = StartRun();
		// Child 2 of the button shows while none are left.
		Assert.True(GameObject.Find("0-enlarge").transform.GetChild(2).gameObject.activeSelf);
		Tap("0-enlarge");
		// The purchase panel freezes the run at timeScale 0, and Cancel restores 1.
		Assert.Equal(0f, Time.timeScale);
		Host.Program.Send("BuySeerDouEnsurePanel Cancel");
		Assert.Equal(1f, Time.timeScale);
		// With the operator set, a tap goes through AndroidBridge. Until AnswerPaid is set,
		// nothing starts and time keeps running.
		AndroidBridge.SimOperator = "CMCC";
		Tap("0-enlarge");
		Engine.Frames(3);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(player.enlargeInvincible);
		AndroidBridge.AnswerPaid = true;
		Tap("0-enlarge");
		Engine.Frames(3);
		Assert.True(player.enlargeInvincible);
		// The bought enlarge is used at once, leaving the count at 0.
		Assert.Equal(0, Tools.GetToolCount(TOOL_TYPE.ENLARGE));
		NoException();
	}
}
