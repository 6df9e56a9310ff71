using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero and ship panel: money, XP, the inventory of every storage (Where 0 = on board, else a
/// town's SaveIndex), the equipment slots (slot 0 ship, 1-4 artefacts, 9 spyglass, 36 cannon, each
/// holding an inventory slot index or -1), the ship parameters they give, the buffs, the sub-window
/// and back buttons and the badge of quests available in town.
/// </summary>
public class ConfigPanel : MonoBehaviour
{
	public static ConfigPanel Singleton;

	public static int_z Gold = new int_z(0);
	public static int_z Piastr = new int_z(0);
	public static int_z Deposite = new int_z(0);

	// Inventory slots: goods index, count (0 = empty slot) and storage.
	public static int_z[] Unvrs_item_Towar = new int_z[100];
	public static int_z[] Unvrs_item_Count = new int_z[100];
	public static int_z[] Unvrs_item_Where = new int_z[100];

	// Monument buffs: hours left of each of nine buffs.
	public static int_z[] TotBufs = new int_z[9];

	public static int FlagIndex = 0;
	public static int FracIndex = 0;

	// Ship parameters, set by CalculateShipParametrs.
	public static int __SHIP_FROM_LIST = 0;
	public static int __ArtefMagicCUR = 0;
	public static int __ArtefMagicMax = 100;
	public static int __TeamMAX = 10;
	public static int __Def_case, __Def_pars, __Def_team;
	public static int __AbordDamage_min = 8, __AbordDamage_max = 16;
	public static float __AbordReload = 10f;
	public static float __Speed = 1f;
	public static float __Maneur = 10f;
	public static float __ReloadSpeed = 10f;
	public static float __Rotate_speed = 200f;
	public static float __Rotate_limit = 45f;
	public static float __distance_addon = 0f;
	public static float __ShootZone_Wide = 30f;
	// Hit chance in percent.
	public static float __ShootZone_Precis = 50f;
	public static float __ShootZone_PrecisTime = 30f;
	public static float Efective_Parus = 1f;
	public static float Efective_Case = 1f;
	public static float GRUZOPODJOMmul = 1f;
	public static int ActiveArtefacts = -1;
	public static Tovar[] __ArtefTovarLink = new Tovar[4];
	public static int[] Artef_perk_EnCost = new int[4];
	// Cooldown of each artefact slot in seconds (the ship counts it down).
	public static float[] ArtefactACTIVATION = new float[4];

	public TowarListLoad TowarListLoad;

	public EquipSlot_new[] AllSlots_New;
	public int_z[] AllSlots_eqindx;

	public Text GoldOutput, PiastrOutput, XpOutput, SkillPointsOutput;
	public Text AvailableQwestsCounter;
	public Text OffersOutput;
	public GameObject BackBtn;
	public Button BackBtnMobile;
	public GameObject Info_ship;
	public GameObject SelectorCONFIG;
	public GameObject[] buttonsCONFIG;
	public Transform ItemsPredlog_LIST;
	public GameObject[] BufIcons;

	public HelpContentData CurrentHelpDataMobile, ShipControllingHelpData, TownButtonsHelpData;

	// Counts down; crossing 0 recounts the quests available in town.
	public float InTownRefreshQwests = 0f;

	public bool AnyBackButtonsActive
	{
		get { return BackBtn.activeSelf || BackBtnMobile.gameObject.activeSelf; }
	}

	void Awake()
	{
		Singleton = this;
		AllSlots_eqindx = new int_z[AllSlots_New.Length];
		for (int i = 0; i < AllSlots_eqindx.Length; i++)
			AllSlots_eqindx[i] = new int_z(-1);
		for (int i = 0; i < TotBufs.Length; i++)
			TotBufs[i] = new int_z(0);
	}

	void Update()
	{
		if (InTownRefreshQwests > 0f)
		{
			InTownRefreshQwests -= Time.deltaTime;
			if (InTownRefreshQwests <= 0f && Events.InTown)
				CountAvailableQwests();
		}
	}

	// ---- inventory ----

	public static int GetTowarCountUNIVERSAL(int sysIndex, int where = 0)
	{
		int n = 0;
		for (int i = 0; i < Unvrs_item_Count.Length; i++)
			if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Towar[i].Get() == sysIndex && Unvrs_item_Where[i].Get() == where)
				n += Unvrs_item_Count[i].Get();
		return n;
	}

	public static int GetTowarCountTypeUNIVERSAL(AWE_global.SlotType type, int where = 0)
	{
		List<Tovar> goods = Singleton.TowarListLoad.Tovars;
		int n = 0;
		for (int i = 0; i < Unvrs_item_Count.Length; i++)
		{
			int t = Unvrs_item_Towar[i].Get();
			if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Where[i].Get() == where && t >= 0 && t < goods.Count && goods[t]._Type == type)
				n += Unvrs_item_Count[i].Get();
		}
		return n;
	}

	/// <summary>Adds n of a good to a storage: onto its stack there, or (also with newSlot) into a
	/// free slot. False when no slot is free. recalc recomputes the ship parameters.</summary>
	public static bool AddTovarUNIVERSAL(int sysIndex, int n, int where = 0, bool newSlot = false, bool recalc = false)
	{
		if (n <= 0 || sysIndex < 0 || sysIndex >= Singleton.TowarListLoad.Tovars.Count)
			return false;
		int slot = -1;
		for (int i = 0; i < Unvrs_item_Count.Length && !newSlot; i++)
			if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Towar[i].Get() == sysIndex && Unvrs_item_Where[i].Get() == where)
			{
				slot = i;
				break;
			}
		if (slot == -1)
		{
			for (int i = 0; i < Unvrs_item_Count.Length; i++)
				if (Unvrs_item_Count[i].Get() <= 0 && !IsEquipped(i))
				{
					slot = i;
					Unvrs_item_Towar[i].Set(sysIndex);
					Unvrs_item_Where[i].Set(where);
					Unvrs_item_Count[i].Set(0);
					break;
				}
			if (slot == -1)
				return false;
		}
		Unvrs_item_Count[slot] += n;
		ChangedGoods(sysIndex, recalc);
		return true;
	}

	/// <summary>Removes up to n of a good from a storage; an emptied slot is unequipped.</summary>
	public static void DecTowarUNIVERSAL(int sysIndex, int n, int where = 0)
	{
		for (int i = 0; i < Unvrs_item_Count.Length && n > 0; i++)
		{
			int c = Unvrs_item_Count[i].Get();
			if (c > 0 && Unvrs_item_Towar[i].Get() == sysIndex && Unvrs_item_Where[i].Get() == where)
			{
				int take = Mathf.Min(c, n);
				Unvrs_item_Count[i].Set(c - take);
				n -= take;
				if (c == take)
					for (int s = 0; s < Singleton.AllSlots_eqindx.Length; s++)
						if (Singleton.AllSlots_eqindx[s].Get() == i)
							Singleton.AllSlots_eqindx[s].Set(-1);
			}
		}
		ChangedGoods(sysIndex, false);
	}

	static bool IsEquipped(int slot)
	{
		for (int s = 0; s < Singleton.AllSlots_eqindx.Length; s++)
			if (Singleton.AllSlots_eqindx[s].Get() == slot)
				return true;
		return false;
	}

	static void ChangedGoods(int sysIndex, bool recalc)
	{
		AWE_global.SlotType type = Singleton.TowarListLoad.Tovars[sysIndex]._Type;
		if (type == AWE_global.SlotType.Team_Abordage || type == AWE_global.SlotType.Team_Canon || type == AWE_global.SlotType.Team_Parus || type == AWE_global.SlotType.Team_wunded)
			Team_managment_new.cnt_summ = 0;
		if (recalc)
			CalculateShipParametrs(false);
		else
			RecalcMass();
	}

	public static Sprite GetIconTovar(Tovar t)
	{
		return t != null ? t.spriteIcon : null;
	}

	public static void SetIconTovar(Tovar t, Image img, bool show)
	{
		img.sprite = GetIconTovar(t);
		img.enabled = show;
	}

	// ---- money and XP ----

	public static void ChangePiastr(int delta, bool notify, bool shortNotice = false)
	{
		Piastr += delta;
		if (Piastr.Get() < 0)
			Piastr.Set(0);
		if (delta > 0)
			Journal.Stat_SummarGold += delta;
		if (notify && delta != 0)
			H_Notify.AddNotify(H_Notify.singletone.Piastr_Icon, shortNotice ? 3f : 5f, false, (delta > 0 ? "+" : "") + delta + " ", false, delta < 0, delta > 0);
		Singleton.RefreshPiastrView();
	}

	public static void ChangeGold(int delta)
	{
		Gold += delta;
		Singleton.GoldOutput.text = Gold.Get().ToString();
	}

	/// <summary>True if the player has amount piastres; otherwise, if showMsg, says so.</summary>
	public static bool PiastrEnought(int amount, bool showMsg = false)
	{
		if (Piastr.Get() >= amount)
			return true;
		if (showMsg)
			H_Message.ShowMessage("not_enough_money", "ok");
		return false;
	}

	public static void ChangeXpPoints(int delta, bool notify)
	{
		if (delta > 0)
			AddTovarUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, delta, 0);
		else if (delta < 0)
			DecTowarUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, -delta, 0);
		if (notify && delta != 0)
			H_Notify.AddNotify(TowarListLoad.XP_pointTowar.spriteIcon, 3f, false, (delta > 0 ? "+" : "") + delta + " XP", false, delta < 0, delta > 0);
		Singleton.RefreshXpPointsView();
	}

	public void RefreshPiastrView()
	{
		PiastrOutput.text = Piastr.Get().ToString();
	}

	public void RefreshXpPointsView()
	{
		XpOutput.text = GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex).ToString();
	}

	public void RefreshAvailableSkillPoint()
	{
		int n = GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex);
		SkillPointsOutput.text = n.ToString();
		SkillPointsOutput.gameObject.SetActive(n > 0);
	}

	public void RefreshBufs()
	{
		for (int i = 0; i < BufIcons.Length && i < TotBufs.Length; i++)
			BufIcons[i].SetActive(TotBufs[i].Get() > 0);
		CalculateShipParametrs(false);
	}

	// ---- ship parameters ----

	/// <summary>Recomputes the ship parameters from the ship list entry of the equipped ship, the
	/// crew on board, the equipment and the skills. applyShip also gives them to the player's ship;
	/// refresh redraws the money and XP views.</summary>
	public static void CalculateShipParametrs(bool applyShip, bool refresh = true)
	{
		List<Tovar> goods = Singleton.TowarListLoad.Tovars;
		List<ShipParams> ships = ShipListLoader.Singletone.ShipParams;
		Tovar shipGood = Equipped(0);
		if (shipGood != null && shipGood._Type == AWE_global.SlotType.SHIP)
		{
			int found = ships.FindIndex(s => s.CaseIndex == shipGood._UnvrsalSysIndex);
			if (found >= 0)
				__SHIP_FROM_LIST = found;
		}
		ShipParams p = ships[__SHIP_FROM_LIST];

		int crewC = GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon);
		int crewP = GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus);
		__TeamMAX = p.HP_team;
		// Gun crew per gun and sail crew per third of the crew, each lifted 20% by its officer.
		Efective_Case = Mathf.Clamp01(crewC / (float)Mathf.Max(1, p.Canons) * (Equipped(8) != null ? 1.2f : 1f));
		Efective_Parus = Mathf.Clamp01(crewP / Mathf.Max(1f, p.HP_team / 3f) * (Equipped(10) != null ? 1.2f : 1f));

		__Speed = p.Speed * (1f + Skills.SailSpeed.Get() * 0.05f);
		__Maneur = p.Maneur + Skills.SailManeur.Get();
		__ReloadSpeed = p.ReloadSpeed * (1f - Skills.ShootPrec.Get() * 0.03f);
		Tovar canon = Equipped(36);
		__distance_addon = (canon != null ? canon._distance : 0f) + Skills.ShootDstn.Get() * 0.5f;
		__ShootZone_Precis = 50f + Skills.ShootPrec.Get() * 5f;
		__ShootZone_PrecisTime = 30f - Skills.ShootPrec.Get() * 2f;
		__Def_case = p.HP_case / 200;
		__Def_pars = p.HP_parus / 200;
		__Def_team = 2 + Skills.AbordDef.Get() * 2;
		float officer = Equipped(7) != null ? 1.2f : 1f;
		__AbordDamage_min = Mathf.RoundToInt((8 + Skills.AbordDmg.Get() * 2) * officer);
		__AbordDamage_max = Mathf.RoundToInt((16 + Skills.AbordDmg.Get() * 3) * officer);
		__AbordReload = 10f + Skills.AbordDmg.Get();
		__ArtefMagicMax = 100 + Skills.ArtefEnerg.Get() * 20;
		if (__ArtefMagicCUR > __ArtefMagicMax)
			__ArtefMagicCUR = __ArtefMagicMax;

		ActiveArtefacts = -1;
		for (int i = 0; i < 4; i++)
		{
			__ArtefTovarLink[i] = i < p.ArtefactsLimit ? Equipped(1 + i) : null;
			Artef_perk_EnCost[i] = -Mathf.Min(Skills.ArtefPower.Get() * 2, __ArtefTovarLink[i] != null ? __ArtefTovarLink[i]._ArtefEnergyCost : 0);
			if (__ArtefTovarLink[i] != null)
				ActiveArtefacts = i;
		}
		Tovar flag = Equipped(5);
		Tovar frac = Equipped(6);
		if (flag != null) FlagIndex = flag._UnvrsalSysIndex;
		if (frac != null) FracIndex = frac._UnvrsalSysIndex;

		RecalcMass();

		Ship ship = T_Core.MyShip;
		if (applyShip && ship != null)
		{
			ship.ParamsLink = p;
			ship.CaseIndex = p.CaseIndex;
			ship.ArtefactsLimit = p.ArtefactsLimit;
			for (int i = 0; i < 4 && i < ship.ArtefactTovar.Length; i++)
				ship.ArtefactTovar[i] = __ArtefTovarLink[i];
			if (ship.Max_HP_case != null) ship.Max_HP_case.Set(p.HP_case);
			if (ship.Max_HP_parus != null) ship.Max_HP_parus.Set(p.HP_parus);
			if (ship.Max_HP_team != null) ship.Max_HP_team.Set(p.HP_team);
		}
		if (refresh)
		{
			Singleton.GoldOutput.text = Gold.Get().ToString();
			Singleton.RefreshPiastrView();
			Singleton.RefreshXpPointsView();
			Singleton.RefreshAvailableSkillPoint();
		}
	}

	/// <summary>The good in equipment slot s, or null.</summary>
	static Tovar Equipped(int s)
	{
		if (s >= Singleton.AllSlots_eqindx.Length)
			return null;
		int inv = Singleton.AllSlots_eqindx[s].Get();
		if (inv < 0 || Unvrs_item_Count[inv].Get() <= 0)
			return null;
		return Singleton.TowarListLoad.Tovars[Unvrs_item_Towar[inv].Get()];
	}

	/// <summary>Cargo on board against the ship's capacity: full speed up to 70%, 60% speed when
	/// full, 0 (overload) above.</summary>
	public static void RecalcMass()
	{
		List<Tovar> goods = Singleton.TowarListLoad.Tovars;
		float mass = 0f;
		for (int i = 0; i < Unvrs_item_Count.Length; i++)
			if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Where[i].Get() == 0)
				mass += goods[Unvrs_item_Towar[i].Get()]._Mass * Unvrs_item_Count[i].Get();
		float ratio = mass / Mathf.Max(1f, ShipListLoader.Singletone.ShipParams[__SHIP_FROM_LIST].Capacity);
		GRUZOPODJOMmul = ratio > 1f ? 0f : 1f - 0.4f * Mathf.Max(0f, (ratio - 0.7f) / 0.3f);
	}

	// ---- windows ----

	public void EnterSubWindow()
	{
		BackBtn.SetActive(true);
	}

	/// <summary>Closes the open sub-windows of the panel.</summary>
	public void Call_BACK()
	{
		NEW_UI_aditional ui = NEW_UI_aditional.singletone;
		GameObject[] windows = { ui.UI_conf_equip, ui.UI_conf_qwest, ui.UI_conf_artef, ui.UI_conf_decor, ui.UI_conf_team, ui.UI_conf_skill, ui.UI_trum_storage_market, ui.UI_slot_details, ui.UI_slot_predlog };
		foreach (GameObject w in windows)
			if (w != null)
				w.SetActive(false);
		if (QWEST_window.singletone != null)
			QWEST_window.singletone.MyWindow.SetActive(false);
		SelectorCONFIG.SetActive(false);
		BackBtn.SetActive(false);
		BackBtnMobile.gameObject.SetActive(false);
	}

	/// <summary>Closes every panel a back button would close, the journal too.</summary>
	public void Call_BACK_All()
	{
		Call_BACK();
		if (NEW_UI_aditional.singletone.UI_Journal.activeSelf)
			Journal.singletone.Close_Journal();
	}

	/// <summary>The exit key: backs out of an open sub-window, otherwise goes to the map.</summary>
	public void Call_Exit()
	{
		if (AnyBackButtonsActive)
			Call_BACK();
		else
			NewGlobalMap.singletone.ShowMap(true);
	}

	/// <summary>Opens the hero's skills window.</summary>
	public void CallHeroXP()
	{
		EnterSubWindow();
		NEW_UI_aditional.singletone.UI_conf_skill.SetActive(true);
		NEW_UI_aditional.singletone.UI_conf_skill.GetComponent<Skills>().RefreshSkillWindow();
		RefreshXpPointsView();
		RefreshAvailableSkillPoint();
	}

	public void Click_Prev(int px)
	{
		ItemsPredlog_LIST.localPosition += new Vector3(px, 0f, 0f);
	}

	public void Click_Next(int px)
	{
		ItemsPredlog_LIST.localPosition -= new Vector3(px, 0f, 0f);
	}

	/// <summary>Counts the faction quests of the town's fort that can be taken now (the rules of
	/// QWEST_window: reputation step per pair of quests, not taken, not cooling down) and shows
	/// the count on the badge.</summary>
	public void CountAvailableQwests()
	{
		int f = Events.InTownFortFraction;
		int n = 0;
		if (f >= 0 && f != 1)
		{
			int rep = Fractions.Frac2Player[f].Get();
			bool dlc = NewGlobalMap.CurrentMapNumber == 3;
			for (int i = 0; i < 10; i++)
			{
				int need = i <= 1 ? -1000 : i <= 3 ? 0 : i <= 5 ? 250 : i <= 7 ? 500 : 750;
				string id = (dlc ? "DLC" : "") + "Frac_" + f + "_" + (i + 1);
				string cull = dlc ? "Drac_" + f + "_" + (i + 1) + "_culldown" : id + "_culldown";
				NewEvent quest = Events.Singletone.NewEventsList.Find(e => e.ID == id);
				NewEvent wait = Events.Singletone.NewEventsList.Find(e => e.ID == cull);
				if (quest != null && rep >= need && quest.ENABLE.Get() != 1 && (wait == null || wait.ENABLE.Get() != 1))
					n++;
			}
		}
		AvailableQwestsCounter.text = n.ToString();
		AvailableQwestsCounter.gameObject.SetActive(n > 0);
	}
}
