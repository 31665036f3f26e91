// The engine's part of the scenes: a builder per scene name the game loads, creating the objects its
// code looks up by name, tag and child index, with the game's own components on them.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public const string Splash = "splash";

		public static void Register()
		{
			Engine.RegisterScene(Splash, BuildSplash);
			Engine.RegisterScene("seer_homepage", BuildHomepage);
		}

		public static GameObject Add(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent;
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Add(name, parent).AddComponent<T>();
		}

		static void BuildSplash()
		{
			KvHide kv = Add<KvHide>("KvHide");
			Add("KV", kv.transform).SetActive(false);
		}

		static void BuildHomepage()
		{
			Transform preloader = Add("UIPreLoader").transform;
			Transform chain = preloader;
			for (int i = 0; i < 4; i++)
				chain = Add("Panel" + i, chain).transform;
			preloader.GetChild(0).gameObject.SetActive(false);
			preloader.gameObject.AddComponent<UIPreloader>();
		}
	}
}
