/*
 * Builds the scene's interface in code. BuildUI creates the canvas and UI cameras, then calls
 * BuildSettings, BuildInput, the services, BuildCameras, BuildMessage, BuildHud and BuildSkills in
 * turn. Each of these creates objects at slash-separated paths through Comp and Obj and writes
 * references straight into the game's components. Panels that must start closed are made with
 * Hidden, and references the scene leaves empty get destroyed objects from None or NoneObject.
 * LinkUI is a second pass: it reads the buttons the first pass stored (message buttons, gamepad
 * slots, skill buttons, HUD panels) and builds the gamepad cursor's link lists on H_input from
 * them.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The interface area: the UI root (Canvas, H_UI_Resizer) and its UI cameras, the event system, the cameras
// the code switches between by name (each a Camera + AudioListener + H_camera with rain, wind and start
// particles as children 0-2, under "Cameras" so each holder has a parent; "CameraEXPLORE" is landing's, on
// the hero), Auto_camera, H_input on
// "H_core", the message dialog, the settings window with every widget, the HUD (NEW_UI_aditional on
// "Canvas/UI" with its panels), the skill book, and the services (sound, notices, black screen, presetup).
public static partial class SceneBuilder
{
	/// <summary>
	/// BuildCameras creates every holder named here except CameraEXPLORE.
	/// </summary>
	public static readonly string[] CameraNames = { "H_Camera_Main", "CameraEXPLORE", "H_Camera_Killed", "FreeCamera", "CameraNPC", "H_Camera_Map", "H_Camera_Zoom" };
	public const string SettingsPath = "Canvas/Settings/Window";
	public const string MessagePath = "Canvas/Message/MsgWin";
	/// <summary>
	/// The HUD root: BuildUI gives it a RectTransform and makes it the resizer's Content, and the
	/// HUD, config and skill-book paths all hang under it.
	/// </summary>
	public const string HudPath = "Canvas/UI";

	// Sets a field by name, public or not, declared on the type or a base (a scene sets [SerializeField]s).
	public static void SetField(object target, string field, object value)
	{
		// On a derived type, GetField with NonPublic does not return private fields declared on
		// its base classes, so the loop climbs the chain and stops at the first, most derived,
		// declaration it finds.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (f != null) { f.SetValue(target, value); return; }
		}
		// This is reached when no type in the chain declares the field, so a renamed field stops
		// the build here instead of leaving a reference unset; a value of the wrong type makes
		// SetValue throw instead.
		throw new MissingFieldException(target.GetType().Name, field);
	}

	static Text UIText(string path, string text)
	{
		Text t = Comp<Text>(path);
		t.text = text;
		return t;
	}

	// A button with its label at child 0.
	static Button UIButton(string path, string label, UnityEngine.Events.UnityAction onClick = null)
	{
		Button b = Comp<Button>(path);
		// The Image only has to exist; the returned component is discarded.
		Comp<Image>(path);
		// The label is created straight after the button, so it is the button's first child as
		// long as other children (such as a skill's Lock) are added after this call. BuildInput
		// reads child 0 as the label.
		UIText(path + "/Text", H_Localization.GetTextLang(label));
		// With no handler the button is built inert, as with the gamepad Close button; callers can
		// still add listeners to the returned Button.
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	// A reference left empty ("None") in a scene: an object already destroyed, so the code's null checks see null
	// and the stand-in's fill-in of unset fields leaves it alone.
	public static T None<T>() where T : Component
	{
		GameObject g = new GameObject("None");
		// A GameObject already has its Transform, so that is taken instead of calling
		// AddComponent. The cast through Component is what lets the generic conversion compile.
		T c = typeof(T) == typeof(Transform) ? (T)(Component)g.transform : g.AddComponent<T>();
		// After DestroyImmediate, Unity's overloaded == reports the component as null, while the
		// C# reference itself stays non-null.
		UnityEngine.Object.DestroyImmediate(g);
		return c;
	}

	static GameObject NoneObject()
	{
		GameObject g = new GameObject("None");
		// This does the same as None, for fields typed GameObject.
		UnityEngine.Object.DestroyImmediate(g);
		return g;
	}

	static GameObject Hidden(string path)
	{
		GameObject g = Obj(path);
		// The object is deactivated right after creation, so anything created beneath it later
		// stays inactive in the hierarchy until the panel is shown.
		g.SetActive(false);
		return g;
	}

	static Slider UISlider(string path, float min, float max, float value, bool whole)
	{
		Slider s = Comp<Slider>(path);
		s.minValue = min;
		s.maxValue = max;
		s.wholeNumbers = whole;
		// Range and wholeNumbers are set before value because Slider clamps and rounds value to
		// its current range. If value were set first, CamCinemat's 30 would be clamped to the
		// default maximum of 1.
		s.value = value;
		return s;
	}

	static Toggle UIToggle(string path, bool on)
	{
		Toggle t = Comp<Toggle>(path);
		// The label key is the last path segment: ".../Window/InvX" gives "InvX". A toggle's
		// object name therefore doubles as its localization key.
		UIText(path + "/Label", H_Localization.GetTextLang(path.Substring(path.LastIndexOf('/') + 1)));
		// isOn is set before callers add their listeners, so the build never fires onValueChanged.
		t.isOn = on;
		return t;
	}

	static H_camera UICamera(string name, Vector3 position, Vector3 euler, float zoom, float zoomMin, float zoomMax)
	{
		string path = "Cameras/" + name;
		GameObject g = Obj(path);
		g.transform.position = position;
		g.transform.rotation = Quaternion.Euler(euler);
		Comp<Camera>(path);
		Comp<AudioListener>(path);
		// Keep this order; it is what makes Rain, Wind and Start the holder's children 0, 1 and 2.
		Comp<ParticleSystem>(path + "/Rain");
		Comp<ParticleSystem>(path + "/Wind");
		Comp<ParticleSystem>(path + "/Start");
		H_camera h = Comp<H_camera>(path);
		// Callers pass a zoom inside the range (main: 3 within 1.3 to 5.5), or all zeros for the
		// free, NPC and spyglass cameras.
		h.Zoom = zoom;
		h.Zoom_min = zoomMin;
		h.Zoom_max = zoomMax;
		h.Zoom_speed = 2f;
		h.ZoomIn_key = KeyCode.KeypadPlus;
		h.ZoomOut_key = KeyCode.KeypadMinus;
		h.Smooth_Camera_Paning = true;
		h.Smooth_Camera_Rotation = true;
		// Each eye camera, holder and follow target starts as a destroyed object that reads as
		// null. BuildCameras later points Pan_As_Align_To_Object at Auto_camera for the main,
		// killed and spyglass cameras.
		h.FirstEyeCamera = NoneObject();
		h.SecondEyeCamera = NoneObject();
		h.CamHolder = NoneObject();
		h.Pan_As_Align_To_Object = None<Transform>();
		h.Rot_As_Fallow_object = None<Transform>();
		return h;
	}

	static partial void BuildUI()
	{
		Comp<EventSystem>("EventSystem");

		// UI root first: the initial camera's Awake lays the UI out through it.
		Comp<Canvas>("Canvas");
		H_UI_Resizer resizer = Comp<H_UI_Resizer>("Canvas");
		resizer.CameraUI = Comp<Camera>("CameraUI");
		resizer.CameraUI_3D = Comp<Camera>("CameraUI_3D");
		// The resizer keeps its reference to CameraUI_3D, but that camera starts inactive.
		resizer.CameraUI_3D.gameObject.SetActive(false);
		GameObject hud = Obj(HudPath);
		hud.AddComponent<RectTransform>();
		// Content is read after the RectTransform has been added, so it refers to the
		// RectTransform that replaced the plain Transform.
		resizer.Content = hud.transform;

		// BuildSettings needs the HUD root above, because it takes the in-game wheel from under
		// HudPath. It must also run before BuildCameras, which stores the main and spyglass
		// cameras on the same H_Settings.
		BuildSettings();
		BuildInput();

		// Services.
		H_InterfacePresetup pre = Comp<H_InterfacePresetup>("Canvas");
		// The loader and both tutorial panels start hidden. The loader's label is passed as plain
		// text, not through H_Localization.
		pre.Loader = Hidden("Canvas/Loader");
		UIText("Canvas/Loader/Text", "Saving...");
		pre.NewTutorial = Hidden(HudPath + "/NewTutorial");
		pre.StarterUserUI = Hidden(HudPath + "/StarterUserUI");
		H_Sound_Music snd = Comp<H_Sound_Music>("Sound");
		snd.Music = Comp<AudioSource>("Sound");
		// Twenty slots: the array has its length, but every clip in it is null.
		snd.Tracks = new AudioClip[20];
		H_Notify notify = Comp<H_Notify>("Canvas/Notify");
		notify.Notify = new GameObject[] { Obj("Canvas/Notify/Area") };
		H_blackScreen black = Comp<H_blackScreen>("Canvas/BlackScreen");
		black.Fader = Comp<Image>("Canvas/BlackScreen");
		// Black at alpha 0, so the fader starts invisible over the scene.
		black.Fader.color = new Color(0f, 0f, 0f, 0f);
		Comp<H_Localization>("H_core");
		Comp<GamepadAddon>("H_core");

		BuildCameras();
		// The sky dome keeps itself centred on the current camera.
		Comp<MeshRenderer>("SkyBox");
		Comp<SkyBoxAlign>("SkyBox");
		// BuildMessage, BuildHud and BuildSkills fill the fields LinkUI reads. LinkUI therefore
		// has to run after BuildUI, or it finds msg.Btns and the skill buttons unset.
		BuildMessage();
		BuildHud();
		BuildSkills();
	}

	static void BuildSettings()
	{
		H_Settings s = Comp<H_Settings>("Canvas/Settings");
		string w = SettingsPath;
		s.SettingsWindow = Hidden(w);
		s.Cam = UISlider(w + "/Cam", 0f, 1f, 0.5f, false);
		s.MapSpd = UISlider(w + "/MapSpd", 0.5f, 2f, 1f, false);
		s.EyeDst = UISlider(w + "/EyeDst", 0f, 0.01f, 0.001f, false);
		s.AddDepth = UISlider(w + "/AddDepth", 0f, 1f, 0.1f, false);
		s.Snd = UISlider(w + "/Snd", 0f, 1f, 1f, false);
		s.Mus = UISlider(w + "/Mus", 0f, 1f, 1f, false);
		s.CamCinemat = UISlider(w + "/CamCinemat", 0f, 100f, 30f, true);
		s.UIsize = UISlider(w + "/UIsize", 0f, 10f, 5f, true);
		// Listeners are added only after every slider holds its starting value, so none of them
		// fires during the build. The value passed to them is ignored.
		s.Snd.onValueChanged.AddListener(v => s.SetGlobalVolumeGame());
		s.Mus.onValueChanged.AddListener(v => s.SetGlobalVolumeMusic());
		// H_UI_Resizer.singletone is read when the slider moves, not now, so the resizer only has
		// to be registered by that time.
		s.UIsize.onValueChanged.AddListener(v => H_UI_Resizer.singletone.CallFixedUpdate());
		s.LockCursorInWindow = UIToggle(w + "/LockCursorInWindow", false);
		s.Autoshoot = UIToggle(w + "/Autoshoot", false);
		s.CamFallow = UIToggle(w + "/CamFallow", false);
		s.ClickToSwim = UIToggle(w + "/ClickToSwim", true);
		s.InvX = UIToggle(w + "/InvX", false);
		s.InvY = UIToggle(w + "/InvY", false);
		s.InvZoom = UIToggle(w + "/InvZoom", false);
		s.TouchCntrl = UIToggle(w + "/TouchCntrl", false);
		s.Wheel = UIToggle(w + "/Wheel", true);
		s.TV3D_render = UIToggle(w + "/TV3D_render", false);
		s.Lighting = UIToggle(w + "/Lighting", true);
		s.ShadowsLanding = UIToggle(w + "/ShadowsLanding", true);
		// WheelInGame is created active, which matches the Wheel toggle's starting value of true;
		// the listener below keeps the two in step after that.
		s.WheelInGame = Obj(HudPath + "/Wheel");
		s.Wheel.onValueChanged.AddListener(on => s.WheelInGame.SetActive(on));
		UIButton(w + "/Close", "Close", () => s.SettingsWindow.SetActive(false));
		// The menu's settings button opens the window.
		UIButton("Canvas/Menu/Settings", "settings", () => s.SettingsWindow.SetActive(true));
	}

	static void BuildInput()
	{
		H_input inp = Comp<H_input>("H_core");
		string g = SettingsPath + "/Gamepad";
		// Each entry gets one slot button, so the map's length (24) sets how many slots and titles
		// there are.
		inp.Gamepad_Map = new int[] { 6, 7, 3, 0, 2, 1, 26, 40, 39, 25, 8, 9, 4, 22, 5, 29, 35, 21, 34, 20, 23, 37, 24, 38 };
		inp.Gamepad_Title = new Text[inp.Gamepad_Map.Length];
		for (int i = 0; i < inp.Gamepad_Title.Length; i++)
		{
			// Each iteration takes its own copy of i. If the lambda captured i itself, every
			// listener would see the loop's final value, 24.
			int slot = i;
			Button b = UIButton(g + "/Slot" + i, "", () => inp.Gamepad_ListenSet(slot));
			// The slots sit in four columns 200 apart and rows 50 apart. Slot 5 is column 1, row
			// 1, at (-100, 150); slot 23 lands at (300, -50).
			b.transform.localPosition = new Vector3(-300f + 200f * (i % 4), 200f - 50f * (i / 4), 0f);
			// Child 0 is the label UIButton created. LinkUI later takes each title's parent to get
			// back to the slot button.
			inp.Gamepad_Title[i] = b.transform.GetChild(0).GetComponent<Text>();
		}
		inp.UseGamepad = UIToggle(g + "/UseGamepad", false);
		// isOn is already false here, so this listener only reacts to later changes.
		inp.UseGamepad.onValueChanged.AddListener(on => inp.GamepadEnaTogg());
		UIButton(g + "/Xbox", "Xbox", inp.Gamepad_PresetXbox);
		UIButton(g + "/PS", "PS", inp.Gamepad_PresetPS);
		UIButton(g + "/PS4", "PS4", inp.Gamepad_PresetPS4);
		// No handler is attached here; the button is stored, and LinkUI puts it last in the
		// settings link list.
		inp.Gamepad_Close = UIButton(g + "/Close", "Close");
		inp.Gamepad_Cursor = Obj("Canvas/GamepadCursor");
		Comp<Image>("Canvas/GamepadCursor");
		Comp<Image>("Canvas/GamepadCursor/Icon");
		inp.PlaneIntersectHeight = 0f;
		// Nothing is under the gamepad cursor at the start; these destroyed objects read as null.
		inp.UnderCursorBtn = None<Button>();
		inp.UnderCursorRect = None<ScrollRect>();
		inp.UnderCursorSli = None<Slider>();
		inp.UnderCursorTog = None<Toggle>();
	}

	static void BuildCameras()
	{
		// This is the parent of every UICamera path, so it is created before the first camera.
		Obj("Cameras");
		// Main: follows Auto_camera (the ship) from behind and above; zooming in below Zoom_min enters first person.
		H_camera main = UICamera("H_Camera_Main", new Vector3(0f, 2f, -3f), new Vector3(30f, 0f, 0f), 3f, 1.3f, 5.5f);
		// Only the main camera is marked as the initial one.
		main.InitialCamera = true;
		main.Pan_align_offset = new Vector3(0f, 0.35f, 0f);
		main.Rot_By_LMB_or_Finger = true;
		main.Rot_By_RMB_or_TwoFingers = true;
		main.Rot_By_Keyboard = true;
		main.Rot_By_Gamepad_RStick = true;
		main.Zoom_By_Keyboard = true;
		main.Zoom_By_Doubletap_or_Click = true;
		main.Zoom_Gamepad_Arrows = true;
		main.Rot_Limited_X = true;
		main.Rot_Limit_X_direction = 22f;
		main.Rot_Limit_X_value = 25f;

		// This camera starts from the main camera's position but tilts steeper (40) and zooms only
		// between 2 and 5.
		H_camera killed = UICamera("H_Camera_Killed", new Vector3(0f, 2f, -3f), new Vector3(40f, 0f, 0f), 3f, 2f, 5f);
		killed.Rot_By_LMB_or_Finger = true;
		killed.Rot_By_Keyboard = true;

		H_camera free = UICamera("FreeCamera", new Vector3(0f, 1f, -2f), new Vector3(25f, 0f, 0f), 0f, 0f, 0f);
		free.Pan_By_Keyboard = true;
		free.Pan_By_Gamepad_LStick = true;
		free.Rot_By_RMB_or_TwoFingers = true;
		free.Rot_By_Keyboard = true;
		free.Rot_By_Gamepad_RStick = true;

		UICamera("CameraNPC", new Vector3(0f, 0.2f, -0.6f), new Vector3(10f, 0f, 0f), 0f, 0f, 0f);

		// Map: straight down on the map plane (y 0); the holder sits at the map's origin and the camera Zoom above it.
		H_camera map = UICamera("H_Camera_Map", new Vector3(0f, 2.2f, 0f), new Vector3(90f, 0f, 0f), 2.2f, 0.6f, 2.6f);
		map.Pan_2D = false;
		map.Pan_Speed = 2f;
		map.Zoom_By_Keyboard = true;
		map.Pan_Limit = true;
		// Panning is limited to x -2.21 to 2.24 and z -1.07 to 1.1. The y range is the single
		// value 0.
		map.Pan_Limit_X_min_max = new Vector2(-2.21f, 2.24f);
		map.Pan_Limit_Y_min_max = new Vector2(0f, 0f);
		map.Pan_Limit_Z_min_max = new Vector2(-1.07f, 1.1f);

		// Spyglass: looks from the ship along the board.
		H_camera zoom = UICamera("H_Camera_Zoom", new Vector3(0f, 0.3f, 0f), new Vector3(5f, 0f, 0f), 0f, 0f, 0f);
		zoom.Rot_By_LMB_or_Finger = true;
		zoom.Rot_By_Keyboard = true;
		zoom.Rot_By_Gamepad_RStick = true;

		// The main camera's Camera goes to Auto_camera. Main, killed and spyglass then align to
		// Auto_camera's transform, replacing the destroyed object UICamera gave them; the free,
		// NPC and map cameras keep theirs.
		Auto_camera auto = Comp<Auto_camera>("Auto_camera");
		auto.MainCamera = main.GetComponent<Camera>();
		main.Pan_As_Align_To_Object = auto.transform;
		killed.Pan_As_Align_To_Object = auto.transform;
		zoom.Pan_As_Align_To_Object = auto.transform;

		// This is the same H_Settings that BuildSettings set up on Canvas/Settings, which is why
		// BuildCameras runs after it.
		H_Settings s = Comp<H_Settings>("Canvas/Settings");
		s.mainCam = main;
		s.zoomCam = zoom;
	}

	static void BuildMessage()
	{
		H_Message msg = Comp<H_Message>("Canvas/Message");
		GameObject win = Hidden(MessagePath);
		// Both fields point at the same window object.
		msg.windowBody = win;
		msg.MsgWin = win;
		ScrollRect scroll = Comp<ScrollRect>(MessagePath + "/Scroll");
		RectTransform content = Comp<RectTransform>(MessagePath + "/Scroll/Content");
		// The ScrollRect scrolls this RectTransform, which also holds the message text.
		scroll.content = content;
		msg.MessageText = UIText(MessagePath + "/Scroll/Content/Text", "");
		// These fields are not public, so they are set by reflection through SetField.
		SetField(msg, "scrollRect", scroll);
		SetField(msg, "content", content);
		SetField(msg, "view", Comp<RectTransform>(MessagePath + "/Scroll"));
		SetField(msg, "btnsLayoutGroup", Comp<HorizontalLayoutGroup>(MessagePath + "/Buttons"));
		SetField(msg, "mobSizeFitter", Comp<MobileLayoutGroupSizeFitter>(MessagePath + "/Buttons"));
		// The buttons are bound to this msg's three handlers. Their order here is the order LinkUI
		// hands to the gamepad cursor.
		msg.Btns = new Button[] {
			UIButton(MessagePath + "/Buttons/Btn1", "", msg.Act_Btn_1),
			UIButton(MessagePath + "/Buttons/Btn2", "", msg.Act_Btn_2),
			UIButton(MessagePath + "/Buttons/Btn3", "", msg.Act_Btn_3) };
		// The three buttons sit 200 apart on one row: x -200, 0 and 200, all at y -120.
		for (int i = 0; i < 3; i++) msg.Btns[i].transform.localPosition = new Vector3(-200f + 200f * i, -120f, 0f);
	}

	static void BuildHud()
	{
		NEW_UI_aditional ui = Comp<NEW_UI_aditional>(HudPath);
		string h = HudPath;
		// Panels made with Hidden start closed; those made with Obj (the morale panel, journal
		// button, base bar and team panel) start shown.
		ui.UI_map = Hidden(h + "/Map");
		// The exit panel first under the map UI, its button first in it (NewControlling's exit key reads it so).
		UIButton(h + "/Map/Exit/ToSea", "map_to_sea", ui.Ship_Map_TimeGoStop_nodelegat);
		ui.UI_town = Hidden(h + "/Town");
		ui.UI_fight = Hidden(h + "/Fight");
		ui.UI_fight_controll = Hidden(h + "/FightControll");
		ui.UI_fight_CanonsRotation = Obj(h + "/FightControll/CanonsRotation");
		ui.UI_fight_pickup = Hidden(h + "/FightControll/PickUp");
		ui.UI_fight_victory_speedUP = Hidden(h + "/SpeedUp");
		ui.UI_Compass = Hidden(h + "/Compass");
		ui.UI_artefact_btns = Hidden(h + "/Artefacts");
		ui.UI_morale = Obj(h + "/Morale");
		ui.UI_journBtn = Obj(h + "/JournalBtn");
		Comp<RectTransform>(h + "/JournalBtn/Icon");
		UIButton(h + "/JournalBtn/Icon", "journal", ui.Call_Journal);
		ui.UI_base_down = Obj(h + "/BaseDown");
		ui.UI_base_MENU_HELP = Obj(h + "/MenuHelp");
		ui.UI_SwitchToMap = Hidden(h + "/SwitchToMap");
		// ConfigPanel.Singleton is looked up when the button is clicked, not at build time.
		UIButton(h + "/SwitchToMap/Btn", "to_map", () => ConfigPanel.Singleton.Call_Exit());
		ui.UI_Zoom = Hidden(h + "/Zoom");
		ui.UI_Journal = Hidden(h + "/Journal");
		ui.UI_monetization = Hidden(h + "/Monetization");
		ui.UI_monetization_bougth = Obj(h + "/Monetization/Bought");
		Comp<Monetiz_Bought>(h + "/Monetization/Bought");
		ui.GoldButton = Obj(h + "/GoldButton");
		ui.GoldImage = Obj(h + "/GoldImage");
		// Only the GameObject is kept. H_Menu.singletone is likewise resolved on click.
		ui.PauseBt = UIButton(h + "/PauseBt", "pause", () => H_Menu.singletone.MM_CallMenu()).gameObject;

		ui.UI_conf = Obj(h + "/Conf");
		ui.UI_conf_equip = Hidden(h + "/Conf/Equip");
		ui.UI_conf_qwest = Hidden(h + "/Conf/Qwest");
		ui.UI_conf_artef = Hidden(h + "/Conf/Artef");
		ui.UI_conf_decor = Hidden(h + "/Conf/Decor");
		ui.UI_conf_decor_mobile = Hidden(h + "/Conf/DecorMobile");
		ui.UI_conf_team = Obj(h + "/Conf/Team");
		ui.UI_conf_team_mobile = Hidden(h + "/Conf/TeamMobile");
		ui.UI_conf_skill = Hidden(h + "/Conf/Skill");
		ui.UI_trum_storage_market = Obj(h + "/Conf/Market");
		ui.UI_slot_predlog = Hidden(h + "/SlotPredlog");
		ui.UI_slot_details = Hidden(h + "/SlotDetails");
		ui.UI_faction_change_mobile = Hidden(h + "/FactionChangeMobile");
		// RepairServ lives inside the hidden Town panel, so it can show only while Town is active.
		ui.UI_RepairServ = Hidden(h + "/Town/RepairServ");
		ui.UI_Hold_Window = Hidden(h + "/HoldWindow");
		Comp<UI_Hold>(h + "/HoldWindow").Info = UIText(h + "/HoldWindow/Info", "");
		ui.UI_top_alert = Comp<Alert>(h + "/TopAlert");

		ui.UI_top_title_parent = Comp<RectTransform>(h + "/TopTitle");
		ui.UI_top_title = UIText(h + "/TopTitle/Text", "");
		ui.UI_fraction_parent = Comp<RectTransform>(h + "/Fraction");
		ui.UI_fraction = UIText(h + "/Fraction/Text", "");
		ui.ReloadTimeL = UIText(h + "/FightControll/ReloadL", "");
		ui.ReloadTimeR = UIText(h + "/FightControll/ReloadR", "");
		ui.ReloadTimeL_img = Comp<Image>(h + "/FightControll/ReloadL/Bar");
		ui.ReloadTimeR_img = Comp<Image>(h + "/FightControll/ReloadR/Bar");
		ui.UI_fracBtnChange = Comp<EquipSlot_new>(h + "/FracBtn");
		// These are non-public fields of NEW_UI_aditional, set by reflection.
		SetField(ui, "pc_fracButtonParrent", Obj(h + "/FracParent").transform);
		SetField(ui, "ui_InfoBar_PC", Obj(h + "/InfoBar"));
		SetField(ui, "ui_InfoBar_Mobile", Obj(h + "/InfoBarMobile"));

		// Team panel (awake at load, NEW_UI_aditional keeps it shown) and the repair bars.
		Team_managment_new team = Comp<Team_managment_new>(h + "/Conf/Team");
		// The three case images go in the order A, C, P.
		team.team_case = new Image[] { Comp<Image>(h + "/Conf/Team/A"), Comp<Image>(h + "/Conf/Team/C"), Comp<Image>(h + "/Conf/Team/P") };
		team.CrewCount = UIText(h + "/Conf/Team/Count", "");
		// RepairBars sits directly under the HUD root, not under Town, so its bars are built
		// active.
		Services_Repair rep = Comp<Services_Repair>(h + "/RepairBars");
		rep.CaseBar = Comp<Image>(h + "/RepairBars/Case");
		rep.ParusBar = Comp<Image>(h + "/RepairBars/Parus");
		rep.CaseText = UIText(h + "/RepairBars/Case/Text", "");
		rep.ParusText = UIText(h + "/RepairBars/Parus/Text", "");
	}

	static void BuildSkills()
	{
		string p = HudPath + "/Conf/Skill";
		// The skill book sits under Conf/Skill, which BuildHud created hidden. Everything built
		// here therefore starts inactive in the hierarchy.
		Skills sk = Comp<Skills>(p);
		sk.BookPanel = Comp<RectTransform>(p + "/Book");
		sk.XpPointsPanel = Comp<RectTransform>(p + "/XpPoints");
		sk.BooksHave = UIText(p + "/Book/Points", "0");
		sk.Desription = UIText(p + "/Book/Description", "");
		sk.Selector = Comp<RectTransform>(p + "/Book/Selector");
		sk.ButtonsPos = new RectTransform[12];
		sk.ButtonsLOCK = new GameObject[12];
		for (int i = 0; i < 12; i++)
		{
			int n = i;
			string b = p + "/Book/Skill" + i;
			// The label key is the SkillTypes member with value i. If the enum has no such member,
			// ToString gives the number itself as text.
			UIButton(b, ((SkillTypes)i).ToString(), () => sk.SelectSkill(n));
			sk.ButtonsPos[i] = Comp<RectTransform>(b);
			// The buttons form two rows of six, 100 apart: i = 0 goes to (-250, 60) and i = 7 to
			// (-150, -60).
			sk.ButtonsPos[i].localPosition = new Vector3(-250f + 100f * (i % 6), i < 6 ? 60f : -60f, 0f);
			// The Lock child is created after the label, so child 0 stays the Text.
			sk.ButtonsLOCK[i] = Hidden(b + "/Lock");
		}
		sk.SkillLevelTexts = new Text[4];
		sk.SkillLevelPrices = new Text[4];
		sk.SkillLevelImages = new Image[4];
		for (int i = 0; i < 4; i++)
		{
			sk.SkillLevelTexts[i] = UIText(p + "/Book/Level" + i, "");
			sk.SkillLevelPrices[i] = UIText(p + "/Book/Level" + i + "/Price", "1");
			sk.SkillLevelImages[i] = Comp<Image>(p + "/Book/Level" + i + "/PriceIcon");
		}
		sk.LearnBtn = UIButton(p + "/Book/Learn", "learn", sk.Learn).gameObject;
		sk.ResetBtn = UIButton(p + "/Book/Reset", "reset", sk.ResetAct).gameObject;
		UIButton(p + "/Book/Write", "write_book", sk.WriteBook);
		// The button that opens the hero's skills window, under Conf with the book, so it shows only where the book can.
		UIButton(HudPath + "/Conf/Skills", "skills", () => ConfigPanel.Singleton.CallHeroXP());
		// The order of pairs must match the assignments below: learned[0] is Repair and learned[5]
		// is Abord. Each gets four hidden markers, ".../Book/LearnedRepair0" to "LearnedRepair3".
		string[] pairs = { "Repair", "Heal", "Shoot", "Artef", "Sail", "Abord" };
		GameObject[][] learned = new GameObject[6][];
		for (int k = 0; k < 6; k++)
		{
			learned[k] = new GameObject[4];
			for (int i = 0; i < 4; i++) learned[k][i] = Hidden(p + "/Book/Learned" + pairs[k] + i);
		}
		sk.LearnedRepair = learned[0]; sk.LearnedHeal = learned[1]; sk.LearnedShoot = learned[2];
		sk.LearnedArtef = learned[3]; sk.LearnedSail = learned[4]; sk.LearnedAbord = learned[5];
		sk.XpPointsCount = UIText(p + "/XpPoints/Count", "");
	}

	static partial void LinkUI()
	{
		// LinkUI fetches the components BuildUI set up at the same paths and reads the fields that
		// pass stored, so it only works after BuildUI.
		H_input inp = Comp<H_input>("H_core");
		H_Message msg = Comp<H_Message>("Canvas/Message");
		inp.LinkSysMegssage = new Transform[] { msg.Btns[0].transform, msg.Btns[1].transform, msg.Btns[2].transform };
		// This list is the fallback menu: the 24 gamepad slot buttons (each title's parent)
		// followed by Close, 25 entries in all.
		Transform[] settingsLinks = new Transform[inp.Gamepad_Title.Length + 1];
		for (int i = 0; i < inp.Gamepad_Title.Length; i++) settingsLinks[i] = inp.Gamepad_Title[i].transform.parent;
		settingsLinks[inp.Gamepad_Title.Length] = inp.Gamepad_Close.transform;
		// FindObjectOfType returns only active objects, so without an active H_Menu the settings
		// slots serve as the menu list.
		H_Menu menu = UnityEngine.Object.FindObjectOfType<H_Menu>();
		inp.LinkMenu = menu != null ? Buttons(menu.Menu) : settingsLinks;
		Skills sk = Comp<Skills>(HudPath + "/Conf/Skill");
		// The central panel's first seven entries are the config windows' own controls (the tutorial reads them).
		inp.LinkCentralPanel = new Transform[13];
		// Entries 0 to 11 are the skill buttons' RectTransforms, and entry 12 is the Learn button.
		for (int i = 0; i < 12; i++) inp.LinkCentralPanel[i] = sk.ButtonsPos[i];
		inp.LinkCentralPanel[12] = sk.LearnBtn.transform;
		NEW_UI_aditional ui = Comp<NEW_UI_aditional>(HudPath);
		// Buttons includes inactive children. This matters because the journal, town and map
		// panels were built hidden.
		inp.LinkJournal = Buttons(ui.UI_Journal);
		inp.LinkTowDescribe = Buttons(ui.UI_town);
		inp.LinkMapBattles = Buttons(ui.UI_map);
		H_Network net = UnityEngine.Object.FindObjectOfType<H_Network>();
		// A missing network, quest-result or boarding window gives an empty list rather than null.
		inp.LinkNetwork = net != null ? Buttons(net.MAIN_List) : new Transform[0];
		M_Event_ResultWin res = UnityEngine.Object.FindObjectOfType<M_Event_ResultWin>();
		inp.LinkQwestMessage = res != null ? Buttons(res.MySelf) : new Transform[0];
		NewControlling nc = UnityEngine.Object.FindObjectOfType<NewControlling>();
		inp.LinkBoarding = nc != null ? Buttons(nc.BoardingResult) : new Transform[0];
		// The cursor starts on the menu list.
		inp.Link = inp.LinkMenu;

		H_Core core = UnityEngine.Object.FindObjectOfType<H_Core>();
		if (core != null) core.linker = Comp<H_Localization>("H_core");
	}

	// The buttons under a panel (the gamepad cursor's stops), in hierarchy order.
	static Transform[] Buttons(GameObject panel)
	{
		// Unity's == also treats a destroyed panel as null here.
		if (panel == null) return new Transform[0];
		// includeInactive is true, so buttons inside closed panels are listed too.
		Button[] bs = panel.GetComponentsInChildren<Button>(true);
		Transform[] t = new Transform[bs.Length];
		for (int i = 0; i < bs.Length; i++) t[i] = bs[i].transform;
		return t;
	}
}
