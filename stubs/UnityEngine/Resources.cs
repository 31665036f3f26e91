// Stand-in for UnityEngine's Resources and TextAsset: text assets and text-format prefabs (a Mesh given by its vertices "x,y,z x,y,z ...", a List by its items "a|b|c", a GameObject or component field by its object's path in the prefab, "." for the root) read from the output folder's Resources/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly List<Action<GameObject>> links = new List<Action<GameObject>>();

		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			GameObject prefab;
			if (cache.TryGetValue(path, out prefab) && !prefab.destroyed) return prefab;
			if (File.Exists(file + ".prefab")) return cache[path] = Parse(File.ReadAllLines(file + ".prefab"), path);
			// A PNG gives an empty Texture that carries only the file name, whereas Unity loads
			// the image's pixels.
			if (File.Exists(file + ".png")) return new Texture { name = Path.GetFileName(path) };
			foreach (string ext in new[] { ".txt", ".json" })
				if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
			return null;
		}

		/// <summary>
		/// This frees nothing and reports done at once, whereas Unity's call unloads assets that
		/// are no longer referenced and finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		static GameObject Parse(string[] lines, string path)
		{
			var stack = new List<KeyValuePair<int, GameObject>>();
			GameObject root = null;
			links.Clear();
			GameObject.makingTemplate = true;
			try
			{
				foreach (string line in lines)
				{
					string body = line.Trim();
					if (body.Length == 0) continue;
					int indent = 0;
					foreach (char ch in line) { if (ch == '\t') indent += 4; else if (ch == ' ') indent++; else break; }
					List<string> tokens = Split(body);
					var go = new GameObject(tokens[0]);
					while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent) stack.RemoveAt(stack.Count - 1);
					if (stack.Count > 0) go.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
					else if ((object)root == null) root = go;
					stack.Add(new KeyValuePair<int, GameObject>(indent, go));
					for (int i = 1; i < tokens.Count; i++) Apply(go, tokens[i], path);
				}
			}
			finally { GameObject.makingTemplate = false; }
			foreach (Action<GameObject> link in links) link(root);
			return root;
		}

		static List<string> Split(string body)
		{
			var tokens = new List<string>();
			var sb = new StringBuilder();
			int depth = 0;
			foreach (char ch in body)
			{
				if (char.IsWhiteSpace(ch) && depth == 0) { if (sb.Length > 0) { tokens.Add(sb.ToString()); sb.Clear(); } continue; }
				if (ch == '(') depth++;
				else if (ch == ')') depth--;
				sb.Append(ch);
			}
			if (sb.Length > 0) tokens.Add(sb.ToString());
			return tokens;
		}

		static void Apply(GameObject go, string token, string path)
		{
			if (token == "inactive") { go.SetActiveQuiet(false); return; }
			if (token.StartsWith("pos=")) { go.transform.localPosition = (Vector3)Convert(typeof(Vector3), token.Substring(4)); return; }
			int open = token.IndexOf('(');
			string typeName = open < 0 ? token : token.Substring(0, open);
			Type type = FindType(typeName);
			if (type == null) { Debug.LogError("Prefab " + path + ": unknown component " + typeName); return; }
			Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
			if (open < 0) return;
			foreach (string pair in token.Substring(open + 1, token.Length - open - 2).Split(';'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && !SetMember(c, pair.Substring(0, eq).Trim(), pair.Substring(eq + 1)))
					Debug.LogError("Prefab " + path + ": " + typeName + " has no member " + pair.Substring(0, eq));
			}
		}

		static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			var asms = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			try { asms.Add(Assembly.Load("Game")); } catch (Exception) { }
			foreach (Assembly a in asms)
				foreach (string n in new[] { name, "UnityEngine." + name })
				{
					Type t = a.GetType(n);
					if (t != null && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
				}
			return null;
		}

		static bool SetMember(object target, string name, string value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags);
				if (f != null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
				{
					links.Add(root => { GameObject go = (value == "." ? root.transform : root.transform.Find(value)).gameObject; f.SetValue(target, f.FieldType == typeof(GameObject) ? go : go.GetComponent(f.FieldType)); });
					return true;
				}
				if (f != null) { f.SetValue(target, Convert(f.FieldType, value)); return true; }
				PropertyInfo p = t.GetProperty(name, flags);
				if (p != null && p.CanWrite) { p.SetValue(target, Convert(p.PropertyType, value)); return true; }
			}
			return false;
		}

		static object Convert(Type type, string value)
		{
			if (type == typeof(string)) return value;
			if (type.IsEnum) return Enum.Parse(type, value, true);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (string item in value.Split('|')) list.Add(Convert(type.GetGenericArguments()[0], item));
				return list;
			}
			if (type == typeof(Mesh)) return new Mesh { vertices = Array.ConvertAll(value.Split(' ', StringSplitOptions.RemoveEmptyEntries), v => (Vector3)Convert(typeof(Vector3), v)) };
			if (type == typeof(Vector3) || type == typeof(Color))
			{
				string[] p = value.Split(',');
				float[] v = Array.ConvertAll(p, s => float.Parse(s, CultureInfo.InvariantCulture));
				if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
				return new Color(v[0], v[1], v[2]);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
