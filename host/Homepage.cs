// The engine's part of the "seer_homepage" scene: the home page's objects with the game's components.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildHomepage()
		{
			Transform preloader = Add("UIPreLoader").transform;
			Transform chain = preloader;
			for (int i = 0; i < 4; i++)
				chain = Add("Panel" + i, chain).transform;
			preloader.GetChild(0).gameObject.SetActive(false);
			preloader.gameObject.AddComponent<UIPreloader>();
			BuildHomeMenus();
			BuildHomePages();
		}

		// Tappable objects have unique names for the host's "send"; the start button carries GameStarter
		// itself (StartGame 2), as no home component of the game calls it.
		static void BuildHomeMenus()
		{
			Add<GeneralControler>("GeneralControler");
			Add<NavigationController>("NavigationController");
			Add<GameStarter>("StartGame");
			Label("UITotalCoin").AddComponent<UITotalCoin>();
			Label("UITotalDiamond").AddComponent<UITotalDiamond>();
			Transform stamina = Add<UIStaminaControl>("UIStaminaControl").transform;
			Label("StaminaLabel", stamina);
			Add("StaminaDots", stamina);
			Transform homeTools = Add("HomeTools").transform;
			for (int i = 0; i < 2; i++)
				Label("HomeToolCount" + i, Add("Slot", Add(i.ToString(), homeTools).transform).transform).AddComponent<UITotalTool>();
			Add<RampageGiftBagButton>("RampageGiftBag", Add("GiftBag").transform);
			Add<SettingShow>("SettingShow");
			Transform settings = Holder<SettingPanelActive>("SettingPanelActive", "SettingPanel");
			Add<SettingClose>("SettingClose", settings);
			Add<AboutShow>("AboutShow", settings);
			Toggle<AudioActive, AudioSettingControl>("Audio", settings);
			Toggle<MusicActive, MusicSetingControl>("Music", settings);
			Holder<HomeAndPlayerPage>("HomeAndPlayerPage", "HomeBackground").gameObject.SetActive(true);
			Transform market = Holder<SeerMarketActiveControler>("SeerMarketActiveControler", "Market");
			Transform money = Add<SeerMarketStaticDisplay>("MoneyMarket", market).transform;
			for (int i = 0; i < 5; i++)
			{
				Transform item = Add(i.ToString(), money).transform;
				Label("Price", item);
				Label("Desc", item);
				Label("Label", Add<SeerMarketBuy>("CoinBuy" + i, item).transform);
			}
			Transform tools = Add<SeerMarketToolDisplay>("ToolMarket", market).transform;
			for (int i = 0; i < 6; i++)
			{
				Transform item = Add(i.ToString(), tools).transform;
				Add<SeerMarketToolBuy>("ToolBuy" + i, item);
				Label("ToolCount" + i, Add("Count", item).transform).AddComponent<UITotalTool>();
				Label("Label", Add("Price", item).transform);
				Label("Name", item);
				Label("Desc", item);
			}
			Transform juhua = Holder<JuhuaLoadingPanelController>("JuhuaLoadingPanelController", "JuhuaLoadingPanel");
			juhua.parent.GetComponent<JuhuaLoadingPanelController>().juHuaLoadingPanel = juhua.gameObject;
			EscapeDialog();
			GameObject face = Add("HomeFace");
			face.AddComponent<MeshRenderer>();
			face.AddComponent<FacialExpression>().characterId = 102;
		}

		// SeerEsCapeGame with its quit dialog (child 0, off) and the dialog's two buttons.
		static void EscapeDialog()
		{
			Transform dialog = Holder<SeerEsCapeGame>("SeerEsCapeGame", "EscapeDialog");
			foreach (var (button, method) in new[] { ("EscapeEnsure", "EnsureClicle"), ("EscapeCancel", "CancleClicle") })
			{
				UIButtonMessage message = Add<UIButtonMessage>(button, dialog);
				message.target = dialog.parent.gameObject;
				message.functionName = method;
			}
		}

		static GameObject Label(string name, Transform parent = null)
		{
			GameObject go = Add(name, parent);
			go.AddComponent<UILabel>();
			return go;
		}

		// An object with T whose child 0 starts switched off.
		static Transform Holder<T>(string name, string child) where T : Component
		{
			GameObject panel = Add(child, Add<T>(name).transform);
			panel.SetActive(false);
			return panel.transform;
		}

		// Child 0 the "on" icon, child 1 the "off" icon; each is the button that switches to the other.
		static void Toggle<TActive, TTap>(string name, Transform parent) where TActive : Component where TTap : Component
		{
			Transform holder = Add<TActive>(name + "Active", parent).transform;
			Add<TTap>(name + "On", holder);
			Add<TTap>(name + "Off", holder).gameObject.SetActive(false);
		}
	}
}
