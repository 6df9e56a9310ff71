using System.Globalization;
using System.IO;
using Assets.GameClients;
using UnityEngine;
using Xunit;

// Core game state: start, new game and its dialogs, pause menu, save and load, slow motion (J1, J2, J7, J4, J5, J6).
public class CoreTests
{
	static string UserDir { get { return Path.Combine(Game.SaveDir, GenericGameClient.Uname()); } }

	static int Piastr { get { return ConfigPanel.Piastr.Get(); } }

	static void Press(string path) { Game.Run("press " + path); }


	// J1: a first run writes the starter saves, loads them and shows the main menu with the version.
	[Fact]
	public void FirstRunWritesStarterSavesAndShowsMenu()
	{
		Game.Start();
		foreach (string f in new[] { "nw_settings", "nw_save0", "nw_save2", "nw_save01", "nw_save21" })
			Assert.True(File.Exists(Path.Combine(Game.SaveDir, "default", f + ".save")), f);
		string screen = Game.Screen();
		Assert.Contains("Canvas/Menu/Version: " + Application.version, screen);
		Assert.Contains("Canvas/UI/TopBar/Piastr: 1000", screen);
		Assert.Equal(10, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex));
		Assert.Equal("Captain", H_profile.singletone.PlayName.text);
	}

	// J2, J7: play asks for the tutorial, then the difficulty (each dialog shows its text and button labels); the answer
	// closes the dialog, sets the difficulty and the map shows with the ship at its start.
	[Fact]
	public void NewGameAsksTutorialAndDifficultyThenShowsMap()
	{
		const string Msg = "Canvas/Message/MsgWin";
		Game.Start();
		Press("Canvas/Menu/Play");
		string screen = Game.Screen();
		Assert.Contains(Msg + "/Scroll/Content/Text: You have not sailed before. Start with the tutorial?", screen);
		Assert.Contains(Msg + "/Buttons/Btn1/Text: Yes", screen);
		Assert.Contains(Msg + "/Buttons/Btn2/Text: No", screen);
		Assert.DoesNotContain(Msg + "/Buttons/Btn3/Text", screen);
		Press(Msg + "/Buttons/Btn2");
		screen = Game.Screen();
		Assert.Contains("Content/Text: Choose how hard the game should be.", screen);
		Assert.Contains("Btn3/Text: Normal", screen);
		Press(Msg + "/Buttons/Btn1");
		Assert.Contains("inactive", Game.Run("find " + Msg));
		Game.Run("frames 120");
		Assert.False(H_Menu.singletone.Menu.activeSelf);
		Assert.Equal(1.4f, H_input.Difficulty);
		Assert.True(H_Core.Main_Gameplay);
		Assert.True(NewGlobalMap.MapShowed);
		Assert.Equal(new Vector3(-0.1086863f, 0f, -0.1626346f), NewGlobalMap.singletone.ShipPointVirtual);

		// A callback dialog opened from a callback's button keeps its callback; one left unanswered gives way
		// to the next dialog's delegate.
		int answer = -1;
		bool ran = false;
		H_Message.ShowMessage("recomendTutor", "yes", "no", i => H_Message.ShowMessage("ChooseDifficulty", "yes", "no", j => answer = j));
		Press(Msg + "/Buttons/Btn1");
		Press(Msg + "/Buttons/Btn2");
		Assert.Equal(1, answer);
		H_Message.ShowMessage("recomendTutor", "yes", "no", i => answer = 5);
		H_Message.ShowMessage("ChooseDifficulty", "ok", () => ran = true);
		Press(Msg + "/Buttons/Btn1");
		Assert.True(ran);
	}

	// J4: the pause menu stops time and saves the progress; resume runs time again.
	[Fact]
	public void PauseMenuStopsTimeSavesAndResumes()
	{
		Game.Start();
		Game.NewGame();
		ConfigPanel.ChangePiastr(55, false);
		Game.Run("press Canvas/UI/PauseBt", "frames 2");
		Assert.True(H_Menu.singletone.Menu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(H_Menu.singletone.Play_btn.activeSelf);
		Assert.Contains("1055", File.ReadAllText(Path.Combine(UserDir, "nw_save0.save")));
		Press("Canvas/Menu/Resume");
		Game.Run("frames 100");
		Assert.False(H_Menu.singletone.Menu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	// J5: money, goods, settings and the map position come back after a restart.
	[Fact]
	public void SavedProgressComesBackAfterRestart()
	{
		Game.Start();
		Game.NewGame(2);
		ConfigPanel.ChangePiastr(321, false);
		ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.Rum._SysIndex, 7);
		Skills.SailSpeed.Set(2);
		H_Core.ARR_case_HP[0].Set(1500);
		Vector3 spot = new Vector3(0.2f, 0f, -0.3f);
		NewGlobalMap.singletone.ShipPointVirtual = spot;
		Game.Run("frames 60", "press Canvas/UI/PauseBt", "frames 2");

		Game.Start(keepSaves: true);
		Assert.Equal(1321, Piastr);
		Assert.Equal(17, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex));
		Assert.Equal(2, Skills.SailSpeed.Get());
		Assert.Equal(0.6f, H_input.Difficulty);
		Assert.Equal(1, T_Core.MyShip.CaseIndex);
		Assert.Equal(1500, T_Core.MyShip.case_HP.Get());
		Press("Canvas/Menu/Play");
		Game.Run("frames 120");
		Assert.Equal(spot, NewGlobalMap.singletone.ShipPointVirtual);

		// On a system with a decimal comma the saved fractions come back as saved.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Game.Start(keepSaves: true);
			Assert.Equal(0.6f, H_input.Difficulty);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	// J6: slow motion eases the time scale to its target; the pause key stops time and a second press eases it back.
	[Fact]
	public void SlowMotionEasesAndPauseKeyToggles()
	{
		Game.Start();
		Game.NewGame();
		Game.Run("press Canvas/UI/Map/Exit/ToSea", "frames 120");
		Game.Run("call H_core H_Core SetSlowMo_nonstatc 0.5", "frames 3");
		Assert.InRange(Time.timeScale, 0.5001f, 0.9999f);
		Game.Run("frames 60");
		Assert.Equal(0.5f, Time.timeScale);
		Game.Run("key " + H_Settings.singletone.KeysArray[40], "frames 2");
		Assert.True(H_Core.Pause);
		Assert.Equal(0f, Time.timeScale);
		Game.Run("key " + H_Settings.singletone.KeysArray[41], "frames 60");
		Assert.False(H_Core.Pause);
		Assert.Equal(0.5f, Time.timeScale);
	}

	// Hulls 11-20 keep both values through a save and a load (GLOBAL_LOAD once skipped ARR_parus_HP[10]).
	[Fact]
	public void HullAndSailValuesOfLateHullsRoundTrip()
	{
		Game.Start();
		Game.Run("frames 60");
		for (int i = 0; i < 20; i++)
		{
			H_Core.ARR_case_HP[i].Set(100 + i);
			H_Core.ARR_parus_HP[i].Set(200 + i);
		}
		H_Core.GLOBAL_SAVE(false, true, false, false);
		for (int i = 0; i < 20; i++)
		{
			H_Core.ARR_case_HP[i].Set(1);
			H_Core.ARR_parus_HP[i].Set(1);
		}
		H_Core.GLOBAL_LOAD(false, true, false, false);
		for (int i = 0; i < 20; i++)
		{
			Assert.Equal(100 + i, H_Core.ARR_case_HP[i].Get());
			Assert.Equal(200 + i, H_Core.ARR_parus_HP[i].Get());
		}
	}

	// A base save without the optional tail (buffs, hulls 11-20) loads and keeps their current values.
	[Fact]
	public void BaseSaveWithoutTailKeepsDefaults()
	{
		Game.Start();
		string path = Path.Combine(UserDir, "nw_save0.save");
		string[] lines = File.ReadAllLines(path);
		File.WriteAllLines(path, lines[..(lines.Length - 29)]);
		ConfigPanel.TotBufs[3].Set(7);
		H_Core.ARR_case_HP[10].Set(0);
		H_Core.ARR_parus_HP[15].Set(555);
		H_Core.GLOBAL_LOAD(false, true, false, false);
		Assert.Equal(7, ConfigPanel.TotBufs[3].Get());
		Assert.Equal(10000, H_Core.ARR_case_HP[10].Get());
		Assert.Equal(555, H_Core.ARR_parus_HP[15].Get());
		Assert.Equal(1000, Piastr);
	}

	// A damaged map save puts the ship at the map's default start, as GLOBAL_LOAD's fallback does.
	[Fact]
	public void DamagedMapSaveFallsBackToDefaultStart()
	{
		Game.Start();
		Game.NewGame();
		File.WriteAllBytes(Path.Combine(UserDir, "nw_save10.save"), new byte[] { 1, 0, 0, 0, 7 });
		NewGlobalMap.singletone.ShipPointVirtual = new Vector3(1f, 0f, 1f);
		H_Core.GLOBAL_LOAD(false, false, true, false);
		Assert.Equal(new Vector3(-0.1086863f, 0f, -0.1626346f), NewGlobalMap.singletone.ShipPointVirtual);
	}

	// The hold and a town's storage are kept apart, and a full hold refuses new goods.
	[Fact]
	public void StorageIsSeparateAndFullHoldRefuses()
	{
		Game.Start();
		int rum = TowarListLoad.Rum._SysIndex;
		Assert.True(ConfigPanel.AddTovarUNIVERSAL(rum, 4, 3));
		Assert.Equal(10, ConfigPanel.GetTowarCountUNIVERSAL(rum, 0));
		Assert.Equal(4, ConfigPanel.GetTowarCountUNIVERSAL(rum, 3));
		ConfigPanel.DecTowarUNIVERSAL(rum, 10, 0);
		Assert.Equal(0, ConfigPanel.GetTowarCountUNIVERSAL(rum, 0));
		for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
			ConfigPanel.AddTovarUNIVERSAL(20 + i % 300, 1, 0, true);
		Assert.False(ConfigPanel.AddTovarUNIVERSAL(rum, 1, 0));
	}
}
