using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship's deck for boarding: its outline (Points) and the strip along its side where the boarding
/// bridge meets the enemy (BoardingArea), both in the ship's local x/z. Explore merges the outlines
/// of both ships and the strip into one polygon and builds walls around it, so the crews fight
/// inside; Clean takes the walls down again. Polygons are lists of x/z points (y is ignored).
/// </summary>
public class PolygonCollider : MonoBehaviour
{
	public Vector3[] Points, BoardingArea;
	public float WallHeight = 0.1f, WallThickness = 0.005f;
	GameObject wall;
	const float Eps = 1e-5f;

	void Awake()
	{
		// A ship without a drawn deck gets one from its boarding line (BoardingSizer, on the side
		// the enemy lies): a hull of half-beam b pointing along +z, and a strip across that side's
		// edge reaching over to the enemy's deck.
		if (Points != null && Points.Length >= 3) return;
		Ship ship = GetComponentInParent<Ship>();
		float x = ship != null && ship.BoardingSizer != null ? ship.BoardingSizer.localPosition.x : -0.1f;
		float b = Mathf.Max(Mathf.Abs(x), 0.01f), s = x > 0f ? 1f : -1f, l = b * 3f;
		Points = new Vector3[] { new Vector3(0, 0, l), new Vector3(-b, 0, l * 0.5f), new Vector3(-b, 0, -l), new Vector3(b, 0, -l), new Vector3(b, 0, l * 0.5f) };
		BoardingArea = new Vector3[] { new Vector3(s * b * 0.6f, 0, -l * 0.6f), new Vector3(s * b * 1.4f, 0, -l * 0.6f), new Vector3(s * b * 1.4f, 0, l * 0.4f), new Vector3(s * b * 0.6f, 0, l * 0.4f) };
	}

	public Vector3[] GetPoints() { return (Vector3[])Points.Clone(); }

	public void SetPoints(Vector3[] points) { Points = (Vector3[])points.Clone(); }

	public Vector3[] GetBoardingAreaAsPolygon() { return (Vector3[])BoardingArea.Clone(); }

	/// <summary>The smaller of this ship's boarding strip and the other's (in this ship's frame).</summary>
	public Vector3[] GetSmallestBoardingAreaAsPolygon(PolygonCollider other)
	{
		Vector3[] theirs = other.Transformed(other.BoardingArea, this);
		return Mathf.Abs(Area(theirs)) < Mathf.Abs(Area(BoardingArea)) ? theirs : GetBoardingAreaAsPolygon();
	}

	/// <summary>This outline in the local frame of target.</summary>
	public Vector3[] GetPolygonTransformed(PolygonCollider target) { return Transformed(Points, target); }

	Vector3[] Transformed(Vector3[] poly, PolygonCollider target)
	{
		Vector3[] r = new Vector3[poly.Length];
		for (int i = 0; i < poly.Length; i++)
		{
			r[i] = target.transform.InverseTransformPoint(transform.TransformPoint(poly[i]));
			r[i].y = 0f;
		}
		return r;
	}

	/// <summary>
	/// The outline of the union of Points and other, counter-clockwise from its leftmost point. Each
	/// edge is cut where it meets the other polygon; the pieces outside the other (or on a shared
	/// edge, once) are kept and walked, always taking the rightmost turn, which follows the outer
	/// border. Apart polygons give Points; one inside the other gives the outer one.
	/// </summary>
	public List<Vector3> FindPolygonUnion(Vector3[] other)
	{
		List<Vector3> a = Ccw(Points), b = Ccw(other);
		List<Vector3[]> segs = new List<Vector3[]>();
		Split(a, b, true, segs);
		Split(b, a, false, segs);
		List<Vector3> path = new List<Vector3>();
		if (segs.Count == 0) return path;
		int first = 0;
		for (int i = 1; i < segs.Count; i++)
		{
			Vector3 p = segs[i][0], q = segs[first][0];
			if (p.x < q.x - Eps || (Mathf.Abs(p.x - q.x) <= Eps && p.z < q.z)) first = i;
		}
		Vector3 start = segs[first][0], cur = start, dir = new Vector3(0f, 0f, -1f);
		bool[] used = new bool[segs.Count];
		for (int guard = 0; guard < segs.Count; guard++)
		{
			int best = -1;
			float bestTurn = float.MaxValue;
			for (int i = 0; i < segs.Count; i++)
			{
				if (used[i] || !Same(segs[i][0], cur)) continue;
				Vector3 d = segs[i][1] - segs[i][0];
				float turn = Mathf.Atan2(dir.x * d.z - dir.z * d.x, dir.x * d.x + dir.z * d.z);
				if (turn < bestTurn) { bestTurn = turn; best = i; }
			}
			if (best < 0) break;
			used[best] = true;
			path.Add(segs[best][0]);
			dir = segs[best][1] - segs[best][0];
			cur = segs[best][1];
			if (Same(cur, start)) break;
		}
		return path;
	}

	/// <summary>Walls along every edge of path (this ship's frame), replacing any built before.</summary>
	public void BuildWallCollider(Vector3[] path)
	{
		Clean();
		wall = new GameObject("BoardingWall");
		wall.layer = 2;
		wall.transform.SetParent(transform, false);
		for (int i = 0; i < path.Length; i++)
		{
			Vector3 p = path[i], q = path[(i + 1) % path.Length];
			p.y = q.y = 0f;
			if ((q - p).sqrMagnitude < Eps * Eps) continue;
			GameObject piece = new GameObject("Wall" + i);
			piece.layer = 2;
			piece.transform.SetParent(wall.transform, false);
			piece.transform.localPosition = (p + q) * 0.5f + Vector3.up * WallHeight * 0.5f;
			piece.transform.localRotation = Quaternion.LookRotation(q - p);
			piece.AddComponent<BoxCollider>().size = new Vector3(WallThickness, WallHeight, (q - p).magnitude);
		}
	}

	public void Clean()
	{
		if (wall != null) Destroy(wall);
		wall = null;
	}

	static bool Same(Vector3 p, Vector3 q) { return Mathf.Abs(p.x - q.x) <= Eps && Mathf.Abs(p.z - q.z) <= Eps; }

	static float Cross(Vector3 p, Vector3 q) { return p.x * q.z - p.z * q.x; }

	static float Area(Vector3[] poly)
	{
		float s = 0f;
		for (int i = 0; i < poly.Length; i++) s += Cross(poly[i], poly[(i + 1) % poly.Length]);
		return s * 0.5f;
	}

	static List<Vector3> Ccw(Vector3[] poly)
	{
		List<Vector3> r = new List<Vector3>();
		foreach (Vector3 p in poly) r.Add(new Vector3(p.x, 0f, p.z));
		if (Area(poly) < 0f) r.Reverse();
		return r;
	}

	/// <summary>Cuts the edges of p where they meet q; keeps the pieces outside q (shared edges only from the first polygon).</summary>
	static void Split(List<Vector3> p, List<Vector3> q, bool keepShared, List<Vector3[]> segs)
	{
		for (int i = 0; i < p.Count; i++)
		{
			Vector3 a = p[i], b = p[(i + 1) % p.Count], r = b - a;
			float rr = r.x * r.x + r.z * r.z;
			if (rr < Eps * Eps) continue;
			List<float> cuts = new List<float> { 0f, 1f };
			for (int j = 0; j < q.Count; j++)
			{
				Vector3 c = q[j], d = q[(j + 1) % q.Count], s = d - c;
				float rxs = Cross(r, s), cma = Cross(c - a, r);
				if (Mathf.Abs(rxs) > Eps * Eps)
				{
					float t = Cross(c - a, s) / rxs, u = cma / rxs;
					if (u >= -Eps && u <= 1f + Eps) cuts.Add(t);
				}
				else if (Mathf.Abs(cma) <= Eps * Mathf.Sqrt(rr))
				{
					cuts.Add(Vector3.Dot(c - a, r) / rr);
					cuts.Add(Vector3.Dot(d - a, r) / rr);
				}
			}
			cuts.Sort();
			float last = 0f;
			foreach (float t in cuts)
			{
				if (t <= last + Eps || t > 1f + Eps) continue;
				float e = Mathf.Min(t, 1f);
				Vector3 s0 = a + r * last, s1 = a + r * e, mid = (s0 + s1) * 0.5f;
				last = e;
				if (OnBorder(q, mid) ? keepShared : !Inside(q, mid)) segs.Add(new Vector3[] { s0, s1 });
			}
		}
	}

	static bool OnBorder(List<Vector3> poly, Vector3 m)
	{
		for (int i = 0; i < poly.Count; i++)
		{
			Vector3 a = poly[i], ab = poly[(i + 1) % poly.Count] - a;
			float t = Mathf.Clamp01(Vector3.Dot(m - a, ab) / Mathf.Max(Vector3.Dot(ab, ab), Eps * Eps));
			if ((a + ab * t - m).sqrMagnitude < Eps * Eps) return true;
		}
		return false;
	}

	static bool Inside(List<Vector3> poly, Vector3 m)
	{
		bool inside = false;
		for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
			if ((poly[i].z > m.z) != (poly[j].z > m.z) && m.x < (poly[j].x - poly[i].x) * (m.z - poly[i].z) / (poly[j].z - poly[i].z) + poly[i].x)
				inside = !inside;
		return inside;
	}
}
