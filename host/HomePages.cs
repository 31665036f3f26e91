// The engine's part of the "seer_homepage" scene: the task, reward, badge, sign-in, pet and guide pages.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildHomePages()
		{
			// Task page: 0 daily panel (0/0/0 rows), 1 achievement panel (0/0/0 rows), 2 and 3 the atlases of the
			// bean and tool icons.
			Transform tasks = Add<SeerTaskPageController>("SeerTaskPage").transform;
			Add("Content", Add("ScrollView", Add("DailyList", Add("DailyPanel", tasks).transform).transform).transform);
			Add("Content", Add("ScrollView", Add("ScrollPanel", Add("AchievementPanel", tasks).transform).transform).transform);
			foreach (string icon in new[] { "BeanIcon", "ToolIcon" })
			{
				UISprite sprite = Add<UISprite>(icon, tasks);
				sprite.atlas = sprite.gameObject.AddComponent<UIAtlas>();
			}
			Hide(tasks, 0, 1);

			Transform reward = Add<RewardPanelController>("RewardPanel").transform;
			Add("Cards", Add("RewardCards", reward).transform);
			Hide(reward, 0);

			// Badge page (buttons forward to their parent), the home badge button (child 0 icon) and the challenge
			// balls: 0/3/0 remaining label, 0/3/1 ball rows (child 2 the filling), 0/3/3 its icon.
			Transform badge = Add<BadgePageController>("BadgePage").transform;
			Add<BadgePageButton>("BadgeUpgrade", badge);
			Add<BadgePageButton>("BadgeClose", badge);
			Add<UISprite>("BadgeIcon", Add<BadgeButtonRefresh>("BadgeButton").transform);
			Transform board = Add("BallBoard", Add<ActiveBadgeTaskController>("ChallangeBalls").transform).transform;
			for (int i = 0; i < 3; i++)
				Add("Part" + i, board);
			Transform balls = Add("Balls", board).transform;
			Add<UILabel>("BallRemain", balls);
			Transform rows = Add("BallRows", balls).transform;
			for (int i = 0; i < 3; i++)
			{
				Transform row = Add("Ball" + i, rows).transform;
				Add("Frame", row);
				Add("Back", row);
				Add<MeshRenderer>("Fill", row).gameObject.AddComponent<IconCutOffBlendModifier>();
			}
			Add("BallLine", balls);
			Add("BallClock", balls);

			// Sign-in page: its buttons sit one level below it, the day buttons three.
			Transform signIn = Add<SignInPageController>("SignInPage").transform;
			Add<SignInPageButton>("SignInButton", signIn);
			Add<SignInPageButton>("SignInClose", signIn);
			Add<SignInPageButton>("SignInDay", Add("DayGrid", Add("Days", signIn).transform).transform);

			// Equipped tail (child 0) and pet (child 1), each with icon 0 and name 1.
			Transform equiped = Add<EquipedTailAndPet>("EquipedTailAndPet").transform;
			foreach (string slot in new[] { "EquipedTail", "EquipedPet" })
			{
				Transform t = Add(slot, equiped).transform;
				Add<UISprite>(slot + "Icon", t);
				Add<UILabel>(slot + "Name", t);
			}

			// Pet carousel: child 4 the slider with 1 its scroll view, 1/0 the centring grid, 1/0/0 the item
			// template (a tap centres it), 2 the big model's parent.
			Transform petPage = Add<SeerPetSelectedManager>("PetPage").transform;
			for (int i = 0; i < 4; i++)
				Add("PetPart" + i, petPage);
			Transform slider = Add<UI3dDragSliderManagerForPet>("PetSlider", petPage).transform;
			Add("PetBack", slider);
			Add<SliderModelParentItem>("PetItem", Add<UICenterOnChild>("PetGrid", Add<UIScrollView>("PetScrollView", slider).transform).transform).gameObject.AddComponent<UICenterOnClick>();
			Add("BigPet", slider);

			BuildGuidePage();
			// The event page whose list the guide's simulated swipe scrolls (0/0); the swipe (child 2, with its
			// hint 0) is switched on by the guide and gives back the page's children 0 and 1 when done.
			Transform events = Add("EventDetailPage_ok_really").transform;
			Add<UIScrollView>("EventScrollView", Add("EventPanel", events).transform);
			Add("EventButtons", events);
			Add("SwipeHint", Add<SimulateScrollView>("SimulateScroll", events).transform);
			Hide(events, 2);
		}

		// Tutorial overlay: 0 fingers (0 first guide, 1 the others), 1 dialogue (coach 0 and student 1, each
		// with its text 0 and 2 a part hidden in guide 12), 2 mask, 3 fly-mode prompt, 4 guide end, 5 effect
		// holder.
		static void BuildGuidePage()
		{
			Transform guide = Add<GuideFingerController>("GuidePage").transform;
			Transform fingers = Add("Fingers", guide).transform;
			Add("Finger0", fingers);
			Add("Finger1", fingers);
			Hide(fingers, 0, 1);
			Transform talk = Add("Conversation", guide).transform;
			foreach (string who in new[] { "Coach", "Student" })
			{
				Transform t = Add(who, talk).transform;
				Add<UILabel>(who + "Text", t);
				Add(who + "Face", t);
				Add(who + "Tail", t);
			}
			Add("GuideMask", guide);
			Add("FlyModePrompt", guide);
			Add("GuideEnd", guide);
			Add("GuideEffect", guide);
			Hide(guide, 1, 2, 3, 4);
		}

		static void Hide(Transform parent, params int[] children)
		{
			foreach (int i in children)
				parent.GetChild(i).gameObject.SetActive(false);
		}
	}
}
