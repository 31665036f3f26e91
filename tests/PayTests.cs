/*
 * Covers the payment paths: the SIM-less notice, each operator's SDK route and its callbacks,
 * coin-pack choice on a shortfall, and paid grants of packs, tools and revives. It also covers
 * diamond buys, the analytics calls and JFSocket requests over loopback. AndroidBridge.SimOperator
 * picks the route and AnswerPaid picks the answer, and the asserts read Engine.Log for the
 * notices. Market opens the market from the home page. Run starts a run in mode 2 for the revive
 * and power-up tests.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class PayTests : GameTest
{
	static IUserInfoService User => ServiceFactory.SharedFactory.GetUserInfoService();
	static IToolService Tools => ServiceFactory.SharedFactory.GetToolService();

	static bool Logged(string text) { return Engine.Log.Contains(text); }

	/// <summary>
	/// Coins are set after the scene loads and the SIM is set before the market shows. The guide
	/// index of -1 keeps boot on the home page.
	/// </summary>
	static void Market(string sim, int coins = 0)
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		Engine.Frames(8);
		User.SetCoinCount(coins);
		AndroidBridge.SimOperator = sim;
		NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.UI_MARKET_SHOW);
		Engine.Frame();
	}

	[Theory]
	[InlineData("NO_SIM")]
	[InlineData("FOO")]
	public void WithoutSimOrWithAnUnknownOperatorTheNoticeCancelsAndTheItemAnswersAgain(string sim)
	{
		Market(sim);
		foreach (string tap in new[] { "ToolBuy3 ToolBuy", "ToolBuy3 ToolBuy", "CoinBuy2 Click", "CoinBuy2 Click" })
		{
			// Counting before each tap shows that every tap, including the repeats, adds exactly
			// one notice.
			int notices = Engine.Log.Count(l => l == "无SIM卡无法付费");
			Send(tap);
			Assert.Equal(notices + 1, Engine.Log.Count(l => l == "无SIM卡无法付费"));
			// Cancelling the notice logs a cancel line, so four taps give four.
			Send("BuySeerDouEnsurePanel Cancel");
		}
		Assert.Equal(4, Engine.Log.Count(l => l == "取消了支付"));
		Assert.Equal((0, 0), (User.GetCoinCount(), Tools.GetToolCount(TOOL_TYPE.MAGNET)));
		NoException();
	}

	[Fact]
	public void OperatorSettingOfTheStartPutsItsSimInThePhone()
	{
		// A tab-separated PlayerPrefs line with GUIDE_INDEX -1 is written, so the child host
		// starts past the guide.
		File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), "i\tGUIDE_INDEX\t-1\n");
		// The host runs in its own dotnet process so that its operator comes from
		// GAME_SIM_OPERATOR at start.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", System.IO.Path.Combine(AppContext.BaseDirectory, "Host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["GAME_SIM_OPERATOR"] = "CMCC";
		using Process host = Process.Start(start);
		// Each script line is a number followed by a command. Closing stdin ends the script before
		// the output is read to the end.
		host.StandardInput.Write("40 send SeerMarketActiveControler MarketShow\n42 send CoinBuy3 Click\n50 quit\n");
		host.StandardInput.Close();
		string output = host.StandardOutput.ReadToEnd();
		host.WaitForExit();
		Assert.Contains("BillingResult=002|2|", output);
		Assert.Contains("支付失败", output);
	}

	[Theory]
	[InlineData("CMCC", "Default SharedCMCCSDK")]
	[InlineData("UNICOM", "Default SharedUnicomPaySdk")]
	[InlineData("CHINANET", "Default SharedCTCCSDK")]
	public void EachOperatorRouteAnswersFailedAndGrantsNothing(string sim, string sdk)
	{
		// With the answer unpaid, each operator creates its own SDK object and logs a failure
		// without granting coins.
		Market(sim);
		Send("CoinBuy3 Click");
		Engine.Frames(3);
		Assert.NotNull(GameObject.Find(sdk));
		Assert.True(Logged("支付失败"));
		Assert.Equal(0, User.GetCoinCount());
		NoException();
	}

	[Fact]
	public void ShortfallPicksTheCoinPackAndBeyondTheLargestFails()
	{
		AndroidBridge.SimOperator = "CMCC";
		SeerPayServer pay = SeerPayServer.SharedPaySDK;
		pay.PaySeerDouIsNotEnough(4001);
		// A shortfall of 4001 is offered the 25000 pack for 10, and 25001 is offered the 60000
		// pack for 18.
		pay.PaySeerDouIsNotEnough(25001);
		Assert.True(Logged("是否花费10元购买25000赛尔豆") && Logged("是否花费18元购买60000赛尔豆"));
		Heard heard = new GameObject("Page").AddComponent<Heard>();
		NotificationCenter.DefaultCenter.AddObserver(heard, NotificationConstant.SEER_PAY_GAME_FAILED);
		// 60001 is more than the largest pack, so the failure notification is posted, and its
		// PayItemType reads SEERDOU4000.
		pay.PaySeerDouIsNotEnough(60001);
		Assert.Equal(PayItemType.SEERDOU4000, heard.type);
	}

	public class Heard : MonoBehaviour
	{
		public object type;
		void SeerGamePayFailed(Notification n) { type = n.data["PayItemType"]; }
	}

	[Fact]
	public void CarrierCallbacksBecomeServerResultsByCode()
	{
		// Reading SharedPaySDK and running a frame comes before the four carrier SDK objects are
		// used.
		_ = SeerPayServer.SharedPaySDK;
		Engine.Frame();
		Component cmcc = CMCCSDK.SharedCMCCSDK, ctcc = CTCCSDK.SharedCTCCSDK, mi = MISDK.SharedMISDK, unicom = UnicomPaySdk.SharedCMCCSDK;
		var calls = new (Component sdk, string method, string arg, string result)[] {
			(cmcc, "OnBillingResult", "021|1|", "success"), (cmcc, "OnBillingResult", "021|0|", "fail"), (cmcc, "OnBillingResult", "021|3|", "cancle"),
			(ctcc, "Success", "", "success"), (ctcc, "Cancel", "", "cancle"), (mi, "Success", "", "success"), (mi, "Cancel", "", "cancle"), (mi, "Fail", "", "fail"),
			(unicom, "Success", "", "success"), (unicom, "Cancel", "", "cancle") };
		foreach (var c in calls)
		{
			c.sdk.gameObject.SendMessage(c.method, c.arg);
			// Each callback is checked against the last server line logged. CMCC's code field
			// decides success, fail or cancel, and each spelling is asserted as it stands.
			Assert.Equal("Error: server   " + c.result, Engine.Log.Last(l => l.StartsWith("Error: server")));
		}
		NoException();
	}

	[Fact]
	public void PaidAnswerGrantsTheGiftPackOnce()
	{
		Market("CMCC");
		AndroidBridge.AnswerPaid = true;
		Send("CoinBuy0 Click");
		Engine.Frames(3);
		// One paid answer for pack 0 grants 18888 coins, 10 tails and 10 pets.
		Assert.Equal((18888, 10, 10), (User.GetCoinCount(), Tools.GetToolCount(TOOL_TYPE.TAIL_ADDITION), Tools.GetToolCount(TOOL_TYPE.PET_ADDITION)));
		Assert.True(Logged("购买成功"));
		// A second success for the same pack type, posted directly, leaves the coins at 18888.
		NotificationCenter.DefaultCenter.PostNotification(null, NotificationConstant.SEER_PAY_GAME_SUCCESS, new Hashtable { { "PayItemType", PayItemType.GIFTKUXUAN } });
		Engine.Frames(3);
		Assert.Equal(18888, User.GetCoinCount());
		NoException();
	}

	[Fact]
	public void ToolBoughtWithCoinsOrWithAPaidPackWhenShortOrRefusedAtTheLimit()
	{
		Market("CMCC", 1500);
		Send("ToolBuy2 ToolBuy");
		// A shield costs 1000, so 1500 becomes 500.
		Assert.Equal((1, 500), (Tools.GetToolCount(TOOL_TYPE.SHIELD), User.GetCoinCount()));
		AndroidBridge.AnswerPaid = true;
		// With 500 coins the magnet buy offers the 4000 pack for 2. After Ensure, 500 + 4000 −
		// 1000 for the magnet leaves 3500.
		Send("ToolBuy3 ToolBuy");
		Assert.True(Logged("是否花费2元购买4000赛尔豆"));
		Assert.Equal(0, Tools.GetToolCount(TOOL_TYPE.MAGNET));
		Send("BuySeerDouEnsurePanel Ensure");
		Engine.Frames(3);
		Assert.Equal((1, 3500), (Tools.GetToolCount(TOOL_TYPE.MAGNET), User.GetCoinCount()));
		// At 99 the buy is refused with the limit notice, and the coins stay at 3500.
		Tools.SetToolCount(TOOL_TYPE.DIE_RUSH, 99);
		Send("ToolBuy4 ToolBuy");
		Assert.True(Logged("物品数量已达上限"));
		Assert.Equal((99, 3500), (Tools.GetToolCount(TOOL_TYPE.DIE_RUSH), User.GetCoinCount()));
		NoException();
	}

	[Fact]
	public void ToolBoughtWithDiamondsWhenEnoughElseTheShortageNotice()
	{
		Market("NO_SIM");
		User.AddDiamondCount(30);
		Send("ToolBuy5 ToolBuy");
		// The tool costs 20 diamonds: 30 becomes 10, and a second buy with 10 posts the shortage
		// notice and changes nothing.
		Assert.Equal((1, 10), (Tools.GetToolCount(TOOL_TYPE.SCORE_MULTIPLIER_UP), User.GetDiamondCount()));
		Shortage shortage = new GameObject("Page").AddComponent<Shortage>();
		NotificationCenter.DefaultCenter.AddObserver(shortage, NotificationConstant.UI_DIAMOND_SHORTAGE);
		Send("ToolBuy5 ToolBuy");
		Assert.True(shortage.heard);
		Assert.Equal((1, 10), (Tools.GetToolCount(TOOL_TYPE.SCORE_MULTIPLIER_UP), User.GetDiamondCount()));
		NoException();
	}

	public class Shortage : MonoBehaviour
	{
		public bool heard;
		void UI_DIAMOND_SHORTAGE() { heard = true; }
	}

	[Fact]
	public void HomeGiftBagCancelsThenGrantsWhenPaidAndRefreshesTheCoinLabel()
	{
		Market("CHINANET");
		// The gift bag asks first. A cancel logs the cancel line, and a paid Ensure grants 6888
		// coins, 5 magnets and 5 enlarges and updates the label.
		Send("RampageGiftBag buy");
		Assert.True(Logged("是否花费8元购买暴走礼包，包含5个无敌胶囊(辅助道具),5个磁铁胶囊(辅助道具),以及6888个赛尔豆"));
		Send("BuySeerDouEnsurePanel Cancel");
		Assert.True(Logged("取消了支付"));
		AndroidBridge.AnswerPaid = true;
		Send("RampageGiftBag buy");
		Send("BuySeerDouEnsurePanel Ensure");
		Engine.Frames(3);
		Assert.Equal((6888, 5, 5), (User.GetCoinCount(), Tools.GetToolCount(TOOL_TYPE.MAGNET), Tools.GetToolCount(TOOL_TYPE.ENLARGE)));
		Assert.Equal("6888", Text("UITotalCoin"));
		NoException();
	}

	[Fact]
	public void AnalyticsCallsDoNotFailOnTheStandInPhone()
	{
		FlurryAgent.logEvent("QD_000011");
		FlurryAgent.logEvent(FlurryAgent.START_GAME_GO_IN_TO_GAMESCENE, new System.Collections.Generic.Dictionary<string, string> { { "k", "v" } }, true);
		FlurryAgent.endTimedEvent(FlurryAgent.START_GAME_GO_IN_TO_GAMESCENE, null);
		// The flag is restored in finally so that later tests do not inherit it.
		ServiceFactory.isPostTalkingData = true;
		try
		{
			ServiceFactory.SharedFactory.SendMessage("OnApplicationPause", true);
			ServiceFactory.SharedFactory.SendMessage("OnApplicationPause", false);
		}
		finally { ServiceFactory.isPostTalkingData = false; }
		Assert.DoesNotContain(Engine.Log, l => l.Contains("java layer is error"));
		NoException();
	}

	// A stand-in game server on 127.0.0.1: each request is answered with its own bytes, then closed.
	static int EchoServer(int requests)
	{
		// Port 0 lets the OS pick a free port, which is read back after Start.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		System.Threading.Tasks.Task.Run(() =>
		{
			using (listener.Server)
				for (int i = 0; i < requests; i++)
					using (TcpClient client = listener.AcceptTcpClient())
					{
						byte[] buffer = new byte[4096];
						NetworkStream stream = client.GetStream();
						// One Read of up to 4096 bytes is written straight back. The loop accepts
						// requests clients and then stops.
						stream.Write(buffer, 0, stream.Read(buffer, 0, buffer.Length));
					}
			listener.Stop();
		});
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	/// <summary>
	/// The server address is static on JFSocket, so it is set before each request. The callback's
	/// null data gives a null reply, and otherwise the first length bytes are copied.
	/// </summary>
	static byte[] Request(int port, byte[] bytes)
	{
		JFSocket.serverIp = "127.0.0.1";
		JFSocket.serverPort = port;
		byte[] reply = null;
		ManualResetEventSlim answered = new ManualResetEventSlim();
		new JFSocket(bytes, (data, length) => { reply = data?.Take(length).ToArray(); answered.Set(); });
		// Waits up to 15 seconds so that a missing callback fails instead of hanging.
		Assert.True(answered.Wait(15000));
		return reply;
	}

	[Fact]
	public void JFSocketRequestIsAnsweredAndCarriesASerializableObject()
	{
		User user = new User { id = 7, name = "赛尔", stats = new Stats { maxScore = 123456 } };
		byte[] bytes = Serializer.ObjectToBytes(user);
		byte[] reply = Request(EchoServer(1), bytes);
		Assert.Equal(bytes, reply);
		User back = (User)Serializer.BytesToObject(reply, typeof(User));
		Assert.Equal((7, "赛尔", 123456), (back.id, back.name, back.stats.maxScore));
	}

	[Fact]
	public void JFSocketAnswersNothingWhenNoServerListens()
	{
		// Starting and then stopping a listener yields a local port that nothing listens on.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		Assert.Null(Request(port, new byte[] { 1, 2, 3 }));
	}

	[Fact]
	public void JFSocketAnswersNothingWhenTheServerResetsTheConnection()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		System.Threading.Tasks.Task.Run(() =>
		{
			using (listener.Server)
			using (Socket client = listener.AcceptSocket())
			{
				client.Receive(new byte[4096]);
				// Linger on with a zero timeout makes the close send a reset after the request is
				// read.
				client.LingerState = new LingerOption(true, 0);
			}
		});
		Assert.Null(Request(((IPEndPoint)listener.LocalEndpoint).Port, new byte[] { 1, 2, 3 }));
	}

	[Fact]
	public void PaidReviveAfterAFailedPayment()
	{
		// The run goes on until the revive page appears, within 900 frames.
		Player player = Run();
		FramesUntil(() => GameObject.Find("SeerRebirth") != null, 900);
		AndroidBridge.SimOperator = "CMCC";
		// An unpaid CMCC answer fails and keeps the page. A paid one removes it and plays one of
		// the three revive animations.
		Send("RebirthPageController SeerReberth");
		Engine.Frames(3);
		Assert.True(Logged("支付失败"));
		Assert.NotNull(GameObject.Find("SeerRebirth"));
		AndroidBridge.AnswerPaid = true;
		Send("RebirthPageController SeerReberth");
		Engine.Frames(3);
		Assert.True(Logged("支付成功"));
		Assert.Null(GameObject.Find("SeerRebirth"));
		Assert.Contains(new[] { player.kaLuLuRebirth, player.saiXiaoXiRebirth, player.aTieDaRebirth }, a => a.isPlaying);
		// The run unpauses within 20 frames and continues invincible with control.
		FramesUntil(() => !player.isPause, 20);
		Assert.True(player.isInvincible() && player.isControl);
		NoException();
	}

	static Player Run()
	{
		ServiceFactory.SharedFactory.GetGuideService().SetGuideIndex(-1);
		Engine.LoadScene("seer_homepage");
		// The game is started directly in mode 2 and given 60 frames after sceneSeer loads.
		GameStarter.SharedGameStarter.StartGame(2);
		FramesUntil(() => Application.loadedLevelName == "sceneSeer");
		Engine.Frames(60);
		return Player.sharedPlayer();
	}

	[Fact]
	public void PowerUpWithNoneLeftFreezesForThePaymentThenStartsWhenPaid()
	{
		Player player = Run();
		AndroidBridge.SimOperator = "UNICOM";
		AndroidBridge.AnswerPaid = true;
		// With none left the tap opens payment and sets timeScale to 0. Two frames later the time
		// is back to 1 and enlarge is active.
		Send("0-enlarge buyActiveTool");
		Assert.Equal(0f, Time.timeScale);
		Engine.Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Logged("购买成功") && player.enlargeInvincible);
		// The bought enlarge is used straight away, so the count is back at 0.
		Assert.Equal(0, Tools.GetToolCount(TOOL_TYPE.ENLARGE));
		NoException();
	}
}
