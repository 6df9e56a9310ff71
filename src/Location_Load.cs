using UnityEngine;

/// <summary>
/// Loads the locations of the open world (towns, forts, map tiles, micro events) at their sea place, and
/// keeps PlayerSpoun: where the ship comes out of the map next to the target town.
/// </summary>
public class Location_Load : MonoBehaviour
{
	public static Location_Load singletone;
	public Transform PlayerSpoun;

	void Awake()
	{
		singletone = this;
	}

	/// <summary>
	/// Loads the location at path (a prefab under Resources, else a bare object named after it) at a map
	/// position, turned by rotY degrees. For the target town PlayerSpoun goes off the town toward its open
	/// water, facing out to sea.
	/// </summary>
	public GameObject LOAD(string path, Vector3 mapPos, float rotY, bool isTargetTown, bool isMicro)
	{
		Vector3 pos = mapPos * NewGlobalMap.SCALE_COORD - NewGlobalMap.OFFSET;
		pos.y = 0f;
		Quaternion rot = Quaternion.Euler(0f, rotY, 0f);
		GameObject prefab = Resources.Load<GameObject>(path);
		GameObject location = prefab != null ? (GameObject)Instantiate(prefab, pos, rot) : new GameObject(path);
		location.transform.position = pos;
		location.transform.rotation = rot;
		if (isTargetTown)
		{
			// The first spot in reach of the town's detector (under 5.9 units) that lies in a water cell, trying the
			// sides of the town's cell that face water, straight ones first.
			int x = NewGlobalMap.WrldToGridX(mapPos.x), y = NewGlobalMap.WrldToGridY(mapPos.z);
			int[] ox = { 0, -1, 0, 1, -1, -1, 1, 1 }, oy = { -1, 0, 1, 0, -1, 1, -1, 1 };
			Vector3 best = -pos;
			float bestDist = 4f;
			bool found = false;
			for (int k = 0; k < 8 && !found; k++)
			{
				int wx = x + ox[k], wy = y + oy[k];
				if (wx < 0 || wx > 139 || wy < 0 || wy > 69 || NewGlobalMap.grid[wx, wy] != 0) continue;
				Vector3 dir = new Vector3(ox[k], 0f, oy[k]).normalized;
				if (best == -pos) best = dir;
				for (float d = 4f; d < 5.9f && !found; d += 0.3f)
				{
					Vector3 map = (pos + dir * d + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD;
					found = NewGlobalMap.grid[NewGlobalMap.WrldToGridX(map.x), NewGlobalMap.WrldToGridY(map.z)] == 0;
					if (found)
					{
						best = dir;
						bestDist = d;
					}
				}
			}
			best.y = 0f;
			best.Normalize();
			PlayerSpoun.position = pos + best * bestDist;
			PlayerSpoun.rotation = Quaternion.Euler(0f, Mathf.Atan2(-best.x, -best.z) * Mathf.Rad2Deg, 0f);
		}
		return location;
	}
}
