/*
 * Checks the home scene's menus through taps sent by name and notifications posted with a null
 * sender. Home sets a guide index, loads seer_homepage and gives start-up eight frames. Heard is a
 * component observer whose methods are named after the notifications it records, so a test can
 * assert which notifications fired and in what order. The tests cover boot routing by guide
 * progress, settings and sound, the market and tool buying, the navigation back stack, stamina,
 * wallet counters, effects, the spinner and game start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class HomeMenuTests : GameTest
{
	const string Market = "SeerMarketActiveControler/Market/";
	static IUserInfoService User => ServiceFactory.SharedFactory.GetUserInfoService();
	static IToolService Tools => ServiceFactory.SharedFactory.GetToolService();
	static IGuideService Guide => ServiceFactory.SharedFactory.GetGuideService();
	static int Mode => ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode();

	/// <summary>
	/// The default of -1 keeps boot on the home page. BootFollowsTheGuideProgress shows that index
	/// 1 sends it on to sceneSeer.
	/// </summary>
	static void Home(int guideIndex = -1)
	{
		Guide.SetGuideIndex(guideIndex);
		Engine.LoadScene("seer_homepage");
		Engine.Frames(8);
	}

	static void Post(string name, Hashtable data = null) { NotificationCenter.DefaultCenter.PostNotification(null, name, data); }

	[Fact]
	public void LaterRunShowsTheHomePage()
	{
		Guide.SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		// Listening starts after LoadScene but before any frame runs, so the show notification
		// raised during start-up is caught.
		Heard heard = Heard.Listen(NotificationConstant.UI_HOME_ACTIVE_SHOW);
		Engine.Frames(8);
		Assert.Equal(new[] { "UI_HOME_ACTIVE_SHOW" }, heard.names);
		Assert.Equal("seer_homepage", Application.loadedLevelName);
		Assert.Equal(1, Mode);
		// The nested first child of the preloader is inactive once the home page is up.
		Assert.False(GameObject.Find("UIPreLoader").transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf);
		// Thirty more frames show that the scene does not move on by itself.
		Engine.Frames(30);
		Assert.Equal("seer_homepage", Application.loadedLevelName);
		NoException();
	}

	[Fact]
	public void BootFollowsTheGuideProgress()
	{
		Guide.SetGuideIndex(1);
		Engine.LoadScene("seer_homepage");
		// With index 1 the boot goes on to the run, and the index then reads 0.
		FramesUntil(() => Application.loadedLevelName == "sceneSeer");
		Assert.Equal(0, Guide.GetGuideIndex());
		// With this flag set to 2, loading home at index 2 ends the guide at -1 and stays home.
		Guide.SetIsFirstLigtGuide(2);
		Home(2);
		Assert.Equal(-1, Guide.GetGuideIndex());
		Assert.Equal("seer_homepage", Application.loadedLevelName);
		NoException();
	}

	[Fact]
	public void SettingsPanelOpensClosesAndAsksForAbout()
	{
		Home();
		Heard heard = Heard.Listen(NotificationConstant.UI_ABOUT_PANEL_SHOW, NotificationConstant.UI_HOME_ACTIVE_CHECK_GUIDE);
		Assert.False(Shown("SettingPanel"));
		Send("SettingShow ClickThis");
		Assert.True(Shown("SettingPanel"));
		Send("AboutShow ShowAboutMessage");
		Send("SettingClose OnClick");
		Assert.False(Shown("SettingPanel"));
		// The order asserts that the about request comes before the guide check raised on close.
		Assert.Equal(new[] { "UI_ABOUT_PANEL_SHOW", "UI_HOME_ACTIVE_CHECK_GUIDE" }, heard.names);
		NoException();
	}

	[Fact]
	public void SoundAndMusicSwitchIconsVolumesAndSavedState()
	{
		Home();
		GameObject speaker = new GameObject("Speaker");
		// Two sources on a fresh object. The asserts below expect the first to follow music and
		// the second to follow sound effects.
		AudioSource music = speaker.AddComponent<AudioSource>(), effect = speaker.AddComponent<AudioSource>();
		Send("SettingShow ClickThis");
		Engine.Frame();
		Send("AudioOn CloseAudio");
		Assert.True(Shown("AudioOff") && !Shown("AudioOn"));
		Assert.Equal(0, User.GetAudioStutas());
		// Closing audio mutes only the effects source, and music stays at 1.
		Assert.Equal((0f, 1f), (effect.volume, music.volume));
		Send("MusicOn CloseMusic");
		Assert.True(Shown("MusicOff") && !Shown("MusicOn"));
		Assert.Equal((0, 0f), (User.GetMusicStutas(), music.volume));
		Send("MusicOff OpenMusic");
		Assert.Equal((1, 1f), (User.GetMusicStutas(), music.volume));
		// Reloading home and reopening settings checks the saved state: audio stays off, and music
		// is back on.
		Home();
		Send("SettingShow ClickThis");
		Engine.Frame();
		Assert.True(Shown("AudioOff") && Shown("MusicOn"));
		NoException();
	}

	[Fact]
	public void MarketShowsItsPricesAndHides()
	{
		Home();
		Heard heard = Heard.Listen(NotificationConstant.UI_HOME_ACTIVE_CHECK_GUIDE);
		// The magnet count is set before the market opens, so it appears in the ToolCount3 label.
		Tools.SetToolCount(TOOL_TYPE.MAGNET, 4);
		Post(NotificationConstant.UI_MARKET_SHOW);
		Engine.Frame();
		Assert.Equal(("15 元", "4000赛尔豆", "2 元"), (Text(Market + "MoneyMarket/0/Price"), Text(Market + "MoneyMarket/2/Desc"), Text(Market + "MoneyMarket/2/CoinBuy2/Label")));
		Assert.Equal(("2000", "开局冲刺"), (Text(Market + "ToolMarket/4/Price/Label"), Text(Market + "ToolMarket/4/Name")));
		Assert.Equal("4", Text("ToolCount3"));
		Post(NotificationConstant.UI_MARKET_HIDE);
		Assert.False(Shown("Market"));
		// Only the guide check is heard. Neither showing nor hiding the market raised it twice.
		Assert.Single(heard.names);
		NoException();
	}

	[Fact]
	public void ToolBuySpendsCoinsAndStopsAtTheLimitOrShortfall()
	{
		// The shield costs 1000: 1500 becomes 500 after one buy.
		User.SetCoinCount(1500);
		Home();
		Post(NotificationConstant.UI_MARKET_SHOW);
		Engine.Frame();
		int shields = Tools.GetToolCount(TOOL_TYPE.SHIELD);
		Send("ToolBuy2 ToolBuy");
		Assert.Equal((shields + 1, 500), (Tools.GetToolCount(TOOL_TYPE.SHIELD), User.GetCoinCount()));
		Assert.Equal(("500", (shields + 1).ToString()), (Text("UITotalCoin"), Text("ToolCount2")));
		// With 500 coins the second buy falls short. It goes to payment, and under NO_SIM it logs
		// the notice instead of buying.
		Send("ToolBuy2 ToolBuy");
		Assert.Contains("无SIM卡无法付费", Engine.Log);
		// At 99 the buy is refused by the limit, and no coins are taken even with 5000.
		Tools.SetToolCount(TOOL_TYPE.SHIELD, 99);
		User.SetCoinCount(5000);
		Send("ToolBuy2 ToolBuy");
		Assert.Equal((99, 5000), (Tools.GetToolCount(TOOL_TYPE.SHIELD), User.GetCoinCount()));
		Assert.Contains("物品数量已达上限", Engine.Log);
		NoException();
	}

	/// <summary>
	/// Wraps a step under CURRENT_NAVIGATION_KEY, the payload the navigation show notification
	/// reads.
	/// </summary>
	static Hashtable Page(NavigationStep step) { return new Hashtable { { NavigationController.CURRENT_NAVIGATION_KEY, step } }; }

	[Fact]
	public void NavigationKeepsTheBackStack()
	{
		Home();
		Heard heard = Heard.Listen("UI_HOME_ACTIVE_CLOSE", "UI_HOME_ACTIVE_SHOW", "UiNavigationShowCOIN_MARKET", "UiNavigationHideCOIN_MARKET", "UiNavigationShowDIAMOND_MARKET", "UiNavigationHideDIAMOND_MARKET");
		Post(NotificationConstant.UI_NAVIGATION_PAGE_SHOW, Page(NavigationStep.COIN_MARKET));
		Post(NotificationConstant.UI_NAVIGATION_PAGE_SHOW, Page(NavigationStep.DIAMOND_MARKET));
		// The second show replaced COIN_MARKET rather than stacking above it, so the list holds
		// only home and the diamond market.
		Assert.Equal(new[] { NavigationStep.HOME_PAGE, NavigationStep.DIAMOND_MARKET }, NavigationController.navigationStepList.Select(s => s.navigationStep));
		Post(NotificationConstant.UI_NAVIGATION_PAGE_HIDE);
		// Showing a market first closes the home activity, and each later show hides the page
		// before it. Hiding the last page shows home again.
		Assert.Equal(new[] { "UI_HOME_ACTIVE_CLOSE", "UiNavigationShowCOIN_MARKET", "UiNavigationHideCOIN_MARKET", "UiNavigationShowDIAMOND_MARKET", "UiNavigationHideDIAMOND_MARKET", "UI_HOME_ACTIVE_SHOW" }, heard.names);
		// A hide with only HOME_PAGE left keeps HOME_PAGE current.
		Post(NotificationConstant.UI_NAVIGATION_PAGE_HIDE);
		Assert.Equal(NavigationStep.HOME_PAGE, NavigationController.GetCurrentNavigationStatus().navigationStep);
		Post(NotificationConstant.UI_NAVIGATION_PAGE_SHOW, Page(NavigationStep.COIN_MARKET));
		Assert.Equal(NavigationStep.COIN_MARKET, NavigationController.GetCurrentNavigationStatus().navigationStep);
		NoException();
	}

	[Fact]
	public void StaminaShowsCountdownDotsAndRegains()
	{
		// Two stamina taken away leaves three dots, and a countdown label between 04:00 and 05:59.
		User.AddStrengthCount(-2, true);
		Home();
		Transform dots = GameObject.Find("StaminaDots").transform;
		Assert.Matches("^0[45]:[0-5][0-9]$", Text("StaminaLabel"));
		Assert.Equal(3, dots.childCount);
		// The saved regain time is moved 601 seconds into the past, so after a refresh and 1.5 s
		// the label reads MAX with five dots.
		PreviewLabs.PlayerPrefs.SetString(TimeService.countLastTime + UserInfoService.CD_STRENGTH_KEY, DateTime.Now.AddSeconds(-601).ToString(), true);
		Post(NotificationConstant.UI_REFRESH_STAMINA_COUNT);
		Engine.RunFor(1.5f);
		Assert.Equal(("MAX", 5), (Text("StaminaLabel"), dots.childCount));
		// Stamina above the full count shows the extra as "+2", while the dots stay at five.
		User.AddStrengthCount(2, true);
		Post(NotificationConstant.UI_REFRESH_STAMINA_COUNT);
		Assert.Equal(("+2", 5), (Text("StaminaLabel"), dots.childCount));
		NoException();
	}

	[Fact]
	public void WalletCountersRefreshOnTheirNotifications()
	{
		Home();
		Post(NotificationConstant.UI_MARKET_SHOW);
		Engine.Frame();
		User.AddCoinCount(250);
		User.AddDiamondCount(30);
		Tools.AddToolCount(TOOL_TYPE.DIE_RUSH, 3);
		// Changing the services alone does not update the labels. They still read 0 until each
		// refresh notification is posted.
		Assert.Equal(("0", "0"), (Text("UITotalCoin"), Text("UITotalDiamond")));
		Post(NotificationConstant.UI_REFRESH_COIN_COUNT);
		Post(NotificationConstant.UI_REFRESH_DIAMOND_COUNT);
		Post(NotificationConstant.UI_REFRESH_TOOL_COUNT);
		Assert.Equal(("250", "30", Tools.GetToolCount(TOOL_TYPE.DIE_RUSH).ToString()), (Text("UITotalCoin"), Text("UITotalDiamond"), Text("ToolCount4")));
		NoException();
	}

	[Fact]
	public void GuideGiftPlaysTheEffectOnItsToolSlotThenRefreshes()
	{
		Home();
		Transform slot = GameObject.Find("HomeTools/0").transform;
		Tools.AddToolCount(TOOL_TYPE.PET_ADDITION, 2);
		Tools.AddToolCount(TOOL_TYPE.TAIL_ADDITION, 2);
		string tails = Text("HomeToolCount1");
		// Gift id "0" targets slot 0, where the effect clone is added as child 1.
		Post(NotificationConstant.UI_TOOL_GUIDE_SEND_GIFT, new Hashtable { { UITotalTool.GUIDE_SEND_TOOL_GIFT_ID, "0" } });
		Assert.Equal("jia2(Clone)", slot.GetChild(1).name);
		Engine.RunFor(0.6f);
		// After 0.6 s the effect is gone and only slot 0's label is refreshed. Slot 1 still shows
		// the text read before the gift.
		Assert.Equal((1, Tools.GetToolCount(TOOL_TYPE.PET_ADDITION).ToString(), tails), (slot.childCount, Text("HomeToolCount0"), Text("HomeToolCount1")));
		NoException();
	}

	[Fact]
	public void FaceBlinksToASmileThenBackToNormal()
	{
		Home();
		Renderer face = GameObject.Find("HomeFace").renderer;
		Post(NotificationConstant.UI_ON_EXPRESSION_BLINK);
		// The smile texture is checked 2.2 s after the blink, and the normal texture 6 s later.
		Engine.RunFor(2.2f);
		Assert.Equal("biaoqing_xiao_102", face.materials[0].mainTexture.name);
		Engine.RunFor(6f);
		Assert.Equal("biaoqing_pingchang_102", face.materials[0].mainTexture.name);
		NoException();
	}

	[Fact]
	public void LoadingSpinnerShowsAndHides()
	{
		Home();
		Post(NotificationConstant.UI_LOADING_JUHUA_PANEL_SHOW);
		Assert.True(Shown("JuhuaLoadingPanel"));
		Post(NotificationConstant.UI_LOADING_JUHUA_PANEL_HIDE);
		Assert.False(Shown("JuhuaLoadingPanel"));
		NoException();
	}

	[Fact]
	public void StartGameSpendsStaminaCountsTheClassicStartAndLoadsTheRun()
	{
		Home();
		int progress = ServiceFactory.SharedFactory.GetTaskService().GetTaskProgressCurrentCount(2103);
		// Starting costs one stamina (5 to 4), sets game mode 2, and adds one to task 2103's
		// progress.
		Send("StartGame StartGame 2");
		Assert.Equal(4, User.GetStrengthCount());
		FramesUntil(() => Application.loadedLevelName == "sceneSeer");
		Assert.Equal(2, Mode);
		Assert.Equal(progress + 1, ServiceFactory.SharedFactory.GetTaskService().GetTaskProgressCurrentCount(2103));
		NoException();
	}

	[Fact]
	public void StartGameDuringTheGuideSpendsNoStamina()
	{
		// At guide index 3 a start spends no stamina, but it still logs the classic start.
		Home(3);
		Send("StartGame StartGame 2");
		FramesUntil(() => Application.loadedLevelName == "sceneSeer");
		Assert.Equal(5, User.GetStrengthCount());
		Assert.Contains("Add Classic", Engine.Log);
		NoException();
	}

	/// <summary>
	/// Each method adds its own name to names, so the list records the observed notifications in
	/// arrival order.
	/// </summary>
	public class Heard : MonoBehaviour
	{
		public readonly List<string> names = new List<string>();
		public static Heard Listen(params string[] names)
		{
			// Each call makes a new object, so observers from earlier calls in the same test keep
			// their own lists.
			Heard heard = new GameObject("Heard").AddComponent<Heard>();
			foreach (string name in names)
				NotificationCenter.DefaultCenter.AddObserver(heard, name);
			return heard;
		}
		void UI_HOME_ACTIVE_SHOW() { names.Add(nameof(UI_HOME_ACTIVE_SHOW)); }
		void UI_HOME_ACTIVE_CLOSE() { names.Add(nameof(UI_HOME_ACTIVE_CLOSE)); }
		void UI_HOME_ACTIVE_CHECK_GUIDE() { names.Add(nameof(UI_HOME_ACTIVE_CHECK_GUIDE)); }
		void UI_ABOUT_PANEL_SHOW() { names.Add(nameof(UI_ABOUT_PANEL_SHOW)); }
		void UiNavigationShowCOIN_MARKET() { names.Add(nameof(UiNavigationShowCOIN_MARKET)); }
		void UiNavigationHideCOIN_MARKET() { names.Add(nameof(UiNavigationHideCOIN_MARKET)); }
		void UiNavigationShowDIAMOND_MARKET() { names.Add(nameof(UiNavigationShowDIAMOND_MARKET)); }
		void UiNavigationHideDIAMOND_MARKET() { names.Add(nameof(UiNavigationHideDIAMOND_MARKET)); }
	}
}
