/*
 * Drives the whole first run from the splash scene through both tool lessons, three prompted
 * swipes and the guide end, then back to the home guide. Swipe and Lesson each wait for their
 * prompt and assert the guide position as an (index, step) tuple taken from At. They then send the
 * inputs and check the pause, control and talking flags after each frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// The guided first run from a fresh data folder, and the home guide it leads to.
public class GuideTests : RunTest
{
	static IGuideService Guide => ServiceFactory.SharedFactory.GetGuideService();
	static Transform Page => GameObject.Find("GuidePage").transform;
	static bool Talking => Page.GetChild(1).gameObject.activeSelf;
	/// <summary>
	/// The guide position as (index, step), compared against the expected tuples passed to Swipe
	/// and Lesson.
	/// </summary>
	static (int, int) At => (Guide.GetGuideIndex(), Guide.GetGuideStep());

	// The intro stops the player until the prompted swipe, which it takes while the player has no control.
	static void Swipe(string key, (int, int) step)
	{
		// Waits up to 900 frames instead of FramesUntil's default of 600.
		FramesUntil(() => P.introPause, 900);
		Assert.Equal(step, At);
		// A key other than the prompted one comes first, and the next assert shows that it leaves
		// the pause in place.
		Engine.KeyDown("down");
		Engine.Frame();
		Assert.True(P.introPause && P.getIntroType() >= 0);
		Engine.KeyDown(key);
		Engine.Frame();
		Assert.False(P.introPause || P.isControl);
	}

	// The coach pauses the run; past its line the finger waits on the tool button, whose tap (no other) resumes the run.
	static void Lesson(string button, string line, (int, int) step)
	{
		FramesUntil(() => Talking, 900);
		Assert.StartsWith(line, Page.GetChild(1).GetChild(0).GetChild(0).GetComponent<UILabel>().text);
		Send("GuidePage ClickConversationToNext");
		Engine.Frame();
		Assert.True(P.isPause && !Talking);
		// A tap on another tool is still taken, because inShield turns on, but the run stays
		// paused.
		Send("1-shield buyActiveTool");
		Assert.True(P.inShield && P.isPause);
		Send(button + " buyActiveTool");
		// The guide moves on as soon as the right tap is handled, one frame before the pause
		// clears.
		Assert.Equal(step, At);
		Engine.Frame();
		Assert.False(P.isPause);
	}

	[Fact]
	public void FreshFirstRunPlaysBothLessonsHoldsAtTheGuideEndUntilItsTapAndGoesHomeToGuideTwo()
	{
		// The 300 coins are there so that the check of 0 after the run scene loads shows something
		// changed.
		ServiceFactory.SharedFactory.GetUserInfoService().SetCoinCount(300);
		Engine.LoadScene(Host.Scenes.Splash);
		FramesUntil(() => Application.loadedLevelName == "sceneSeer");
		Assert.Equal(0, ServiceFactory.SharedFactory.GetUserInfoService().GetCoinCount());
		// Starting counts in this order: pet 1, tail 1, shield 2, magnet 2, enlarge 2.
		Assert.Equal(new[] { 1, 1, 2, 2, 2 }, new[] { TOOL_TYPE.PET_ADDITION, TOOL_TYPE.TAIL_ADDITION, TOOL_TYPE.SHIELD, TOOL_TYPE.MAGNET, TOOL_TYPE.ENLARGE }.Select(Tools.GetToolCount));
		Swipe("left", (0, 1));
		Assert.Equal(LeftRightStatus.LEFT, P.leftRightStatus);
		Lesson("0-enlarge", "当面临无法破解的攻势时", (0, 3));
		Assert.True(P.enlargeInvincible);
		Lesson("2-magnet", "当金币太多拾取不来", (1, 1));
		Assert.True(P.magnetBuff);
		Swipe("right", (1, 2));
		Swipe("up", (1, 3));
		// Child 4 of the guide page is the guide-end panel checked at (2, 0).
		FramesUntil(() => Page.GetChild(4).gameObject.activeSelf, 900);
		Assert.True((2, 0) == At && !Talking);
		// If z stays the same over 300 frames and no revive page appears, the run is holding at
		// the guide end.
		float z = P.transform.position.z;
		Engine.Frames(300);
		Assert.True(P.alive && P.transform.position.z == z && !Shown("SeerRebirth"));
		Send("GuidePage CloseGameGuideEnd");
		Engine.Frame();
		Assert.True(GameObject.Find("ResultControl/Page") != null && !P.alive);
		Engine.Frame();
		Send("ResultControl/Page/Button BackToMenu");
		FramesUntil(() => Application.loadedLevelName == "seer_homepage" && Talking);
		Assert.StartsWith("升级你的角色", Page.GetChild(1).GetChild(0).GetChild(0).GetComponent<UILabel>().text);
		Send("GuidePage ClickConversationToNext");
		Engine.Frame();
		Assert.True(Page.GetChild(0).GetChild(1).gameObject.activeSelf);
		Send("HomeAndPlayerPage PlayerpageAndHome");
		// Opening the player page ends the guide: the index drops to -1 and the finger hides.
		Assert.Equal(-1, Guide.GetGuideIndex());
		Assert.False(Page.GetChild(0).GetChild(1).gameObject.activeSelf);
		NoException();
	}
}
