using UnityEngine;

/// <summary>
/// The player's reputation with each of the nine factions, from -1000 to 1000.
/// </summary>
public static class Fractions
{
	public static int_z[] Frac2Player = new int_z[9];

	public static void ChangeFrac2Player(int frac, int delta)
	{
		Frac2Player[frac].Set(Mathf.Clamp(Frac2Player[frac].Get() + delta, -1000, 1000));
	}
}
