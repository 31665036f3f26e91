using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace GameTests;

using Assert = Xunit.Assert;

public class DebugToolTests : GameTest
{
	readonly ITestOutputHelper o;
	public DebugToolTests(ITestOutputHelper o) { this.o = o; }
	void Dump() { foreach (string l in Engine.Log) o.WriteLine(l.Substring(0, Math.Min(300, l.Length))); }

	static void Tap(string code)
	{
		foreach (char c in code)
		{
			string name = c == '0' ? "Music" : "Audio";
			GameObject on = GameObject.Find(name + "On");
			if (on != null) on.SendMessage("Close" + name);
			else GameObject.Find(name + "Off").SendMessage("Open" + name);
		}
	}

	[Fact]
	public void Probe()
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		Engine.Frames(10);
		GameObject.Find("SettingShow").SendMessage("ClickThis");
		Engine.Frame();
		o.WriteLine("list " + GeneralControler.cheatsList.Count);
		PreviewLabs.PlayerPrefs.SetInt("PROBE", 1);
		Tap("0101000");
		o.WriteLine("quit " + Engine.QuitRequested + " probe " + PreviewLabs.PlayerPrefs.HasKey("PROBE") + " guide " + ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex());
		Dump();
	}

	[Fact]
	public void Probe2()
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		Engine.Frames(10);
		GameObject.Find("SettingShow").SendMessage("ClickThis");
		Engine.Frame();
		var ts = ServiceFactory.SharedFactory.GetTaskService();
		var bs = ServiceFactory.SharedFactory.GetBadgeService();
		foreach (string code in new[] { "0101001", "0101010", "0101011", "0101100" })
		{
			GameObject.Find("SettingShow").SendMessage("ClickThis");
			Task m = ts.GetMainTasks();
			o.WriteLine(code + " before guide " + ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() + " badge " + bs.GetBadgeLevel() + " main " + m.id + " " + ts.GetTaskIsComplete(m.id) + " " + ts.GetTaskProgressCurrentCount(m.id) + "/" + m.targetCount);
			Tap(code);
			o.WriteLine(code + " after guide " + ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() + " badge " + bs.GetBadgeLevel() + " main " + m.id + " " + ts.GetTaskIsComplete(m.id) + " " + ts.GetTaskProgressCurrentCount(m.id) + "/" + m.targetCount + " quit " + Engine.QuitRequested);
		}
		ServiceFactory.SharedFactory.GetGameModeService().SetCurrentGameMode(4);
		GameObject.Find("SettingShow").SendMessage("ClickThis");
		int lvl = bs.GetBadgeLevel();
		foreach (Task t in ts.GetBadgeTasks(lvl)) o.WriteLine("bt " + t.id + " " + ts.GetTaskIsComplete(t.id));
		Tap("0101100");
		foreach (Task t in ts.GetBadgeTasks(lvl)) o.WriteLine("bt " + t.id + " " + ts.GetTaskIsComplete(t.id));
		Dump();
	}

	[Fact]
	public void Probe3()
	{
		new GameObject("ser").AddComponent<SerializerTest>();
		Engine.Frame();
		new GameObject("tls").AddComponent<TestLoadScene>();
		Engine.Frame();
		Engine.ClickGui("aaa");
		Engine.Frame();
		o.WriteLine("level " + Application.loadedLevelName + " roots " + Engine.Roots.Count);
		new GameObject("Spinner");
		new GameObject("at").AddComponent<AsyncTest>();
		Engine.Frame();
		Engine.ClickGui("load");
		Engine.Frames(3);
		Engine.ClickGui("test");
		Engine.Frames(3);
		o.WriteLine("spin " + GameObject.Find("Spinner").transform.localRotation.eulerAngles);
		Dump();
	}
}
