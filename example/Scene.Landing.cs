/*
 * Builds the landing side of the main scene: the Explore component with its hero, sounds, landing
 * UI and the prefabs it clones, and registers builders for the mainland and island scenes so they
 * are made only when loaded. Prefabs hang under the inactive LandingPrefabs holder,
 * Comp<T>(parent, path) finds or creates each step of a path, and Child places new objects at
 * world positions. Fighter, Support and Bush assemble prefabs from these helpers, and LinkLanding
 * assigns placeholders to Explore's fields that the scene leaves unset.
 */
using UnityEngine;
using UnityEngine.UI;

// The landing area: the Explore component with the hero, the landing UI and the prefabs it spawns
// (crews, crabs, cannon shot markers, barrels, pistol entries), and the landing scenes that Explore
// loads by name: the mainland ("Mainland") and the island details, built in code when loaded.
public static partial class SceneBuilder
{
	public const string MainlandScene = "Mainland";
	/// <summary>
	/// The parent of every Prefab; it is set at the start of BuildLanding, before any Prefab call
	/// in it.
	/// </summary>
	static Transform prefabs;

	static partial void BuildLanding()
	{
		prefabs = Obj("LandingPrefabs").transform;
		// Deactivating the holder keeps every prefab beneath it inactive in the hierarchy.
		Obj("LandingPrefabs").SetActive(false);
		Comp<RenderSettingsSaver>("RenderSettingsSaver");
		Explore ex = Comp<Explore>("Explore");
		ex.mainlandScene = MainlandScene;

		// The hero: body, turning child, the two models with their weapons, and the camera behind.
		GameObject hero = Obj("Explore/Hero");
		ex.Personague = hero.transform;
		// The hero has no gravity and strong drag (10), so it stops soon after it is no longer
		// pushed.
		ex.PersonagueRig = hero.AddComponent<Rigidbody>();
		ex.PersonagueRig.useGravity = false;
		ex.PersonagueRig.drag = 10f;
		// A capsule of radius 0.02 and height 0.08, centred at y 0.04, so it spans y 0 to 0.08
		// above the hero's origin.
		ex.PersonagueCol = Capsule(hero, 0.02f, 0.08f);
		ex.PersonagueSubRot = Obj("Explore/Hero/SubRot").transform;
		ex.PersMen = Model(ex, "Explore/Hero/SubRot/Man", false);
		ex.PersWoman = Model(ex, "Explore/Hero/SubRot/Woman", true);
		ex.PersWoman.gameObject.SetActive(false);
		// The man's model is the one in use at the start; the woman's starts hidden.
		ex.Pers = ex.PersMen;
		GameObject cam = Obj("Explore/Hero/CameraEXPLORE");
		// The camera sits 0.07 above and 0.14 behind the hero.
		cam.transform.localPosition = new Vector3(0f, 0.07f, -0.14f);
		cam.AddComponent<Camera>().fieldOfView = 57f;
		cam.AddComponent<AudioListener>();
		// These three particle systems are created but not stored in any field.
		foreach (string fx in new string[] { "Rain", "Wind", "Start" }) Comp<ParticleSystem>("Explore/Hero/CameraEXPLORE/" + fx);
		ex.ExplorCamera = cam.AddComponent<H_camera>();
		ex.FoliageReactOnIt = new Transform[] { hero.transform, Obj("Explore/FoliageReact1").transform, Obj("Explore/Hero/FoliageReact2").transform };
		ex.BulletTrail = Comp<ParticleSystem>("Explore/BulletTrail");
		ex.BulletHit = Comp<ParticleSystem>("Explore/BulletHit");
		// The hero stays hidden until a landing begins.
		hero.SetActive(false);

		// Clips: every array the code draws from at random needs one entry at least.
		ex.Footstep = Clips(); ex.FootstepStone = Clips(); ex.FootstepSand = Clips(); ex.FootstepBridge = Clips();
		ex.FootstepBoarding = Clips(); ex.SwordHit = Clips(); ex.SwordWhoos = Clips(); ex.Leaves = Clips();
		ex.BlockHit = Clips(); ex.Hurt = Clips(); ex.Might = Clips(); ex.Explosions = Clips(); ex.SkelIdle = Clips();
		ex.SkelHrrr = Clips(); ex.SkelDestroy = Clips(); ex.SkelStep = Clips(); ex.HurtWoman = Clips(); ex.MightWoman = Clips();
		ex.JungleSound = Comp<AudioSource>("Explore/JungleSound");
		ex.BoardingSound = Comp<AudioSource>("Explore/BoardingSound");
		ex.SeaAmbient = Comp<AudioSource>("Explore/SeaAmbient");

		// The landing UI.
		string ui = "LandingCanvas/";
		Comp<Canvas>("LandingCanvas");
		ex.UI_Land = Obj(ui + "UI_Land");
		ex.UI_Land.SetActive(false);
		GameObject sw = Obj(ui + "UI_Land/SwitchPers");
		// SwitchPers is assigned by name through SetField, and its two buttons switch the hero
		// between models.
		SetField(ex, "SwitchPers", sw);
		UIButton(ui + "UI_Land/SwitchPers/Man", "Captain", ex.SwithPlayerToMan);
		UIButton(ui + "UI_Land/SwitchPers/Woman", "Captain's wife", ex.SwithPlayerToWoman);
		sw.SetActive(false);
		ex.UI_PistolsPanel = Obj(ui + "UI_Land/Pistols").transform;
		ex.UI_PistolsPanel.gameObject.SetActive(false);
		ex.UI_HPbar = Obj(ui + "UI_Land/HPbar");
		ex.UI_HPbarShadow = Obj(ui + "UI_Land/HPbarShadow");
		// Bar sets a maximum and then a value: HP starts full at 100 of 100, the forces slider at
		// 0.5 of 1, and both totems empty at 0 of 22.
		ex.UI_HP = Bar(ui + "UI_Land/HPbar/HP", 100f, 100f);
		ex.UI_block = Obj(ui + "UI_Land/Block");
		ex.UI_hit = Obj(ui + "UI_Land/Hit");
		ex.UI_hitL = Obj(ui + "UI_Land/HitL");
		ex.UI_Target = Rect(ui + "UI_Land/Target");
		ex.UI_Shoot = Rect(ui + "UI_Land/Shoot");
		ex.UI_ShootIcon = Comp<Image>(ui + "UI_Land/Shoot/Icon");
		ex.UI_ShootReload = Comp<Image>(ui + "UI_Land/Shoot/Reload");
		ex.UI_CanonZalp = Rect(ui + "UI_Land/CanonZalp");
		ex.CanonsIcon = Comp<Image>(ui + "UI_Land/CanonZalp/Icon");
		ex.CanonsReload = Comp<Image>(ui + "UI_Land/CanonZalp/Reload");
		ex.ForcesBar = Obj(ui + "UI_Land/ForcesBar");
		ex.ForcesSlider = Bar(ui + "UI_Land/ForcesBar/Slider", 1f, 0.5f);
		ex.ForcesBar.SetActive(false);
		ex.Totems = Obj(ui + "UI_Land/Totems");
		ex.TotemL = Bar(ui + "UI_Land/Totems/L", 22f, 0f);
		ex.TotemR = Bar(ui + "UI_Land/Totems/R", 22f, 0f);
		ex.TotPower = Comp<Image>(ui + "UI_Land/Totems/Power");
		// Nine sprite slots, all left empty.
		ex.TotPowIcons = new Sprite[9];
		ex.TotLightL = Obj(ui + "UI_Land/Totems/LightL");
		ex.TotLightR = Obj(ui + "UI_Land/Totems/LightR");
		ex.TotLightBOTH = Obj(ui + "UI_Land/Totems/LightBoth");
		ex.LandQwestWin = Obj(ui + "LandQwest");
		ex.LandQwestTitle = UIText(ui + "LandQwest/Title", "");
		ex.LandQwestDescribe = UIText(ui + "LandQwest/Describe", "");
		ex.LandQwestCounter = Obj(ui + "LandQwest/Counter");
		ex.LandQwestCounterTitle = UIText(ui + "LandQwest/Counter/Title", "");
		ex.CntBar = Bar(ui + "LandQwest/Counter/Bar", 1f, 0f);
		ex.LandQwestWin.SetActive(false);
		ex.ExitToShipFromFreeLanding = Obj(ui + "ExitToShip");
		UIButton(ui + "ExitToShip", "Return to the ship", () => ex.ExitLandDLC());
		ex.ExitToShipFromFreeLanding.SetActive(false);
		ex.MiniMapDLC = Obj(ui + "MiniMapDLC");

		// Pistols on sale in the goods list; an entry shows for each one the player owns.
		ex.PistolsData = new PistolData[] { Pistol("Pistol_1", 34, 3, 1), Pistol("Pistol_2", 45, 3, 2), Pistol("Pistol_3", 40, 4, 4) };
		// The entry prefab gets a Button and Image on itself and a Title text child.
		GameObject entry = Prefab("PistolSelect");
		entry.AddComponent<Button>();
		PistolSelect ps = entry.AddComponent<PistolSelect>();
		ps.Icon = entry.AddComponent<Image>();
		ps.Title = Comp<Text>(entry.transform, "Title");
		ex.UI_PistolSelectPrefab = ps;

		// Prefabs the landing spawns.
		ex.CrewPrefab = new GameObject[11];
		for (int i = 1; i <= 10; i++) ex.CrewPrefab[i] = Fighter("Crew" + i, true, false, (i + 1) / 2);
		ex.CrewPrefabSkel = Fighter("Skeleton", false, false, 1);
		ex.CradPrefab = Fighter("Crab", false, true, 1);
		// The group sizes are 3 for Support and 11 for the village.
		ex.SupportPrefab = Support("Support", 3);
		ex.SupportPrefabWillage = Support("SupportVillage", 11);
		ex.HitFromShipTelegraph = Prefab("HitFromShipTelegraph");
		ex.HitFromShipTelegraph.AddComponent<LandShoot>();
		ex.Barrel = Prefab("BOC_Barrel");
		Capsule(ex.Barrel, 0.015f, 0.04f);
		// The barrel is kinematic, so physics forces never move it.
		ex.Barrel.AddComponent<Rigidbody>().isKinematic = true;
		ex.BushCircle = Bush("BushCircle");
		ex.BushLine = Bush("BushLine");
		ex.Fol_Low = new GameObject[] { Prefab("FolLow") };
		ex.Fol_Mid = new GameObject[] { Prefab("FolMid") };
		ex.Fol_Big = new GameObject[] { Prefab("FolBig") };
		ex.Fol_Larg = new GameObject[] { Prefab("FolLarg") };
		ex.Fol_Huge = new GameObject[] { Prefab("FolHuge") };
		ex.ExitAreaPref = Prefab("ExitArea");
		ex.ExitAreaPrefLand = Prefab("ExitAreaLand");
		ex.ExplosionPrefab = Prefab("Explosion");
		ex.ExplosionPrefabHuge = Prefab("ExplosionHuge");
		ex.HitFromShip = Prefab("HitFromShip");
		ex.SkelSpounPref = Prefab("SkelSpoun");

		UnityPlayer.RegisterScene(MainlandScene, BuildMainland);
		// Each lambda keeps its own island name, so loading Island_2 builds Island_2.
		foreach (string isl in new string[] { "Island_1", "Island_2" }) { string n = isl; UnityPlayer.RegisterScene(n, () => BuildIsland(n)); }
	}

	// An island's detail scene (map 3): its root registers the exit landing (child 1 the hero's
	// spawn, child 2 the way back), trees shown during the landing, a chest.
	static void BuildIsland(string name)
	{
		GameObject root = new GameObject(name);
		TerrianIniterDet det = root.AddComponent<TerrianIniterDet>();
		Transform exit = Child(root.transform, "ExitLanding", new Vector3(0f, 0f, 0f)).transform;
		// Four points P0 to P3 sit under ExitLanding, each 0.05 further in x and 0.1 further in z.
		for (int i = 0; i < 4; i++) Child(exit, "P" + i, new Vector3(0.05f * i, 0f, 0.1f * i));
		det.ExitLanding = exit;
		Child(root.transform, "Trees", Vector3.zero).SetActive(false);
		GameObject chest = Child(root.transform, "Chest", new Vector3(0.3f, 0f, 0.5f));
		// The open area lies 0.04 closer in z than the chest.
		chest.AddComponent<ChestOpening>().OpenArea = Child(chest.transform, "OpenArea", new Vector3(0.3f, 0f, 0.46f)).transform;
	}

	// Fields the scene leaves empty because the code fills or finds them itself: a destroyed object
	// keeps the blank filler off and still compares equal to null, like Unity's missing reference.
	static partial void LinkLanding()
	{
		Explore ex = Comp<Explore>("Explore");
		// Chained assignment gives both fields the same placeholder object.
		ex.ExitAreaInited = ex.DoorOpenAreaInited = NoneObject();
		ex.FireCamp = ex.TotSpoun1 = ex.TotSpoun2 = ex.Escaper = None<Transform>();
		ex.ExplorCamera.FirstEyeCamera = ex.ExplorCamera.SecondEyeCamera = ex.ExplorCamera.CamHolder = NoneObject();
		ex.ExplorCamera.Pan_As_Align_To_Object = ex.ExplorCamera.Rot_As_Fallow_object = None<Transform>();
		ex.ConnectedToTerrian = None<Terrain>();
	}

	// The mainland: its first root carries ExploreAdditionalData and Childer; the rest is what
	// Explore finds by name. Level groups start hidden; Explore shows the one it rolls.
	static void BuildMainland()
	{
		GameObject root = new GameObject("MAINLAND");
		Transform r = root.transform;
		ExploreAdditionalData add = root.AddComponent<ExploreAdditionalData>();
		// The scene's own prefabs sit in a hidden group and go with the scene.
		GameObject pre = Child(r, "Prefabs", Vector3.zero);
		pre.SetActive(false);
		// There are twelve Aztec complexes and four trap kinds, all under the hidden Prefabs
		// group.
		add.Azt_complx = new GameObject[12];
		for (int i = 0; i < 12; i++) add.Azt_complx[i] = Child(pre.transform, "Aztec" + i, Vector3.zero);
		add.Trap = Child(pre.transform, "Trap", Vector3.zero); add.TrapMud = Child(pre.transform, "TrapMud", Vector3.zero);
		add.TrapCirc = Child(pre.transform, "TrapCirc", Vector3.zero); add.TrapCircMud = Child(pre.transform, "TrapCircMud", Vector3.zero);
		Childer ch = root.AddComponent<Childer>();
		ch.LevelTYPE = new GameObject[9];
		// All nine level groups start hidden.
		for (int i = 0; i < 9; i++) { ch.LevelTYPE[i] = Child(r, "Level" + i, Vector3.zero); ch.LevelTYPE[i].SetActive(false); }
		Transform marks = Child(ch.LevelTYPE[0].transform, "EnemyMarks", Vector3.zero).transform;
		// Only level 0 gets the 24 enemy marks.
		for (int i = 0; i < 24; i++) Child(marks, "Mark" + i, Vector3.zero);
		foreach (int t in new int[] { 1, 6 })
			for (int i = 0; i < 3; i++)
			{
				// Three chests each are placed on levels 1 and 6, 0.6 apart in x. For example,
				// chest 2 is at x 0.6, z 3.95, and its open area is 0.04 nearer in z at the same
				// world height.
				GameObject chest = Child(ch.LevelTYPE[t].transform, "Chest" + i, new Vector3(-0.6f + 0.6f * i, 0.2661f, 3.75f + 0.1f * i));
				chest.AddComponent<ChestOpening>().OpenArea = Child(chest.transform, "OpenArea", chest.transform.position + new Vector3(0f, 0f, -0.04f)).transform;
			}
		// The village's five stores, each with a powder barrel beside it to blow up.
		for (int i = 0; i < 5; i++)
		{
			// The five stores run from x -0.9 to 0.9 in steps of 0.45 on level 2. Each has a
			// hidden flame and a barrel offset by +0.03 in x and -0.03 in z.
			Vector3 at = new Vector3(-0.9f + 0.45f * i, 0.127f, 2.6f);
			GameObject fire = Child(ch.LevelTYPE[2].transform, "Fire" + i, at);
			fire.AddComponent<FireTrail>().Final = true;
			Child(fire.transform, "Flame", at).SetActive(false);
			GameObject barrel = Child(ch.LevelTYPE[2].transform, "BOC_Barrel" + i, at + new Vector3(0.03f, 0f, -0.03f));
			Capsule(barrel, 0.015f, 0.04f);
			barrel.AddComponent<Rigidbody>().isKinematic = true;
		}
		ch.CentralBG = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			ch.CentralBG[i] = Child(r, "CentralBG" + i, Vector3.zero);
			Child(ch.CentralBG[i].transform, "Look", Vector3.zero);
			Child(ch.CentralBG[i].transform, "GateOpen", Vector3.zero).SetActive(false);
			// Each central backdrop has a Look point and a hidden GateOpen; all five backdrops
			// start hidden.
			ch.CentralBG[i].SetActive(false);
		}
		ch.HousesCheckAsAztectNoFoliage = new Transform[] { Child(r, "House0", new Vector3(-0.8f, 0.127f, 2.5f)).transform, Child(r, "House1", new Vector3(0.7f, 0.127f, 2.5f)).transform };
		Transform t1 = Child(r, "Totem1", new Vector3(-1.2f, 0.2661f, 3.7f)).transform;
		Transform t2 = Child(r, "Totem2", new Vector3(1.1f, 0.2661f, 3.7f)).transform;
		// Four hidden effects are created per totem, each at its totem's position.
		ch.TotFxL = Group(t1, "Fx", 4, false);
		ch.TotFxR = Group(t2, "Fx", 4, false);
		ch.TotLinkL = Link(r, "TotLinkL", new Vector3(-0.7f, 0.2661f, 4.1f));
		ch.TotLinkR = Link(r, "TotLinkR", new Vector3(0.5f, 0.2661f, 4.1f));
		Transform fort = ch.LevelTYPE[8].transform;
		// Level 8 holds the intact fort, two hidden ruin pieces, a shooting point with two
		// muzzles, and a hit point with two spots.
		ch.FortUnDestr = new GameObject[] { Child(fort, "Fort", new Vector3(0f, 0.6f, 5f)) };
		ch.FortDestr = Group(fort, "FortRuin", 2, false);
		Transform shootFrom = Child(fort, "FORT_SHOOT_POINT", new Vector3(0f, 0.65f, 5f)).transform;
		Child(shootFrom, "Muzzle0", new Vector3(-0.1f, 0.65f, 5f)); Child(shootFrom, "Muzzle1", new Vector3(0.1f, 0.65f, 5f));
		Transform hitHere = Child(fort, "FORT_HIT_HERE", new Vector3(0f, 0.6f, 4.9f)).transform;
		Child(hitHere, "Hit0", new Vector3(-0.15f, 0.6f, 4.9f)); Child(hitHere, "Hit1", new Vector3(0.15f, 0.62f, 4.9f));
		Child(r, "FireCamp", new Vector3(0.3f, 0.127f, 2.5f));
		Child(r, "EscapeLand", new Vector3(0.05f, 0.023f, 0.8f));
		// The main gate foundation carries the Gates component.
		Child(r, "MainGateFnd", new Vector3(-0.12f, 0.2872f, 4.3f)).AddComponent<Gates>();
	}

	static GameObject Child(Transform parent, string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		// The parent is set first and the world position afterwards, so pos is always a world
		// position, whatever the parent's own position.
		go.transform.SetParent(parent, false);
		go.transform.position = pos;
		return go;
	}

	static GameObject[] Group(Transform parent, string name, int n, bool active)
	{
		GameObject[] g = new GameObject[n];
		// Objects are named name0, name1 and so on, all placed at the parent's world position with
		// the given active state.
		for (int i = 0; i < n; i++) { g[i] = Child(parent, name + i, parent.position); g[i].SetActive(active); }
		return g;
	}

	static TotLink Link(Transform parent, string name, Vector3 pos)
	{
		GameObject go = Child(parent, name, pos);
		TotLink link = go.AddComponent<TotLink>();
		// There are 36 kinematic pieces, each 0.01 further in x, so the last one is 0.35 from pos.
		link.Childs = new Transform[36];
		for (int i = 0; i < 36; i++)
		{
			GameObject piece = Child(go.transform, "Piece" + i, pos + new Vector3(0.01f * i, 0f, 0f));
			piece.AddComponent<Rigidbody>().isKinematic = true;
			link.Childs[i] = piece.transform;
		}
		return link;
	}

	// A prefab: kept out of the scene, cloned into it by Instantiate.
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		// The prefab stays active itself; only its holder is inactive.
		go.transform.SetParent(prefabs, false);
		return go;
	}

	static CapsuleCollider Capsule(GameObject go, float radius, float height)
	{
		CapsuleCollider c = go.AddComponent<CapsuleCollider>();
		// The centre sits at half the height, so the capsule's bottom is at the object's origin.
		c.radius = radius; c.height = height; c.center = new Vector3(0f, height * 0.5f, 0f);
		return c;
	}

	// A fighter prefab: a human crew member, a skeleton or a crab, with what Skeleton reads.
	static GameObject Fighter(string name, bool human, bool crab, int rank)
	{
		GameObject go = Prefab(name);
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = false; rb.drag = 10f;
		Skeleton sk = go.AddComponent<Skeleton>();
		sk.HumanMode = human; sk.IsCrabe = crab; sk.Rank = rank;
		if (crab)
		{
			// A crab uses a larger capsule (0.05 by 0.1), a legacy Animation and its own death
			// sound.
			Capsule(go, 0.05f, 0.1f);
			go.AddComponent<Animation>();
			sk.CrabeDeathSound = go.AddComponent<AudioSource>();
		}
		else
		{
			Capsule(go, 0.02f, 0.08f);
			// Other fighters use the hero's capsule size and an Animator on a "Model" child, with
			// a single clip.
			sk.MyAnim = Comp<Animator>(go.transform, "Model");
			// A skeleton's swing clip outlasts its hit at 1.3 s.
			AnimationClip swing = new AnimationClip { name = "Attack1", length = 1.5f };
			sk.MyAnim.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { swing } };
			sk.BlockSparks = Comp<ParticleSystem>(go.transform, "Model/Sparks");
			sk.ShootPFX = Comp<ParticleSystem>(go.transform, "Model/Muzzle");
		}
		if (!human && !crab)
		{
			// The bones it falls apart into and the rags on them (the hat, 3, flies off first).
			sk.Bones = new GameObject[14]; sk.OldCloth = new GameObject[11];
			// The bones start hidden with BoneFly ready. The rags stay visible with BoneFly
			// disabled until it is turned on.
			for (int i = 0; i < 14; i++) { sk.Bones[i] = Child(go.transform, "Bone" + i, Vector3.zero); sk.Bones[i].AddComponent<BoneFly>(); sk.Bones[i].SetActive(false); }
			for (int i = 0; i < 11; i++) { sk.OldCloth[i] = Child(go.transform, "Cloth" + i, Vector3.zero); sk.OldCloth[i].AddComponent<BoneFly>().enabled = false; }
		}
		sk.NearestTargArg = None<Transform>();
		sk.UnityHighlight = Comp<SpriteRenderer>(go.transform, "Highlight");
		Transform pips = Comp<SpriteRenderer>(sk.UnityHighlight.transform, "Pips").transform;
		// The highlight gets seven pip sprites under "Pips".
		for (int i = 0; i < 7; i++) Comp<SpriteRenderer>(pips, "Pip" + i);
		return go;
	}

	// Allies sent ashore on types 1, 7 and 8: a group of allied crew.
	static GameObject Support(string name, int n)
	{
		GameObject go = Prefab(name);
		for (int i = 0; i < n; i++)
		{
			// Allies are human rank-3 fighters spaced 0.05 apart in x. Odd-numbered ones sit 0.03
			// further in z, which staggers the row.
			GameObject f = Fighter(name + i, true, false, 3);
			f.transform.SetParent(go.transform, false);
			f.transform.position = new Vector3(-0.25f + 0.05f * i, 0.023f, 1.0f + 0.03f * (i % 2));
			// Each member is flagged as an ally.
			f.GetComponent<Skeleton>().Allay = true;
		}
		return go;
	}

	static GameObject Bush(string name)
	{
		GameObject go = Prefab(name);
		go.AddComponent<FoliageDestr>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Foliage>();
		// Far away a flat billboard stands in for the bush.
		MyLOD lod = go.AddComponent<MyLOD>();
		// NotLOLDED is the close model and BBoard the billboard renderer; the MeshRenderer on the
		// root supplies the fade material.
		lod.LOD_jump = 1f;
		lod.GetFadeInMtrl = go.GetComponent<MeshRenderer>();
		lod.NotLOLDED = Child(go.transform, "Model", Vector3.zero);
		lod.BBoard = Comp<MeshRenderer>(go.transform, "Billboard");
		return go;
	}

	// A hero model: its animator, weapons, lantern, block sparks and sword damage groups.
	static Animator Model(Explore ex, string path, bool woman)
	{
		Animator a = Comp<Animator>(path);
		GameObject rapire = Obj(path + "/Rapire"), pistol = Obj(path + "/Pistol"), fonar = Obj(path + "/Fonar");
		ParticleSystem sparks = Comp<ParticleSystem>(path + "/BlockSparks");
		GameObject sword = Obj(path + "/SwordDamage"), leg = Obj(path + "/SwordDamageLeg");
		sword.transform.localPosition = new Vector3(0f, 0.04f, 0.04f);
		leg.transform.localPosition = new Vector3(0f, 0.01f, 0.03f);
		sword.AddComponent<SwordDamage>(); leg.AddComponent<SwordDamage>();
		// Both sword damage groups start hidden.
		sword.SetActive(false); leg.SetActive(false);
		// The left hand rests on a point at the hip; the head looks that way.
		a.gameObject.AddComponent<IK_hand>().targ = Obj(path + "/HandTarget").transform;
		Obj(path + "/HandTarget").transform.localPosition = new Vector3(-0.01f, 0.04f, 0.02f);
		if (woman) { ex.WOM_Rapire = rapire; ex.WOM_Pistol = pistol; ex.WOM_Fonar = fonar; ex.WOM_BlockSparks = sparks; ex.WOM_MySwordDamageGroup = sword; ex.WOM_MySwordDamageGroupLeg = leg; }
		else { ex.Rapire = rapire; ex.Pistol = pistol; ex.Fonar = fonar; ex.BlockSparks = sparks; ex.MySwordDamageGroup = sword; ex.MySwordDamageGroupLeg = leg; ex.ShootPFX = Comp<ParticleSystem>(path + "/Pistol/Muzzle"); }
		return a;
	}

	/// <summary>
	/// A one-sample mono clip at 44100 Hz, used as the single entry.
	/// </summary>
	static AudioClip[] Clips() { return new AudioClip[] { AudioClip.Create("clip", 1, 1, 44100, false) }; }

	static T Comp<T>(Transform parent, string path) where T : Component
	{
		Transform t = parent;
		// Each segment is looked up among the current object's direct children and created if
		// missing. "Model/Sparks" therefore makes Model first if needed, and later paths through
		// Model reuse the same object.
		foreach (string n in path.Split('/'))
		{
			Transform c = t.Find(n);
			if (c == null) { c = new GameObject(n).transform; c.SetParent(t, false); }
			t = c;
		}
		T comp = t.GetComponent<T>();
		// An existing component is returned rather than added again, so repeated calls give the
		// same instance.
		return comp != null ? comp : t.gameObject.AddComponent<T>();
	}

	static Slider Bar(string path, float max, float value)
	{
		Slider s = Comp<Slider>(path);
		s.maxValue = max; s.value = value;
		return s;
	}

	static RectTransform Rect(string path) { return Comp<RectTransform>(path); }

	static PistolData Pistol(string id, int damage, int reload, int shoots)
	{
		PistolData p = new PistolData();
		SetField(p, "id", id); SetField(p, "damage", damage); SetField(p, "reload", reload); SetField(p, "shoots", shoots);
		return p;
	}
}
