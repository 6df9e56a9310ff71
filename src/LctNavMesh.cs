using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Course finder over the world map grid (0 = water, anything else = land). Cells are 1 x 1 grid units and a
/// cell (i, j) spans x in [i, i + 1) and y in [j, j + 1).
/// </summary>
public class LctNavMesh
{
	int[,] grid;
	int width, height;

	public LctNavMesh(int[,] grid)
	{
		this.grid = grid;
		width = grid.GetLength(0);
		height = grid.GetLength(1);
	}

	bool Water(int x, int y)
	{
		return x >= 0 && y >= 0 && x < width && y < height && grid[x, y] == 0;
	}

	/// <summary>
	/// A* over the 8 neighbours of each water cell (no corner cut past land), then the corners are pulled
	/// straight where a line keeps <paramref name="radius"/> cells clear of land. The start and end cells may be
	/// land themselves. An empty path means no course exists. One grid serves every agent and speed, so
	/// <paramref name="agent"/> and <paramref name="maxSpeed"/> change nothing here.
	/// </summary>
	public LctPath GetPath(int agent, Vector3 start, Vector3 end, float radius, float maxSpeed)
	{
		int sx = Mathf.Clamp((int)start.x, 0, width - 1), sy = Mathf.Clamp((int)start.z, 0, height - 1);
		int ex = Mathf.Clamp((int)end.x, 0, width - 1), ey = Mathf.Clamp((int)end.z, 0, height - 1);
		List<Vector3> result = new List<Vector3>();
		float[] cost = new float[width * height];
		int[] from = new int[width * height];
		for (int i = 0; i < cost.Length; i++) { cost[i] = float.MaxValue; from[i] = -1; }
		PriorityQueue<int, float> open = new PriorityQueue<int, float>();
		int startId = sx + sy * width, endId = ex + ey * width;
		cost[startId] = 0f;
		open.Enqueue(startId, 0f);
		while (open.Count > 0)
		{
			int id = open.Dequeue();
			if (id == endId) break;
			int x = id % width, y = id / width;
			for (int dx = -1; dx <= 1; dx++)
				for (int dy = -1; dy <= 1; dy++)
				{
					int nx = x + dx, ny = y + dy, nid = nx + ny * width;
					if ((dx == 0 && dy == 0) || nx < 0 || ny < 0 || nx >= width || ny >= height) continue;
					if (!Water(nx, ny) && nid != endId) continue;
					if (dx != 0 && dy != 0 && (!Water(x + dx, y) || !Water(x, y + dy))) continue;
					float c = cost[id] + (dx != 0 && dy != 0 ? 1.4142f : 1f);
					if (c >= cost[nid]) continue;
					cost[nid] = c;
					from[nid] = id;
					int hx = Mathf.Abs(ex - nx), hy = Mathf.Abs(ey - ny);
					open.Enqueue(nid, c + Mathf.Max(hx, hy) + 0.4142f * Mathf.Min(hx, hy));
				}
		}
		if (from[endId] == -1 && endId != startId) return new LctPath(result);
		List<Vector3> cells = new List<Vector3>();
		for (int id = endId; id != startId; id = from[id])
			cells.Add(new Vector3(id % width + 0.5f, 0f, id / width + 0.5f));
		cells.Add(start);
		cells.Reverse();
		cells[cells.Count - 1] = end;
		result.Add(cells[0]);
		int anchor = 0;
		for (int i = 2; i < cells.Count; i++)
		{
			if (!Clear(cells[anchor], cells[i], radius))
			{
				result.Add(cells[i - 1]);
				anchor = i - 1;
			}
		}
		if (cells.Count > 1) result.Add(cells[cells.Count - 1]);
		return new LctPath(result);
	}

	// True when every point of the line from a to b, sampled each 0.25 cell, stays radius clear of land
	// (the first and last cells are exempt, they may be the ship's or the target's own cell).
	bool Clear(Vector3 a, Vector3 b, float radius)
	{
		int steps = Mathf.CeilToInt((b - a).magnitude * 4f);
		int ax = (int)a.x, ay = (int)a.z, bx = (int)b.x, by = (int)b.z;
		for (int s = 0; s <= steps; s++)
		{
			Vector3 p = Vector3.Lerp(a, b, steps == 0 ? 0f : (float)s / steps);
			for (int k = 0; k < 4; k++)
			{
				int x = (int)(p.x + ((k & 1) == 0 ? -radius : radius)), y = (int)(p.z + ((k & 2) == 0 ? -radius : radius));
				if ((x == ax && y == ay) || (x == bx && y == by)) continue;
				if (!Water(x, y)) return false;
			}
		}
		return true;
	}
}
