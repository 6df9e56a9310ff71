using UnityEngine;

/// <summary>
/// A chest on a landing. When the hero stands at OpenArea with the weapon away, the hero is held
/// at the chest (Explore.LockForChest plays the "Chest" clip) while it opens; then it is taken
/// (Take1) and, on the key levels (types 1 and 6), it yields one of the three keys.
/// </summary>
public class ChestOpening : MonoBehaviour
{
	public Transform OpenArea;
	public bool Take1;
	public float OpenTime = 2f;
	float opening;

	void Update()
	{
		Explore ex = Explore.Singletone;
		if (Take1 || ex == null || !Explore.ExploreMode) return;
		if (opening == 0f)
		{
			if (ex.Weapon || ex.UI_HP.value <= 0f || Explore.LockForChest) return;
			if ((OpenArea.position - ex.Personague.position).sqrMagnitude >= 0.003f) return;
			opening = Time.deltaTime;
			Explore.LockForChest = true;
			ex.PersonagueRig.velocity = Vector3.zero;
			return;
		}
		opening += Time.deltaTime;
		if (opening < OpenTime) return;
		opening = 0f;
		Take1 = true;
		Explore.LockForChest = false;
		if (Explore.Level_Type == 1 || Explore.Level_Type == 6) Explore.LandQwestKeys++;
	}

	void OnDisable()
	{
		if (opening > 0f) Explore.LockForChest = false;
		opening = 0f;
	}
}
