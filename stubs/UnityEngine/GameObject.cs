// Stand-in for UnityEngine's GameObject: components, activation, Find by name or path, tag, layer, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static bool makingTemplate;
		internal readonly List<Component> components = new List<Component>();
		internal bool template, keep;
		bool active = true;
		/// <summary>
		/// Any string is accepted here; Unity throws when a tag not defined in the tag manager is
		/// set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			template = makingTemplate;
			transform = new Transform();
			transform.Reattach(this);
			if (!template) Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal void SetActiveQuiet(bool value) { active = value; }
		public void SetActive(bool value)
		{
			if (value == active) return;
			active = value;
			// Activating awakes behaviours not yet awoken, and deactivating ends coroutines of
			// owners that are no longer active, but neither sends OnEnable or OnDisable, which
			// Unity calls.
			if (value) Engine.AwakeTree(this);
			else Engine.StopDeadCoroutines();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.Reattach(this);
			if (c is MonoBehaviour b) Engine.TryAwake(b);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) l.Add(t);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			var l = new List<Object>();
			Collect(typeof(T), false, l, true);
			return l.Count > 0 ? (T)(object)l[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<Object>();
			Collect(typeof(T), includeInactive, l, false);
			return l.ConvertAll(o => (T)(object)o).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; (object)t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if ((object)c != null) return (T)(object)c;
			}
			return default(T);
		}

		internal void Collect(Type type, bool includeInactive, List<Object> found, bool firstOnly)
		{
			if (destroyed || !includeInactive && !active) return;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) { found.Add(c); if (firstOnly) return; }
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Collect(type, includeInactive, found, firstOnly);
				if (firstOnly && found.Count > 0) return;
			}
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A message with no receiver passes silently here, whereas Unity's default
			// RequireReceiver logs an error.
			if (!destroyed && activeInHierarchy) Engine.Send(this, methodName, value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject root in Engine.roots.ToArray())
			{
				GameObject hit = parts.Length == 1 ? root.FindDeep(name) : root.FindPath(parts, 0);
				if ((object)hit != null) return hit;
			}
			return null;
		}

		GameObject FindDeep(string n)
		{
			if (destroyed || !active) return null;
			if (name == n) return this;
			foreach (Transform child in transform.children)
			{
				GameObject hit = child.gameObject.FindDeep(n);
				if ((object)hit != null) return hit;
			}
			return null;
		}

		GameObject FindPath(string[] parts, int i)
		{
			if (destroyed || !active || name != parts[i]) return null;
			if (i == parts.Length - 1) return this;
			foreach (Transform child in transform.children)
			{
				GameObject hit = child.gameObject.FindPath(parts, i + 1);
				if ((object)hit != null) return hit;
			}
			return null;
		}
	}
}
