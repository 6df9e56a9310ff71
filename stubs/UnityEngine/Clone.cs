// Stands in for the Unity engine: Instantiate's copy of a hierarchy, and the blank fill-in of unset serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class UnityPlayer
	{
		const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, original.GetType(), typeof(Object), null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = Building;
			buildDepth++;
			int start = comps.Count;
			var root = CloneTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			if (srcGo.isAsset) root.active = true;
			foreach (var kv in map)
				if (kv.Key is Component sc && !(kv.Key is Transform && kv.Key.GetType() == typeof(Transform)))
					CopyFields(sc, kv.Value, sc.GetType(), StopType(sc), map);
			var rt = root.transform;
			var st = srcGo.transform;
			if (parent != null) rt.SetParent(parent, false);
			if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
			else if (parent != null && worldSpace) { rt.position = st.position; rt.rotation = st.rotation; }
			else if (parent == null) { rt.localPosition = st.position; rt.localRotation = st.rotation; }
			buildDepth--;
			if (!Building)
				for (int i = start; i < comps.Count; i++)
					if (!comps[i].IsDestroyed && comps[i].go.activeInHierarchy) Wake(comps[i]);
			return map[original];
		}

		static Type StopType(Component c) { return c is Transform ? typeof(Transform) : c is MonoBehaviour && !IsStubType(c.GetType()) ? typeof(MonoBehaviour) : c is MonoBehaviour ? typeof(MonoBehaviour) : c is Behaviour ? typeof(Behaviour) : typeof(Component); }

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name);
			map[src] = g;
			g.active = src.active; g.tag = src.tag; g.layer = src.layer;
			foreach (var c in src.components)
			{
				if (c.IsDestroyed) continue;
				Component n;
				if (c is Transform) n = c.GetType() == typeof(Transform) ? g.transform : g.AddComponent(c.GetType());
				else { n = (Component)Activator.CreateInstance(c.GetType()); g.Attach(n); }
				if (c is Behaviour b) ((Behaviour)n).enabledQuiet = b.enabled;
				map[c] = n;
			}
			var s = src.transform; var t = g.transform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			foreach (var ch in s.children)
				if (!ch.IsDestroyed) CloneTree(ch.gameObject, map).transform.SetParent(t, false);
			return g;
		}

		static bool Serialized(FieldInfo f, bool stub)
		{
			if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return stub || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))));
		}

		static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<Object, Object> map)
		{
			for (var t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				bool stub = IsStubType(t);
				foreach (var f in t.GetFields(Inst))
					if (Serialized(f, stub)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) { Object n; return map != null && map.TryGetValue(o, out n) ? n : o; }
			var t = v.GetType();
			// Values nested deeper than six levels are shared with the original here, not copied,
			// whereas Unity copies serialized data much deeper before it stops.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || depth > 6) return v;
			if (v is Array a && a.Rank == 1)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) nl.Add(CopyValue(x, map, depth + 1));
				return nl;
			}
			if ((t.IsDefined(typeof(SerializableAttribute), false) || IsStubType(t)) && !(v is Delegate) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var n = Activator.CreateInstance(t);
				CopyFields(v, n, t, typeof(object), map);
				return n;
			}
			// In this stub, a value of a class that is neither [Serializable] nor a stub type is
			// shared with the clone. Unity does not copy such a field at all, so its clone keeps
			// its own initial value.
			return v;
		}

		/// <summary>Blank fill-in of what a scene builder left unset, as Unity's deserializer gives every serialized field a value.</summary>
		static class Placeholders
		{
			public static void Fill(MonoBehaviour owner, object target, Type type, int depth)
			{
				if (depth > 5) return;
				for (var t = type; t != null && !IsStubType(t) && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(Inst))
					{
						if (!Serialized(f, false) || f.GetValue(target) != null) continue;
						var v = Blank(owner, f.FieldType, f.Name, depth);
						if (v != null) f.SetValue(target, v);
					}
			}

			static object Blank(MonoBehaviour owner, Type ft, string name, int depth)
			{
				if (ft == typeof(string)) return "";
				if (ft.IsArray) return ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
				if (typeof(Object).IsAssignableFrom(ft))
				{
					if (!IsStubType(ft) || ft.IsAbstract) return null;
					// Where Unity leaves an unset object reference null, this stub gives a field
					// of a stubbed component or GameObject type a new empty child object named
					// after the field.
					if (typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject))
					{
						var g = new GameObject(name);
						g.transform.SetParent(owner.transform, false);
						if (ft == typeof(GameObject)) return g;
						if (ft == typeof(Transform)) return g.transform;
						return g.AddComponent(ft);
					}
					try { var a = (Object)Activator.CreateInstance(ft, true); a.name = name; return a; } catch { return null; }
				}
				if (ft.IsClass && (ft.IsDefined(typeof(SerializableAttribute), false) || IsStubType(ft)) && !typeof(Delegate).IsAssignableFrom(ft) && ft.Namespace != "System" && ft.GetConstructor(Type.EmptyTypes) != null)
				{
					var n = Activator.CreateInstance(ft);
					Fill(owner, n, ft, depth + 1);
					return n;
				}
				return null;
			}
		}
	}
}
