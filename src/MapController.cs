using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Streams the islands of the current map (MapLoader fills Islands) at sea: an island within LoadDistance of
/// the ship gets its TerrianIniter object, a far one loses it. The controller's position is the world origin
/// shift (-NewGlobalMap.OFFSET), so islands keep their map places while the world is recentred.
/// </summary>
public class MapController : SingletonMonoBehaviour<MapController>
{
	public List<Island> Islands = new List<Island>();
	public float LoadDistance = 60f;
	bool chunksActive = true;

	public int GetIslandsCount()
	{
		return Islands.Count;
	}

	public Island GetIsland(int index)
	{
		return Islands[index];
	}

	public void SetChunksControllerActive(bool active)
	{
		chunksActive = active;
		if (TerrianIniterDet.Nearest != null) TerrianIniterDet.Nearest.GetChunksController.active = active;
	}

	/// <summary>
	/// Unloads every island (the world map is shown).
	/// </summary>
	public void HideIslands()
	{
		foreach (Island island in Islands)
		{
			if (island.terrainIniter != null) Destroy(island.terrainIniter.gameObject);
			island.terrainIniter = null;
		}
	}

	public void UpdateIslands(Vector3 origin)
	{
		transform.position = origin;
		if (!chunksActive) return;
		Vector3 ship = T_Core.MyShip.transform.position;
		foreach (Island island in Islands)
		{
			Vector3 pos = origin + Island.SeaPosition(island.X, island.Y);
			if ((pos - ship).sqrMagnitude > LoadDistance * LoadDistance)
			{
				if (island.terrainIniter != null) Destroy(island.terrainIniter.gameObject);
				island.terrainIniter = null;
				continue;
			}
			if (island.terrainIniter == null) island.terrainIniter = Spawn(island);
			island.terrainIniter.transform.position = pos;
		}
	}

	TerrianIniter Spawn(Island island)
	{
		GameObject go = new GameObject("Island_" + island.Scene);
		go.transform.SetParent(transform, false);
		TerrianIniter ti = go.AddComponent<TerrianIniter>();
		ti.IslDetailsPrefab = island.Scene;
		ti.terrain = go.AddComponent<Terrain>();
		ti.PlaneToHide = new GameObject("Plane");
		ti.PlaneToHide.transform.SetParent(go.transform, false);
		GameObject landing = new GameObject("Landing");
		landing.transform.SetParent(go.transform, false);
		landing.transform.localPosition = Island.SeaPosition(island.LandingX, island.LandingY) - Island.SeaPosition(island.X, island.Y);
		ti.NearestLanding = landing.transform;
		return ti;
	}
}
