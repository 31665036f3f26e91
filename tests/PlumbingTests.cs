using System.Collections;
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
		Engine.Frame();
		NotificationCenter.DefaultCenter.PostNotification(active, NotificationConstant.UI_SETTING_PANEL_SHOW);
		Assert.True(panel.activeSelf);
		NotificationCenter.DefaultCenter.PostNotification(active, NotificationConstant.UI_SETTING_PANEL_HIDE, null);
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void NotificationSkipsDestroyedObserversAndPassesData()
	{
		GameObject go = new GameObject("dead");
		SettingPanelActive dead = go.AddComponent<SettingPanelActive>();
		NotificationCenter.DefaultCenter.AddObserver(dead, "Probe");
		Object.Destroy(go);
		Engine.Frame();
		Recorder live = new GameObject("live").AddComponent<Recorder>();
		NotificationCenter.DefaultCenter.AddObserver(live, "Probe");
		Hashtable data = new Hashtable { { "id", 7 } };
		NotificationCenter.DefaultCenter.PostNotification(new Notification(live, "Probe", data));
		Assert.Equal(7, live.received.data["id"]);
	}

	public class Recorder : MonoBehaviour
	{
		public Notification received;
		void Probe(Notification n) { received = n; }
	}

	[Fact]
	public void SerializerRoundTripsASerializableObject()
	{
		User user = new User { id = 12, name = "赛尔", stats = new Stats { maxDist = 3000 } };
		User back = (User)Serializer.BytesToObject(Serializer.ObjectToBytes(user), typeof(User));
		Assert.Equal(12, back.id);
		Assert.Equal("赛尔", back.name);
		Assert.Equal(3000, back.stats.maxDist);
	}
}
