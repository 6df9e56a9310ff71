using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A course found by LctNavMesh: its corner points in grid units (x, 0, y), from the start to the end.
/// </summary>
public class LctPath
{
	List<Vector3> points;

	public LctPath(List<Vector3> points)
	{
		this.points = points;
	}

	public int Length
	{
		get { return points.Count; }
	}

	public Vector3 this[int index]
	{
		get { return points[index]; }
	}
}
