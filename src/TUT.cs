using UnityEngine;

/// <summary>
/// The tutorial. While TUT_enabled it walks the tutorial events (Events.NewEventsList[15..30]):
/// proc 0 locks the controls, then for tutorial event k proc 2k+1 shows the text of its first
/// command (param_str[0]; Accept in M_Event_ResultWin does proc++), and proc 2k+2 releases what the
/// step teaches and waits for the action named in param_str[1]. param_bool[0] marks a step as
/// shown. After the last event the tutorial is passed and the game starts from the starter saves.
/// </summary>
public class TUT : MonoBehaviour
{
	public static TUT singletone;

	public static bool TUT_enabled, newTUT, newTUT_visual2, signalpass, nextStep, TutPause, Allow_PointSwim;
	public static bool TUT_controls_enable, TUT_town_enabled, TUT_team_enabled, TUT_market_enabled, TUT_journal_enabled, TUT_swimming_enabled;
	// Parts of the tutorial already done (all set when it is passed or skipped).
	public static bool TUT_shooting, TUT_town_go, TUT_team_main, TUT_mail, TUT_team_toverna, TUT_team_upgrade, TUT_swimming, TUT_journal, TUT_battle_event, TUT_market;
	public static bool Lock_zoom, Lock_firstPerson, Lock_RMB_rot, Lock_RotationShip, Lock_ControllParus, Lock_shoot, Lock_canonRot, Lock_Artefacts,
		Lock_Podzorka_zoom, Lock_AmunitionChange, Lock_JournalCall, Lock_MapMovement;
	// Shooting sub-step: Manual_Shoot moves 2 -> 3 and 4 -> 5.
	public static float step;
	public static int proc;

	public GameObject ButtonHighlight;
	// Hint row prefab for M_Event_ResultWin (LayoutElement, child 0 Image, child 1 Text).
	public GameObject TutorData;
	public GameObject[] TutorDatas;

	const int FirstEvent = 15, Steps = 16;
	static int shownProc = -1;

	void Awake()
	{
		singletone = this;
		// A game start: no tutorial running, nothing locked.
		TUT_enabled = signalpass = false;
		proc = 0;
		step = 0f;
		ExitTutorial();
	}

	void Update()
	{
		if (!TUT_enabled || !H_Core.Main_Gameplay || M_Event_ResultWin.singletone == null || T_Core.MyShip == null) return;
		if (proc <= 0) { Begin(); proc = 1; }
		int k = (proc - 1) / 2;
		if (k >= Steps) { Pass(); return; }
		CMD c = Events.Singletone.NewEventsList[FirstEvent + k].SCR[0];
		if (proc % 2 == 1)
		{
			if (shownProc != proc && !M_Event_ResultWin.singletone.MySelf.activeSelf)
			{
				shownProc = proc;
				c.param_bool[0] = true;
				ButtonHighlight.SetActive(false);
				M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(c.param_str[0]);
			}
		}
		else if (Done(c.param_str.Count > 1 ? c.param_str[1] : string.Empty)) proc++;
	}

	void Begin()
	{
		newTUT = true;
		newTUT_visual2 = false;
		step = 0f;
		shownProc = -1;
		Lock_ControllParus = Lock_RotationShip = Lock_shoot = Lock_zoom = Lock_Podzorka_zoom = Lock_firstPerson = true;
		Lock_JournalCall = Lock_Artefacts = Lock_AmunitionChange = true;
		Allow_PointSwim = false;
		for (int i = 0; i < Steps; i++) Events.Singletone.NewEventsList[FirstEvent + i].SCR[0].param_bool[0] = false;
	}

	// Unlocks what the step teaches and tells whether the player did it.
	bool Done(string action)
	{
		Ship me = T_Core.MyShip;
		switch (action)
		{
			case "sea":
				return !NewGlobalMap.MapShowed;
			case "map":
				return NewGlobalMap.MapShowed;
			case "sails":
				Lock_ControllParus = false;
				return !NewGlobalMap.MapShowed && me.Ship_TargetSpeed > 0f;
			case "turn":
				Lock_RotationShip = false;
				return Mathf.Abs(Mathf.DeltaAngle(me.Ship_RotationCurr360, 122f)) > 20f;
			case "zoom":
				Lock_zoom = Lock_Podzorka_zoom = false;
				return NewControlling.zoom;
			case "shoot":
				Lock_shoot = false;
				if (step < 2f) step = 2f;
				return step >= 3f;
			case "shoot2":
				TUT_shooting = true;
				if (step < 4f) step = 4f;
				return step >= 5f;
			case "point":
				// NewControlling snaps a click near this point onto it at proc 20.
				Allow_PointSwim = true;
				Vector3 d = me.transform.position + NewGlobalMap.OFFSET - new Vector3(31.41f, 0f, -85.13f);
				return d.x * d.x + d.z * d.z < 4f;
			case "journal":
				Lock_JournalCall = false;
				TUT_journal_enabled = true;
				return NEW_UI_aditional.singletone.UI_Journal.activeSelf;
		}
		return true;
	}

	/// <summary>
	/// Puts the highlight frame over H_input.LinkCentralPanel[target] with the given size.
	/// </summary>
	public void Highlight_Size(int target, int width, int height)
	{
		ButtonHighlight.SetActive(true);
		if (target < H_input.singletone.LinkCentralPanel.Length && H_input.singletone.LinkCentralPanel[target] != null)
			ButtonHighlight.transform.position = H_input.singletone.LinkCentralPanel[target].position;
		RectTransform r = ButtonHighlight.transform as RectTransform;
		if (r != null) r.sizeDelta = new Vector2(width, height);
	}

	// All steps done: the tutorial counts as passed (H_Core gives its achievement on the reload).
	void Pass()
	{
		signalpass = true;
		TUT_shooting = TUT_town_go = TUT_team_main = TUT_mail = TUT_team_toverna = TUT_team_upgrade = true;
		TUT_swimming = TUT_journal = TUT_battle_event = TUT_market = true;
		H_Core.isTutorEnabled = false;
		ExitTutorial();
		step = -1f;
		proc = -1;
		H_Core.STRICT_LOAD(false, true);
	}

	/// <summary>
	/// Leaves the tutorial: every lock off and its text window closed.
	/// </summary>
	public void ExitTutorial()
	{
		TUT_enabled = false;
		Lock_zoom = Lock_firstPerson = Lock_RMB_rot = Lock_RotationShip = Lock_ControllParus = Lock_shoot = false;
		Lock_canonRot = Lock_Artefacts = Lock_Podzorka_zoom = Lock_AmunitionChange = Lock_JournalCall = Lock_MapMovement = false;
		Allow_PointSwim = newTUT_visual2 = TutPause = false;
		shownProc = -1;
		ButtonHighlight.SetActive(false);
		if (M_Event_ResultWin.singletone != null && Events.ShowText_Event == null && M_Event_ResultWin.singletone.MySelf.activeSelf)
			M_Event_ResultWin.singletone.MySelf.SetActive(false);
	}
}
