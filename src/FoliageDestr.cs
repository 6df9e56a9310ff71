using UnityEngine;

/// <summary>
/// A bush the hero cuts through with the sword. Explore draws the weapon while a live one is near;
/// each swing that reaches it (sword colliders live, within reach of the hero) takes HP, and at 0
/// the bush is cut down.
/// </summary>
public class FoliageDestr : MonoBehaviour
{
	public float HP = 100f;
	bool swingHit;
	MyLOD lod;

	void Start()
	{
		lod = GetComponent<MyLOD>();
	}

	void Update()
	{
		// The bush's model and billboard follow the camera's distance as it moves.
		lod.CallUpdate();
		Explore ex = Explore.Singletone;
		if (ex == null || HP <= 0f) return;
		bool swinging = ex.MySwordDamageGroup.activeInHierarchy || ex.WOM_MySwordDamageGroup.activeInHierarchy;
		if (!swinging) { swingHit = false; return; }
		if (swingHit || (transform.position - ex.Personague.position).sqrMagnitude > 0.03f) return;
		swingHit = true;
		HP -= 35f;
		if (HP <= 0f) gameObject.SetActive(false);
	}
}
