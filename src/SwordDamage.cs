using UnityEngine;

/// <summary>
/// The hero's sword colliders (Explore.MySwordDamageGroup and its leg and woman twins), live only
/// while a swing can hit. Each live swing hurts every enemy within Reach once, with the boarding
/// crew's melee damage (+3 with totem buff 7); Skeleton.DamageItFromPlayer keeps the twin groups
/// from hitting the same enemy twice in one swing.
/// </summary>
public class SwordDamage : MonoBehaviour
{
	public float Reach = 0.09f;

	void Update()
	{
		if (Explore.AllEnemOrAllay == null) return;
		foreach (Skeleton sk in Explore.AllEnemOrAllay)
		{
			if (sk == null || sk.Allay || sk.HP <= 0 || sk.DamageItFromPlayer > 0) continue;
			if ((sk.transform.position - transform.position).magnitude > Reach) continue;
			sk.DamageItFromPlayer = 0.5f;
			int d = Random.Range(ConfigPanel.__AbordDamage_min, ConfigPanel.__AbordDamage_max);
			if (ConfigPanel.TotBufs[7].Get() > 0) d += 3;
			sk.DamageIt(d, false, true, Explore.Singletone.Personague);
		}
	}
}
