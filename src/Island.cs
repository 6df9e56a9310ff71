using UnityEngine;

/// <summary>
/// One island of a map with a free landing: its cell, the water cell of its landing and the scene of its
/// details. terrainIniter is its object at sea while MapController has it loaded, else null.
/// </summary>
[System.Serializable]
public class Island
{
	public int X, Y, LandingX, LandingY;
	public string Scene;
	public TerrianIniter terrainIniter;

	public Island(int x, int y, int landingX, int landingY, string scene)
	{
		X = x; Y = y; LandingX = landingX; LandingY = landingY; Scene = scene;
	}

	// Sea position of a map cell with the world origin at zero.
	public static Vector3 SeaPosition(int x, int y)
	{
		return new Vector3(NewGlobalMap.GridToWrldX(x), 0f, NewGlobalMap.GridToWrldY(y)) * NewGlobalMap.SCALE_COORD;
	}
}
