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
	/// position, turned by rotY degrees. For the target town PlayerSpoun goes 4 units off the town toward
	/// its open water, facing out to sea.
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
			int x = NewGlobalMap.WrldToGridX(mapPos.x), y = NewGlobalMap.WrldToGridY(mapPos.z);
			Vector3 sea = Vector3.zero;
			for (int dx = -1; dx <= 1; dx++)
				for (int dy = -1; dy <= 1; dy++)
					if (x + dx >= 0 && x + dx < 140 && y + dy >= 0 && y + dy < 70 && NewGlobalMap.grid[x + dx, y + dy] == 0)
						sea += new Vector3(dx, 0f, dy);
			if (sea == Vector3.zero) sea = -pos;
			sea.y = 0f;
			sea.Normalize();
			PlayerSpoun.position = pos + sea * 4f;
			PlayerSpoun.rotation = Quaternion.Euler(0f, Mathf.Atan2(sea.x, sea.z) * Mathf.Rad2Deg, 0f);
		}
		return location;
	}
}
