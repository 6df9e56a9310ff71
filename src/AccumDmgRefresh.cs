using UnityEngine;

/// <summary>
/// The sea music: the discovery track while sailing (0 or 1), a battle track (4 or 5) while an
/// enemy is in range or the colossus attacks, back to discovery when the fight is over.
/// </summary>
public class AccumDmgRefresh : MonoBehaviour
{
	bool fight;

	public static void Play_Discover_Music()
	{
		H_Sound_Music.playTrack(Random.Range(0, 2));
	}

	void Update()
	{
		if (NewGlobalMap.MapShowed || Explore.ExploreMode || Events.InTown)
			return;
		bool now = NewControlling.EnemyInAGR != null || ColossusAttack.AttackCount > 0;
		if (now == fight)
			return;
		fight = now;
		if (fight)
			H_Sound_Music.playTrack(Random.Range(4, 6));
		else
			Play_Discover_Music();
	}
}
