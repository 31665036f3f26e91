// Stand-in for UnityEngine's Input, Touch, TouchPhase, KeyCode and GUI: what the host set for the coming frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Ended = 3, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		internal sealed class State
		{
			public readonly HashSet<string> keys = new HashSet<string>(), clicks = new HashSet<string>();
			public readonly List<Touch> touches = new List<Touch>();
			public void Clear() { keys.Clear(); clicks.Clear(); touches.Clear(); }
		}
		internal static State now = new State(), next = new State();
		internal static string KeyName(string key) { return key.ToLowerInvariant(); }
		internal static void Advance() { State s = now; now = next; next = s; next.Clear(); }
		internal static void Clear() { now.Clear(); }

		public static Vector3 mousePosition { get; }
		public static bool GetKeyDown(string name) { return now.keys.Contains(KeyName(name)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		/// <summary>
		/// Always false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }
		public static int touchCount { get { return now.touches.Count; } }
		public static Touch GetTouch(int index) { return now.touches[index]; }
	}

	public static class GUI
	{
		/// <summary>
		/// True only when the host clicked a button with this label; the rectangle plays no part,
		/// unlike Unity's hit test.
		/// </summary>
		public static bool Button(Rect position, string text) { return Input.now.clicks.Contains(text); }
		public static string TextField(Rect position, string text, int maxLength) { return text; }
	}
}
