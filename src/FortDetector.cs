using UnityEngine;

/// <summary>
/// The fort counterpart of TownDetector (added by NewGlobalMap.OpenWorld): about once a second it checks
/// whether the player's ship is within the fort's reach while the player's standing with its faction is below
/// the town access level, and raises or clears Events.InFortBatllt.
/// </summary>
public class FortDetector : MonoBehaviour
{
	public float timer;
	public int Fraction;
	bool engaged;

	void FixedUpdate()
	{
		if (NewGlobalMap.MapShowed) return;
		timer += Time.fixedDeltaTime;
		if (timer <= 1f) return;
		timer = 0f;
		bool inRange = (T_Core.MyShip.transform.position - transform.position).sqrMagnitude < 35f;
		bool hostile = Fraction >= 0 && Fraction != 1 && Fractions.Frac2Player[Fraction].Get() < AdvCnfg.Frac_town_acces.Get();
		if (inRange && hostile)
		{
			engaged = true;
			Events.InFortBatllt = true;
			Events.InTownFortFraction = Fraction;
		}
		else if (engaged)
		{
			engaged = false;
			Events.InFortBatllt = false;
		}
	}

	void OnDestroy()
	{
		if (engaged) Events.InFortBatllt = false;
	}
}
