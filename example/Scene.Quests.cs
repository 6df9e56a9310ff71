using UnityEngine;
using UnityEngine.UI;

// The quest area: Events (the quest engine, its fight bar on the map HUD), the event/tutorial result
// window M_Event_ResultWin (its component on an object active at load, the window itself
// "Canvas/EventWin" = NEW_UI_aditional.UI_evnt_revard, hidden), the faction quest board QWEST_window on
// the config panel's quest page, and TUT with its highlight frame and hint row prefab.
public static partial class SceneBuilder
{
	public const string EventWinPath = "Canvas/EventWin";
	public const string BoardPath = HudPath + "/Conf/Qwest";
	public const string FightBarPath = HudPath + "/Map/FightBar";

	static partial void BuildQuests()
	{
		// Events with three fight bar slots: each slot an entry with its icon button, auto marker and skip mark.
		Events ev = Comp<Events>("Events");
		ev.FightBAR = new GameObject[3];
		ev.FightBAR_icon = new GameObject[3];
		ev.FightBAR_auto = new GameObject[3];
		ev.FightBAR_skip1 = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			int n = i;
			string s = FightBarPath + "/Slot" + i;
			ev.FightBAR[i] = Obj(s);
			Comp<RectTransform>(s).localPosition = new Vector3(100f * i, -145f, 0f);
			ev.FightBAR_icon[i] = UIButton(s + "/Icon", "fight_bar_attack", () => ev.FightBarAct(n)).gameObject;
			ev.FightBAR_auto[i] = Hidden(s + "/Auto");
			ev.FightBAR_skip1[i] = Comp<Image>(s + "/Skip");
			ev.FightBAR[i].SetActive(false);
		}

		// The result window: title, scrolled text, five reward slots (own Image, child 0 count Text,
		// child 1 icon Image; a click picks the slot), Accept and Decline.
		M_Event_ResultWin res = Comp<M_Event_ResultWin>("Canvas/EventResult");
		string w = EventWinPath;
		res.MySelf = Obj(w);
		Comp<RectTransform>(w);
		res.EventTitle = UIText(w + "/Title", "");
		res.scroll = Comp<ScrollRect>(w + "/Scroll");
		RectTransform content = Comp<RectTransform>(w + "/Scroll/Content");
		res.scroll.content = content;
		SetField(res, "contentTransform", content);
		SetField(res, "visibleAreaTransform", Comp<RectTransform>(w + "/Scroll"));
		res.mainText = UIText(w + "/Scroll/Content/Text", "");
		res.TrophyToChoose = UIText(w + "/Trophy", "");
		res.Choose = new Button[5];
		for (int i = 0; i < 5; i++)
		{
			int n = i;
			string c = w + "/Rewards/Slot" + i;
			res.Choose[i] = UIButton(c, "", () => res.SelectTrophyAct(n));
			Comp<Image>(c + "/Icon");
		}
		res.Disab = new Color(1f, 1f, 1f, 0.3f);
		res.Accept = UIButton(w + "/Accept", "accept", res.AcceptBtnAct);
		res.Decline = UIButton(w + "/Decline", "decline", res.DeclineBtnAct);
		res.MySelf.SetActive(false);

		// The quest board: the config panel's quest page carries QWEST_window (MyWindow is that page).
		QWEST_window qw = Comp<QWEST_window>(BoardPath);
		string b = BoardPath;
		qw.MyWindow = Obj(b);
		qw.Frac_describe = UIText(b + "/Describe", "");
		qw.Frac_specialization = UIText(b + "/Specialization", "");
		qw.FlagOnTop = Comp<Image>(b + "/Flag");
		qw.ReputatoionText = UIText(b + "/RepText", "");
		qw.ReputatoionPoints = UIText(b + "/RepPoints", "");
		qw.ReputatoionBar = UISlider(b + "/RepBar", -1000f, 1000f, 0f, true);
		Obj(b + "/RepBar/Background"); Obj(b + "/RepBar/FillArea"); Obj(b + "/RepBar/HandleArea");
		Comp<Image>(b + "/RepBar/Marks/Color");
		qw.OrdenDLC = Hidden(b + "/OrdenDLC");
		qw.Artef_energy = UISlider(b + "/ArtefEnergy", 0f, 1f, 0f, false);
		qw.Bank_output = UIText(b + "/Bank", "");
		qw.qwests_titles = new Text[3];
		qw.qwests_buttons = new Button[3];
		qw.qwests_available = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			int n = i;
			string q = b + "/Quest" + i;
			qw.qwests_buttons[i] = UIButton(q, "", () => qw.Run_QWEST(n));
			qw.qwests_titles[i] = qw.qwests_buttons[i].transform.GetChild(0).GetComponent<Text>();
			qw.qwests_available[i] = UIText(q + "/State", "");
		}
		// One service group per faction (faction 1 offers none); the deposit group also withdraws.
		int[] service = { 0, -1, 1, 2, 3, 5, 6, 7, 8 };
		string[] label = { "repair", "", "training", "recharge", "promotion", "deposit", "ammo", "reputation", "healing" };
		qw.Fraction_spec_button = new GameObject[9];
		for (int f = 0; f < 9; f++)
		{
			string g = b + "/Spec" + f;
			qw.Fraction_spec_button[f] = Hidden(g);
			int func = service[f];
			if (func >= 0) UIButton(g + "/Btn", label[f], () => qw.CALL_SPEC(func));
			if (func == 5) UIButton(g + "/Btn2", "withdraw", () => qw.CALL_SPEC(55));
		}
		res.callit = qw;
		// The town panel's quest board button and the tutorial panel's skip button.
		UIButton(HudPath + "/Town/Quests", "quests", qw.CallWindow);
		UIButton(HudPath + "/NewTutorial/Skip", "skip_tutorial", () => Comp<NEW_UI_aditional>(HudPath).OnSkipTutorBtnClick());

		// The tutorial: its highlight frame (Image, child 0 Image) and the hint row prefab
		// (LayoutElement, child 0 Image, child 1 Text), kept under an inactive holder.
		TUT tut = Comp<TUT>("H_Tutorial");
		tut.ButtonHighlight = Obj("Canvas/TutHighlight");
		Comp<Image>("Canvas/TutHighlight");
		Comp<RectTransform>("Canvas/TutHighlight");
		Comp<Image>("Canvas/TutHighlight/Frame");
		tut.ButtonHighlight.SetActive(false);
		Obj("QuestPrefabs").SetActive(false);
		tut.TutorData = Obj("QuestPrefabs/TutorData");
		Comp<LayoutElement>("QuestPrefabs/TutorData");
		Comp<Image>("QuestPrefabs/TutorData/Image");
		Comp<RectTransform>("QuestPrefabs/TutorData/Image");
		UIText("QuestPrefabs/TutorData/Text", "");
		tut.TutorDatas = new GameObject[0];
	}

	static partial void LinkQuests()
	{
		M_Event_ResultWin res = Comp<M_Event_ResultWin>("Canvas/EventResult");
		NEW_UI_aditional ui = Comp<NEW_UI_aditional>(HudPath);
		ui.UI_evnt_revard = res.MySelf;
		ui.UI_conf_qwest = res.callit.MyWindow;
	}
}
