/*
 * Sea tests each start a fresh game at sea with AtSea, place other ships beside the player's ship
 * with Spawn, then advance input and frames through Game.Run. They check results on hit points,
 * ammunition, money, morale and kill counts. Ships are also damaged directly through DamageShip to
 * test sinking, boarding and quest rules without waiting on gunfire.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Ships and the sea: sailing and the broadside (J13), the bow and stern batteries (J14), loot and
// morale (J15), then the rules of damage, sinking, reload and the AI's choice of targets.
public class SeaTests
{
	// A new game as the player starts it: play, no tutorial, mid difficulty, then off the map to sea.
	static Ship AtSea()
	{
		Game.Start();
		Ship ship = Game.NewGameAtSea();
		// The global map must be closed, so the game is on the sea and not on the map screen.
		Assert.False(NewGlobalMap.MapShowed);
		return ship;
	}

	// An enemy or friend put on the sea at a point relative to the player's ship, as the spawn queue does.
	static Ship Spawn(Vector3 offset, int frac, bool ai = true)
	{
		Vector3 p = T_Core.MyShip.transform.position + offset;
		// Only x and z of the point are passed, which places the ship on the sea plane; the
		// player's own ConfigPanel.FracIndex is used to make a friend.
		T_Core.MySelf.InitShipAsPlayer(-1, 0, 0, frac, p.x, p.z, 0f, false, ai, 0f);
		// The new ship is read from LastSpounedShip right after it is created, before any other
		// spawn can replace it.
		Ship s = T_Core.LastSpounedShip;
		// Zero target speed keeps the spawned ship at its offset unless its AI moves it.
		s.Ship_TargetSpeed = 0f;
		return s;
	}

	/// <summary>
	/// Offset along the ship's transform.right, so a negative d puts the point on the other side.
	/// </summary>
	static Vector3 LeftBoard(Ship s, float d) { return s.transform.right * d; }
	/// <summary>
	/// The bow is taken as -forward here, so Bow(s, 5) puts the point 5 units along the ship's
	/// negative forward axis.
	/// </summary>
	static Vector3 Bow(Ship s, float d) { return -s.transform.forward * d; }

	[Fact]
	public void J13_SailSteerAndBroadsideDamagesTarget()
	{
		Ship me = AtSea();
		Vector3 start = me.transform.position;
		float heading = me.Ship_RotationCurr360;
		// W is pressed twice, one frame apart, and full target speed 1 is expected.
		Game.Run("key W", "frames 1", "key W");
		Assert.Equal(1f, me.Ship_TargetSpeed);
		Game.Run("hold D", "frames 60", "release D");
		// DeltaAngle handles the wrap at 360, so a turn from 355 to 5 degrees counts as 10.
		Assert.True(Mathf.DeltaAngle(heading, me.Ship_RotationCurr360) > 5f);
		Game.Run("frames 100");
		Assert.True((me.transform.position - start).magnitude > 1f);

		// S is pressed twice and the current speed is zeroed, so the ship lies still for the
		// broadside.
		Game.Run("key S", "frames 1", "key S");
		me.Ship_CurrentSpeed = 0f;
		Ship foe = Spawn(LeftBoard(me, 6f), 104);
		foe.is_AI = false; // held still
		int hull = foe.case_HP.Get();
		int ammo = ConfigPanel.Unvrs_item_Count[NewControlling.SelectedAmunition_index].Get();
		// Eight hundred frames allow the guns to reload; the reload label then shows a percentage.
		Game.Run("frames 800");
		Assert.Contains("%", NEW_UI_aditional.singletone.ReloadTimeL.text);
		Game.Run("key Space");
		Assert.False(NewControlling.NoShootsYet);
		Assert.True(ConfigPanel.Unvrs_item_Count[NewControlling.SelectedAmunition_index].Get() < ammo);
		// The shot must leave the selected ammunition count lower, and 120 frames let the balls
		// cross the 6 units to the foe's hull.
		Game.Run("frames 120");
		Assert.True(foe.case_HP.Get() < hull);
	}

	[Fact]
	public void J14_BowBatteryFiresAtHostileInItsCone()
	{
		Ship me = AtSea();
		Ship foe = Spawn(Bow(me, 5f), 104);
		foe.is_AI = false;
		int sails = foe.parus_HP.Get();
		Game.Run("frames 200");
		Assert.True(NEW_UI_aditional.singletone.UI_fight.activeSelf);
		// The bow battery must hit the sails without any key being pressed, and the fight UI must
		// be open.
		Assert.True(foe.parus_HP.Get() < sails);
		int after = foe.parus_HP.Get();
		Game.Run("frames 150");
		// No further sail damage is expected over the next 150 frames.
		Assert.Equal(after, foe.parus_HP.Get());
	}

	[Fact]
	public void J15_LootIsCollectedAndRumRaisesMorale()
	{
		Ship me = AtSea();
		int money = ConfigPanel.Piastr.Get();
		GameObject loot = Object.Instantiate(T_Core.MySelf.PickUpPrefab, me.transform.position + Vector3.right * 0.5f, Quaternion.identity) as GameObject;
		loot.SetActive(true);
		// With Type -1, the pickup must pay 40 into Piastr, which becomes 50 once the difficulty
		// bonus is added.
		loot.GetComponent<PickUp>().Type = -1;
		loot.GetComponent<PickUp>().Count = 40;
		Game.Run("frames 40");
		// A collected pickup is destroyed, and Unity's == reports a destroyed object as null.
		Assert.True(loot == null);
		Assert.Equal(money + 50, ConfigPanel.Piastr.Get()); // a quarter more at mid difficulty

		NewControlling nc = NewControlling.singletone;
		ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.Rum._SysIndex, 10, 0, false, false);
		// Morale is lowered by -60 three times and must end below 20 before the rum is drunk.
		Game.Run("call NewControlling NewControlling ChangeMorale -60 -60 -60", "frames 1");
		float low = nc.Morale.value;
		Assert.True(low < 20f);
		// Drink asks for confirmation, so the message button must be pressed too; one drink must
		// raise morale by exactly 45.
		Game.Run("press Canvas/UI/Morale/Drink", "press Canvas/Message/MsgWin/Buttons/Btn1");
		Assert.Equal(low + 45f, nc.Morale.value);
	}

	// Steered under full sail at another ship, then at a coast tile of the open world, the ship stops at
	// each and never sails into them.
	[Fact]
	public void ShipSteeredAtTheCoastStopsAtIt()
	{
		Ship me = AtSea();
		Ship other = Spawn(Bow(me, 3f), ConfigPanel.FracIndex);
		other.is_AI = false;
		Game.Run("key W", "frames 1", "key W");
		// Each steering step asserts the ships never come closer than about 0.45 units (squared
		// 0.2), and after 15 steps they must be within about 1.41 (squared 2).
		for (int i = 0; i < 15; i++)
		{
			Game.SteerFor(other.transform.position);
			Assert.True((other.transform.position - me.transform.position).sqrMagnitude > 0.2f);
		}
		Assert.True((other.transform.position - me.transform.position).sqrMagnitude < 2f);
		// The coast tile is the CONT_ box collider that contains the point (-31, 0, 36).
		BoxCollider land = ((BoxCollider[])Object.FindObjectsOfType(typeof(BoxCollider)))
			.First(b => b.name.StartsWith("CONT_") && b.bounds.Contains(new Vector3(-31f, 0f, 36f)));
		for (int i = 0; i < 100; i++)
		{
			Game.SteerFor(land.transform.position);
			// The ship must stay more than 0.2 units outside the box at every step and end within
			// 1 unit of it.
			Assert.True(land.bounds.SqrDistance(me.transform.position) > 0.04f);
		}
		Assert.True(land.bounds.SqrDistance(me.transform.position) < 1f);
	}

	[Fact]
	public void ShotDownSailsOpenBoardingAndSunkShipDropsItsLootOnce()
	{
		Ship me = AtSea();
		Ship foe = Spawn(LeftBoard(me, 8f), 104);
		foe.is_AI = false;
		foe.MyLoot = new Loot { Money = 77 };
		// Sail damage leaves a tenth of the maximum; for example, with 500 maximum and 500
		// current, the hit is 450 and 50 remains, which opens both boarding areas.
		foe.DamageShip(0, foe.parus_HP.Get() - foe.Max_HP_parus.Get() / 10, 0, me.UniqueID, false);
		Assert.True(foe.BoardingArea1.activeSelf && foe.BoardingArea2.activeSelf);
		int kills = Journal.Stat_Kills.Get();
		// The hull is hit with 1000 beyond its hit points, then the sunk ship is hit again. The
		// kill count must rise only once and exactly one pickup, holding 77, must drop.
		foe.DamageShip(foe.case_HP.Get() + 1000, 0, 0, me.UniqueID, false);
		foe.DamageShip(10, 0, 0, me.UniqueID, false);
		Assert.True(foe.DEFEATED);
		Assert.False(foe.BoardingArea1.activeSelf);
		Assert.Equal(kills + 1, Journal.Stat_Kills.Get());
		PickUp[] drops = (PickUp[])Object.FindObjectsOfType(typeof(PickUp));
		Assert.Single(drops);
		Assert.Equal(77, drops[0].Count);
		// After 200 frames the wreck is destroyed and removed from Ship.ShipsArray.
		Game.Run("frames 200");
		Assert.True(foe == null);
		Assert.DoesNotContain(foe, Ship.ShipsArray);
	}

	[Fact]
	public void QuestEventMovesOnOnlyWhenItsLastShipIsBeaten()
	{
		Ship me = AtSea();
		NewEvent ev = new NewEvent();
		Ship a = Spawn(LeftBoard(me, 8f), 104), b = Spawn(LeftBoard(me, -8f), 104);
		a.InitedFromHere = b.InitedFromHere = ev;
		a.DamageShip(a.case_HP.Get(), 0, 0, me.UniqueID, false);
		Assert.False(ev.Answer_FORVARD);
		// The first ship is beaten by the player and the second by attacker 0; the event moves on
		// only after both, whoever dealt the last hit.
		b.DamageShip(b.case_HP.Get(), 0, 0, 0, false);
		Assert.True(ev.Answer_FORVARD);
	}

	[Fact]
	public void NoShotWithoutTargetAndAiSparesFriends()
	{
		Ship me = AtSea();
		// With no target, CTRL_Shoot must fire nothing and return 0.
		Assert.Equal(0, me.CTRL_Shoot(NewControlling.SelectedAmunition, true, true, 1f, true, -1f, -1));
		Ship friend = Spawn(LeftBoard(me, 5f), ConfigPanel.FracIndex);
		int sails = me.parus_HP.Get();
		// For 900 frames beside a friend, the player's sails take no damage and no enemy is in
		// range.
		Game.Run("frames 900");
		Assert.Equal(sails, me.parus_HP.Get());
		Assert.Null(NewControlling.EnemyInAGR);
		Ship foe = Spawn(LeftBoard(me, -5f), 104);
		Game.Run("frames 1500");
		Assert.True(me.parus_HP.Get() < sails);
		// The sail hit points stored in H_Core.ARR_parus_HP, at the entry for CaseIndex - 1, must
		// stay equal to the ship's own.
		Assert.Equal(me.parus_HP.Get(), H_Core.ARR_parus_HP[me.CaseIndex - 1].Get());
	}

	[Fact]
	public void SunkPlayerShipIsRaisedByHeal()
	{
		Ship me = AtSea();
		me.DamageShip(me.case_HP.Get() + 5000, 0, 0, 0, false);
		Assert.True(me.DEFEATED && me.WasDestriyed);
		// Healing raises the sunk ship with a quarter of its maximum hull; for example, 1000
		// maximum gives 250.
		T_Core.HEAL_SHIP(false);
		Assert.False(me.DEFEATED);
		Assert.Equal(me.Max_HP_case.Get() / 4, me.case_HP.Get());
		// While the tutorial is on, the hit must leave the hull unchanged.
		TUT.TUT_enabled = true;
		me.DamageShip(100, 100, 1, 0, false);
		TUT.TUT_enabled = false;
		Assert.Equal(me.Max_HP_case.Get() / 4, me.case_HP.Get());
	}
}
