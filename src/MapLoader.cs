using UnityEngine;

/// <summary>
/// Reads a world map from Resources/Maps/Map<n>.txt into NewGlobalMap's grids: 70 rows of 140 cells (first row
/// y = 69) of '.' water, '1' coast land, '2' inland; "L x y rotation path" lines put a location on a cell and
/// "I x y landingX landingY scene" lines add an island for MapController. Every land cell gets a coast tile.
/// </summary>
public class MapLoader : MonoBehaviour
{
	public static MapLoader singletone;

	void Awake()
	{
		singletone = this;
	}

	public void LOAD_MAP(int number)
	{
		TextAsset map = Resources.Load<TextAsset>("Maps/Map" + number);
		if (map == null)
		{
			Debug.Log("MapLoader: no map " + number);
			return;
		}
		NewGlobalMap.CurrentMapNumber = number;
		for (int i = 0; i < 140; i++)
			for (int j = 0; j < 70; j++)
			{
				if (NewGlobalMap.prefGO[i, j] != null) DestroyImmediate(NewGlobalMap.prefGO[i, j]);
				NewGlobalMap.grid[i, j] = 0;
				NewGlobalMap.prefLocation[i, j] = "";
				NewGlobalMap.prefRotate[i, j] = 0;
			}
		MapController islands = SingletonMonoBehaviour<MapController>.Instance;
		if (islands != null)
		{
			islands.HideIslands();
			islands.Islands.Clear();
		}
		int row = 69;
		foreach (string raw in map.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.Length == 0 || line[0] == '#') continue;
			string[] p = line.Split(' ');
			if (p[0] == "L" && p.Length >= 5)
			{
				int x = int.Parse(p[1]), y = int.Parse(p[2]);
				NewGlobalMap.prefRotate[x, y] = int.Parse(p[3]);
				NewGlobalMap.prefLocation[x, y] = line.Substring(p[0].Length + p[1].Length + p[2].Length + p[3].Length + 4);
			}
			else if (p[0] == "I" && p.Length >= 6)
			{
				if (islands != null) islands.Islands.Add(new Island(int.Parse(p[1]), int.Parse(p[2]), int.Parse(p[3]), int.Parse(p[4]), p[5]));
			}
			else if (row >= 0)
			{
				for (int i = 0; i < 140 && i < line.Length; i++)
					NewGlobalMap.grid[i, row] = line[i] == '.' ? 0 : line[i] - '0';
				row--;
			}
		}
		for (int i = 0; i < 140; i++)
			for (int j = 0; j < 70; j++)
			{
				int g = NewGlobalMap.grid[i, j];
				NewGlobalMap.prefIndex[i, j] = g == 0 ? 0 : (g == 2 ? 44 : 33);
				NewGlobalMap.prefOffsetX[i, j] = NewGlobalMap.GridToWrldX(i) * NewGlobalMap.SCALE_COORD;
				NewGlobalMap.prefOffsetY[i, j] = NewGlobalMap.GridToWrldY(j) * NewGlobalMap.SCALE_COORD;
				NewGlobalMap.prefScale[i, j] = 1f;
				NewGlobalMap.prefCollider[i, j] = g != 0;
				// A tile shows a shore on each side that faces water.
				NewGlobalMap.prefQ_UP[i, j] = j < 69 && NewGlobalMap.grid[i, j + 1] == 0;
				NewGlobalMap.prefQ_DOWN[i, j] = j > 0 && NewGlobalMap.grid[i, j - 1] == 0;
				NewGlobalMap.prefQ_LEFT[i, j] = i > 0 && NewGlobalMap.grid[i - 1, j] == 0;
				NewGlobalMap.prefQ_RGHT[i, j] = i < 139 && NewGlobalMap.grid[i + 1, j] == 0;
			}
		NewGlobalMap.mesh = new LctNavMesh(NewGlobalMap.grid);
		// The map's own saved state: where the ship stands on it and what it has explored.
		H_Core.GLOBAL_LOAD(false, false, true, false);
	}
}
