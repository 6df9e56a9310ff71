// Stands in for the Unity engine: GameObject (components, activity, tags, layers, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, isAsset;
		internal Transform tr;
		internal int sceneHandle;
		string tagName = "Untagged";
		/// <summary>
		/// Any int is stored here without a check. Unity keeps layer within 0 to 31 and reports an
		/// error for other values. The 1 &lt;&lt; layer mask test in Physics wraps its shift count
		/// for values outside that range.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { this.name = name; UnityPlayer.Register(this); tr = new Transform(); Attach(tr); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !IsDestroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Any string is stored here without a check. Unity throws for a tag that is not defined in
		/// the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) UnityPlayer.ActivityChanged(this);
		}

		internal void Attach(Component c) { c.go = this; UnityPlayer.RegisterComponent(c); components.Add(c); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(tr)) return tr;
				var nt = (Transform)Activator.CreateInstance(componentType);
				tr.MoveTo(nt);
				components[components.IndexOf(tr)] = nt;
				nt.go = this; UnityPlayer.RegisterComponent(nt);
				tr.IsDestroyed = true; tr = nt;
				return nt;
			}
			var c = (Component)Activator.CreateInstance(componentType);
			Attach(c);
			UnityPlayer.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { foreach (var c in components) if (!c.IsDestroyed && type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { foreach (var c in components) if (!c.IsDestroyed && c is T t) return t; return default(T); }
		public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); foreach (var c in components) if (!c.IsDestroyed && c is T t) results.Add(t); }

		List<Component> Collect(Type type, bool children, bool includeInactive, bool first)
		{
			var res = new List<Component>();
			Walk(tr, type, children, includeInactive, first, res);
			return res;
		}
		static void Walk(Transform t, Type type, bool children, bool includeInactive, bool first, List<Component> res)
		{
			var g = t.gameObject;
			if (children && !includeInactive && !g.activeInHierarchy) return;
			foreach (var c in g.components) if (!c.IsDestroyed && type.IsInstanceOfType(c)) { res.Add(c); if (first) return; }
			if (!children) return;
			for (int i = 0; i < t.childCount; i++) { Walk(t.GetChild(i), type, true, includeInactive, first, res); if (first && res.Count > 0) return; }
		}
		static T[] Cast<T>(List<Component> l) { var a = new T[l.Count]; for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i]; return a; }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive, false)); }

		List<Component> Parents(Type type, bool includeInactive, bool first)
		{
			var res = new List<Component>();
			for (var t = tr; t != null; t = t.parent)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				foreach (var c in t.gameObject.components) if (!c.IsDestroyed && type.IsInstanceOfType(c)) { res.Add(c); if (first) return res; }
			}
			return res;
		}
		public T GetComponentInParent<T>() { var l = Parents(typeof(T), false, true); return l.Count > 0 ? (T)(object)l[0] : default(T); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return Cast<T>(Parents(typeof(T), includeInactive, false)); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!UnityPlayer.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return UnityPlayer.FindByPath(name, false); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, while Unity throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			if (tag == null) throw new NullReferenceException();
			return UnityPlayer.AllObjects().FindAll(g => g.activeInHierarchy && g.tagName == tag).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
}
