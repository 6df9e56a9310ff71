// Stands in for the Unity engine: UnityEngine.Object (names, fake null after Destroy, Instantiate, Find*).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int instanceId = ++nextId;
		string objName = "";
		public bool IsDestroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsDestroyed); }
		public override int GetHashCode() { return instanceId; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.IsDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			// Any two dead objects are equal here, even two distinct destroyed ones, while Unity
			// compares their instance ids in that case, which gives false.
			if (da || db) return da && db;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) UnityPlayer.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) UnityPlayer.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { UnityPlayer.KeepOnLoad(target); }

		/// <summary>
		/// The original goes to UnityPlayer.Clone with no null check here, while Unity's
		/// Instantiate throws ArgumentException for a null original.
		/// </summary>
		public static Object Instantiate(Object original) { return UnityPlayer.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return UnityPlayer.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return UnityPlayer.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return UnityPlayer.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static Object FindObjectOfType(Type type) { var a = UnityPlayer.FindAll(type, false); return a.Length > 0 ? (Object)a.GetValue(0) : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return (Object[])UnityPlayer.FindAll(type, false); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return (Object[])UnityPlayer.FindAll(type, true); }
	}
}
