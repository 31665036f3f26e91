// Stand-in for the Unity player loop (Engine, the host-facing API) and UnityEngine's Time, Application, Debug, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 1f / 30f;
		public static readonly List<string> Log = new List<string>();
		public static bool QuitRequested;
		public static event Action OnFrame;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static Dictionary<long, KeyValuePair<Collider, Collider>> overlaps = new Dictionary<long, KeyValuePair<Collider, Collider>>();
		static bool building;

		public static IList<GameObject> Roots { get { return roots.ToArray(); } }
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) Kill(root);
			roots.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			deferred.Clear();
			overlaps.Clear();
			Resources.cache.Clear();
			Input.Clear();
			Input.next.Clear();
			Log.Clear();
			QuitRequested = false;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
			Random.rng = new System.Random(0);
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform t in go.transform.children) Kill(t.gameObject);
		}

		public static void LoadScene(string name) { Load(name, false); }
		internal static bool Load(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' could not be loaded: it is not registered."); return false; }
			if (!additive)
			{
				foreach (GameObject root in roots.ToArray())
					if (!root.keep) DestroyNow(root);
				Application.loadedLevelName = name;
			}
			bool outer = building;
			building = true;
			try { build(); }
			finally { building = outer; }
			if (!outer)
			{
				MonoBehaviour[] list = deferred.ToArray();
				deferred.Clear();
				foreach (MonoBehaviour b in list) { b.queued = false; TryAwake(b); }
			}
			return true;
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunFor(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += FrameTime) Frame();
		}

		public static void Frame()
		{
			Input.Advance();
			// deltaTime is the fixed FrameTime scaled by timeScale, so by default a frame is
			// always 1/30 s of game time; Unity measures the real time between frames.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour b in list)
				if (Runs(b) && !b.started)
				{
					b.started = true;
					if (Call(b, "Start", null) is IEnumerator e) StartCoroutine(b, e, null);
				}
			foreach (MonoBehaviour b in list)
				if (Runs(b) && b.started) Call(b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && Dead(c.owner)) c.done = true;
				if (!c.done && c.frame != Time.frameCount && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			// OnGUI runs once per frame here; Unity calls it once per GUI event, so at least for
			// layout and repaint in each frame.
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b)) Call(b, "OnGUI", null);
			Triggers();
			OnFrame?.Invoke();
			for (int i = 0; i < pendingDestroy.Count; i++)
				if (pendingDestroy[i].Value <= Time.time + 1e-5f) { Object o = pendingDestroy[i].Key; pendingDestroy.RemoveAt(i--); DestroyNow(o); }
			KeyValuePair<string, AsyncOperation>[] loads = pendingLoads.ToArray();
			pendingLoads.Clear();
			foreach (var l in loads)
				if (Load(l.Key, l.Value.additive)) l.Value.isDone = true;
			Input.Clear();
		}

		// The phone going to the background (true) or coming back (false): every live behaviour of an active object hears OnApplicationPause.
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", paused);
		}

		public static void KeyDown(string keyName) { Input.next.keys.Add(Input.KeyName(keyName)); }
		public static void ClickGui(string label) { Input.next.clicks.Add(label); }
		public static void Touch(TouchPhase phase, Vector2 position) { Input.next.touches.Add(new UnityEngine.Touch { phase = phase, position = position }); }

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }
		static bool Dead(MonoBehaviour b) { return b.destroyed || (object)b.gameObject != null && (b.gameObject.destroyed || !b.gameObject.activeInHierarchy); }

		static List<MonoBehaviour> Behaviours()
		{
			var found = new List<Object>();
			foreach (GameObject root in roots.ToArray()) root.Collect(typeof(MonoBehaviour), false, found, false);
			return found.ConvertAll(o => (MonoBehaviour)o);
		}

		internal static void TryAwake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed || b.gameObject.template || !b.gameObject.activeInHierarchy) return;
			if (building) { if (!b.queued) { b.queued = true; deferred.Add(b); } return; }
			b.awoken = true;
			Call(b, "Awake", null);
		}

		internal static void AwakeTree(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b) TryAwake(b);
			foreach (Transform t in go.transform.children.ToArray()) AwakeTree(t.gameObject);
		}

		static MethodInfo Find(Type type, string name, object arg)
		{
			var key = (type, name);
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				var l = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
				methods[key] = found = l.ToArray();
			}
			MethodInfo none = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if ((object)none == null) none = m; }
				else if (arg != null ? ps[0].ParameterType.IsInstanceOfType(arg) : false) return m;
			}
			return none;
		}

		internal static object Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name, arg);
			if ((object)m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static void Send(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && Call(b, name, arg) is IEnumerator e) StartCoroutine(b, e, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if ((object)owner.gameObject != null && !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForSeconds) return Time.time >= c.until - 1e-5f;
			if (c.wait is Coroutine w) return w.done;
			if (c.wait is AsyncOperation a) return a.isDone;
			return true;
		}

		static void Step(Coroutine c)
		{
			c.frame = Time.frameCount;
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator sub) { c.stack.Push(sub); continue; }
				c.wait = y;
				if (y is WaitForSeconds s) c.until = Time.time + s.seconds;
				return;
			}
		}

		internal static void StopDeadCoroutines()
		{
			foreach (Coroutine c in coroutines)
				if (!c.done && Dead(c.owner)) c.done = true;
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				Farewell(go);
				if ((object)go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				Kill(go);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", null);
				if ((object)c.gameObject != null) c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Farewell(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy", null);
			foreach (Transform t in go.transform.children.ToArray()) Farewell(t.gameObject);
		}

		static void Triggers()
		{
			var all = new List<Object>();
			foreach (GameObject root in roots.ToArray()) root.Collect(typeof(Collider), false, all, false);
			var cols = new List<KeyValuePair<Collider, Bounds>>();
			foreach (Collider c in all)
				if (c.enabled) cols.Add(new KeyValuePair<Collider, Bounds>(c, c.bounds));
			cols.Sort((a, b) => a.Value.min.x.CompareTo(b.Value.min.x));
			var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			var enters = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count && cols[j].Value.min.x <= cols[i].Value.max.x; j++)
				{
					Collider a = cols[i].Key, b = cols[j].Key;
					// Overlap is tested on axis-aligned bounds, and a pair reports as soon as
					// either side is a trigger; Unity tests the true shapes and also needs a
					// Rigidbody on one of the two colliders.
					if (!(a.isTrigger || b.isTrigger) || !cols[i].Value.Intersects(cols[j].Value)) continue;
					long key = a.serial < b.serial ? (long)a.serial << 32 | (uint)b.serial : (long)b.serial << 32 | (uint)a.serial;
					now[key] = new KeyValuePair<Collider, Collider>(a, b);
					if (!overlaps.ContainsKey(key)) enters.Add(now[key]);
				}
			var exits = new List<KeyValuePair<Collider, Collider>>();
			foreach (var p in overlaps) if (!now.ContainsKey(p.Key)) exits.Add(p.Value);
			overlaps = now;
			foreach (var p in enters)
			{
				Hit(p.Key, p.Value, "OnTriggerEnter");
				Hit(p.Value, p.Key, "OnTriggerEnter");
			}
			foreach (var p in exits)
			{
				Hit(p.Key, p.Value, "OnTriggerExit");
				Hit(p.Value, p.Key, "OnTriggerExit");
			}
		}

		static void Hit(Collider self, Collider other, string message)
		{
			if (!self.destroyed && !other.destroyed && self.gameObject.activeInHierarchy) Send(self.gameObject, message, other);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { Android = 11 }

	public sealed class AsyncOperation
	{
		internal bool additive;
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever machine runs the code; Unity reports the platform the
		/// player is actually running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath
		{
			get
			{
				// Comes from the GAME_DATA_PATH environment variable, or else a GameData folder
				// under the system temp directory, and is created on each read; Unity gives a
				// fixed per-app folder on the device.
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "GameData");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static void LoadLevel(string name) { Engine.Load(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Queue(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(name, true); }
		static AsyncOperation Queue(string name, bool additive)
		{
			var op = new AsyncOperation { additive = additive };
			Engine.pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}
		/// <summary>
		/// Only raises QuitRequested and logs; the process keeps running and frames can still be
		/// stepped, whereas a Unity player shuts down.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Engine.Log.Add(line);
			Console.Out.WriteLine(line);
		}
	}
}
