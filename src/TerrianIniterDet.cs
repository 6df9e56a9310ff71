using UnityEngine;

/// <summary>
/// Root of an island's detail scene, loaded for a landing: registers itself as the nearest detail; ExitLanding
/// is the way back to the ship. While its chunks stream, it offers the way back near the landing and places
/// fighters around the hero.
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
	float spawnTimer;

	public ChunksController GetChunksController
	{
		get { return chunks; }
	}

	void Awake()
	{
		Nearest = this;
	}

	void Update()
	{
		Explore ex = Explore.Singletone;
		if (!chunks.active || !ex.FREE_EXPLORE || !ex.Personague.gameObject.activeSelf) return;
		Vector3 hero = ex.Personague.position;
		// The return-to-ship prompt (its key leaves) is up within about 0.22 of the way back.
		ex.ExitToShipFromFreeLanding.SetActive((ExitLanding.GetChild(2).position - hero).sqrMagnitude < 0.05f);
		// Every 10 s, while fewer than three are up, a skeleton comes 0.7 from the hero, within its aggro radius;
		// Skeleton removes it once the hero is far (AutoSpouned).
		spawnTimer += Time.deltaTime;
		if (spawnTimer < 10f || System.Array.FindAll(Explore.AllEnemOrAllay, s => s != null && s.AutoSpouned && s.HP > 0).Length >= 3) return;
		spawnTimer = 0f;
		Vector3 at = hero + Quaternion.Euler(0f, Random.Range(0f, 360f), 0f) * Vector3.forward * 0.7f;
		Instantiate(ex.CrewPrefabSkel, at, Quaternion.identity).GetComponent<Skeleton>().AutoSpouned = true;
		Explore.AllEnemOrAllay = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];
	}
}
