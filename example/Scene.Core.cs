/*
 * Builds the core area of the main scene: ConfigPanel with its goods list and every equipment
 * slot, the player and enemy ship lists, the core components, and then the Canvas widgets, each
 * assigned to the field that reads it. ConfigPanel and its dependents are made before H_Core and
 * the other core components are added. BuildMenu and BuildJournal fill the menu, profile and
 * journal through the same path helpers. Most widgets start hidden so that the game's own code
 * decides when they appear.
 */
using UnityEngine;
using UnityEngine.UI;

// The core area: "H_core" with H_Core, H_Menu and H_profile (H_input and H_Localization join it from the UI
// area); under it the goods list and ConfigPanel (created first: H_Core.Awake reads ConfigPanel.Singleton),
// the two ship lists, the journal and the achievements; their widgets on "Canvas": the main menu, the
// profile, the money/XP bar, the town badges, the config panel's buttons and the journal pages.
public static partial class SceneBuilder
{
	public const string MenuPath = "Canvas/Menu";
	public const string ProfilePath = "Canvas/Profile";
	public const string JournalPath = "Canvas/UI/Journal";
	/// <summary>
	/// Slots are indexed from 0 to 36, and the last index, 36, is the cannon slot.
	/// </summary>
	public const int EquipSlots = 37;

	static partial void BuildCore()
	{
		// Goods, then the panel that holds them, then the ship lists that read them.
		TowarListLoad goods = Comp<TowarListLoad>("H_core/ConfigPanel");
		ConfigPanel cp = Comp<ConfigPanel>("H_core/ConfigPanel");
		cp.TowarListLoad = goods;
		// Equipment slots: 0 ship, 1-4 artefacts, 5 flag, 6 fraction, 7/8/10 officers, 9 spyglass, 36 cannon.
		cp.AllSlots_New = new EquipSlot_new[EquipSlots];
		for (int i = 0; i < EquipSlots; i++)
		{
			EquipSlot_new s = Comp<EquipSlot_new>("H_core/ConfigPanel/Slots/Slot" + i);
			// Each slot is told its own index, so it always matches its position in AllSlots_New.
			s.Auto_InedxNumber = i;
			s.EquipType = SlotTypeOf(i);
			cp.AllSlots_New[i] = s;
		}
		Comp<ShipListLoader>("H_core/Ships").ListName = "Ships";
		// The enemy list differs only by its name and IsEnemyList being true.
		ShipListLoader enemy = Comp<ShipListLoader>("H_core/ShipsEnemy");
		enemy.ListName = "ShipsEnemy";
		enemy.IsEnemyList = true;

		Comp<H_Core>("H_core");
		Comp<H_Achieves>("H_core/Achieves");
		Comp<Journal>("H_core/Journal");
		Comp<H_profile>("H_core");
		Comp<H_Menu>("H_core");

		string bar = "Canvas/UI/TopBar";
		cp.GoldOutput = UIText(bar + "/Gold", "0");
		cp.PiastrOutput = UIText(bar + "/Piastr", "0");
		cp.XpOutput = UIText(bar + "/XP", "0");
		cp.SkillPointsOutput = UIText(bar + "/SkillPoints", "0");
		cp.AvailableQwestsCounter = UIText(bar + "/Quests", "");
		// The quest counter starts hidden.
		cp.AvailableQwestsCounter.gameObject.SetActive(false);
		Comp<Image>(bar + "/Offers");
		cp.OffersOutput = UIText(bar + "/Offers/Text", "");
		Hidden(bar + "/Offers");
		cp.BufIcons = new GameObject[9];
		// All nine buff icons start hidden.
		for (int i = 0; i < 9; i++) cp.BufIcons[i] = Hidden(bar + "/Bufs/Buf" + i);

		string conf = "Canvas/UI/ConfigButtons";
		// The desktop and mobile back buttons share Call_BACK, and both start hidden.
		cp.BackBtn = UIButton(conf + "/Back", "back", cp.Call_BACK).gameObject;
		cp.BackBtn.SetActive(false);
		cp.BackBtnMobile = UIButton(conf + "/BackMobile", "back", cp.Call_BACK);
		cp.BackBtnMobile.gameObject.SetActive(false);
		cp.Info_ship = Hidden(conf + "/InfoShip");
		cp.SelectorCONFIG = Hidden(conf + "/Selector");
		cp.buttonsCONFIG = new GameObject[4];
		for (int i = 0; i < 4; i++) cp.buttonsCONFIG[i] = Obj(conf + "/Btn" + i);
		cp.ItemsPredlog_LIST = Obj(conf + "/Offers").transform;
		Obj(conf + "/Offers/Title");

		BuildMenu();
		BuildJournal();

		H_Achieves ach = Comp<H_Achieves>("H_core/Achieves");
		// There is one button per entry in H_Achieves.AchValue, so the two arrays always have the
		// same length. Each button gets an icon and a hidden Done marker.
		ach.AchievesAsBtn = new GameObject[H_Achieves.AchValue.Length];
		for (int i = 0; i < ach.AchievesAsBtn.Length; i++)
		{
			string a = "Canvas/Achieves/Ach" + i;
			ach.AchievesAsBtn[i] = Obj(a);
			Comp<Image>(a + "/Icon");
			Hidden(a + "/Done");
		}
		// The achievements canvas as a whole starts hidden.
		Hidden("Canvas/Achieves");
	}

	static AWE_global.SlotType SlotTypeOf(int i)
	{
		if (i == 0) return AWE_global.SlotType.SHIP;
		if (i >= 1 && i <= 4) return AWE_global.SlotType.Artefact;
		if (i == 5) return AWE_global.SlotType.Flag;
		if (i == 6) return AWE_global.SlotType.Fraction;
		if (i == 7) return AWE_global.SlotType.Officer_Abordage;
		if (i == 8) return AWE_global.SlotType.Officer_Canon;
		if (i == 9) return AWE_global.SlotType.Spyglass;
		if (i == 10) return AWE_global.SlotType.Officer_Parus;
		if (i == 36) return AWE_global.SlotType.Canon;
		// Every index not listed above, 11 through 35, is a cargo slot; for example,
		// SlotTypeOf(20) is Cargo.
		return AWE_global.SlotType.Cargo;
	}

	static void BuildMenu()
	{
		H_Menu menu = Comp<H_Menu>("H_core");
		menu.Menu = Obj(MenuPath);
		menu.versionText = UIText(MenuPath + "/Version", "");
		// As the inspector wires them: Play, Resume and Tutorial also close the menu.
		menu.Play_btn = UIButton(MenuPath + "/Play", "play", () => { menu.Menu.SetActive(false); menu.MM_Play(); }).gameObject;
		menu.Tutorial_Shine = Obj(MenuPath + "/Play/Shine");
		menu.Resume_btn = UIButton(MenuPath + "/Resume", "resume", () => { menu.Menu.SetActive(false); menu.MM_ResumeOrPause(false); }).gameObject;
		// Resume starts hidden.
		menu.Resume_btn.SetActive(false);
		menu.Tutor_btn = UIButton(MenuPath + "/Tutorial", "tutorial", () => { menu.Menu.SetActive(false); menu.MM_PlayTutorial(); }).gameObject;
		menu.Credits_btn = Obj(MenuPath + "/Credits");
		// Unlike Play, Resume and Tutorial, Exit leaves the menu open.
		UIButton(MenuPath + "/Exit", "exit", menu.MM_Exit);
		menu.UserMainUI = Obj("Canvas/UI");

		H_profile prof = Comp<H_profile>("H_core");
		// The profile panel starts hidden; its OK button hands the entered name to ApplyName.
		menu.Profile = Hidden(ProfilePath);
		prof.PlayName = Comp<InputField>(ProfilePath + "/Name");
		UIButton(ProfilePath + "/OK", "ok", prof.ApplyName);
	}

	static void BuildJournal()
	{
		Journal j = Comp<Journal>("H_core/Journal");
		string p = JournalPath;
		j.Task = Obj(p + "/Task");
		j.TaskText = UIText(p + "/Task/Text", "");
		j.Task_describe = Hidden(p + "/TaskDescribe");
		j.Legend = Hidden(p + "/Legend");
		j.LegendText = UIText(p + "/Legend/Text", "");
		j.Goods = Hidden(p + "/Goods");
		j.GoodsText = UIText(p + "/Goods/Text", "");
		j.Status = Hidden(p + "/Status");
		j.Statistic = Hidden(p + "/Statistic");
		j.StatisticText = UIText(p + "/Statistic/Text", "");
		j.Status_Texts = new Text[9];
		j.Status_Flags = new Image[9];
		// There are nine status rows. Each text is a child of its flag image, so Status_Texts[f]
		// always sits under Status_Flags[f].
		for (int f = 0; f < 9; f++)
		{
			j.Status_Flags[f] = Comp<Image>(p + "/Status/Frac" + f);
			j.Status_Texts[f] = UIText(p + "/Status/Frac" + f + "/Text", "");
		}
		// Each tab button calls the journal method that shows its page; Close calls Close_Journal.
		UIButton(p + "/Tabs/Task", "journ_task", j.Show_Task);
		UIButton(p + "/Tabs/Legend", "journ_legend", j.Show_Legend);
		UIButton(p + "/Tabs/Goods", "journ_goods", j.Show_Goods);
		UIButton(p + "/Tabs/Status", "journ_status", j.Show_Status);
		UIButton(p + "/Tabs/Statistic", "journ_stat", j.Show_Statistic);
		UIButton(p + "/Tabs/Close", "close", j.Close_Journal);
	}
}
