/*
 * Checks the engine plumbing that the other tests build on: scene loading through the frame loop,
 * delivery of posted notifications to observer components by method name, and the byte
 * serializer's round trip. Each test steps the engine by hand with Engine.Frame or FramesUntil, so
 * component start-up and per-frame code runs only when a frame is stepped. The nested Recorder,
 * ProbeBase and Probe types are fixtures for the notification and serializer tests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class PlumbingTests : GameTest
{
	[Fact]
	public void SplashLoadsTheHomepageThroughTheFrameLoop()
	{
		Engine.LoadScene(Host.Scenes.Splash);
		Assert.Equal(Host.Scenes.Splash, Application.loadedLevelName);
		// LoadScene leaves the splash current, as the assert above shows; the switch to the home
		// page happens only as frames are stepped.
		FramesUntil(() => Application.loadedLevelName == "seer_homepage");
		Assert.NotNull(GameObject.Find("UIPreLoader"));
	}

	[Fact]
	public void NotificationReachesItsObserverComponent()
	{
		GameObject settings = new GameObject("SettingShow");
		GameObject panel = new GameObject("panel");
		panel.transform.parent = settings.transform;
		panel.SetActive(false);
		SettingPanelActive active = settings.AddComponent<SettingPanelActive>();
		// A frame is stepped before posting so the new component's start-up runs first, and the
		// posts below expect it to react at once.
		Engine.Frame();
		NotificationCenter.DefaultCenter.PostNotification(active, NotificationConstant.UI_SETTING_PANEL_SHOW);
		Assert.True(panel.activeSelf);
		// The hide post passes an explicit null data argument, so the three-argument overload is
		// covered along with the two-argument one.
		NotificationCenter.DefaultCenter.PostNotification(active, NotificationConstant.UI_SETTING_PANEL_HIDE, null);
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void NotificationSkipsDestroyedObserversAndPassesData()
	{
		GameObject go = new GameObject("dead");
		SettingPanelActive dead = go.AddComponent<SettingPanelActive>();
		NotificationCenter.DefaultCenter.AddObserver(dead, "Probe");
		// Object.Destroy takes effect at the end of a frame, so the frame below is what leaves the
		// first observer destroyed before the post.
		Object.Destroy(go);
		Engine.Frame();
		Recorder live = new GameObject("live").AddComponent<Recorder>();
		NotificationCenter.DefaultCenter.AddObserver(live, "Probe");
		Hashtable data = new Hashtable { { "id", 7 } };
		// The post reaches Recorder.Probe by the notification name. Getting 7 back also shows that
		// the destroyed observer registered first did not stop delivery.
		NotificationCenter.DefaultCenter.PostNotification(new Notification(live, "Probe", data));
		Assert.Equal(7, live.received.data["id"]);
	}

	public class Recorder : MonoBehaviour
	{
		public Notification received;
		/// <summary>
		/// Called by name when a "Probe" notification arrives. It keeps the notification so the
		/// test can read its data.
		/// </summary>
		void Probe(Notification n) { received = n; }
	}

	[Fact]
	public void SerializerRoundTripsASerializableObject()
	{
		User user = new User { id = 12, name = "赛尔", stats = new Stats { maxDist = 3000 } };
		// ObjectToBytes and BytesToObject are used as a pair, and the reading side is told the
		// target type.
		User back = (User)Serializer.BytesToObject(Serializer.ObjectToBytes(user), typeof(User));
		Assert.Equal(12, back.id);
		Assert.Equal("赛尔", back.name);
		Assert.Equal(3000, back.stats.maxDist);
		// A list child that is not Serializable is skipped, and the fields after it still arrive.
		EventInfo info = new EventInfo { eventId = 3, eventFinalRankPrize = new List<EventFinalRankPrize> { new EventFinalRankPrize() }, eventBackGroundName = "bg" };
		EventInfo infoBack = (EventInfo)Serializer.BytesToObject(Serializer.ObjectToBytes(info), typeof(EventInfo));
		Assert.Equal((3, 0, "bg"), (infoBack.eventId, infoBack.eventFinalRankPrize.Count, infoBack.eventBackGroundName));
		// A field of another type is skipped, a List<T> field is a list, and inherited fields keep their values beside a static.
		Probe probe = (Probe)Serializer.BytesToObject(Serializer.ObjectToBytes(new Probe { x = 1, on = true, stats = new List<Stats> { new Stats { maxDist = 7 } }, name = "n" }), typeof(Probe));
		// Expected values in order: x comes back 1 through the base class, on comes back false,
		// the list item keeps 7, name keeps "n", and the static s stays 0.
		Assert.Equal((1, false, 7, "n", 0), (probe.x, probe.on, probe.stats[0].maxDist, probe.name, Probe.s));
	}

	public class ProbeBase { public int x; }
	/// <summary>
	/// The fields mix a base-class int, a bool, a static, a List&lt;Stats&gt; and a string, to
	/// probe which kinds the serializer writes.
	/// </summary>
	public class Probe : ProbeBase, Serializable { public bool on; public static int s; public List<Stats> stats; public string name; }
}
