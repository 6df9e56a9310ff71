/*
 * Recounts the crew whenever the panel is enabled or Refresh is called. It sums ConfigPanel's
 * count for twenty rank goods (ranks 1 to 5 of A, C and P, plus wounded 1 to 5) into the static
 * cnt_summ and the CrewCount label.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The crew panel. cnt_summ is the crew on board (all ranks, wounded too); 0 means it
/// must be counted again by Refresh.</summary>
public class Team_managment_new : MonoBehaviour
{
	public static Team_managment_new singletone;
	public static int cnt_summ;
	public Image[] team_case;
	public Text CrewCount;

	void Awake()
	{
		singletone = this;
	}

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		Tovar[] ranks = {
			TowarListLoad.TEAM_rank_A1, TowarListLoad.TEAM_rank_A2, TowarListLoad.TEAM_rank_A3, TowarListLoad.TEAM_rank_A4, TowarListLoad.TEAM_rank_A5,
			TowarListLoad.TEAM_rank_C1, TowarListLoad.TEAM_rank_C2, TowarListLoad.TEAM_rank_C3, TowarListLoad.TEAM_rank_C4, TowarListLoad.TEAM_rank_C5,
			TowarListLoad.TEAM_rank_P1, TowarListLoad.TEAM_rank_P2, TowarListLoad.TEAM_rank_P3, TowarListLoad.TEAM_rank_P4, TowarListLoad.TEAM_rank_P5,
			TowarListLoad.TEAM_rank_Wund1, TowarListLoad.TEAM_rank_Wund2, TowarListLoad.TEAM_rank_Wund3, TowarListLoad.TEAM_rank_Wund4, TowarListLoad.TEAM_rank_Wund5 };
		int sum = 0;
		foreach (Tovar t in ranks)
			if (t != null) sum += ConfigPanel.GetTowarCountUNIVERSAL(t._SysIndex);
		// The static total is overwritten rather than added to, so repeated refreshes never count
		// twice.
		cnt_summ = sum;
		if (CrewCount != null) CrewCount.text = sum.ToString();
	}
}
