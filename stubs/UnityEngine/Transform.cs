// Stands in for the Unity engine: Transform (hierarchy, local and world pose) and RectTransform (plain state).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal void MoveTo(Transform n)
		{
			n.lp = lp; n.lr = lr; n.ls = ls; n.par = par;
			n.children.AddRange(children);
			foreach (var c in children) c.par = n;
			if (par != null) par.children[par.children.IndexOf(this)] = n;
			children.Clear(); par = null;
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value.normalized; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position
		{
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { localPosition = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lr : par.rotation * lr; }
			set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == par) return;
			for (var t = parent; t != null; t = t.par) if (t == this) { Debug.LogError("Cannot make a Transform a child of itself"); return; }
			Vector3 wp = position, sc = lossyScale; Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			if (par != null) par.children.Remove(this);
			par = parent;
			if (par != null) { par.children.Add(this); UnityPlayer.MoveToScene(gameObject, par.gameObject.sceneHandle); }
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = par == null ? Vector3.one : par.lossyScale;
				ls = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
			}
			if (was != gameObject.activeInHierarchy) UnityPlayer.ActivityChanged(gameObject);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public void SetSiblingIndex(int index)
		{
			if (par == null) return;
			par.children.Remove(this);
			par.children.Insert(Math.Max(0, Math.Min(index, par.children.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform hit = null;
				foreach (var c in t.children) if (!c.IsDestroyed && c.name == part) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return par == null ? v : par.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = par == null ? p : par.InverseTransformPoint(p);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = lr * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		[Obsolete] public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition, sizeDelta = new Vector2(100f, 100f);
		public Vector2 offsetMin { get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); } }
	}
}
