using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class RunTests : GameTest
{
	[Fact]
	public void Scratch()
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		Engine.Frames(10);
		GameObject.Find("StartGame").SendMessage("StartGame", 2);
		FramesUntil(() => Application.loadedLevelName == "sceneSeer");
		Engine.LoadScene("sceneSeer"); Console.Error.WriteLine("LOADED " + Application.loadedLevelName + " " + Engine.Log.Count + " " + GameObject.Find("Momo"));
		Console.Error.WriteLine("ROOTS " + string.Join(",", Engine.Roots.Select(r => r.name)));
		Engine.Frames(300);
		System.IO.File.WriteAllLines("/tmp/scratch/log.txt", Engine.Log);
	}
}
