// Stands in for the Unity engine: Rect, Ray, Plane, Bounds, LayerMask.
using System;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		/// <summary>
		/// With a negative width or height, these four properties swap edges, so xMin becomes x +
		/// width. In Unity, xMin is always x and xMax always x + width, and the same holds for y.
		/// </summary>
		public float xMin { get { return Math.Min(x, x + width); } }
		public float yMin { get { return Math.Min(y, y + height); } }
		public float xMax { get { return Math.Max(x, x + width); } }
		public float yMax { get { return Math.Max(y, y + height); } }
		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) { return new Rect(xmin, ymin, xmax - xmin, ymax - ymin); }
		public bool Equals(Rect o) { return x == o.x && y == o.y && width == o.width && height == o.height; }
		public override bool Equals(object o) { return o is Rect r && Equals(r); }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ width.GetHashCode() >> 2 ^ height.GetHashCode(); }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin { get { return o; } }
		public Vector3 direction { get { return d; } }
		public Vector3 GetPoint(float distance) { return o + d * distance; }
		public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
	}

	public struct Plane
	{
		Vector3 n; float dist;
		public Plane(Vector3 inNormal, Vector3 inPoint) { n = inNormal.normalized; dist = -Vector3.Dot(n, inPoint); }
		public bool Raycast(Ray ray, out float enter)
		{
			float vd = Vector3.Dot(ray.direction, n), nd = -Vector3.Dot(ray.origin, n) - dist;
			if (Math.Abs(vd) < 1e-6f) { enter = 0f; return false; }
			enter = nd / vd;
			return enter > 0f;
		}
	}

	public struct Bounds
	{
		Vector3 c, e;
		public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }
		public Vector3 center { get { return c; } }
		public Vector3 min { get { return c - e; } }
		public Vector3 max { get { return c + e; } }
		public void SetMinMax(Vector3 min, Vector3 max) { e = (max - min) * 0.5f; c = min + e; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public bool Contains(Vector3 p) { var a = min; var b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public Vector3 ClosestPoint(Vector3 p) { var a = min; var b = max; return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z)); }
		public float SqrDistance(Vector3 p) { return (ClosestPoint(p) - p).sqrMagnitude; }
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; var a = min; var b = max;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-9f) { if (o < a[i] || o > b[i]) return false; continue; }
				float t1 = (a[i] - o) / d, t2 = (b[i] - o) / d;
				if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0f) return false;
			distance = Math.Max(0f, tmin);
			return true;
		}
		public override string ToString() { return "Center: " + c + ", Extents: " + e; }
	}


	public struct LayerMask
	{
		int mask;
		/// <summary>
		/// Nothing can set mask, so every LayerMask here converts to 0 and matches no layer in a
		/// query. A Unity LayerMask keeps the layers assigned to it.
		/// </summary>
		public static implicit operator int(LayerMask m) { return m.mask; }
	}
}
