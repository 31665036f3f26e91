/*
 * Gives every xUnit test class a per-instance sandbox and the helpers the tests share. The
 * constructor points GAME_DATA_PATH at a new temp folder, resets Engine, sets the Android bridge
 * to NO_SIM with unpaid answers and registers the host scenes. Dispose resets Engine again before
 * deleting that folder. The static helpers check Engine.Log, send taps through Host.Program, find
 * objects by name and step frames until a condition holds.
 */
using System;
using System.IO;
using UnityEngine;

namespace GameTests;

using Assert = Xunit.Assert;

// Each test starts from a reset engine, the host's scene builders and an empty PlayerPrefs folder.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Format "N" gives 32 hex digits with no dashes, so each test instance writes to a folder of
	/// its own.
	/// </summary>
	readonly string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Engine.Reset();
		AndroidBridge.SimOperator = "NO_SIM";
		AndroidBridge.AnswerPaid = false;
		Host.Scenes.Register();
	}

	public void Dispose()
	{
		Engine.Reset();
		// The recursive delete also removes any files the test saved into the folder.
		Directory.Delete(dataPath, true);
	}

	protected static void NoException() => Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));
	protected static void Send(string tap) => Host.Program.Send(tap);
	protected static bool Shown(string name) => GameObject.Find(name) != null;
	protected static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;

	/// <summary>
	/// The condition is checked before each frame, so at most limit frames run. The final assert
	/// checks it again, so a condition that becomes true on the last frame still passes. Example:
	/// if done turns true after 3 frames, exactly 3 frames run.
	/// </summary>
	protected static void FramesUntil(Func<bool> done, int limit = 600)
	{
		for (int i = 0; i < limit && !done(); i++)
			Engine.Frame();
		Assert.True(done(), "condition not reached in " + limit + " frames");
	}
}
