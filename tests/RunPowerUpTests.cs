using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// Power-ups in a run: pickups laid on the road ("PlayerNoumenon" runs into them), the in-run tool buttons, the timer icons.
public class RunPowerUpTests : RunTest
{
	// The level's stretch starts at z 116: shield (left) and magnet (right) at 156, obstacle (middle) 186, enlarge (left) 216, pad (right) 256, coins (right) 316.
	// Timer icons: 0 DoubleCoin, 1 Enlarge, 2 Magnet, 3 Shield.
	static Transform Icon(int i) => GameObject.Find("ToolTimerController").transform.GetChild(0).GetChild(i);
	static string Text(Transform t) => t.GetComponent<UILabel>().text;
	static void Tap(string button) => GameObject.Find(button).SendMessage("buyActiveTool");

	[Fact]
	public void MagnetPickupPullsCoinsToThePlayerUntilItsTimeEnds()
	{
		Player player = StartRun();
		Engine.KeyDown("right");
		RunTo(150);
		GameObject pickup = Laid<MagnetStator>().gameObject;
		FramesUntil(() => player.magnetBuff);
		Assert.False(pickup.activeSelf);
		Assert.True(Icon(2).gameObject.activeSelf);
		float start = Time.time;
		Engine.KeyDown("left");
		Magnet coin = Object.FindObjectsOfType<Magnet>().First(c => c.transform.position == new Vector3(2.9f, 1f, 316f));
		RunTo(306);
		Assert.True(coin.isSuck);
		Assert.InRange(coin.transform.position.x, 0f, 0.5f);
		Assert.InRange(player.transform.position.z - coin.transform.position.z, 0f, 2f);
		FramesUntil(() => !player.magnetBuff);
		Assert.Equal(7f, Time.time - start, 0);
		Assert.False(GameObject.Find("MagnetTrigger").GetComponent<BoxCollider>().enabled);
		Assert.False(Icon(2).gameObject.activeSelf);
		NoException();
	}

	[Fact]
	public void ShieldPickupTakesACrashAndTheRunGoesOn()
	{
		Player player = StartRun();
		Engine.KeyDown("left");
		RunTo(150);
		GameObject pickup = Laid<ShieldStarter>().gameObject;
		FramesUntil(() => player.inShield);
		Engine.Frame();
		Assert.False(pickup.activeSelf);
		Assert.Equal(new Vector3(-260f, 393f, 0f), Icon(3).localPosition);
		player.Die(Laid<ObstacleFlyawayTrigger>().gameObject, false);
		Assert.False(player.inShield);
		Assert.True(player.isPause);
		Assert.False(Icon(3).gameObject.activeSelf);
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
		Engine.KeyDown("left");
		GameObject pickup = Laid<EnlargeStarter>().gameObject;
		FramesUntil(() => player.enlargeInvincible);
		float start = Time.time;
		Assert.False(pickup.activeSelf);
		Assert.True(Icon(1).gameObject.activeSelf);
		Engine.RunFor(0.35f);
		Assert.Equal(Vector3.one * 2.5f, player.transform.GetChild(3).localScale);
		GameObject obstacle = Laid<ObstacleFlyawayTrigger>().gameObject;
		obstacle.transform.position = player.transform.position + Vector3.forward * 4f;
		float top = 0f;
		FramesUntil(() => { top = Mathf.Max(top, obstacle.transform.position.y); return !obstacle.activeSelf; }, 60);
		Assert.InRange(top, 6f, 8f);
		Assert.True(obstacle.transform.position.z > player.transform.position.z + 40f);
		FramesUntil(() => !player.enlargeInvincible, 300);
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
		Engine.KeyDown("right");
		RunTo(250);
		float top = 0f;
		FramesUntil(() => { top = Mathf.Max(top, player.transform.localPosition.y); return top > 2f && player.transform.localPosition.y == 1f; }, 120);
		Assert.Equal(11f, top, 0);
		Assert.True(player.isControl);
		NoException();
	}

	[Fact]
	public void DoubleCoinCountsEachCoinTwiceUntilItsTimeEnds()
	{
		Player player = StartRun();
		GameObject.Find("Player").SendMessage("OnDoubleCoin");
		player.UpdateCoin();
		Engine.Frame();
		Assert.Equal("2", Text(GameObject.Find("UICoin").transform));
		Assert.True(Icon(0).gameObject.activeSelf);
		Assert.Equal(8f, Timed(() => player.coinMultiplier == 1), 0);
		player.UpdateCoin();
		Assert.Equal(3, player.coin);
		Assert.False(Icon(0).gameObject.activeSelf);
		NoException();
	}

	[Fact]
	public void CoinPitchRisesPerCoinAndResetsAfterAGapOrAtTheTop()
	{
		Player player = StartRun();
		AudioSource sound = player.GetComponents<AudioSource>()[1];
		foreach (int step in new[] { 0, 1, 2 })
		{
			player.UpdateCoin();
			Engine.Frame();
			Assert.Equal(0.8f * System.MathF.Pow(2f, step / 12f), sound.pitch, 4);
		}
		Engine.RunFor(2.1f);
		player.UpdateCoin();
		Assert.Equal(0.8f, sound.pitch);
		for (int i = 0; i < 14; i++)
			player.UpdateCoin();
		Assert.Equal(1.6f, sound.pitch, 4);
		Engine.RunFor(0.2f);
		player.UpdateCoin();
		Assert.Equal(0.8f, sound.pitch);
		NoException();
	}

	[Fact]
	public void ToolButtonSpendsOneAndWaitsForTheCooldown()
	{
		Player player = StartRun();
		Tools.SetToolCount(TOOL_TYPE.SHIELD, 2);
		Transform count = GameObject.Find("1-shield").transform.GetChild(1);
		Tap("1-shield");
		Assert.Equal("1", Text(count));
		Assert.True(player.inShield && Icon(3).gameObject.activeSelf);
		Tap("1-shield");
		Assert.Equal(1, Tools.GetToolCount(TOOL_TYPE.SHIELD));
		Assert.Contains("Error: 冷却中", Engine.Log);
		Assert.Equal(9f, Timed(() => !player.inShield), 0);
		Tap("1-shield");
		Assert.Equal("0", Text(count));
		Assert.True(player.inShield);
		Tap("2-magnet");
		Assert.False(player.magnetBuff);
		Assert.Equal(1f, Time.timeScale);
		NoException();
	}

	[Fact]
	public void TimerIconsCountDownAndCloseUpWhenOneEnds()
	{
		StartRun();
		Tools.SetToolCount(TOOL_TYPE.MAGNET, 1);
		Tools.SetToolCount(TOOL_TYPE.SHIELD, 1);
		Transform magnet = Icon(2), shield = Icon(3);
		Tap("2-magnet");
		Engine.RunFor(1f);
		Tap("1-shield");
		Assert.Equal(new Vector3(-260f, 393f, 0f), magnet.localPosition);
		Assert.Equal(new Vector3(-260f, 277f, 0f), shield.localPosition);
		Engine.RunFor(2f);
		Assert.True(magnet.GetChild(4).gameObject.activeSelf);
		Assert.Equal("4.0 s", Text(magnet.GetChild(4)));
		Assert.Equal(1.4f, Timed(() => magnet.GetChild(3).gameObject.activeSelf), 0);
		FramesUntil(() => !magnet.gameObject.activeSelf);
		Assert.Equal(new Vector3(-260f, 393f, 0f), shield.localPosition);
		Assert.Equal(3f, Timed(() => !shield.gameObject.activeSelf), 0);
		NoException();
	}

	[Fact]
	public void PickupsAreLeftOnTheRoadDuringTheDeathRush()
	{
		Player player = StartRun(dieRush: 1);
		Engine.Frames(2);
		Component[] pickups = { Laid<MagnetStator>(), Laid<ShieldStarter>(), Laid<EnlargeStarter>() };
		foreach (Component pickup in pickups)
			pickup.transform.position = player.transform.position + Vector3.forward;
		Engine.Frames(3);
		Assert.True(pickups.All(p => p.gameObject.activeSelf));
		Assert.False(player.magnetBuff || player.inShield || player.enlargeInvincible);
		FramesUntil(() => player.deathRushDuration < 0);
		foreach (Component pickup in pickups)
			pickup.transform.position = player.transform.position + Vector3.forward;
		Engine.Frames(3);
		Assert.True(player.magnetBuff && player.inShield && player.enlargeInvincible);
		NoException();
	}

	[Fact]
	public void ACrashWithoutShieldEndsEveryRunningTool()
	{
		Player player = StartRun();
		Tools.SetToolCount(TOOL_TYPE.MAGNET, 1);
		Tap("2-magnet");
		GameObject.Find("Player").SendMessage("OnDoubleCoin");
		Engine.Frame();
		player.Die(Laid<ObstacleFlyawayTrigger>().gameObject, false);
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
		Engine.KeyDown("right");
		RunTo(150);
		GameObject pickup = Laid<MagnetStator>().gameObject;
		FramesUntil(() => !pickup.activeSelf);
		Assert.Equal(new Vector3(-260f, 393f, 0f), Icon(2).localPosition);
		Assert.Equal("7.0 s", Text(Icon(2).GetChild(4)));
		Assert.Equal(7f, Timed(() => !player.magnetBuff), 0);
		NoException();
	}

	[Fact]
	public void EnlargeButtonWithNoneLeftSellsOneAndFreezesTheRunMeanwhile()
	{
		Player player = StartRun();
		Assert.True(GameObject.Find("0-enlarge").transform.GetChild(2).gameObject.activeSelf);
		Tap("0-enlarge");
		Assert.Equal(0f, Time.timeScale);
		Host.Program.Send("BuySeerDouEnsurePanel Cancel");
		Assert.Equal(1f, Time.timeScale);
		AndroidBridge.SimOperator = "CMCC";
		Tap("0-enlarge");
		Engine.Frames(3);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(player.enlargeInvincible);
		AndroidBridge.AnswerPaid = true;
		Tap("0-enlarge");
		Engine.Frames(3);
		Assert.True(player.enlargeInvincible);
		Assert.Equal(0, Tools.GetToolCount(TOOL_TYPE.ENLARGE));
		NoException();
	}
}
