using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Boarding (J16), the hero on foot (J17), the scripted landing (J18), the free island landing (J19),
// the ship's cannons and the fort on land (J20); then the deck polygons, the chests and fires, and the
// hero choice.
public class LandingTests
{
	const string Pistols = "LandingCanvas/UI_Land/Pistols";

	// A new game as the player starts it: play, no tutorial, mid difficulty, then off the map to sea.
	static Ship AtSea()
	{
		Game.Start();
		return Game.NewGameAtSea();
	}

	// A landing quest's signal, as Events gives it at the landing point; the level type is rolled on
	// arrival, so the game is started again until the wanted one comes up.
	static Explore Land(int type, string quest = null)
	{
		for (int seed = 1; seed < 60; seed++)
		{
			AtSea();
			Random.InitState(seed);
			NewEvent ev = Events.Singletone.NewEventsList.Find(e => e.ID == quest);
			if (ev != null)
			{
				// The quest taken and standing on its landing point; the ship sails there.
				ev.ENABLE.Set(1); ev.EXE.Set(1);
				Game.Run("frames 40");
				T_Core.MyShip.transform.position = new Vector3(-112f, 0f, -80f) - NewGlobalMap.OFFSET;
			}
			else Explore.ExploreSignal = true;
			Game.Run("frames 80");
			if (Explore.Level_Type == type) return Explore.Singletone;
		}
		throw new Xunit.Sdk.XunitException("no landing of type " + type);
	}

	static void PickPistol() { Game.Run("press " + Pistols + "/PistolSelect(Clone)", "frames 5"); }

	static Skeleton Enemy(Vector3 at)
	{
		Skeleton sk = Object.Instantiate(Explore.Singletone.CrewPrefabSkel, at, Quaternion.identity).GetComponent<Skeleton>();
		Explore.AllEnemOrAllay = (Skeleton[])Object.FindObjectsOfType(typeof(Skeleton));
		return sk;
	}

	[Fact]
	public void J16_BoardAShipWithItsSailsDownFightAndTakeItAsTrophy()
	{
		Ship me = AtSea();
		// A pirate on the left board, held still; chain shot (Q) at it when the board is loaded and aimed,
		// until its crew gives up; then the ship sails alongside it.
		Vector3 p = me.transform.position + me.transform.right * 2.5f;
		T_Core.MySelf.InitShipAsPlayer(-1, 0, 0, 104, p.x, p.z, me.Ship_RotationCurr360, false, true, 0f);
		Ship foe = T_Core.LastSpounedShip;
		foe.is_AI = false;
		Game.Run("key Q");
		Assert.Same(TowarListLoad.FreeAmmoKnippel, NewControlling.SelectedAmunition);
		for (int i = 0; i < 15 && !foe.ESC_SURREND; i++) Game.Run("frames 700", "key Space");
		Assert.True(foe.ESC_SURREND);
		Assert.True(foe.BoardingArea2.activeSelf);
		Game.Run("key W");
		// Steer for its boarding area; sails down when near it.
		for (int i = 0; i < 60 && !Explore.AbordageMode; i++)
			if (Game.SteerFor(foe.BoardingArea2.transform.position) < 1f) Game.Run("key S");
		Assert.True(Explore.AbordageMode);
		Assert.Same(foe, me.UnderAbordage);
		Assert.Contains(Explore.AllEnemOrAllay, s => s.Allay);
		Assert.Contains(Explore.AllEnemOrAllay, s => !s.Allay);
		Assert.Contains("Flintlock pistol", Game.Screen());
		PickPistol();
		float forces = Explore.Singletone.ForcesSlider.value;
		Game.Run("set Canvas/Settings/Window/LockCursorInWindow Toggle isOn true");
		for (int i = 0; i < 40 && !Explore.BoardingFinished; i++) Game.Run("frames 250");
		Assert.True(Explore.BoardingFinished);
		// The cursor kept in the window (the setting) stays free to click the result.
		Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
		Assert.True(Explore.Singletone.ForcesSlider.value > forces);
		string screen = Game.Screen();
		Assert.Contains("BoardingResult/Repair/Text: Repair", screen);
		Assert.Contains("BoardingResult/Trophy/Text: Take the ship", screen);
		int ships = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.SHIP);
		Game.Run("call NewControlling NewControlling AfterBoarTrophyShip", "frames 10");
		Assert.False(NewControlling.singletone.BoardingResult.activeSelf);
		Explore.Singletone.Personague.position = Explore.Singletone.ExitAreaInited.transform.position;
		Game.Run("frames 10");
		Assert.False(Explore.AbordageMode);
		Assert.False(Explore.Singletone.Personague.gameObject.activeSelf);
		Assert.Equal(ships + 1, ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.SHIP));
	}

	[Fact]
	public void J17_HeroAndPistolChosenHeroWalksFightsShootsAndIsHurt()
	{
		AtSea();
		ConfigPanel.AddTovarUNIVERSAL(356, 1, 0, false, false);
		Explore.ExploreSignal = true;
		Game.Run("frames 60");
		Explore ex = Explore.Singletone;
		Assert.Contains("SwitchPers/Woman/Text", Game.Screen());
		Game.Run("press LandingCanvas/UI_Land/SwitchPers/Woman");
		Assert.Same(ex.PersWoman, ex.Pers);
		// A HUD piece that the scene hides during the choice shows once the pistol is picked.
		ex.UI_HideShow = new[] { new GameObject("HUD") };
		PickPistol();
		Assert.False(ex.UI_PistolsPanel.gameObject.activeSelf);
		Assert.True(ex.UI_HideShow[0].activeSelf);
		Vector3 start = ex.Personague.position;
		Game.Run("hold W", "frames 50", "release W", "frames 20");
		Assert.True((ex.Personague.position - start).magnitude > 0.05f);

		// The mouse turns the hero from 315 to 0 degrees (north), up the slope to an enemy standing higher.
		Game.Run("mouse 200 0", "frames 60");
		Assert.Equal(0f, Mathf.DeltaAngle(0f, ex.Personague.eulerAngles.y), 1);
		ex.Personague.position = new Vector3(ex.Personague.position.x, 0f, 2.9f);
		Skeleton far = Enemy(ex.Personague.position + new Vector3(0f, 0f, 0.55f));
		far.DontMove = true;
		Game.Run("frames 90");
		Assert.True(ex.Weapon);
		// A level shot along the camera (aim with the right button, fire on release) passes under it; the
		// mouse moved up tilts the aim onto it.
		Game.Run("down 1", "frames 40", "up 1", "frames 5");
		Assert.Equal(100f, far.HP);
		Game.Run("mouse 200 80", "frames 250", "down 1", "frames 40", "up 1", "frames 5");
		Assert.Equal(100f - 34f, far.HP);

		// An enemy at hand, even one told of a victory (a skeleton has no win pose): it fights back, and
		// sword swings kill it.
		Skeleton sk = Enemy(ex.Personague.position + ex.Personague.forward * 0.06f);
		sk.Victory = 1;
		for (int i = 0; i < 20 && ex.UI_HP.value >= 100f; i++) Game.Run("frames 25");
		Assert.True(ex.UI_HP.value < 100f);
		for (int i = 0; i < 20 && sk != null; i++) Game.Run("click", "frames 30");
		Assert.True(sk == null);

		// An ally whose foe falls on the frame its swing lands hurts no one, not the hero either.
		Skeleton ally = Enemy(ex.Personague.position + new Vector3(0.5f, 0f, -0.5f)), foe = Enemy(ally.transform.position + Vector3.right * 0.05f);
		ally.Allay = true;
		for (int i = 0; i < 500 && !(ally.Attack <= 2.3f && ally.Attack + Time.deltaTime > 2.3f); i++) Game.Run("frames 1");
		foe.DamageIt(500f, true, false, null);
		float hp = ex.UI_HP.value;
		Game.Run("frames 1");
		Assert.Equal(hp, ex.UI_HP.value);

		// A sweep of the mouse past 180 degrees (900 pixels, 202.5): the hero turns back the short way, and
		// the turn clip's speed follows that short turn.
		Game.Run("frames 60", "mouse 1100 80");
		var pars = (Dictionary<string, object>)typeof(Animator).GetField("pars", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ex.Pers);
		Assert.InRange((float)pars["RotSpeed"], 0.1f, 180f * 0.09f);
	}

	[Fact]
	public void J18_ScriptedLandingIsWonThroughTheGateAndLeftToTheShip()
	{
		Explore ex = Land(3, "Frac_0_3");
		NewEvent quest = Explore.ExploreAnsver;
		Assert.NotNull(GameObject.Find("MAINLAND"));
		Assert.Contains("LandQwest/Title: Trap field", Game.Screen());
		PickPistol();
		Game.Run("frames 30");
		Assert.True(ex.Winner);
		ex.Personague.position = new Vector3(-0.12f, 0.28f, 4.05f);
		Game.Run("frames 10");
		Assert.True(GameObject.Find("MainGateFnd").GetComponent<Gates>().Opened);
		ex.Personague.position = new Vector3(-0.12f, 0.28f, 4.283f);
		Game.Run("frames 10");
		Assert.False(Explore.ExploreMode);
		Assert.Null(GameObject.Find("MAINLAND"));
		Assert.Equal("H_Camera_Main", H_camera.CurCamera.name);
		Assert.True(T_Core.MyShip.enabled);
		// The quest hears of the win: its next text opens with the level's win line.
		Assert.Null(Explore.ExploreAnsver);
		Assert.Contains("You crossed the trap field.", Game.Screen());
	}

	[Fact]
	public void J19_IslandOfMap3IsLandedOnExploredAndLeft()
	{
		AtSea();
		MapLoader.singletone.LOAD_MAP(3);
		Island isl = MapController.Instance.Islands[0];
		Vector3 sea = Island.SeaPosition(isl.LandingX, isl.LandingY) - NewGlobalMap.OFFSET;
		T_Core.MyShip.transform.position = sea;
		MapController.Instance.UpdateIslands(-NewGlobalMap.OFFSET);
		Game.Run("frames 60");
		Explore ex = Explore.Singletone;
		Assert.True(ex.FREE_EXPLORE);
		Assert.NotNull(GameObject.Find(isl.Scene));
		const string prompt = "LandingCanvas/ExitToShip/Text: Return to the ship";
		Assert.Contains(prompt, Game.Screen());
		PickPistol();
		Vector3 start = ex.Personague.position;
		Game.Run("hold W", "frames 50", "release W");
		Assert.True((ex.Personague.position - start).magnitude > 0.05f);
		// A fighter comes near the hero, and goes once the hero is far; so does the prompt.
		Game.Run("frames 500");
		Skeleton fighter = Explore.AllEnemOrAllay.Single(s => s != null && s.AutoSpouned);
		Assert.True((fighter.transform.position - ex.Personague.position).magnitude < 1f);
		ex.Personague.position += new Vector3(2f, 0f, 0f);
		Game.Run("frames 5");
		Assert.True(fighter == null);
		Assert.DoesNotContain(prompt, Game.Screen());
		// A crab shot dead pays its piastres once; a shot at its body pays no more.
		Skeleton crab = Object.Instantiate(ex.CradPrefab, ex.Personague.position + Vector3.right * 0.3f, Quaternion.identity).GetComponent<Skeleton>();
		crab.DamageIt(200f, true, false, ex.Personague);
		int piastres = ConfigPanel.Piastr.Get();
		crab.DamageIt(20f, true, false, ex.Personague);
		Assert.Equal(piastres, ConfigPanel.Piastr.Get());
		// Back at the landing, the prompt's key leaves.
		ex.Personague.position = TerrianIniter.NearestExitLanding.GetChild(1).position;
		Game.Run("frames 5");
		Assert.Contains(prompt, Game.Screen());
		Game.Run("key E", "frames 60");
		Assert.False(Explore.ExploreMode);
		Assert.False(ex.FREE_EXPLORE);
		Assert.Null(GameObject.Find(isl.Scene));
		Assert.True((T_Core.MyShip.transform.position - sea).magnitude < 0.01f);
	}

	[Fact]
	public void J20_ShipsCannonsHitTheFortUntilItFallsAndSplashHurtsEnemies()
	{
		Explore ex = Land(8);
		PickPistol();
		Game.Run("key Space", "frames 150");
		Assert.True(Explore.LandFortHP < 100);
		// Volley after volley with a full cannon bar (it refills in 20 s, the fort's own shells would kill
		// the hero meanwhile) bring it down and win the level.
		for (int i = 0; i < 10 && !ex.Winner; i++)
		{
			ex.CanonsReload.fillAmount = 1f;
			Game.Run("key Space", "frames 150");
		}
		Assert.True(ex.Winner);
		Childer level = GameObject.Find("MAINLAND").GetComponent<Childer>();
		Assert.True(level.FortDestr[0].activeSelf && !level.FortUnDestr[0].activeSelf);

		// A shell on the ground: its splash hurts an enemy standing where it lands.
		Skeleton sk = Enemy(ex.Personague.position + Vector3.right * 0.3f);
		sk.DontMove = true;
		LandShoot shell = Object.Instantiate(ex.HitFromShipTelegraph, sk.transform.position, Quaternion.identity).GetComponent<LandShoot>();
		shell.shoot = true;
		Game.Run("frames 90");
		Assert.True(sk == null || sk.HP <= 40f);
	}

	static PolygonCollider Deck(Vector3[] points)
	{
		PolygonCollider c = new GameObject("deck").AddComponent<PolygonCollider>();
		c.SetPoints(points);
		return c;
	}

	static Vector3[] Square(float x0, float z0, float x1, float z1)
	{
		return new[] { new Vector3(x0, 0, z0), new Vector3(x1, 0, z0), new Vector3(x1, 0, z1), new Vector3(x0, 0, z1) };
	}

	static float Area(List<Vector3> p)
	{
		float s = 0f;
		for (int i = 0; i < p.Count; i++) s += p[i].x * p[(i + 1) % p.Count].z - p[i].z * p[(i + 1) % p.Count].x;
		return s * 0.5f;
	}

	[Fact]
	public void DeckUnionMergesOverlapsSharedEdgesAndContainedShapes()
	{
		Game.Start();
		PolygonCollider a = Deck(Square(0, 0, 2, 2));
		Assert.Equal(7f, Area(a.FindPolygonUnion(Square(3, 3, 1, 1))), 3);
		Assert.Equal(3f, Area(Deck(Square(0, 0, 2, 1)).FindPolygonUnion(Square(1, 0, 3, 1).Reverse().ToArray())), 3);
		Assert.Equal(2f, Area(Deck(Square(0, 0, 1, 1)).FindPolygonUnion(Square(1, 0, 2, 1))), 3);
		Assert.Equal(4f, Area(a.FindPolygonUnion(Square(0.5f, 0.5f, 1.5f, 1.5f))), 3);
		Assert.Equal(16f, Area(a.FindPolygonUnion(Square(-1, -1, 3, 3))), 3);
		Assert.Equal(4f, Area(a.FindPolygonUnion(Square(2, 0, 3, 1).Select(v => v + new Vector3(5, 0, 5)).ToArray())), 3);
		Assert.Equal(5f, Area(Deck(Square(0, 1, 3, 2)).FindPolygonUnion(Square(1, 0, 2, 3))), 3);
	}

	[Fact]
	public void BoardingWallsFollowTheMergedDecksAndComeDown()
	{
		Game.Start();
		GameObject mine = new GameObject("mine"), theirs = new GameObject("theirs");
		theirs.transform.position = new Vector3(-0.6f, 0f, 0f);
		theirs.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		PolygonCollider a = mine.AddComponent<PolygonCollider>(), b = theirs.AddComponent<PolygonCollider>();
		a.SetPoints(Square(-0.25f, -0.7f, 0.25f, 0.7f));
		b.SetPoints(Square(-0.25f, -0.5f, 0.25f, 0.5f));
		a.BoardingArea = Square(-0.4f, -0.3f, -0.2f, 0.3f);
		b.BoardingArea = Square(-0.4f, -0.1f, -0.2f, 0.1f);
		// The enemy's outline turned into this ship's frame lies on its -x side.
		Assert.All(b.GetPolygonTransformed(a), v => Assert.True(v.x <= -0.35f + 1e-4f));
		Vector3[] strip = a.GetSmallestBoardingAreaAsPolygon(b);
		Assert.Equal(0.04f, Mathf.Abs(Area(strip.ToList())), 4);
		List<Vector3> path = a.FindPolygonUnion(strip);
		a.SetPoints(path.ToArray());
		path = a.FindPolygonUnion(b.GetPolygonTransformed(a));
		Assert.Equal(0.7f + 0.5f + 0.02f, Area(path), 3);
		a.BuildWallCollider(path.ToArray());
		Transform wall = mine.transform.Find("BoardingWall");
		Assert.Equal(path.Count, wall.childCount);
		a.Clean();
		Game.Run("frames 1");
		Assert.Null(mine.transform.Find("BoardingWall"));
	}

	[Fact]
	public void ChestHoldsTheHeroWhileOpeningGivesOneKeyAndFireSpreadsToItsTrail()
	{
		Explore ex = Land(1);
		PickPistol();
		ChestOpening chest = Game.Find<ChestOpening>();
		ex.Personague.position = chest.OpenArea.position;
		Game.Run("frames 20");
		Assert.True(Explore.LockForChest);
		ex.DamagePlayer(50f);
		Assert.Equal(100f, ex.UI_HP.value);
		Game.Run("frames 120");
		Assert.True(chest.Take1);
		Assert.False(Explore.LockForChest);
		Assert.Equal(1, Explore.LandQwestKeys);
		Game.Run("frames 120");
		Assert.Equal(1, Explore.LandQwestKeys);

		FireTrail fire = new GameObject("fire").AddComponent<FireTrail>();
		GameObject flame = new GameObject("flame");
		flame.transform.SetParent(fire.transform, false);
		flame.SetActive(false);
		FireTrail part = new GameObject("part").AddComponent<FireTrail>();
		part.transform.SetParent(fire.transform, false);
		fire.BurnIt();
		Assert.True(fire.Burned && part.Burned && flame.activeSelf);
	}

	[Fact]
	public void WomanChosenOnTwoLandingsInARowKeepsHerVoiceAndOldPistolEntriesGo()
	{
		AtSea();
		ConfigPanel.AddTovarUNIVERSAL(356, 1, 0, false, false);
		Explore ex = Explore.Singletone;
		for (int i = 0; i < 2; i++)
		{
			Explore.ExploreSignal = true;
			Game.Run("frames 60", "call Explore Explore SwithPlayerToWoman");
			Assert.True(ex.WOMAN_PERS);
			Assert.Equal(1, ex.UI_PistolsPanel.childCount);
			ex.ExitBoarding();
			Game.Run("frames 60");
		}
	}
}
