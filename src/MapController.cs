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
		// Flat ground 15.9 high over 120 x 120 units around the island: where its detail scene puts the hero.
		GameObject ground = new GameObject("Terrain");
		ground.transform.SetParent(go.transform, false);
		ground.transform.localPosition = new Vector3(-60f, 0f, -60f);
		ti.terrain = ground.AddComponent<Terrain>();
		ti.terrain.terrainData = new TerrainData();
		ti.terrain.terrainData.size = new Vector3(120f, 16f, 120f);
		ti.terrain.terrainData.heightmapResolution = 2;
		ti.terrain.terrainData.SetHeights(0, 0, new float[,] { { 15.9f / 16f, 15.9f / 16f }, { 15.9f / 16f, 15.9f / 16f } });
		ti.PlaneToHide = new GameObject("Plane");
		ti.PlaneToHide.transform.SetParent(go.transform, false);
		GameObject landing = new GameObject("Landing");
		landing.transform.SetParent(go.transform, false);
		landing.transform.localPosition = Island.SeaPosition(island.LandingX, island.LandingY) - Island.SeaPosition(island.X, island.Y);
		ti.NearestLanding = landing.transform;
		return ti;
	}
}
