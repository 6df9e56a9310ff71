using UnityEngine;
using Xunit;

// Events, quests, the quest board and the tutorial (J3, J21, J22, start of J18).
public class QuestTests
{
	const string Board = "Canvas/UI/Conf/Qwest", Win = "Canvas/EventWin", Msg = "Canvas/Message/MsgWin/Buttons/";

	static NewEvent Ev(string id) { return Events.Singletone.NewEventsList.Find(e => e.ID == id); }

	static bool WinShown() { return M_Event_ResultWin.singletone.MySelf.activeSelf; }

	// A new game (no tutorial, low difficulty), then sailed on the map into Town_0 (faction 0).
	static void InTown()
	{
		Game.Start();
		Game.NewGame(2);
		Enter("Town_0");
	}

	// Opens the map, taps the town and sails there; the map closes on arrival and its TownDetector enters it.
	static void Enter(string town)
	{
		if (!NewGlobalMap.MapShowed) Game.Run("press Canvas/UI/SwitchToMap/Btn", "frames 60");
		var flo = Ev(town).SCR[0].param_flo;
		Game.Run("click " + MapTests.At(flo[0] / NewGlobalMap.SCALE_COORD, flo[1] / NewGlobalMap.SCALE_COORD), "frames 5");
		for (int i = 0; i < 200 && NewGlobalMap.MapShowed; i++) Game.Run("frames 100");
		Game.Run("frames 60");
		Assert.Same(Ev(town), Events.Town_Event);
	}

	// The Quests button opens the board, or closes it when it is open.
	static void TakeQuest(int n)
	{
		if (!QWEST_window.singletone.MyWindow.activeSelf) Game.Run("press Canvas/UI/Town/Quests", "frames 2");
		Game.Run("press " + Board + "/Quest" + n, "frames 2");
	}

	// J22: the board shows the faction's reputation and quests; a quest starts with its offer.
	[Fact]
	public void QuestBoardShowsQuestsAndStartsOne()
	{
		InTown();
		// The starter quest save was read line for line: the towns keep their price percent.
		Assert.Equal(110, Ev("Town_1").SCR[0].param_int_save.Get());
		Game.Run("press Canvas/UI/Town/Quests", "frames 2");
		string screen = Game.Screen();
		Assert.Contains("Royal Navy: Courier run", screen);
		Assert.Contains("Quest0/State: Available", screen);
		// A second press closes the board, a third opens it again.
		Game.Run("press Canvas/UI/Town/Quests", "frames 2");
		Assert.Contains("inactive", Game.Run("find " + Board));
		Game.Run("press Canvas/UI/Town/Quests", "frames 2");
		Game.Run("press " + Board + "/Quest0", "frames 2");
		Assert.Equal(1, Ev("Frac_0_1").ENABLE.Get());
		screen = Game.Screen();
		Assert.Contains("Carry the sealed letters", screen);
		Assert.Contains("EventWin/Decline/Text", screen);
	}

	// Issue 19: the board of each map-0 town starts each of its quests (its text opens) and the top bar counts the other two, all three after a decline.
	[Fact]
	public void EveryMapZeroBoardStartsItsQuests()
	{
		InTown();
		foreach (NewEvent t in Events.Singletone.NewEventsList.FindAll(e => e.SCR[0].cmd == 34 && e.SCR[0].param_int[0] == 0))
			for (int n = 0; n < 3; n++)
			{
				Events.InTownFortFraction = t.SCR[0].param_int[1];
				TakeQuest(n);
				Assert.True(WinShown(), t.ID + " quest " + n);
				Assert.Equal("2", ConfigPanel.Singleton.AvailableQwestsCounter.text);
				Game.Run("press " + Win + "/Decline", "frames 2", "press Canvas/UI/ConfigButtons/Back", "frames 2");
				Assert.Equal("3", ConfigPanel.Singleton.AvailableQwestsCounter.text);
			}
	}

	// J22: faction services act: repair to 70%; in the faction 5 town the bank takes the cash (1000) on deposit.
	[Fact]
	public void QuestBoardRepairService()
	{
		InTown();
		Ship me = T_Core.MyShip;
		me.case_HP.Set(me.Max_HP_case.Get() / 10);
		Game.Run("press Canvas/UI/Town/Quests", "frames 2", "press " + Board + "/Spec0/Btn", "frames 2");
		Assert.True(me.case_HP.Get() >= me.Max_HP_case.Get() * 7 / 10);
		// The free ammo top-up leaves the ship light enough to sail on to the faction 5 town.
		Game.Run("press Canvas/UI/ConfigButtons/Back", "frames 2");
		Enter("Town_5");
		Game.Run("press Canvas/UI/Town/Quests", "frames 2", "press " + Board + "/Spec5/Btn", "frames 2");
		Assert.Equal(1000, ConfigPanel.Deposite.Get());
	}

	// J21: declining resets the event; accepting gives the offer's reward and moves it on; arriving
	// opens the next text, whose choice keeps Accept off until a reward is picked, and only the pick is given;
	// the quest's cooldown follows.
	[Fact]
	public void EventTextRewardsAcceptDeclineAndChoice()
	{
		InTown();
		NewEvent q = Ev("Frac_0_1");
		TakeQuest(0);
		Game.Run("press " + Win + "/Decline", "frames 2");
		Assert.Equal(0, q.ENABLE.Get());
		Assert.False(WinShown());

		int money = ConfigPanel.Piastr.Get();
		TakeQuest(0);
		Assert.Contains("+200", Game.Screen());
		Accept();
		Assert.Equal(money + 200, ConfigPanel.Piastr.Get());
		Assert.Equal((int)CommandTypes.GoToEvent, q.SCR[q.EXE.Get()].cmd);

		Enter("Town_1");
		Game.Run("frames 40");
		Assert.True(WinShown());
		Assert.Contains("choose_trophy", Game.Screen().Replace("Choose your reward:", "choose_trophy"));
		Assert.False(M_Event_ResultWin.singletone.Accept.interactable);
		int astra = ConfigPanel.GetTowarCountUNIVERSAL(44);
		money = ConfigPanel.Piastr.Get();
		Game.Run("press " + Win + "/Rewards/Slot1", "frames 2");
		Assert.True(M_Event_ResultWin.singletone.Accept.interactable);
		Accept();
		Assert.Equal(astra + 3, ConfigPanel.GetTowarCountUNIVERSAL(44));
		Assert.Equal(money, ConfigPanel.Piastr.Get());
		Assert.Equal(0, q.ENABLE.Get());
		Assert.Equal(1, Ev("Frac_0_1_culldown").ENABLE.Get());
		Assert.Equal(3, Ev("Frac_0_1_culldown").DaysTo_Block.Get());
		Assert.Equal(30, Fractions.Frac2Player[0].Get());
		// The cooldown runs out day by day.
		Game.Run("call NewGlobalMap NewGlobalMap NextDay", "call NewGlobalMap NewGlobalMap NextDay");
		Assert.Equal(1, Ev("Frac_0_1_culldown").ENABLE.Get());
		Game.Run("call NewGlobalMap NewGlobalMap NextDay");
		Assert.Equal(0, Ev("Frac_0_1_culldown").ENABLE.Get());
	}

	// J3: the tutorial starts on its own saves, its steps advance with Accept and the player's
	// actions, and skipping asks, then ends it.
	[Fact]
	public void TutorialStepsAdvanceAndSkipEndsIt()
	{
		Game.Start();
		Game.Run("press Canvas/Menu/Tutorial", "frames 120");
		Assert.True(TUT.TUT_enabled);
		Assert.Contains("Welcome aboard", Game.Screen());
		Accept();
		Assert.Equal(2, TUT.proc);
		Game.Run("press Canvas/UI/Map/Exit/ToSea", "frames 120");
		Assert.Equal(3, TUT.proc);
		Assert.Contains("Raise the", Game.Screen());
		Accept();
		Assert.True(TUT.Lock_RotationShip);
		Game.Run("key W", "frames 30");
		Assert.Equal(5, TUT.proc);
		Assert.Contains("Turn the ship", Game.Screen());
		Game.Run("press Canvas/UI/NewTutorial/Skip", "frames 2");
		Assert.Contains("Leave the tutorial?", Game.Screen());
		Game.Run("press " + Msg + "Btn1", "frames 120");
		Assert.False(TUT.TUT_enabled);
		Assert.Equal(-1, TUT.proc);
	}

	// J18 (start): a landing quest's landing point starts the scripted landing when the ship reaches it by a course
	// tapped on the map (ending on a cell centre, 0.032 off the point), with the repair service's free ammo aboard.
	[Fact]
	public void LandingQuestStartsLandingAtItsPoint()
	{
		InTown();
		NewEvent q = Ev("Frac_0_3");
		Game.Run("press Canvas/UI/Town/Quests", "frames 2", "press " + Board + "/Spec0/Btn", "frames 2");
		TakeQuest(2);
		Accept();
		Assert.Equal((int)CommandTypes.LandingPoint, q.SCR[q.EXE.Get()].cmd);
		Game.Run("press Canvas/UI/ConfigButtons/Back", "frames 2", "press Canvas/UI/SwitchToMap/Btn", "frames 100");
		Game.Run("click " + MapTests.At(-0.345f, -0.25f), "frames 5");
		Vector3 was;
		do { was = NewGlobalMap.singletone.ShipPointVirtual; Game.Run("frames 200"); } while (NewGlobalMap.singletone.ShipPointVirtual != was);
		Game.Run("press Canvas/UI/Map/Exit/ToSea", "frames 100");
		Assert.Same(q, Explore.ExploreAnsver);
		Assert.True(Explore.ExploreMode || Explore.Singletone.LandQwestWin.activeSelf);
	}

	static void Accept() { Game.Run("press " + Win + "/Accept", "frames 2"); }

	// J22: the faction 6 town on map 0 is reached by a tapped course; its ammunition service tops the free ammo up to 30.
	// Sailing on, Port Sable is entered; the journal names the ammunition.
	[Fact]
	public void AmmunitionServiceActsInAMapZeroTown()
	{
		Game.Start();
		Game.NewGame();
		Game.Run("click " + MapTests.At(0.45f, -0.356f), "frames 5");
		for (int i = 0; i < 120 && !Events.InTown; i++) Game.Run("frames 100");
		Assert.Contains("Northern Crown", Game.Screen());
		Game.Run("press Canvas/UI/Town/Quests", "frames 2", "press " + Board + "/Spec6/Btn", "frames 2");
		Assert.Equal(30, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Free_ammo_dominion._SysIndex, 0));
		Game.Run("press Canvas/UI/ConfigButtons/Back", "frames 2");
		Enter("Town_0");
		Game.Run("press Canvas/UI/JournalBtn/Icon", "press Canvas/UI/Journal/Tabs/Goods", "frames 2");
		Assert.Contains("Crown shot 30", Game.Screen());
	}

	// A quest's sea fight waits on the map's fight bar; taking it out of town leaves the map and spawns the
	// raiders next to the ship, and beating both opens the victory text.
	[Fact]
	public void QuestShipsSpawnFromFightBarAndTheirDefeatMovesTheQuestOn()
	{
		InTown();
		NewEvent q = Ev("Frac_0_2");
		TakeQuest(1);
		Accept();
		Assert.Equal((int)CommandTypes.SpawnShips, q.SCR[q.EXE.Get()].cmd);
		Game.Run("press Canvas/UI/SwitchToMap/Btn", "frames 120");
		Assert.Equal(1, Events.FightBAR_cnt);
		// Out of the town (no ships come there), then the fight taken.
		Game.Run("click " + MapTests.At(-0.1f, -0.2f), "frames 300", "press Canvas/UI/Map/FightBar/Slot0/Icon", "frames 200");
		Assert.False(NewGlobalMap.MapShowed);
		Ship[] raiders = System.Array.FindAll(Ship.ShipsArray, s => s != null && s.InitedFromHere == q);
		Assert.Equal(2, raiders.Length);
		foreach (Ship s in raiders) s.COuntItQuest(true, true, true);
		Game.Run("frames 5");
		Assert.Contains("The raiders are beaten", Game.Screen());
	}

	// Left alone for a day's sailing, the fight bar encounter is gone and its quest fails (back on the board).
	[Fact]
	public void FightBarTimeoutFailsTheQuest()
	{
		InTown();
		NewEvent q = Ev("Frac_0_2");
		TakeQuest(1);
		Accept();
		// A day's sailing on the map, away from the town.
		Game.Run("press Canvas/UI/SwitchToMap/Btn", "frames 120", "click " + MapTests.At(0.5f, 0.2f), "frames 1500");
		Assert.Equal(0, q.ENABLE.Get());
		Assert.Equal(0, Events.FightBAR_cnt);
	}

	// A quest in progress comes back after a restart.
	[Fact]
	public void QuestStateSurvivesRestart()
	{
		InTown();
		TakeQuest(0);
		Accept();
		TakeQuest(1);
		Game.Run("frames 100");	// the game saves at most once a second
		Accept();
		Game.Start(keepSaves: true);
		Assert.Equal(1, Ev("Frac_0_1").ENABLE.Get());
		Assert.Equal(2, Ev("Frac_0_1").EXE.Get());
		Assert.Equal(1, Ev("Frac_0_2").ENABLE.Get());
	}
}
