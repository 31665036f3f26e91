// The engine's part of the scenes: a builder per scene name the game loads, creating the objects its
// code looks up by name, tag and child index, with the game's own components on them.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public const string Splash = "splash";

		public static void Register()
		{
			Engine.RegisterScene(Splash, BuildSplash);
			Engine.RegisterScene("seer_homepage", BuildHomepage);
			Engine.RegisterScene("sceneSeer", BuildSceneSeer);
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
	}
}
