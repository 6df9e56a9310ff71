using UnityEngine;

/// <summary>
/// Root of an island's detail scene, loaded for a landing: registers itself as the nearest detail; ExitLanding
/// is the way back to the ship.
/// </summary>
public class TerrianIniterDet : MonoBehaviour
{
	public class ChunksController
	{
		// Terrain chunks of the detail stream in while active.
		public bool active = true;
	}

	public static TerrianIniterDet Nearest;
	public bool Town;
	public Transform ExitLanding;
	ChunksController chunks = new ChunksController();

	public ChunksController GetChunksController
	{
		get { return chunks; }
	}

	void Awake()
	{
		Nearest = this;
	}
}
