/*
 * Tests for the game's debug and cheat tools, run on the stub engine: settings-panel tap codes,
 * the in-game cheat component, serializer and scene-loading test scripts, the card test manager,
 * the pattern cleaner, the component finder, the logging assert helper and the level checks run on
 * pause. Each test builds objects or loads a scene, steps frames with Engine.Frame or
 * Engine.Frames, then checks the services of ServiceFactory.SharedFactory and the lines captured
 * in Engine.Log. The card test puts back the rows it adds to the shared players table.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class DebugToolTests : GameTest
{
	/// <summary>
	/// These shorthands ask the shared factory on every read; Badge is the current badge level.
	/// </summary>
	static IGuideService Guide { get { return ServiceFactory.SharedFactory.GetGuideService(); } }
	static ITaskService Tasks { get { return ServiceFactory.SharedFactory.GetTaskService(); } }
	static int Badge { get { return ServiceFactory.SharedFactory.GetBadgeService().GetBadgeLevel(); } }


	// The home page with its settings panel open; the taps then give 0 (music) and 1 (sound) each.
	static void OpenSettings()
	{
		Guide.SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		Engine.Frames(10);
		GameObject.Find("SettingShow").SendMessage("ClickThis");
		Engine.Frame();
	}

	/// <summary>
	/// Each digit becomes one toggle: '0' acts on Music and any other character on Audio. Whichever
	/// of the On or Off objects exists gets the Close or Open message, so each tap flips that
	/// setting whatever its current state. For example, "01" with music on and audio off sends
	/// CloseMusic, then OpenAudio.
	/// </summary>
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
	public void MusicAndSoundTapsWipeTheData()
	{
		OpenSettings();
		ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.SHIELD, 3);
		// The code ending in 000 wipes the data: the three shields added just before drop to 0,
		// the first-delete flag is set and a quit is requested.
		Tap("0101000");
		Assert.Equal(0, ServiceFactory.SharedFactory.GetToolService().GetToolCount(TOOL_TYPE.SHIELD));
		Assert.Equal(-1, Guide.GetGuideIndex());
		Assert.True(PreviewLabs.PlayerPrefs.GetBool("FIRST_DELETE_ALL_KEY"));
		Assert.True(Engine.QuitRequested);
		Assert.Contains(Engine.Log, l => l.Contains("清空数据"));
		NoException();
	}

	[Fact]
	public void CheatCodesResetTheGuideUpgradeTheBadgeAndFinishTheMainTask()
	{
		OpenSettings();
		// The codes share the prefix 0101 and differ in their last three digits: 001 sets the
		// guide index to 0, 010 sets the badge level to 1, 011 finishes the main task and 100
		// finishes a badge task.
		Tap("0101001");
		Assert.Equal(0, Guide.GetGuideIndex());
		GameObject.Find("SettingShow").SendMessage("ClickThis");
		Tap("0101010");
		Assert.Equal(1, Badge);
		GameObject.Find("SettingShow").SendMessage("ClickThis");
		// The main task is read before its code runs, so its id and target count belong to the
		// task that the code should finish.
		Task main = Tasks.GetMainTasks();
		Tap("0101011");
		Assert.True(Tasks.GetTaskIsComplete(main.id));
		Assert.Equal(main.targetCount, Tasks.GetTaskProgressCurrentCount(main.id));
		// Outside a badge challenge (mode 4) the badge-task code does nothing.
		GameObject.Find("SettingShow").SendMessage("ClickThis");
		Tap("0101100");
		Assert.All(Tasks.GetBadgeTasks(1), t => Assert.False(Tasks.GetTaskIsComplete(t.id)));
		NoException();
	}

	[Fact]
	public void InGameCheatsMatchOnlyTheFirstSevenDigits()
	{
		new GameObject("GeneralControler").AddComponent<GeneralControler>();
		GameObject cheats = new GameObject("cheats");
		cheats.AddComponent<InGameCheats>();
		// Each digit arrives as its own message, cheat_0 or cheat_1; after the seventh digit the
		// list holds the badge code 0101010.
		foreach (char c in "0101010")
			cheats.SendMessage("cheat_" + c);
		Assert.Equal(1, Badge);
		// The 7 digits stay in the list: the next ones make it longer and never match.
		foreach (char c in "0101010")
			cheats.SendMessage("cheat_" + c);
		Assert.Equal(1, Badge);
		NoException();
	}

	[Fact]
	public void SerializerTestRoundTripsAndCompletes()
	{
		new GameObject("test").AddComponent<SerializerTest>();
		Engine.Frame();
		Assert.Contains("test complete", Engine.Log);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("date not correct"));
		// The wire keeps milliseconds and writes "" like no string: the EventInfo trip reports its
		// empty name and its two DateTime.Now dates.
		Assert.Contains("Error: assertion failed with msg child name not equal expected  but actual ", Engine.Log);
		Assert.All(Engine.Log.Where(l => l.StartsWith("Error: ")), l => Assert.StartsWith("Error: assertion failed", l));
		NoException();
	}

	[Fact]
	public void TestLoadSceneButtonLoadsNothingWithoutABuilder()
	{
		new GameObject("test").AddComponent<TestLoadScene>();
		Engine.Frame();
		// The script's button labelled aaa asks for SceneForPaishouFinalTang. The load only logs
		// an error naming that scene, so no level name is set and the test object is still found.
		Engine.ClickGui("aaa");
		Engine.Frame();
		Assert.Contains(Engine.Log, l => l.StartsWith("Error: ") && l.Contains("SceneForPaishouFinalTang"));
		Assert.Equal("", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("test"));
		NoException();
	}

	[Fact]
	public void AsyncTestSpinsAndItsAdditiveLoadLoadsNothing()
	{
		// The test object spins this Spinner, so after three frames its z angle is above 0.
		GameObject spinner = new GameObject("Spinner");
		new GameObject("test").AddComponent<AsyncTest>();
		Engine.Frames(3);
		Assert.True(spinner.transform.localRotation.eulerAngles.z > 0f);
		Engine.ClickGui("load");
		Engine.Frames(3);
		Engine.ClickGui("test");
		Engine.Frame();
		// The additive load of TestAdditiveLoad fails with an error, so Loading complete is never
		// logged. Besides Default Factory, the only roots are Spinner and test.
		Assert.Contains(Engine.Log, l => l.StartsWith("Error: ") && l.Contains("TestAdditiveLoad"));
		Assert.DoesNotContain("Loading complete", Engine.Log);
		Assert.Contains("a a a ", Engine.Log);
		Assert.Equal(2, Engine.Roots.Count(r => r.name != "Default Factory"));
		NoException();
	}

	[Fact]
	public void AsynTestLoadedObjectLogsItsLongLoop()
	{
		new GameObject("test").AddComponent<AsynTestLoadedObject>();
		Engine.Frame();
		Assert.Equal(10, Engine.Log.Count(l => l.StartsWith("a : ")));
		Assert.Contains("i = 90000000", Engine.Log.Last());
	}

	[Fact]
	public void TestmanagerPutsSevenTestCardsInTheCardSlider()
	{
		// The players table has no characters 100 and 101: the test cards get rows of their own here.
		JsonData players = PlayerDataProvider.getPlayers();
		// Rows 100 and 101 get only an id and a 3dmodel name. The finally block sets both back to
		// null because later tests share the players table.
		players[100] = JsonMapper.ToObject("{\"id\":100,\"3dmodel\":\"SaixiaoxiFront\"}");
		players[101] = JsonMapper.ToObject("{\"id\":101,\"3dmodel\":\"KaluluFront\"}");
		try
		{
			GameObject slider = new GameObject("slider");
			slider.AddComponent<UI3dDragSliderManagerForCard>();
			// The slider's children are 0, scroll and big, and scroll holds center, which holds
			// item; so scroll.GetChild(0).GetChild(0) below is item.
			Host.Scenes.Add("0", slider.transform);
			Transform scroll = Host.Scenes.Add<UIScrollView>("scroll", slider.transform).transform;
			Host.Scenes.Add("item", Host.Scenes.Add<UICenterOnChild>("center", scroll).transform);
			Host.Scenes.Add("big", slider.transform);
			slider.AddComponent<Testmanager>();
			Engine.Frame();
			NoException();
			Assert.Equal(7, ServiceFactory.SharedFactory.GetCardService().GetAllCards().Count);
			UI3dDragSliderManager manager = slider.GetComponent<UI3dDragSliderManagerForCard>();
			Assert.Equal(7, manager.dragOffsetPrefabItemNames.Count);
			// Card 0 takes its offset prefab from character 100's 3dmodel, SaixiaoxiFront, and
			// card 6 takes its model prefab from id 101.
			Assert.Equal("UI/Homepage/SaixiaoxiFront", manager.dragOffsetPrefabItemNames[0].offsetPrefabName);
			Assert.Equal("PrimitiveObjects/InGameCharacters/character101", manager.dragOffsetPrefabItemNames[6].modelPrefabName);
			Assert.Same(scroll.GetChild(0).GetChild(0).gameObject, manager.modelParentPrefab);
		}
		finally
		{
			players[100] = null;
			players[101] = null;
		}
	}

	[Fact]
	public void PatternCleanerCopiesTheSortersBare()
	{
		GameObject level = new GameObject("lv_seer_01");
		level.AddComponent<ObstacleSorter>();
		GameObject coin = Host.Scenes.Add("coin", level.transform);
		coin.transform.localPosition = new Vector3(1f, 2f, 3f);
		coin.AddComponent<BoxCollider>();
		Host.Scenes.Add("spin", coin.transform);
		GameObject group = Host.Scenes.Add("group", level.transform);
		group.tag = "composite";
		Host.Scenes.Add("inner", group.transform).transform.localPosition = new Vector3(0f, 0f, 5f);
		new GameObject("cleaner").AddComponent<PatternCleaner>();
		Engine.Frame();
		// The copy under cleaned objs keeps the sorter, coin's position, and the composite group's
		// child inner with its position. Coin loses its collider and its child spin, and the
		// source level still has its two children.
		Transform copy = GameObject.Find("cleaned objs/lv_seer_01").transform;
		Assert.NotNull(copy.GetComponent<ObstacleSorter>());
		Assert.Equal(new Vector3(1f, 2f, 3f), copy.GetChild(0).localPosition);
		Assert.Null(copy.GetChild(0).GetComponent<BoxCollider>());
		Assert.Equal(0, copy.GetChild(0).childCount);
		Assert.Equal(new Vector3(0f, 0f, 5f), copy.Find("group/inner").localPosition);
		Assert.Equal(2, level.transform.childCount);
	}

	[Fact]
	public void FindCompentInNowScenceLogsComponentPaths()
	{
		GameObject root = new GameObject("root");
		Host.Scenes.Add<BoxCollider>("a", root.transform);
		Host.Scenes.Add<BoxCollider>("b", root.transform).gameObject.SetActive(false);
		FindCompentInNowScence finder = new GameObject("finder").AddComponent<FindCompentInNowScence>();
		// The first search logs only the active a. The inactive b is reported once root is listed
		// in rootObjs, and a type with no matches logs not componet.
		finder.GetComponentPathInSence<BoxCollider>();
		Assert.Equal(new[] { "a    path in sence is   root/a" }, Engine.Log.Where(l => l.Contains("path in sence")));
		Engine.Log.Clear();
		finder.rootObjs.Add(root);
		finder.GetComponentPathInSence<BoxCollider>();
		Assert.Contains("b    path in sence is   root/b", Engine.Log);
		finder.GetComponentPathInSence<Camera>();
		Assert.Equal("not componet", Engine.Log.Last());
	}

	[Fact]
	public void FlyflagtestPostsTheFlyFlagMessage()
	{
		GameObject test = new GameObject("test");
		test.AddComponent<flyflagtest>();
		Receiver receiver = test.AddComponent<Receiver>();
		// The receiver observes the fly-flag notification. Sending test to the flyflagtest
		// component posts it, with the message text stored under
		// FlyFlagLabelControl.FLY_FLAG_MESSAGE.
		NotificationCenter.DefaultCenter.AddObserver(receiver, NotificationConstant.INGAME_FLY_FLAGE_MESSAGE);
		test.SendMessage("test");
		Assert.Equal("技能发动", receiver.got.data[FlyFlagLabelControl.FLY_FLAG_MESSAGE]);
	}

	public class Receiver : MonoBehaviour
	{
		public Notification got;
		void INGAME_FLY_FLAGE_MESSAGE(Notification n) { got = n; }
		void INGAME_CHALLENGE_PAGE_SHOW(Notification n) { got = n; }
	}

	[Fact]
	public void TestAndAssertOnlyLog()
	{
		// haha logs one line and the passing asserts log nothing; each failing assert below then
		// logs one Error line carrying its message.
		new GameObject("test").AddComponent<TEST>().haha();
		global::Assert.assertEquals("same", 1, 1);
		global::Assert.assertNull("null", null);
		global::Assert.assertTrue("true", true);
		Assert.Equal(new[] { "hahahahahahahahahahahahahahahahahahaha" }, Engine.Log);
		global::Assert.assertEquals("two", 2, 3);
		global::Assert.assertNull("obj", "x");
		global::Assert.assertTrue("false", false);
		Assert.Equal(new[] { "Error: assertion failed with msg two expected 2 but actual 3", "Error: should be null: obj", "Error: should be true: false" }, Engine.Log.Skip(1));
	}

	/// <summary>
	/// Loads the game scene with the guide index at -1 and lets it run for ten frames.
	/// </summary>
	static void Run()
	{
		Guide.SetGuideIndex(-1);
		Engine.LoadScene("sceneSeer");
		Engine.Frames(10);
	}

	[Fact]
	public void BadgeTaskCodeFinishesTheFirstOpenBadgeTaskInAChallenge()
	{
		// A badge challenge (mode 4) with the skill lists the first run sets up.
		ServiceFactory.SharedFactory.GetGameModeService().SetCurrentGameMode(4);
		ServiceFactory.SharedFactory.GetSkillService().SetAllGameSkillList();
		Run();
		new GameObject("GeneralControler").AddComponent<GeneralControler>();
		// The cheats object also carries a receiver for the challenge-page notification, which
		// must be posted by the badge-task code.
		GameObject cheats = Host.Scenes.Add<InGameCheats>("cheats").gameObject;
		Receiver receiver = cheats.AddComponent<Receiver>();
		NotificationCenter.DefaultCenter.AddObserver(receiver, NotificationConstant.INGAME_CHALLENGE_PAGE_SHOW);
		foreach (char c in "0101100")
			cheats.SendMessage("cheat_" + c);
		// Only the first task of the current badge level becomes complete, with its progress at
		// its target. Thirty-one frames later the player's clock scale is 0.
		var tasks = Tasks.GetBadgeTasks(Badge);
		Assert.True(Tasks.GetTaskIsComplete(tasks[0].id));
		Assert.Equal(tasks[0].targetCount, Tasks.GetTaskProgressCurrentCount(tasks[0].id));
		Assert.All(tasks.Skip(1), t => Assert.False(Tasks.GetTaskIsComplete(t.id)));
		Assert.NotNull(receiver.got);
		Engine.Frames(31);
		Assert.Equal(0f, Player.sharedPlayer().clockScale);
		NoException();
	}

	[Fact]
	public void UIButtenOverlayPausesAndResumesThePlayer()
	{
		Run();
		Host.Scenes.Add<UIButten>("debug");
		Engine.Frame();
		// The overlay's Pause button toggles: the first click logs PauseGame and pauses the
		// player, and the second logs ReturnGame and resumes.
		Engine.ClickGui("Pause");
		Engine.Frame();
		Assert.Contains("PauseGame", Engine.Log);
		Assert.True(Player.sharedPlayer().isPause);
		Engine.ClickGui("Pause");
		Engine.Frame();
		Assert.Contains("ReturnGame", Engine.Log);
		Assert.False(Player.sharedPlayer().isPause);
		NoException();
	}

	[Fact]
	public void PausingChecksTheLevels()
	{
		Run();
		// In lv_seer_02_f, children sit at z -1 and 116. There is a guide starter at 120 whose
		// trigger lies 8 further on under child 0, and a road at 130 whose switch trigger is 5
		// deep.
		Transform level = Host.Scenes.Add<ObstacleSorter>("lv_seer_02_f").transform;
		Host.Scenes.Add("early", level).transform.localPosition = new Vector3(0f, 0f, -1f);
		Host.Scenes.Add("mid", level).transform.localPosition = new Vector3(0f, 0f, 116f);
		Transform starter = Host.Scenes.Add("GameGuideAlleyStarter_L", level).transform;
		starter.localPosition = new Vector3(0f, 0f, 120f);
		Host.Scenes.Add<BoxCollider>("trigger", Host.Scenes.Add("0", starter).transform).transform.localPosition = new Vector3(0f, 0f, 8f);
		Transform road = Host.Scenes.Add("road-xiang-start-2", level).transform;
		road.localPosition = new Vector3(0f, 0f, 130f);
		Host.Scenes.Add<BoxCollider>("SwitchTrigger", road).size = new Vector3(1f, 1f, 5f);
		// Two more sorters have names that match no level: lv_unknown is reported as missing,
		// while lv_sea_unknown logs nothing.
		Host.Scenes.Add<ObstacleSorter>("lv_unknown");
		Host.Scenes.Add<ObstacleSorter>("lv_sea_unknown");
		// The level checks run when the first UIPause found receives TogglePause.
		UnityEngine.Object.FindObjectsOfType<UIPause>()[0].SendMessage("TogglePause");
		// -1 lies outside every zone and 116 opens zone 1, so zones 0 and 2 of the 3 roads are empty; the
		// guide's change-road trigger (z 128) lies past the start of the road's switch panel (130 - 5).
		Assert.Equal(new[] { "Error: found illegal z of lv_seer_02_f/early : -1", "Error: interval 0 of lv_seer_02_f (UnityEngine.GameObject) is empty!!!",
			"Error: interval 2 of lv_seer_02_f (UnityEngine.GameObject) is empty!!!", "<color=red>Error:</color> lv_seer_02_f 有嵌套！" }, Engine.Log.Where(l => l.Contains("lv_seer_02_f")));
		Assert.Contains("Error: lv_unknown doesn't have lv obj in the scene", Engine.Log);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("lv_sea_unknown"));
		NoException();
	}
}
