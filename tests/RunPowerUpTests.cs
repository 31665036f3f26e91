using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace GameTests;

using Assert = Xunit.Assert;

public class RunPowerUpTests : GameTest
{
	readonly ITestOutputHelper o;
	public RunPowerUpTests(ITestOutputHelper o) { this.o = o; }

	static Player StartRun()
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		GameStarter.SharedGameStarter.StartGame(2);
		FramesUntil(() => Player.sharedPlayer() != null && Player.sharedPlayer().isControl);
		return Player.sharedPlayer();
	}

	[Fact]
	public void Explore()
	{
		Player p = StartRun();
		foreach (var n in new[] { "ShieldStarter", "MagnetStator", "EnlargeStarter", "Superjump", "Obstacle_1", "Coin" })
			foreach (var t in Object.FindObjectsOfType<Transform>())
				if (t.name == n) o.WriteLine(n + " " + t.position + " parent " + (t.parent ? t.parent.name : "-") + " active " + t.gameObject.activeInHierarchy);
		for (int i = 0; i < 40; i++)
		{
			Engine.RunFor(0.25f);
			o.WriteLine(Time.time + " player " + p.transform.position + " speed " + p.roadFollower.speed + " shield " + p.inShield + " magnet " + p.magnetBuff + " enl " + p.enlargeInvincible + " alive " + p.alive + " ctrl " + p.isControl + " coin " + p.coin + " y " + p.transform.localPosition.y);
		}
		foreach (var l in Engine.Log) if (l.Contains("Error")) o.WriteLine(l);
	}
}
