/*
 * Fills the repair panel's hull and sail bars from T_Core.MyShip whenever the panel is enabled or
 * ProgerssbarChanging is called; with no ship, nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The town's repair service panel: bars of the player's hull and sails.</summary>
public class Services_Repair : MonoBehaviour
{
	public static Services_Repair singletone;
	public Image CaseBar, ParusBar;
	public Text CaseText, ParusText;

	void Awake()
	{
		singletone = this;
	}

	void OnEnable()
	{
		ProgerssbarChanging();
	}

	public void ProgerssbarChanging()
	{
		Ship s = T_Core.MyShip;
		if (s == null) return;
		Bar(CaseBar, CaseText, s.case_HP.Get(), s.Max_HP_case.Get());
		Bar(ParusBar, ParusText, s.parus_HP.Get(), s.Max_HP_parus.Get());
	}

	static void Bar(Image bar, Text text, int hp, int max)
	{
		// A hull of 30 out of 120 fills 0.25. A max of 0 gives an empty bar instead of a division
		// by zero.
		if (bar != null) bar.fillAmount = max > 0 ? (float)hp / max : 0f;
		if (text != null) text.text = hp + "/" + max;
	}
}
