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
		public bool hasChanged = true;

		internal void MoveTo(Transform n)
		{
			n.lp = lp; n.lr = lr; n.ls = ls; n.par = par;
			n.children.AddRange(children);
			foreach (var c in children) c.par = n;
			if (par != null) par.children[par.children.IndexOf(this)] = n;
			children.Clear(); par = null;
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; hasChanged = true; } }
		public Quaternion localRotation { get { return lr; } set { lr = value.normalized; hasChanged = true; } }
		public Vector3 localScale { get { return ls; } set { ls = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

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
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return children.Count; } }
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
			hasChanged = true;
			if (was != gameObject.activeInHierarchy) UnityPlayer.ActivityChanged(gameObject);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int GetSiblingIndex() { return par == null ? UnityPlayer.RootIndex(this) : par.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (par == null) return;
			par.children.Remove(this);
			par.children.Insert(Math.Max(0, Math.Min(index, par.children.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }
		public bool IsChildOf(Transform parent) { for (var t = this; t != null; t = t.par) if (t == parent) return true; return false; }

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
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = par == null ? p : par.InverseTransformPoint(p);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = lr * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = lr * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		[Obsolete] public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition, sizeDelta = new Vector2(100f, 100f);

		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size) { if (axis == Axis.Horizontal) sizeDelta = new Vector2(size, sizeDelta.y); else sizeDelta = new Vector2(sizeDelta.x, size); }
	}
}
