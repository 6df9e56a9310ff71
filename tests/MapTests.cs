using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The world map, the clock and the towns (J10-J12), driven through the start's scene and typed commands.
public class MapTests
{
	static NewGlobalMap Map { get { return NewGlobalMap.singletone; } }

	// A new game (no tutorial, middle difficulty) shows the world map with the ship at its start.
	static void OpenMap()
	{
		Game.Start();
		Game.NewGame();
		Assert.True(NewGlobalMap.MapShowed);
	}

	// The screen point over a map position, through the current (map) camera: it looks straight down, so the
	// ground points of its screen rays are a linear map of the screen point, inverted here from three rays.
	public static string At(float x, float z)
	{
		Camera c = H_camera.CurCamera.GetComponent<Camera>();
		Vector3 o = Ground(c, 0f, 0f), u = Ground(c, 100f, 0f) - o, v = Ground(c, 0f, 100f) - o;
		float d = u.x * v.z - u.z * v.x, px = x - o.x, pz = z - o.z;
		float sx = 100f * (px * v.z - pz * v.x) / d, sy = 100f * (u.x * pz - u.z * px) / d;
		return sx.ToString(CultureInfo.InvariantCulture) + " " + sy.ToString(CultureInfo.InvariantCulture);
	}

	static Vector3 Ground(Camera c, float sx, float sy)
	{
		Ray r = c.ScreenPointToRay(new Vector3(sx, sy, 0f));
		return r.origin - r.direction * (r.origin.y / r.direction.y);
	}

	static Vector3[] Course()
	{
		return Map.WayPoints.Where(w => w.gameObject.activeSelf).Select(w => w.transform.position).ToArray();
	}

	static bool Water(Vector3 p)
	{
		return NewGlobalMap.grid[NewGlobalMap.RealWrldToGridX(p.x), NewGlobalMap.RealWrldToGridY(p.z)] == 0;
	}

	// J10: a tap beyond the long island plans a course around it, the ship sails it while the clock runs, and
	// leaving the map puts the ship at sea where its marker stands.
	[Fact]
	public void TapAcrossLandPlansACourseAroundItAndTheShipSailsIt()
	{
		OpenMap();
		Vector3 start = Map.ShipPointVirtual;
		float hour = NewGlobalMap.DayProc;
		Game.Run("click " + At(1f, 0f), "frames 60");
		Vector3[] course = Course();
		Assert.True(course.Length > 30);
		Assert.All(course, p => Assert.True(Water(p)));
		// The island spans rows 20..50 of columns 84..92: the course passes below or above it.
		Assert.Contains(course, p => p.z < NewGlobalMap.GridToWrldY(20) || p.z > NewGlobalMap.GridToWrldY(51));
		Game.Run("frames 1500");
		Assert.True(NewGlobalMap.SwimTo >= 2);
		Assert.True((Map.ShipPointVirtual - start).magnitude > 0.05f);
		Assert.NotEqual(hour, NewGlobalMap.DayProc);

		Game.Run("press Canvas/UI/Map/Exit/ToSea", "frames 60");
		Assert.False(NewGlobalMap.MapShowed);
		Vector3 sea = T_Core.MyShip.transform.position + NewGlobalMap.OFFSET;
		Assert.True((sea / NewGlobalMap.SCALE_COORD - Map.ShipPoint.position).magnitude < 0.01f);
	}

	// J11: a night passes while the ship sails the map: buffs run down by the hour, wages accrue, the deposit earns on
	// day 8 and the date moves on.
	[Fact]
	public void ADayRunsBuffsDownAccruesWagesAndEarnsTheDeposit()
	{
		OpenMap();
		NewGlobalMap.Day.Set(7);
		NewGlobalMap.DayProc = 22.5f;
		ConfigPanel.Deposite.Set(5000);
		ConfigPanel.TotBufs[0].Set(30);
		int pay = NewControlling.AccumTeamPay;
		Game.Run("click " + At(1f, 0f));
		for (int i = 0; i < 40 && NewGlobalMap.Day.Get() < 8; i++) Game.Run("frames 60");
		Assert.Equal(8, NewGlobalMap.Day.Get());
		Assert.Equal(5100, ConfigPanel.Deposite.Get());
		Assert.Equal(30 - 2 - (int)NewGlobalMap.DayProc, ConfigPanel.TotBufs[0].Get());	// hours 23, 0 and after
		Assert.True(NewControlling.AccumTeamPay >= pay + Team_managment_new.cnt_summ / 2);
		Assert.Contains("Date: 8 ", Game.Screen());
	}

	// J12: the course to a town ends in it; short of standing the entry costs the fee, then the crew asks for its
	// wages; the town's name shows; sailing off leaves it.
	[Fact]
	public void ATownIsReachedEnteredForAFeeAndLeft()
	{
		OpenMap();
		Fractions.Frac2Player[0].Set(AdvCnfg.Frac_town_acces.Get() - 1);
		NewControlling.AccumTeamPay = 200;
		Game.Run("click " + At(-0.2f, -0.1f), "frames 5");
		Assert.Contains(Map.PointsOnMap, p => p.IsTown && p.ClickHighlight.activeSelf);
		for (int i = 0; i < 40 && NewGlobalMap.MapShowed; i++) Game.Run("frames 100");
		Assert.False(NewGlobalMap.MapShowed);
		Game.Run("frames 60");
		Assert.Contains(H_Localization.GetTextLang("cant_enter_town", ""), Game.Screen());
		Assert.False(Events.InTown);
		int money = ConfigPanel.Piastr.Get();
		Game.Run("press Canvas/Message/MsgWin/Buttons/Btn1", "frames 5");
		Assert.Contains("Text: Pay", Game.Screen());
		Game.Run("press Canvas/Message/MsgWin/Buttons/Btn1", "frames 5");
		Assert.True(Events.InTown);
		Assert.Equal(money - AdvCnfg.PortEnterPrice, ConfigPanel.Piastr.Get());
		Assert.Contains("Text: Refuse", Game.Screen());
		int wages = NewControlling.AccumTeamPay;
		Game.Run("press Canvas/Message/MsgWin/Buttons/Btn1", "frames 5");
		Assert.Equal(0, NewControlling.AccumTeamPay);
		Assert.Equal(money - AdvCnfg.PortEnterPrice - wages, ConfigPanel.Piastr.Get());
		Assert.Contains("Port Sable", Game.Screen());
		// Another port's detector, the ship out of its reach, leaves it in this one.
		TownDetector other = new GameObject("Town_1").AddComponent<TownDetector>();
		other.eventLink = Events.Singletone.NewEventsList.Find(e => e.ID == "Town_1");
		other.transform.position = T_Core.MyShip.transform.position + new Vector3(50f, 0f, 0f);
		other.timer = 100f;
		Game.Run("frames 5");
		Assert.True(Events.InTown);
		Object.Destroy(other.gameObject);

		// The ship lies with its bow to sea: set sail and it leaves.
		Game.Run("key W", "key W", "key W", "frames 1500");
		Assert.False(Events.InTown);
		Assert.Null(Events.Town_Event);
		Assert.DoesNotContain("Port Sable", Game.Screen());
	}

	// J12: a port of no faction shows its name all the same.
	[Fact]
	public void ATownOfNoFactionShowsItsName()
	{
		OpenMap();
		Events.Singletone.NewEventsList.Find(e => e.ID == "Town_0").SCR[0].param_int[1] = -1;
		Game.Run("click " + At(-0.2f, -0.1f), "frames 5");
		for (int i = 0; i < 40 && !Events.InTown; i++) Game.Run("frames 100");
		Assert.Contains("TopTitle/Text: Port Sable", Game.Screen());
	}

	// J12: a tap on the south of Saltcliff's mark gives a course to the island's south coast, 0.13 from the town (a
	// tap on land ends on the water nearest the ship): the tap, not that end, marks the town to enter, and so does the
	// same tap on the map reopened. The map offers no skills (their book can't show there). The ship enters the town;
	// its port lies in water, so the map opened there keeps the ship at the town, and a course starts from it.
	[Fact]
	public void ATapOnACoastTownMarksItWhereverItsCourseEnds()
	{
		OpenMap();
		Assert.DoesNotContain("Skills", Game.Screen());
		Vector3 town = new Vector3(-0.7375f, 0f, 0.4f);
		Game.Run("click " + At(-0.77f, 0.34f), "frames 5");
		Assert.True((Map.MySelection.position - town).magnitude > 0.12f);
		Assert.Contains(Map.PointsOnMap, p => p.name == "Town_2_0" && p.ClickHighlight.activeSelf);
		Game.Run("press Canvas/UI/Map/Exit/ToSea", "frames 60", "press Canvas/UI/SwitchToMap/Btn", "frames 30");
		Assert.DoesNotContain(Map.PointsOnMap, p => p.ClickHighlight.activeSelf);
		Game.Run("click " + At(-0.77f, 0.34f), "frames 5");
		Assert.Contains(Map.PointsOnMap, p => p.name == "Town_2_0" && p.ClickHighlight.activeSelf);
		for (int i = 0; i < 40 && NewGlobalMap.MapShowed; i++) Game.Run("frames 500");
		Game.Run("frames 60");
		Assert.True(Events.InTown);
		Game.Run("press Canvas/UI/SwitchToMap/Btn", "frames 30");
		Assert.True((Map.ShipPointVirtual - town).magnitude < 0.03f);
		Game.Run("click " + At(-0.2f, -0.1f), "frames 5");
		Assert.True((Course()[0] - town).magnitude < 0.07f);
	}

	// The course finder keeps off land all the way and finds none into a land-locked cell.
	[Fact]
	public void PathFinderGoesAroundLandAndNeverIntoIt()
	{
		Game.Start();
		MapLoader.singletone.LOAD_MAP(0);
		LctPath path = NewGlobalMap.mesh.GetPath(0, new Vector3(66.5f, 0f, 29.5f), new Vector3(101.5f, 0f, 34.5f), 0.49f, 90f);
		Assert.True(path.Length > 2);
		for (int i = 0; i + 1 < path.Length; i++)
			for (int s = 0; s <= 50; s++)
			{
				Vector3 p = Vector3.Lerp(path[i], path[i + 1], s / 50f);
				Assert.Equal(0, NewGlobalMap.grid[(int)p.x, (int)p.z]);
			}
		Assert.Equal(0, NewGlobalMap.mesh.GetPath(0, new Vector3(66.5f, 0f, 29.5f), new Vector3(88.5f, 0f, 35.5f), 0.49f, 90f).Length);
	}

	// J10: a held drag keeps its hand-drawn course (steps of 0.044 to the very point let go) instead of being replaced by
	// a route planned to the centre of that cell, and the ship sails it.
	[Fact]
	public void AHeldDragKeepsItsDrawnCourse()
	{
		OpenMap();
		Vector3 ship = Map.ShipPointVirtual;
		// Held on the ship until the press counts as a drag (0.2 s), then drawn away from it.
		Game.Run("mouse " + At(ship.x, ship.z), "down", "frames 12");
		for (int i = 1; i <= 10; i++) Game.Run("mouse " + At(ship.x + 0.03f * i, ship.z - 0.01f * i));
		Game.Run("up", "frames 10");
		Vector3[] course = Course();
		Assert.True(course.Length >= 5);
		for (int i = 1; i < course.Length; i++)
			Assert.InRange((course[i] - course[i - 1]).magnitude, 0.043f, 0.045f);
		Vector3 end = new Vector3(ship.x + 0.3f, 0f, ship.z - 0.1f);
		Assert.True((Map.MySelection.position - end).magnitude < 0.003f);
		Game.Run("frames 600");
		Assert.True(Vector3.Dot(Map.ShipPointVirtual - ship, end - ship) > 0.02f * (end - ship).magnitude);
	}

	// A fort whose faction the player stands too low with engages the ship in reach, and lets it go when it leaves.
	[Fact]
	public void AHostileFortEngagesTheShipInReach()
	{
		Game.Start();
		GameObject fort = new GameObject("Fort");
		FortDetector fd = fort.AddComponent<FortDetector>();
		fd.Fraction = 2;
		fd.timer = 100f;
		Fractions.Frac2Player[2].Set(AdvCnfg.Frac_town_acces.Get() - 1);
		fort.transform.position = T_Core.MyShip.transform.position + new Vector3(3f, 0f, 0f);
		Game.Run("frames 2");
		Assert.True(Events.InFortBatllt);
		fort.transform.position += new Vector3(50f, 0f, 0f);
		Game.Run("frames 60");
		Assert.False(Events.InFortBatllt);
	}
}
