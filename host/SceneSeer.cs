// The engine's part of the "sceneSeer" scene: the run's objects with the game's components.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// Each level's pattern (ObstacleSorter children, laid on its roads by pool name): z from the level's start, road = z / 116.
		// The tutorial level (two roads): each guide point moves the guide a step on. A swipe left, the enlarge lesson before a row
		// of obstacles, the magnet lesson before a field of coins, a swipe right and up, the end. In the other levels the left lane
		// runs through alive; the other lanes meet the obstacles and falls, each followed by a revive point.
		static readonly (string level, (string name, float x, float z)[] items)[] Levels = {
			("lv_seer_tutorial_1", new[] { ("GuideIntroLeft", 0f, 10f), ("GuideTrigger", 0f, 40f), ("Obstacle_1", -2.9f, 60f), ("Obstacle_1", 0f, 60f),
				("Obstacle_1", 2.9f, 60f), ("GuideTrigger", 0f, 100f), ("Coin", -2.9f, 120f), ("Coin", 0f, 120f), ("Coin", 2.9f, 120f), ("Coin", -2.9f, 130f),
				("Coin", 0f, 130f), ("Coin", 2.9f, 130f), ("Coin", -2.9f, 140f), ("Coin", 0f, 140f), ("Coin", 2.9f, 140f), ("GuideIntroRight", 0f, 160f),
				("GuideIntroUp", 0f, 190f), ("GuideEndTrigger", 0f, 220f) }),
			("lv_seer_01", new[] { ("SceneManager", 0f, 2f), ("Coin", 0f, 8f), ("Coin", 0f, 12f), ("Coin", 0f, 16f), ("Coin", 0f, 20f), ("Coin", 0f, 24f),
				("ShieldStarter", -2.9f, 40f), ("MagnetStator", 2.9f, 40f), ("Obstacle_1", 0f, 70f), ("RelivePoint", 0f, 90f), ("EnlargeStarter", -2.9f, 100f),
				("Superjump", 2.9f, 140f), ("Slope", -2.9f, 180f), ("TopKeeper", -2.9f, 215f), ("Coin", 2.9f, 200f), ("Coin", 2.9f, 204f), ("Coin", 0f, 260f),
				("Obstacle_1", 0f, 290f), ("MemberSwitcher", 2.9f, 300f), ("RelivePoint", 0f, 310f) }),
			("lv_seer_02", new[] { ("SceneManager", 0f, 2f), ("PlayerDownStart", 0f, 20f), ("PlayerDownEnd", 0f, 40f), ("PlayerUpStart", 0f, 45f), ("PlayerUpEnd", 0f, 90f),
				("Obstacle_2", 0f, 130f), ("RelivePoint", 0f, 150f), ("LittleObstacleSide", -1.45f, 170f), ("LeftRightFreezer", 0f, 200f), ("LeftRightDefreezer", 0f, 230f),
				("FallDemise", 2.9f, 260f), ("Obstacle_3", 0f, 280f), ("RelivePoint", 0f, 300f) }),
			("lv_seer_03", new[] { ("SceneManager", 0f, 2f), ("SideSharkBite", 0f, 60f), ("RoadFallDown", 0f, 120f), ("RoadShakeDown", 0f, 170f), ("RockFall", 2.9f, 210f),
				("DominoRoad", 0f, 250f), ("FishFarChanger", 0f, 280f), ("FishEnabler", 0f, 290f), ("FishFarShow", 0f, 300f), ("FishFarHide", 0f, 340f) }),
			("lv_seer_04", new[] { ("SceneManager", 0f, 2f), ("LandscapeCreator", -2.9f, 20f), ("ObstacleCreator", 2.9f, 20f), ("JumpOverBox", 0f, 80f),
				("SlideOverBox", 0f, 100f), ("InvincibleAutoJumpIgnoringEnlarge", 0f, 140f), ("InvincibleAutoJump", 0f, 170f), ("ObstacleManagerResumer", 0f, 200f),
				("JumpOverBox", 0f, 240f), ("SlideOverBox", 0f, 250f), ("Obstacle_3", 0f, 290f), ("RelivePoint", 0f, 310f) }) };

		/// <summary>
		/// Builds the run scene: the camera rig, the Momo runner with the Player, one
		/// ObstacleSorter per level, the in-run HUD, the rebirth and result pages and the guide
		/// overlay. Add sets each new object's parent, which appends it as the last child, so the
		/// order of the Add calls below fixes the child indices.
		/// </summary>
		static void BuildSceneSeer()
		{
			// This FollowCamera is the one handed to the RoadFollower further down.
			GameObject holder = Add("CameraHolder");
			holder.AddComponent<Animation>();
			FollowCamera follow = holder.AddComponent<FollowCamera>();
			holder.AddComponent<FollowCameraOffSet>();
			GameObject cam = Add("Main Camera", holder.transform);
			// The MainCamera tag is what Unity's Camera.main looks up.
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<Animation>();
			Kids(cam.transform, "UnderSeaFog", "UnderSeaBubbles", "Sky");

			// Momo's children in order: CameraTarget 0, Player 1, fish-far 2, SeaFollowerTrigger
			// 3, RoadFollowerTrigger 4.
			Transform momo = Add("Momo").transform;
			Add("CameraTarget", momo);
			GameObject player = Add("Player", momo);
			player.transform.localPosition = Vector3.up;
			player.AddComponent<Player>();
			player.AddComponent<FlightStatus>();
			player.AddComponent<Skip>();
			player.AddComponent<SelectCharacter>();
			// With the one kept as sharkBiteAudio, the Player ends up with 36 AudioSources.
			for (int i = 0; i < 35; i++)
				player.AddComponent<AudioSource>();
			player.GetComponent<Player>().sharkBiteAudio = player.AddComponent<AudioSource>();
			// Player's children in order: PlayerNoumenon 0, MagnetTrigger 1, Body 2, Character 3
			// (the child Enlarge scales) and Effects 4.
			Add<BoxCollider>("PlayerNoumenon", player.transform).isTrigger = true;
			BoxCollider magnet = Add<BoxCollider>("MagnetTrigger", player.transform);
			magnet.gameObject.AddComponent<MagnetTrigger>();
			magnet.isTrigger = true;
			magnet.enabled = false;
			// The magnet trigger starts disabled, as a box 9 wide, 6 high and 30 deep.
			magnet.size = new Vector3(9f, 6f, 30f);
			Add("Body", player.transform);
			Add("ModelParent", Add<Animation>("Character", player.transform).transform);
			Add("Effects", player.transform);
			Kids(Add("fish-far", momo).transform, "FishNear", "FishFar");
			Add("SeaTrigger", Add("SeaFollowerTrigger", momo).transform);
			// RoadFollower, RoadSelector and PatternManager share one object, whose children are
			// RoadTrigger 0 and ObstacleManager 1.
			RoadFollower follower = Add<RoadFollower>("RoadFollowerTrigger", momo);
			follower.followCamera = follow;
			follower.gameObject.AddComponent<RoadSelector>();
			follower.gameObject.AddComponent<PatternManager>();
			Add("RoadTrigger", follower.transform);
			Add<ObstacleManager>("ObstacleManager", follower.transform);

			// Instantiate gives the copy a "(Clone)" suffix, so it is renamed to the name looked
			// up.
			Object.Instantiate(Resources.Load("seer_complex_road")).name = "road-sea-start";
			Add<FirstRoadBootstrap>("road-vvv").enabled = false;
			Add<ParticleSystem>("effect", Add("jieliEffect").transform).gameObject.SetActive(false);
			Add("Tianguang", Add("Sunlight").transform);
			Kids(Add<SkyboxSwitcher>("Skybox").transform, "SkyTunnel", "SkyNormal", "SkyTaikong");
			// Each level becomes an ObstacleSorter named after it, with its items as children in
			// list order at height 1. For example, lv_seer_01's ShieldStarter sits at (-2.9, 1,
			// 40).
			foreach (var (level, items) in Levels)
			{
				Transform sorter = Add<ObstacleSorter>(level).transform;
				foreach (var item in items)
					Add(item.name, sorter).transform.localPosition = new Vector3(item.x, 1f, item.z);
			}

			// In-run HUD: children in the order the code indexes them.
			Transform panel = Add("PlayingUIPanel").transform;
			// PlayingUIPanel's children in order: Top 0, UIStartGameCountDown 1, the tool buttons
			// 2 to 4, UIMultiplier 5, ToolTimerController 6, beishu_ui 7, paishoujieli_container
			// 8, paishoubomb_controller 9, GradeUp 10, StartRush 11.
			Add("Distance", Add("Top", panel).transform).SetActive(false);
			Add("Go", Add<UIStartGameCountDown>("UIStartGameCountDown", panel).transform);
			foreach (string tool in new[] { "0-enlarge", "1-shield", "2-magnet" })
			{
				// Each button is named by the strings Enlarge posts as CoolDownIndex
				// ("0-enlarge"), with children Icon 0, Count 1 and Buy 2.
				Transform button = Add(tool, panel).transform;
				Add("Icon", button);
				Label("Count", button);
				Add("Buy", button);
				button.gameObject.AddComponent<UIActiveToolButton>();
			}
			Label("UIMultiplier", panel).AddComponent<UIMultiplier>();
			Transform icons = Add("Icons", Add<ToolTimerController>("ToolTimerController", panel).transform).transform;
			foreach (string icon in new[] { "DoubleCoin", "Enlarge", "Magnet", "Shield" })
			{
				Transform t = Add(icon, icons).transform;
				Add("Back", t);
				Add<IconCutOffBlendModifier>("Mask", t).gameObject.AddComponent<MeshRenderer>();
				Add<UISprite>("Line", t);
				Add("RedFrame", t).SetActive(false);
				Label("Time", t);
				t.gameObject.AddComponent<ToolTimerSelfControl>();
				t.gameObject.SetActive(false);
			}
			Add<Animation>("beishu_ui", panel);
			Add("Effect", Add("paishoujieli_container", panel).transform).SetActive(false);
			Transform bomb = Add("paishoubomb_controller", panel).transform;
			// The label ends up at paishoubomb_controller/0/1/2/Multiplier, and switching off
			// child 0 hides that whole chain.
			Label("Multiplier", Chain(bomb, 3));
			bomb.GetChild(0).gameObject.SetActive(false);
			Add("Icon", Add("GradeUp", panel).transform).SetActive(false);
			GameObject rush = Add("Widget", Add("StartRush", panel).transform);
			// The slider lies at StartRush/Widget/0/1/2/Slider; the Widget gets its controller
			// before it is switched off.
			Add<UISprite>("Slider", Chain(rush.transform, 3));
			rush.AddComponent<StartRushController>();
			rush.SetActive(false);

			// Panel's children in order: CountDownParent 0, HUD 1, UnlockPanel 2,
			// RebirthPageController 3.
			Transform ui = Add("Panel", Add("PlayingUI").transform).transform;
			Transform countdown = Add("CountDownParent", ui).transform;
			for (int i = 0; i < 8; i++)
				Add("Slot" + i, countdown);
			// Slot 7 is the last of the eight, and its GuideEnd starts off.
			Add("GuideEnd", countdown.GetChild(7)).SetActive(false);
			Transform hud = Add("HUD", ui).transform;
			// HUD's children in order: pause Button 0, UIScore 1, Rank 2, UICoin 3,
			// UIScoreMultiplier 4 (with its Flash child).
			PauseButton(hud);
			Label("UIScore", hud).AddComponent<UIScore>();
			Label("Rank", hud);
			Label("UICoin", hud).AddComponent<UICoin>();
			GameObject scoreMultiplier = Label("UIScoreMultiplier", hud);
			Add("Flash", scoreMultiplier.transform);
			scoreMultiplier.AddComponent<UIScoreMultiplier>();
			Transform unlock = Add("UnlockPanel", ui).transform;
			for (int i = 0; i < 8; i++)
				Add("Item" + i, unlock);
			// UnlockPlayer becomes child 8, after Item0 to Item7, and the whole panel starts off.
			Label("Price", Add<UnlockPlayer>("UnlockPlayer", unlock).transform);
			unlock.gameObject.SetActive(false);
			Transform rebirth = Add("RebirthPageController", ui).transform;
			// Rebirth pages in order: NormalRebirth 0, DiamondRebirth 1, SeerRebirth 2. All start
			// off, and the controller is added only once they exist.
			Transform normal = Add("NormalRebirth", rebirth).transform;
			Add<UISprite>("Bar", Add("ToolRebirth", normal).transform);
			Add<UISprite>("Bar", Add("ToolDieRush", normal).transform);
			normal.gameObject.SetActive(false);
			Transform diamond = Add("DiamondRebirth", rebirth).transform;
			Add<IconCutOffBlendModifier>("Circle", diamond).gameObject.AddComponent<MeshRenderer>();
			// The label ends up at DiamondRebirth/Price/0/Need.
			Label("Need", Chain(Add("Price", diamond).transform, 1));
			diamond.gameObject.SetActive(false);
			Add("SeerRebirth", rebirth).SetActive(false);
			rebirth.gameObject.AddComponent<RebirthPageController>();
			Add("WindowAnchor");
			Add<UIReturnGame>("ReturnGame");
			EscapeDialog();

			// The popup's spinner sits at PopUpUIRoot/0/1/Loading and starts off.
			Add("Loading", Chain(Add("PopUpUIRoot").transform, 2)).SetActive(false);
			Add("Loading", Add("UIPreLoader").transform).SetActive(false);
			Transform result = Add<SeerResultControl>("ResultControl").transform;
			// Page's children in order: Score 0, Coins 1, Distance 2, Multiplier 3, Button 4.
			Transform page = Add("Page", result).transform;
			Label("Score", page).AddComponent<ResultScore>();
			foreach (string label in new[] { "Coins", "Distance", "Multiplier" })
				Label(label, page);
			PauseButton(page);
			// Iterating a Transform visits its direct children, so all five start off, as does the
			// page itself.
			foreach (Transform t in page)
				t.gameObject.SetActive(false);
			page.gameObject.SetActive(false);
			Add("Ghost", Add("GhostContainer").transform);
			// Builds the same guide overlay as the home scene, with the same child layout.
			BuildGuidePage();
			Add("SeerLoadingCover");
			Add<ObjectPreloader>("ObjectPreloader");
		}

		// The pause button, and the result page's button: UIPause with its Restart and BackToMenu.
		static void PauseButton(Transform parent)
		{
			// The button gets a BoxCollider and its children ButtonIcon 0 and ButtonLabel 1, then
			// UIPause and LevelIntegrityCheck.
			GameObject button = Add("Button", parent);
			button.AddComponent<BoxCollider>();
			Kids(button.transform, "ButtonIcon", "ButtonLabel");
			button.AddComponent<UIPause>();
			button.AddComponent<LevelIntegrityCheck>();
		}

		/// <summary>
		/// Children are added in argument order, so the first name gets index 0.
		/// </summary>
		static void Kids(Transform parent, params string[] names)
		{
			foreach (string name in names)
				Add(name, parent);
		}

		// A line of first children "0", "1" ... depth deep; returns the last.
		static Transform Chain(Transform parent, int depth)
		{
			// With depth 3 this makes parent/0/1/2 and returns "2"; with depth 0 it returns parent
			// unchanged.
			for (int i = 0; i < depth; i++)
				parent = Add(i.ToString(), parent).transform;
			return parent;
		}
	}
}
