using UnityEngine;
using UnityEngine.UI;

// The world map area: NewGlobalMap (active at load; its Awake hides it) with the ship marker, the course
// target, the course markers, the quest hint list and the coast tile prefabs; the map services (MapLoader,
// Location_Load with PlayerSpoun, MapController, Compass); the town panel on the town UI.
public static partial class SceneBuilder
{
	public const int MapWayPoints = 300;

	static partial void BuildMap()
	{
		NewGlobalMap map = Comp<NewGlobalMap>("NewGlobalMap");
		map.ShipPoint = Comp<SpriteRenderer>("NewGlobalMap/ShipPoint").transform;
		map.MySelection = Comp<SpriteRenderer>("NewGlobalMap/MySelection").transform;
		map.MySelection.GetComponent<Renderer>().enabled = false;
		map.WayPoints = new SpriteRenderer[MapWayPoints];
		for (int i = 0; i < MapWayPoints; i++)
		{
			map.WayPoints[i] = Comp<SpriteRenderer>("NewGlobalMap/Course/Point" + i);
			map.WayPoints[i].gameObject.SetActive(false);
		}
		map.QwestList = Obj("NewGlobalMap/QwestList").transform;
		map.QwestListText = Comp<Text>("NewGlobalMap/QwestList/Text");
		map.QwestListShadow = Obj("NewGlobalMap/QwestListShadow").transform;
		map.QwestList.gameObject.SetActive(false);
		map.QwestListShadow.gameObject.SetActive(false);
		// Clouds over the far parts of the map; they thin out as the ship comes near.
		for (int i = 0; i < 9; i++)
		{
			SpriteRenderer cloud = Comp<SpriteRenderer>("NewGlobalMap/Clouds/Cloud" + i);
			cloud.transform.position = new Vector3(-0.8f + 0.8f * (i % 3), 0f, -0.8f + 0.8f * (i / 3));
			cloud.gameObject.AddComponent<MapHider>();
		}
		map.DateOutput = Comp<Text>("Canvas/MapDate/Date");
		map.Timer = Comp<Text>("Canvas/MapDate/Timer");
		map.Timer.text = "7:00";

		// Coast tiles: children 0 up, 1 left, 2 down, 3 right (the shores), a collider over the cell.
		GameObject tiles = Obj("MapPrefabs");
		tiles.SetActive(false);
		map.CONT_33 = MapTile("MapPrefabs/CONT_33");
		map.CONT_44 = MapTile("MapPrefabs/CONT_44");
		map.CONT_52 = MapTile("MapPrefabs/CONT_52");
		map.CONT_63 = MapTile("MapPrefabs/CONT_63");
		map.CONT_73 = MapTile("MapPrefabs/CONT_73");
		map.CONT_95 = MapTile("MapPrefabs/CONT_95");

		Comp<MapLoader>("H_World/MapLoader");
		Location_Load loader = Comp<Location_Load>("H_World/Location_Load");
		loader.PlayerSpoun = Obj("H_World/Location_Load/PlayerSpoun").transform;
		Comp<MapController>("H_World/MapController");
		Compass compass = Comp<Compass>("H_World/Compass");
		compass.Arrow = Obj("H_World/Compass/Arrow").transform;
	}

	static partial void LinkMap()
	{
		NewGlobalMap map = Comp<NewGlobalMap>("NewGlobalMap");
		// The main UI's group: course plotting runs only while it is interactable.
		map.MainUIenablCheck = Comp<CanvasGroup>("Canvas");
		NEW_UI_aditional ui = Object.FindObjectOfType<NEW_UI_aditional>();
		if (ui != null && ui.UI_town != null && ui.UI_town.GetComponent<TownPanel>() == null)
			ui.UI_town.AddComponent<TownPanel>();
	}

	static GameObject MapTile(string path)
	{
		GameObject tile = Obj(path);
		BoxCollider box = tile.AddComponent<BoxCollider>();
		box.size = new Vector3(NewGlobalMap.GLOBAL_SCALE_DOWN.x * NewGlobalMap.SCALE_COORD, 6f, NewGlobalMap.GLOBAL_SCALE_DOWN.z * NewGlobalMap.SCALE_COORD);
		string[] sides = { "Up", "Left", "Down", "Right" };
		for (int i = 0; i < 4; i++) Obj(path + "/" + sides[i]);
		return tile;
	}
}
