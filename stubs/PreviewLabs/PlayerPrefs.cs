// Stand-in for PreviewLabs.PlayerPrefs: an in-memory key-value store saved to one file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> store;
		static string loadedFrom;
		static bool encryption;

		static Dictionary<string, object> Store
		{
			get
			{
				string dir = Application.persistentDataPath;
				if (store == null || dir != loadedFrom)
				{
					loadedFrom = dir;
					store = Load(System.IO.Path.Combine(dir, FileName));
				}
				return store;
			}
		}

		/// <summary>
		/// This stub stores the flag but never reads it, so the file is always written as plain
		/// text. PreviewLabs encrypts the saved data when encryption is enabled.
		/// </summary>
		public static void EnableEncryption(bool enabled)
		{
			encryption = enabled;
		}

		public static bool HasKey(string key)
		{
			return Store.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return Store.TryGetValue(key, out object v) ? (int)v : 0;
		}

		public static bool GetBool(string key)
		{
			return Store.TryGetValue(key, out object v) && (bool)v;
		}

		public static string GetString(string key)
		{
			return Store.TryGetValue(key, out object v) ? (string)v : "";
		}

		public static void SetInt(string key, int value, bool flush = false)
		{
			Set(key, value, flush);
		}

		public static void SetBool(string key, bool value, bool flush = false)
		{
			Set(key, value, flush);
		}

		public static void SetString(string key, string value, bool flush = false)
		{
			Set(key, value, flush);
		}

		public static void DeleteKey(string key)
		{
			Store.Remove(key);
		}

		public static void DeleteAll()
		{
			Store.Clear();
		}

		public static void Flush()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Store)
			{
				string value = kv.Value is bool b ? (b ? "1" : "0") : kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
				sb.Append(kv.Value is int ? 'i' : kv.Value is bool ? 'b' : 's').Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(loadedFrom);
			string file = System.IO.Path.Combine(loadedFrom, FileName), tmp = file + ".tmp";
			File.WriteAllText(tmp, sb.ToString());
			File.Move(tmp, file, true);
		}

		static void Set(string key, object value, bool flush)
		{
			Store[key] = value;
			if (flush)
				Flush();
		}

		static Dictionary<string, object> Load(string file)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			if (!File.Exists(file))
				return d;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				string value = Unescape(parts[2]);
				d[Unescape(parts[1])] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : parts[0] == "b" ? (object)(value == "1") : value;
			}
			return d;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
