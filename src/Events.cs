using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Quest engine. Loads the events (Resources/Quests/events.txt) and runs the enabled ones: each event
/// stands at its command EXE, waits there on a condition, opens its text window through
/// M_Event_ResultWin, gives the rewards of the cmd 11 run after an accepted text and moves on. Also
/// holds the fight bar of the map, the weather, the town the ship is in and the ship spawn queue
/// that NewControlling empties.
/// </summary>
public class Events : MonoBehaviour
{
	public static Events Singletone;

	public List<NewEvent> NewEventsList = new List<NewEvent>();

	// The event whose text window is up, and the index of its text command.
	public static NewEvent ShowText_Event;
	public static int ShowText_EXE;

	[Header("Fight bar (map encounters)")]
	public GameObject[] FightBAR;
	public GameObject[] FightBAR_icon;
	public GameObject[] FightBAR_auto;
	public Image[] FightBAR_skip1;
	public Color skipAllay1 = new Color(0.4f, 1f, 0.4f, 1f);
	// -145 = hidden (the bar slides down to it and is switched off), 0 = shown.
	public float[] FightBAR_appearTARG = new float[3];
	// An hourly drain of skipValue: at 0 the encounter is gone and its event gets Answer_BACK.
	public float[] FightBAR_skipSpeed = new float[3];
	public float[] FightBAR_skipValue = new float[3];
	public NewEvent[] FightBar_event = new NewEvent[3];
	public H_Core.H_delegate[] FightBAR_Delegate = new H_Core.H_delegate[3];
	public H_Core.H_delegate[] FightBAR_DelegateAuto = new H_Core.H_delegate[3];
	public static int FightBAR_cnt;

	[Header("Ship spawn queue (NewControlling spawns init_count..0)")]
	public static int init_count = -1;
	public ShipParams[] init_param = new ShipParams[8];
	public int[] init_frac = new int[8];
	public Vector2[] init_coord = new Vector2[8];
	public float[] init_angle = new float[8];
	public bool[] init_as_quest = new bool[8];
	public bool[] init_as_questChangeTeam = new bool[8];
	public int[] init_initial_frac = new int[8];
	public Loot[] init_loot = new Loot[8];
	public NewEvent initEventThis;

	// Weather
	public static bool RAIN, WIND, HighWATER;
	public static float FogPowerTarg = 0.01f;

	// The town the ship is in (set by TownDetector.SysEnterTown)
	public static bool InTown, InTown_serv_repair, InTown_serv_reconfig, InTown_serv_storage, InTown_serv_market, InTown_serv_tabern, InFortBatllt;
	public static float InTown_serv_OFFER = 1f;
	public static float LockFightInOpenWorld;
	public static Tovar[] InTown_sale_list;
	public static NewEvent Town_Event;
	public static int Town_EXE = -1;
	public static int InTownFortFraction = -1;
	public static int InTown_SAVEINDEX = -1;

	bool resolved, markersMade;
	float poll;
	readonly List<Loot> loots = new List<Loot>();
	readonly List<string[]> lootGoods = new List<string[]>();

	void Awake()
	{
		Singletone = this;
		// A game start: no town, no window, no queued ships, fair weather.
		InTown = InTown_serv_repair = InTown_serv_reconfig = InTown_serv_storage = InTown_serv_market = InTown_serv_tabern = InFortBatllt = false;
		RAIN = WIND = HighWATER = false;
		InTown_serv_OFFER = 1f;
		InTown_sale_list = null;
		Town_Event = ShowText_Event = null;
		Town_EXE = InTownFortFraction = InTown_SAVEINDEX = init_count = -1;
		FightBAR_cnt = 0;
		for (int i = 0; i < FightBAR_appearTARG.Length; i++) FightBAR_appearTARG[i] = -145f;
		LoadEvents();
	}

	void Start()
	{
		Resolve();
		Refresh_small_icons(null);
	}

	#region data
	/// <summary>
	/// Lines: "L|ID|money|goodsId:count,..." defines a loot, "E|ID|NAME|ENABLE|IS_LEGEND|HAVE_QWEST|SaveIndex|ShowOnMap" starts an event, each
	/// "C|cmd|flags|key=v,v|..." adds a command (flags I, W, D; keys int flo str bool vec save journ
	/// loc ship loot tovar event, vec items "x:y:z"). '#' starts a comment line.
	/// </summary>
	void LoadEvents()
	{
		NewEventsList = new List<NewEvent>();
		TextAsset data = Resources.Load("Quests/events") as TextAsset;
		NewEvent ev = null;
		foreach (string raw in data.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line[0] == '#') continue;
			string[] f = line.Split('|');
			if (f[0] == "L")
			{
				loots.Add(new Loot { ID = f[1], Money = int.Parse(f[2]) });
				lootGoods.Add(f[3].Split(','));
			}
			else if (f[0] == "E")
			{
				ev = new NewEvent();
				ev.ID = f[1];
				ev.NAME = f[2];
				ev.ENABLE = new int_z(int.Parse(f[3]));
				ev.IS_LEGEND = f[4] == "1";
				ev.HAVE_QWEST = f[5] == "1";
				ev.SaveIndex = int.Parse(f[6]);
				ev.ShowOnMap = f[7] == "1";
				ev.EXE = new int_z(0);
				ev.DaysTo_Block = new int_z(0);
				ev.DaysTo_Unblock = new int_z(0);
				NewEventsList.Add(ev);
			}
			else ev.SCR.Add(ParseCmd(f));
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static CMD ParseCmd(string[] f)
	{
		CMD c = new CMD();
		c.cmd = int.Parse(f[1]);
		c.IF = f[2].Contains("I");
		c.WAIT = f[2].Contains("W");
		c.DO = f[2].Contains("D");
		for (int i = 3; i < f.Length; i++)
		{
			int eq = f[i].IndexOf('=');
			string key = f[i].Substring(0, eq);
			foreach (string s in f[i].Substring(eq + 1).Split(','))
			{
				switch (key)
				{
					case "int": c.param_int.Add(int.Parse(s)); break;
					case "flo": c.param_flo.Add(F(s)); break;
					case "str": c.param_str.Add(s); break;
					case "bool": c.param_bool.Add(s == "1"); break;
					case "vec": string[] p = s.Split(':'); c.param_vec3.Add(new Vector3(F(p[0]), F(p[1]), F(p[2]))); break;
					case "save": c.param_int_save_s = int.Parse(s); break;
					case "journ": c.param_journ_save_s = int.Parse(s); break;
					case "loc": c.param_strLOC = s; break;
					case "ship": c.param_ship_ids.Add(s); break;
					case "loot": c.param_loot_ids.Add(s); break;
					case "tovar": c.param_tovar_ids.Add(s); break;
					case "event": c.param_event_ids.Add(s); break;
				}
			}
		}
		return c;
	}

	/// <summary>
	/// Fills param_ship, param_loot, param_tovar and param_event from their id lists, once the goods
	/// and ship lists are loaded.
	/// </summary>
	void Resolve()
	{
		if (resolved || ConfigPanel.Singleton == null || ConfigPanel.Singleton.TowarListLoad == null || ShipListLoader.SingletoneEnemy == null) return;
		resolved = true;
		for (int i = 0; i < loots.Count; i++)
			foreach (string g in lootGoods[i])
			{
				string[] tc = g.Split(':');
				loots[i].Tovars.Add(ConfigPanel.Singleton.TowarListLoad.Tovars.Find(t => t._ID == tc[0]));
				loots[i].Counts.Add(int.Parse(tc[1]));
			}
		foreach (NewEvent e in NewEventsList)
			foreach (CMD c in e.SCR)
			{
				c.param_event = c.param_event_ids.ConvertAll(id => NewEventsList.Find(x => x.ID == id));
				c.param_tovar = c.param_tovar_ids.ConvertAll(id => ConfigPanel.Singleton.TowarListLoad.Tovars.Find(t => t._ID == id));
				c.param_ship = c.param_ship_ids.ConvertAll(id => ShipListLoader.SingletoneEnemy.ShipParams.Find(s => s.ID == id));
				c.param_loot = c.param_loot_ids.ConvertAll(id => loots.Find(l => l.ID == id));
			}
	}
	#endregion

	#region runner
	/// <summary>
	/// Runs ev first (with the answer it carries, Decline allowed on its text when allowDecline, and
	/// the text/title keys overriding its next text window), then every other enabled event.
	/// calm: the map clock found no enemy, result window or micro event around.
	/// </summary>
	public void NEW_DisablingEnablingEventsPoint(NewEvent ev = null, bool calm = false, bool allowDecline = false, string textKey = "", string titleKey = "")
	{
		Resolve();
		MakeMarkers();
		if (ev != null) Run(ev, allowDecline, textKey, titleKey);
		foreach (NewEvent E in NewEventsList)
			if (E != ev) Run(E, false, string.Empty, string.Empty);
		Refresh_small_icons(null);
	}

	void Run(NewEvent E, bool decline, string textKey, string titleKey)
	{
		if (E.ENABLE.Get() != 1) return;
		if (E.Answer_BACK) { Stop(E); return; }
		// An answer from the text window: its next text opens by the general refresh that
		// AcceptBtnAct runs after it has cleared ShowText_Event.
		bool fromWindow = E == ShowText_Event;
		for (int guard = 0; guard < 64 && E.EXE.Get() < E.SCR.Count; guard++)
		{
			int n = E.EXE.Get();
			CMD c = E.SCR[n];
			switch (c.cmd)
			{
				case (int)CommandTypes.Town:
				case (int)CommandTypes.Fort:
					return;
				case (int)CommandTypes.ShowText:
					// Only the answer of this text's own window moves past it; any other is stale.
					bool answered = E.Answer_FORVARD && ShowText_Event == E && ShowText_EXE == n;
					E.Answer_FORVARD = false;
					if (answered)
					{
						GiveRewards(E, n);
						n++;
						while (n < E.SCR.Count && (E.SCR[n].cmd == (int)CommandTypes.Reward || E.SCR[n].cmd == (int)CommandTypes.TextExtension)) n++;
						Next(E, n);
						continue;
					}
					if (fromWindow || !CanShowWindow()) return;
					if (E.SCR[0].param_bool.Count > 0) E.SCR[0].param_bool[0] = true;
					E.NewQwestInJournal = true;
					ShowText_Event = E;
					ShowText_EXE = n;
					M_Event_ResultWin.singletone.SHOW_TEXT_WIN(0, decline, textKey, titleKey);
					return;
				case (int)CommandTypes.WaitHours:
				case (int)CommandTypes.GoToEvent:
				case (int)CommandTypes.VisitEvents:
				case (int)CommandTypes.SailToArea:
				case (int)CommandTypes.LandingPoint:
				case (int)CommandTypes.MicroLocation:
				case (int)CommandTypes.SpawnShips:
					if (!E.Answer_FORVARD && !Passed(E, c)) return;
					E.Answer_FORVARD = false;
					if (c.param_int_save != null) c.param_int_save.Set(0);
					for (int m = 0; c.cmd == (int)CommandTypes.VisitEvents && m < c.param_bool.Count; m++) c.param_bool[m] = false;
					c.PassThisIF = false;
					Next(E, n + 1);
					continue;
				case (int)CommandTypes.EndEvent:
					for (int i = 0; i < c.param_event.Count; i++)
					{
						NewEvent p = c.param_event[i];
						p.ENABLE.Set(1);
						p.EXE.Set(0);
						p.debug_EXE = 0;
						p.DaysTo_Block.Set(c.param_int.Count > 0 ? c.param_int[0] : 0);
					}
					if (c.param_int.Count > 2) Fractions.ChangeFrac2Player(c.param_int[1], c.param_int[2]);
					Stop(E);
					return;
				default:
					Next(E, n + 1);
					continue;
			}
		}
		if (E.EXE.Get() >= E.SCR.Count) Stop(E);
	}

	static bool CanShowWindow()
	{
		return M_Event_ResultWin.singletone != null && !M_Event_ResultWin.singletone.MySelf.activeSelf && ShowText_Event == null && !TUT.TUT_enabled;
	}

	void Next(NewEvent E, int n)
	{
		E.EXE.Set(n);
		E.debug_EXE = n;
	}

	/// <summary>
	/// The event is over (or failed): off (a legend waits in state 2), back to its first command.
	/// </summary>
	void Stop(NewEvent E)
	{
		E.ENABLE.Set(E.IS_LEGEND ? 2 : 0);
		Next(E, 0);
		E.Answer_BACK = false;
		E.Answer_FORVARD = false;
		E.NewQwestInJournal = false;
		foreach (CMD c in E.SCR) c.PassThisIF = false;
		for (int j = 0; j < FightBar_event.Length; j++)
			if (FightBar_event[j] == E) { FightBar_event[j] = null; FightBAR_appearTARG[j] = -145f; }
		if (Explore.ExploreAnsver == E) Explore.ExploreAnsver = null;
		Refresh_small_icons(E);
	}

	/// <summary>
	/// Accepted text at n: money or goods of each cmd 11 slot after it, as M_Event_ResultWin rolled
	/// and showed them (only the picked slot when the window asked for a choice). Rewards marked
	/// global are a promise: a later text gives them.
	/// </summary>
	void GiveRewards(NewEvent E, int n)
	{
		if (M_Event_ResultWin.WillReciveGlobal) return;
		int slot = 0;
		for (int m = n + 1; m < E.SCR.Count && E.SCR[m].cmd == (int)CommandTypes.Reward && slot < 5; m++, slot++)
		{
			if (M_Event_ResultWin.RequireChoose && slot != M_Event_ResultWin.singletone.SelectedTrophy) continue;
			int code = E.SCR[m].param_int[0];
			int count = M_Event_ResultWin.ChooseCOUNT[slot];
			if (code == -200 || code == -2) ConfigPanel.ChangePiastr(count, true);
			else if (code == -1) ConfigPanel.ChangeGold(count);
			else if (count > 0) ConfigPanel.AddTovarUNIVERSAL(M_Event_ResultWin.ChooseTov[slot]._SysIndex, count, 0);
			else ConfigPanel.DecTowarUNIVERSAL(M_Event_ResultWin.ChooseTov[slot]._SysIndex, -count, 0);
		}
	}

	static bool OnThisMap(CMD c)
	{
		return c.param_int.Count == 0 || c.param_int[0] == NewGlobalMap.CurrentMapNumber;
	}

	// The ship in map units: the map marker while the map shows, else the sea position / 320.
	static Vector2 ShipMapPos()
	{
		if (NewGlobalMap.MapShowed) return new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z);
		Vector3 s = (T_Core.MyShip.transform.position + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD;
		return new Vector2(s.x, s.z);
	}

	// At sea and not on the way to or from the map.
	static bool AtSea()
	{
		return !NewGlobalMap.MapShowed && !NewGlobalMap.MapTargetShowed;
	}

	static bool Near(CMD c, float radius)
	{
		return AtSea() && OnThisMap(c) && (ShipMapPos() - new Vector2(c.param_flo[0], c.param_flo[1]) / NewGlobalMap.SCALE_COORD).magnitude < radius;
	}

	/// <summary>
	/// Whether the condition at the event's current command is met. cmd 1 passes only by the
	/// Answer_FORVARD that the map clock gives.
	/// </summary>
	bool Passed(NewEvent E, CMD c)
	{
		if (T_Core.MyShip == null) return false;
		switch (c.cmd)
		{
			case (int)CommandTypes.GoToEvent:
				return InTown && Town_Event == c.param_event[0];
			case (int)CommandTypes.VisitEvents:
				bool all = true;
				for (int m = 0; m < c.param_event.Count; m++)
				{
					if (InTown && Town_Event == c.param_event[m]) c.param_bool[m] = true;
					all &= c.param_bool[m];
				}
				return all;
			case (int)CommandTypes.SailToArea:
				if (!OnThisMap(c)) return false;
				foreach (Vector3 v in c.param_vec3)
					if ((ShipMapPos() - new Vector2(v.x, v.y)).magnitude <= v.z) return true;
				return false;
			case (int)CommandTypes.LandingPoint:
				// The landing starts once per arrival: the ship must leave the point before it can
				// land there again (after a lost landing it is put back on the same spot). A tapped course ends on the
				// centre of a cell up to one cell (0.0318 x 0.031, diagonal 0.0444) off the point.
				if (!Near(c, 0.045f)) { c.PassThisIF = true; return false; }
				if (c.PassThisIF && !Explore.ExploreMode && !Explore.AbordageMode && Explore.ExploreAnsver == null)
				{
					c.PassThisIF = false;
					Explore.ExploreAnsver = E;
					Explore.ExploreSignal = true;
				}
				return false;
			case (int)CommandTypes.MicroLocation:
				return Near(c, 0.03f);
			case (int)CommandTypes.SpawnShips:
				return ShipsDone(E, c);
		}
		return false;
	}

	/// <summary>
	/// cmd 33: on the map the ships wait as a fight bar entry; at sea (out of town) they are queued
	/// next to the player once. Ship.COuntItQuest answers the event when the last of them is beaten. Opening
	/// the map (which clears the ships) before that puts them back on offer.
	/// </summary>
	bool ShipsDone(NewEvent E, CMD c)
	{
		if (!c.PassThisIF)
		{
			if (NewGlobalMap.MapShowed && NewGlobalMap.MapTargetShowed) OfferFight(E);
			else if (AtSea() && init_count == -1 && !InTown) { Spawn(E, c); c.PassThisIF = true; }
		}
		else if (NewGlobalMap.MapShowed) c.PassThisIF = false;
		return false;
	}

	void Spawn(NewEvent E, CMD c)
	{
		Vector3 me = T_Core.MyShip.transform.position;
		int k = 0;
		for (; k < c.param_ship.Count && k < init_param.Length; k++)
		{
			Vector3 v = k < c.param_vec3.Count ? c.param_vec3[k] : new Vector3(3f * (k + 1), 0f, 3f);
			init_param[k] = c.param_ship[k];
			init_coord[k] = new Vector2(me.x + v.x, me.z + v.z);
			init_angle[k] = v.y;
			init_frac[k] = c.param_int[0];
			init_initial_frac[k] = c.param_int.Count > 1 ? c.param_int[1] : c.param_int[0];
			init_as_quest[k] = true;
			init_as_questChangeTeam[k] = false;
			init_loot[k] = k < c.param_loot.Count ? c.param_loot[k] : null;
		}
		initEventThis = E;
		init_count = k - 1;
	}
	#endregion

	#region fight bar
	void OfferFight(NewEvent E)
	{
		int free = -1;
		for (int j = FightBAR.Length - 1; j >= 0; j--)
		{
			if (FightBar_event[j] == E) return;
			if (!FightBAR[j].activeSelf || FightBAR_appearTARG[j] == -145f) free = j;
		}
		if (free == -1) return;
		FightBar_event[free] = E;
		FightBAR[free].SetActive(true);
		FightBAR_appearTARG[free] = 0f;
		FightBAR_icon[free].GetComponent<Button>().interactable = true;
		FightBAR_auto[free].SetActive(false);
		FightBAR_skip1[free].color = Color.white;
		FightBAR_skipValue[free] = 1f;
		FightBAR_skipSpeed[free] = 1f / 24f;
		FightBAR_Delegate[free] = delegate { NEW_UI_aditional.singletone.Ship_Map_TimeGoStop(); };
		FightBAR_DelegateAuto[free] = FightBAR_Delegate[free];
	}

	/// <summary>
	/// Takes up encounter i: the entry slides away and its action runs (leaving the map to the
	/// ships, which the event then spawns at sea).
	/// </summary>
	public void FightBarAct(int i)
	{
		FightBAR_icon[i].GetComponent<Button>().interactable = false;
		FightBAR_auto[i].SetActive(false);
		FightBAR_appearTARG[i] = -145f;
		FightBar_event[i] = null;
		if (FightBAR_cnt > 0) FightBAR_cnt--;
		if (FightBAR_Delegate[i] != null) FightBAR_Delegate[i]();
	}

	void Update()
	{
		int cnt = 0;
		for (int i = 0; i < FightBAR.Length; i++)
		{
			if (!FightBAR[i].activeSelf) continue;
			Vector3 p = FightBAR[i].transform.localPosition;
			p.y = Mathf.MoveTowards(p.y, FightBAR_appearTARG[i], 600f * Time.unscaledDeltaTime);
			FightBAR[i].transform.localPosition = p;
			if (FightBAR_appearTARG[i] == -145f) { if (p.y <= -145f) FightBAR[i].SetActive(false); }
			else cnt++;
		}
		FightBAR_cnt = cnt;

		// Conditions (arrivals, landings, quest ships) are checked twice a second.
		poll -= Time.unscaledDeltaTime;
		if (poll > 0f || !H_Core.Main_Gameplay) return;
		poll = 0.5f;
		Resolve();
		MakeMarkers();
		foreach (NewEvent E in NewEventsList)
		{
			int n = E.EXE.Get();
			if (E.ENABLE.Get() != 1 || n >= E.SCR.Count) continue;
			int c = E.SCR[n].cmd;
			if (c == 33 || c == 36 || c == 37 || c == 41 || c == 77 || c == 78)
			{
				Run(E, false, string.Empty, string.Empty);
				Refresh_small_icons(E);
			}
		}
	}
	#endregion

	#region map markers
	/// <summary>
	/// Map markers (visualComponent, in map units under the map): towns and forts at their step 0,
	/// areas (41), landing points (77) and micro locations (78). A town or fort marker is a PointOnMap
	/// (with the H_UI_button that PointOnMap wires to its Enter).
	/// </summary>
	void MakeMarkers()
	{
		if (markersMade || NewGlobalMap.singletone == null) return;
		markersMade = true;
		foreach (NewEvent E in NewEventsList)
			for (int n = 0; n < E.SCR.Count; n++)
			{
				CMD c = E.SCR[n];
				Vector3 pos;
				if ((c.cmd == 34 || c.cmd == 321) && n == 0 || c.cmd == 77 || c.cmd == 78) pos = new Vector3(c.param_flo[0], 0f, c.param_flo[1]) / NewGlobalMap.SCALE_COORD;
				else if (c.cmd == 41) pos = new Vector3(c.param_vec3[0].x, 0f, c.param_vec3[0].y);
				else continue;
				GameObject m = new GameObject(E.ID + "_" + n);
				m.transform.SetParent(NewGlobalMap.singletone.transform, false);
				m.transform.position = pos;
				if (c.cmd == 34 || c.cmd == 321)
				{
					GameObject hl = new GameObject("ClickHighlight");
					hl.transform.SetParent(m.transform, false);
					hl.SetActive(false);
					PointOnMap p = m.AddComponent<PointOnMap>();
					p.IsTown = c.cmd == 34;
					p.ClickHighlight = hl;
					m.AddComponent<H_UI_button>();
				}
				m.SetActive(false);
				c.visualComponent = m;
			}
	}

	/// <summary>
	/// Shows the markers of the enabled events on this map: locations always, others only at the
	/// command the event stands on. null = every event.
	/// </summary>
	public void Refresh_small_icons(NewEvent only)
	{
		MakeMarkers();
		foreach (NewEvent E in NewEventsList)
		{
			if (only != null && E != only) continue;
			int exe = E.EXE.Get();
			for (int n = 0; n < E.SCR.Count; n++)
			{
				GameObject m = E.SCR[n].visualComponent;
				if (m == null) continue;
				bool on = E.ENABLE.Get() == 1 && ((n == 0 && (E.SCR[0].cmd == 34 || E.SCR[0].cmd == 321)) || n == exe) && OnThisMap(E.SCR[n]) && E.ShowOnMap;
				if (m.activeSelf != on) m.SetActive(on);
			}
		}
	}

	/// <summary>
	/// Hides the markers of the commands the events stand on (before a reset reload).
	/// </summary>
	public void HideCurrentExeVisual()
	{
		foreach (NewEvent E in NewEventsList)
		{
			int n = E.EXE.Get();
			if (n > 0 && n < E.SCR.Count && E.SCR[n].visualComponent != null) E.SCR[n].visualComponent.SetActive(false);
		}
	}
	#endregion

	#region weather
	/// <summary>
	/// Called on every clock step; a new hour (hourChanged) may start or stop rain and wind. Storm
	/// (rain with wind) raises the water. Without a new hour the current weather is applied.
	/// </summary>
	public static void SetWeather(bool hourChanged)
	{
		if (hourChanged && !TUT.TUT_enabled)
		{
			if (Random.value < (WIND ? 0.2f : 0.08f)) WIND = !WIND;
			if (Random.value < (RAIN ? 0.15f : 0.05f))
			{
				RAIN = !RAIN;
				H_Network.SendRain();
			}
		}
		FogPowerTarg = RAIN ? 0.035f : 0.01f;
		bool high = RAIN && WIND;
		if (high != HighWATER && T_Core.MySelf != null)
		{
			HighWATER = high;
			if (T_Core.MySelf.SingletonePC != null) T_Core.MySelf.SingletonePC.SetHighWater(high);
			if (T_Core.MySelf.SingletoneMobile != null) T_Core.MySelf.SingletoneMobile.SetHighWater(high);
		}
	}
	#endregion
}
