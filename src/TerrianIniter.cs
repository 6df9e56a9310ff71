using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// An island at sea (made by MapController): its terrain, the landing the ship lands at, the low-detail plane
/// hidden while its detail scene (IslDetailsPrefab) is loaded for a landing.
/// </summary>
public class TerrianIniter : MonoBehaviour
{
	// The way back to the ship in the loaded detail scene.
	public static Transform NearestExitLanding;
	public Transform NearestLanding;
	public GameObject PlaneToHide;
	public string IslDetailsPrefab;
	public Terrain terrain;
	public GameObject GetInitedDetail;

	/// <summary>
	/// Runs once the detail scene is loaded: its details replace the plane, and its chests are the ones the hero
	/// can open.
	/// </summary>
	public void GoLandingAditionalSetup()
	{
		if (TerrianIniterDet.Nearest != null)
		{
			GetInitedDetail = TerrianIniterDet.Nearest.gameObject;
			NearestExitLanding = TerrianIniterDet.Nearest.ExitLanding;
		}
		PlaneToHide.SetActive(false);
		Explore.AllChests = FindObjectsOfType(typeof(ChestOpening)) as ChestOpening[];
	}

	/// <summary>
	/// Back to the ship: the detail scene goes, the plane comes back.
	/// </summary>
	public void ExitLandingAditionalSetup()
	{
		if (GetInitedDetail != null) SceneManager.UnloadSceneAsync(IslDetailsPrefab);
		GetInitedDetail = null;
		TerrianIniterDet.Nearest = null;
		NearestExitLanding = null;
		PlaneToHide.SetActive(true);
	}

	/// <summary>
	/// The island's trees are shown as billboards while the hero walks it.
	/// </summary>
	public void InitBillboardTrees()
	{
		if (GetInitedDetail != null)
		{
			Transform trees = GetInitedDetail.transform.Find("Trees");
			if (trees != null) trees.gameObject.SetActive(true);
		}
	}
}
