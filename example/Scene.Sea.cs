using UnityEngine;
using UnityEngine.UI;

// The sea area: T_Core with its prefabs (the ship with its child layout, cannonballs, the marker over a
// ship, loot, the floating damage text), the water (PC, mobile and best quality), the weather with the
// sun, the colossus and the music, two waterspouts, and NewControlling with its widgets on the HUD.
public static partial class SceneBuilder
{
	public const string SeaPrefabs = "SeaPrefabs";
	public const string ControlPath = "NewControlling";

	static partial void BuildSea()
	{
		Obj(SeaPrefabs).SetActive(false);
		T_Core core = Comp<T_Core>("T_Core");
		core.ShipPrefabs = new GameObject[] { SeaShip(SeaPrefabs + "/Ship") };
		core.AllSnarTypeList = new GameObject[] { SeaBall(SeaPrefabs + "/Ball"), SeaBall(SeaPrefabs + "/Knippel") };
		core.Marker = SeaMarker(SeaPrefabs + "/Marker");
		core.TownArea = Obj(SeaPrefabs + "/TownArea");
		core.HPDamage = Obj(SeaPrefabs + "/HPDamage");
		core.HPDamage.AddComponent<TextMesh>();
		core.EpicBoom = Obj(SeaPrefabs + "/EpicBoom");
		GameObject loot = Obj(SeaPrefabs + "/PickUp");
		loot.tag = "PickUp";
		loot.AddComponent<MeshRenderer>();
		loot.AddComponent<PickUp>();
		core.PickUpPrefab = loot;
		core.Shooting = SeaClips(4); core.DeployingSails = SeaClips(1); core.BoardingShoot = SeaClips(3); core.BoardingHit = SeaClips(2);
		core.BoardingSword = SeaClips(2); core.AllLandingFX = SeaClips(22); core.TeamScreem = SeaClips(2); core.Explosions = SeaClips(2);
		Comp<AccumDmgRefresh>("T_Core");
		Comp<ColossusAttack>("T_Core").ColossusPrefab = Obj(SeaPrefabs + "/Colossus");

		// Water: the PC surface with its wind sound, the mobile one (hidden), the best-quality one.
		core.SingletonePC = Comp<H_Water>("Sea/WaterPC");
		core.SingletonePC.MyWind = Comp<AudioSource>("Sea/WaterPC");
		core.SingletoneMobile = Comp<H_Water>("Sea/WaterMobile");
		core.SingletoneMobile.MyWind = Comp<AudioSource>("Sea/WaterMobile");
		core.SingletoneMobile.gameObject.SetActive(false);
		Comp<WaterUltra>("Sea/WaterUltra");
		Comp<Tornado>("Sea/Tornado1");
		Comp<Tornado>("Sea/Tornado2").globalRootation = 180f;
		WeatherController weather = Comp<WeatherController>("Sun");
		weather.Sun = Comp<Light>("Sun");

		BuildControlling();
	}

	static partial void LinkSea()
	{
		H_Network net = Object.FindObjectOfType<H_Network>();
		if (net != null)
		{
			net.torn1 = Comp<Tornado>("Sea/Tornado1");
			net.torn2 = Comp<Tornado>("Sea/Tornado2");
		}
		UIButton(HudPath + "/FightControll/PickUp/Btn", "pickup", Comp<NewControlling>(ControlPath).PickUP);
	}

	// NewControlling and the widgets it drives (notes, sea-control section 5).
	static void BuildControlling()
	{
		NewControlling nc = Comp<NewControlling>(ControlPath);
		string c = HudPath + "/FightControll";
		SetField(nc, "PCBoardingWaiter", Obj(c + "/BoardingWaiter"));
		SetField(nc, "PCBoardingTimer", Comp<Image>(c + "/BoardingWaiter/Timer"));
		SetField(nc, "moraleDrinkPC", UIButton(HudPath + "/Morale/Drink", "rum", nc.DringRum).gameObject);
		nc.MORALE_BAR_speed = Obj(HudPath + "/Morale/Speed").transform;
		nc.Morale = UISlider(HudPath + "/Morale/Bar", 0f, 100f, 70f, false);
		Comp<Image>(HudPath + "/Morale/Bar/Fill Area/Fill");
		nc.TeamPayment = UIText(HudPath + "/Morale/Payment", "");
		nc.TeamPaymentDaily = UIText(HudPath + "/Morale/PaymentDaily", "");
		UIButton(HudPath + "/Morale/Hint", "?", nc.HintMorale);

		nc.BoardingResult = Hidden(HudPath + "/BoardingResult");
		string br = HudPath + "/BoardingResult";
		UIButton(br + "/Repair", "repair", nc.AfterBoardRepair);
		UIButton(br + "/Team", "team", nc.AfterBoardTeam);
		UIButton(br + "/Trophy", "trophy", nc.AfterBoarTrophyShip);
		nc.BRcannotRepair = Hidden(br + "/Repair/Blocked");
		nc.BRcannotDobor = Hidden(br + "/Team/Blocked");
		nc.TrophyShipIcon = Comp<Image>(br + "/Trophy/Icon");

		nc.ICON_ZOOM = Comp<Image>(c + "/Zoom/Icon");
		nc.BTTN_ZOOM = UIButton(c + "/Zoom", "zoom", nc.Zoom_Btn_Act).gameObject;
		nc.SelectedAmunIcon = Comp<Image>(c + "/Ammo/Icon");
		nc.SelectedAmunText = UIText(c + "/Ammo/Count", "");
		UIButton(c + "/Ammo", "ammo", nc.OpenList);
		nc.AmunList_group = Hidden(c + "/AmmoList");
		nc.AmunList = new GameObject[4];
		nc.AmunList_icon = new Image[4];
		nc.AmunList_text = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			int slot = i;
			nc.AmunList[i] = UIButton(c + "/AmmoList/Slot" + i, "", () => nc.SelectAmunitionSlot(slot)).gameObject;
			nc.AmunList_icon[i] = Comp<Image>(c + "/AmmoList/Slot" + i + "/Icon");
			nc.AmunList_text[i] = UIText(c + "/AmmoList/Slot" + i + "/Count", "");
		}
		nc.CANON_SHOOT_BUTTON_ICON = Comp<Image>(c + "/Fire/Icon");
		UIButton(c + "/Fire", "fire", nc.Manual_Shoot);
		nc.Speed_Percent_text = UIText(c + "/SpeedPercent", "");
		nc.CanonRotation_text = UIText(c + "/CanonRotation", "");
		nc.SpeedToggle_Icon = UIButton(c + "/Speed", "sails", nc.Toggle_Speed).GetComponent<Image>();
		nc.shturwal = Obj(c + "/Wheel").transform;
		nc.shturwal_img = Comp<Image>(c + "/Wheel");
		nc.Arrow1_area = Obj(c + "/Arrow1");
		Obj(c + "/Arrow1/Opacity");
		nc.Arrow2_area = Obj(c + "/Arrow2");
		Obj(c + "/Arrow2/Opacity");
		nc.LeftBg = Comp<Image>(c + "/Arrow1/Bg");
		nc.RightBg = Comp<Image>(c + "/Arrow2/Bg");

		nc.ArtefactPower = UISlider(c + "/Artefacts/Power", 0f, 1f, 0f, false);
		nc.Artefact_ICON = new Button[4];
		nc.Artefact_reload_culldown = new Text[4];
		nc.Artefact_txt_power = new Text[4];
		nc.Artefact_txt_energycost = new Text[4];
		nc.Atefact_BG = new Image[4];
		for (int i = 0; i < 4; i++)
		{
			int slot = i;
			string a = c + "/Artefacts/Slot" + i;
			nc.Artefact_ICON[i] = UIButton(a, "", () => nc.DownArtefacet(slot));
			nc.Artefact_ICON[i].interactable = false;
			nc.Artefact_reload_culldown[i] = UIText(a + "/Reload", "");
			nc.Artefact_txt_power[i] = UIText(a + "/Power", "");
			nc.Artefact_txt_energycost[i] = UIText(a + "/Cost", "");
			nc.Atefact_BG[i] = Comp<Image>(a + "/Bg");
		}
		nc.TrackHlight = Comp<ParticleSystem>("Sea/TrackHlight");
		nc.settingsWindows = Obj(SettingsPath);
	}

	// The ship prefab: the hull (collider, body, the Ship), the two broadside telegraphs (tag "Telegraph",
	// forward = the board), the bow and stern batteries (AditionalCanons with a cone telegraph and their
	// muzzles), six broadside muzzles (left half first), targets for incoming balls, crew spawn points on
	// deck, the boarding areas at both boards, the first-person places, the model with its sails, and the
	// eight cinematic cameras (0-3 left, 4-7 right). The bow is local -Z.
	static GameObject SeaShip(string p)
	{
		GameObject root = Obj(p);
		Ship s = root.AddComponent<Ship>();
		Rigidbody rb = root.AddComponent<Rigidbody>();
		rb.useGravity = false;
		CapsuleCollider col = root.AddComponent<CapsuleCollider>();
		col.radius = 0.25f; col.height = 1.4f; col.direction = 2;
		s.Telegraph_LEFT = SeaTelegraph(p + "/TelegraphLeft", new Vector3(0.25f, 0f, 0f), 90f);
		s.Telegraph_RIGHT = SeaTelegraph(p + "/TelegraphRight", new Vector3(-0.25f, 0f, 0f), -90f);
		for (int i = 0; i < 2; i++)
		{
			string b = p + (i == 0 ? "/CanonsFront" : "/CanonsBack");
			SeaTelegraph(b, new Vector3(0f, 0f, i == 0 ? -0.75f : 0.75f), i == 0 ? 180f : 0f);
			AditionalCanons ac = Comp<AditionalCanons>(b);
			ac.FrontCanons = i == 0;
			ac.MyShootPoints = SeaPoints(b + "/ShootPoints", 2, 0.1f, 0f, 0f);
		}
		s.MyShootPoints = Obj(p + "/ShootPoints").transform;
		for (int i = 0; i < 6; i++)
			Obj(p + "/ShootPoints/Gun" + i).transform.localPosition = new Vector3(i < 3 ? 0.22f : -0.22f, 0.08f, -0.4f + 0.4f * (i % 3));
		s.MyShootTargets = SeaPoints(p + "/ShootTargets", 3, 0f, 0.1f, 0.4f);
		s.CrewSpounPoints = SeaPoints(p + "/CrewSpounPoints", 4, 0.1f, 0.12f, 0.25f);
		s.BoardingArea1 = Obj(p + "/BoardingArea1");
		s.BoardingArea1.transform.localPosition = new Vector3(0.45f, 0f, 0f);
		s.BoardingArea1.SetActive(false);
		s.BoardingArea2 = Obj(p + "/BoardingArea2");
		s.BoardingArea2.transform.localPosition = new Vector3(-0.45f, 0f, 0f);
		s.BoardingArea2.SetActive(false);
		// Half the gap to a ship alongside, on the -x board (the boarding places the enemy by it).
		s.BoardingSizer = Obj(p + "/BoardingSizer").transform;
		s.BoardingSizer.localPosition = new Vector3(-0.3f, 0f, 0f);
		s.boardingCollider = Comp<PolygonCollider>(p + "/Deck");
		s.FirstPersonCampos = Obj(p + "/FirstPersonCampos").transform;
		s.FirstPersonCampos.localPosition = new Vector3(0f, 0.04f, 0.5f);
		s.Wheel = Obj(p + "/FirstPersonCampos/Wheel").transform;
		s.MapFP = Obj(p + "/FirstPersonCampos/MapFP");
		s.MapPointFP = Obj(p + "/FirstPersonCampos/MapFP/Point");
		s.MapFP.SetActive(false);
		s.MyNewVisualTransform = Obj(p + "/Visual").transform;
		s.MyVisualTransform = Obj(p + "/Visual/Model").transform;
		s.MyVisualTransform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		s.ParusesModel = Comp<MeshRenderer>(p + "/Visual/Model/Sails");
		s.MyFireSound = Comp<AudioSource>(p + "/Fire");
		s.CameraOffsetGO = Obj(p + "/CameraOffset");
		s.LeftRightDamageCamera = new Transform[8];
		for (int i = 0; i < 8; i++)
		{
			s.LeftRightDamageCamera[i] = Obj(p + "/DamageCams/Cam" + i).transform;
			s.LeftRightDamageCamera[i].localPosition = new Vector3(i < 4 ? 1.5f : -1.5f, 0.4f, -0.6f + 0.4f * (i % 4));
		}
		s.Shoot = Obj(SeaPrefabs + "/MuzzleFlash");
		Comp<H_Flag>(p + "/Flag");
		return root;
	}

	static Telegraph SeaTelegraph(string path, Vector3 pos, float yaw)
	{
		GameObject g = Obj(path);
		g.tag = "Telegraph";
		g.transform.localPosition = pos;
		g.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
		g.AddComponent<MeshRenderer>();
		return g.AddComponent<Telegraph>();
	}

	// n children spread along the hull (z), alternating boards by x.
	static Transform SeaPoints(string path, int n, float x, float y, float dz)
	{
		Transform t = Obj(path).transform;
		for (int i = 0; i < n; i++)
			Obj(path + "/P" + i).transform.localPosition = new Vector3(i % 2 == 0 ? x : -x, y, dz * (i - (n - 1) * 0.5f));
		return t;
	}

	static GameObject SeaBall(string path)
	{
		CanonBall b = Comp<CanonBall>(path);
		b.SplashFX = Obj(SeaPrefabs + "/Splash");
		return b.gameObject;
	}

	// The marker over a ship: 0 aim, 1-3 outline / HP bar / background (each child0/child0 an Image),
	// 6 the faction sign, 8 the player's name.
	static GameObject SeaMarker(string path)
	{
		GameObject m = Obj(path);
		for (int i = 0; i < 9; i++)
		{
			GameObject ch = Obj(path + "/M" + i);
			if (i >= 1 && i <= 3) Comp<Image>(path + "/M" + i + "/A/B").fillAmount = 1f;
			if (i == 8) { ch.AddComponent<Text>(); ch.SetActive(false); }
			if (i == 0) ch.SetActive(false);
		}
		return m;
	}

	static AudioClip[] SeaClips(int n)
	{
		AudioClip[] a = new AudioClip[n];
		for (int i = 0; i < n; i++) a[i] = AudioClip.Create("sea" + i, 1, 1, 44100, false);
		return a;
	}
}
