using System.Collections.Generic;
using UnityEngine;

// Builds the main scene in code, as Unity would load it: every area creates its objects and components
// (Build), then sets the references between areas (Link), then the player wakes them all.
public static partial class SceneBuilder
{
	static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	public static void BuildMain()
	{
		objects.Clear();
		UnityPlayer.BeginScene();
		BuildCore(); BuildUI(); BuildSea(); BuildMap(); BuildQuests(); BuildLanding(); BuildNetwork();
		LinkCore(); LinkUI(); LinkSea(); LinkMap(); LinkQuests(); LinkLanding(); LinkNetwork();
		UnityPlayer.EndScene();
	}

	// The object at a '/'-separated path, created with its parents when missing.
	public static GameObject Obj(string path)
	{
		GameObject go;
		if (objects.TryGetValue(path, out go) && go != null) return go;
		int cut = path.LastIndexOf('/');
		go = new GameObject(cut < 0 ? path : path.Substring(cut + 1));
		if (cut >= 0) go.transform.SetParent(Obj(path.Substring(0, cut)).transform, false);
		objects[path] = go;
		return go;
	}

	// The component T on the object at path, added when missing.
	public static T Comp<T>(string path) where T : Component
	{
		GameObject go = Obj(path);
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	static partial void BuildCore(); static partial void LinkCore();
	static partial void BuildUI(); static partial void LinkUI();
	static partial void BuildSea(); static partial void LinkSea();
	static partial void BuildMap(); static partial void LinkMap();
	static partial void BuildQuests(); static partial void LinkQuests();
	static partial void BuildLanding(); static partial void LinkLanding();
	static partial void BuildNetwork(); static partial void LinkNetwork();
}
