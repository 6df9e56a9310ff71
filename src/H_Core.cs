/*
 * Runs the game's core frame state and its save system: on Awake it allocates the saved counters
 * as fresh int_z objects, on Start it creates or copies starter save files, learns the decimal
 * separator and loads settings, base and quest data, and on each LateUpdate it derives a clamped
 * real-time frame step and eases Time.timeScale toward the requested slow-motion value.
 * GLOBAL_SAVE and GLOBAL_LOAD write and read the same plain-text files line by line in matching
 * order, plus a binary map file holding the ship point and fog-of-war data, so a field added to
 * one must be added at the same position in the other. Files live under
 * Application.persistentDataPath, in a per-user folder when the game client is initialized and
 * signed in, else in the default folder. STRICT_LOAD wraps a full reload in a black-screen
 * callback, and PROCREATE_FILES with its reset flag rewrites the starter saves before that reload
 * reads them.
 */
using Assets.GameClients;

using System;


using System.IO;

using System.Runtime.CompilerServices;

using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;





/// <summary>
/// Holds static state shared by the whole game plus a few scene references; Singletoon points to
/// the instance whose Awake ran last.
/// </summary>
public class H_Core : MonoBehaviour

{

	/// <summary>
	/// Parameterless callback type; STRICT_LOAD builds its reload step as one and hands it to
	/// H_blackScreen.CallBlackScreen.
	/// </summary>
	public delegate void H_delegate();


	/// <summary>
	/// Hull values per ship case, twenty slots: Awake fills each with 10000, GLOBAL_LOAD copies the
	/// entry at the player's CaseIndex - 1 into the ship, and the base file stores slots 0-9 in the
	/// middle and slots 10-19 at the end.
	/// </summary>
	public static int_z[] ARR_case_HP = new int_z[20];


	/// <summary>
	/// Sail values, parallel to ARR_case_HP: same size, same start value, saved and loaded in the
	/// same interleaved pairs.
	/// </summary>
	public static int_z[] ARR_parus_HP = new int_z[20];


	/// <summary>
	/// Raised by SetSlowMo; it starts with an empty handler, so invoking it with no subscribers
	/// does not throw.
	/// </summary>
	public static event Action UserSlowMoChanged = () => { return; };


	/// <summary>
	/// Set by PROCREATE_FILES: false when the default settings file had to be created from starter
	/// data, which makes GLOBAL_LOAD write a full save right after loading.
	/// </summary>
	public static bool HaveSaves = false;


	/// <summary>
	/// Set true by PROCREATE_FILES whenever the game client is initialized and signed in; a later
	/// reset then rewrites the per-user folder instead of the default one.
	/// </summary>
	public static bool HaveGogSaves;


	/// <summary>
	/// Set by ResetTutor and consumed once by GLOBAL_LOAD, which then places the map ship at (0.13,
	/// 0.13) and removes all XP points.
	/// </summary>
	public static bool decreaseXPonStart = false;


	/// <summary>
	/// Character that GLOBAL_LOAD replaces in float lines before parsing; GetReplaceChar sets it
	/// from the current culture.
	/// </summary>
	public static char rep_it = ',';


	/// <summary>
	/// Character it is replaced with; with these defaults a stored "0,5" is parsed as "0.5".
	/// </summary>
	public static char rep_on = '.';


	/// <summary>
	/// Folder under Application.persistentDataPath used when no signed-in game client user is
	/// available; it also holds the starter files that get copied into a user folder.
	/// </summary>
	private static string defPathForSaves = "/default";


	public static bool DEV_MODE = false;


	public static bool CHEATS = false;


	public static bool DLC_LANDING = false;


	public static bool DLC_CHINE = false;


	public static bool I_AM_WELROVAN = false;


	public static bool ENABLED_GOLD = false;


	public static bool Main_Gameplay = false;


	public static bool WasHack = true;


	public static bool Pause = false;


	/// <summary>
	/// Real-time frame step in seconds, recomputed each LateUpdate and clamped to 0.001..0.05; it
	/// ignores Time.timeScale, so it keeps advancing while paused.
	/// </summary>
	public static float TF = 0.017f;


	/// <summary>
	/// realtimeSinceStartup at the previous LateUpdate; Start seeds it so the first step is not
	/// measured from zero.
	/// </summary>
	private static float PrevTime = 0f;


	/// <summary>
	/// Time scale actually applied; it eases toward UserSlowMo and is forced to 0 while Pause is
	/// set.
	/// </summary>
	private static float SystemSlowMo = 1f;


	/// <summary>
	/// Target time scale requested through SetSlowMo.
	/// </summary>
	public static float UserSlowMo = 1f;


	/// <summary>
	/// Save throttle: GLOBAL_SAVE sets it to 1 and writes nothing more until LateUpdate has counted
	/// it down by TF, at which point the loader indicator is hidden.
	/// </summary>
	private static float save_culldown_1sec = 0f;


	private static float cloudSaveCooldown = 0f;


	/// <summary>
	/// GLOBAL_LOAD returns at once until Start sets this.
	/// </summary>
	public static bool IsLogoSceneFinished;


	/// <summary>
	/// Set in Awake; GLOBAL_LOAD uses its linker to apply the loaded language.
	/// </summary>
	public static H_Core Singletoon;

	/// <summary>
	/// Destroyed in Start unless CHEATS is set, so ShowCheats can only show it when cheats are on.
	/// </summary>
	[SerializeField]
	private GameObject cheatsPanel;

	/// <summary>
	/// Receives the loaded language through SetLang at the end of GLOBAL_LOAD.
	/// </summary>
	public H_Localization linker;

	public static bool isTutorEnabled = true;



	public static float MainGameplayTime
	{
		get
		{
			return 0;
		}
	}



	/// <summary>
	/// Reads false when the panel is missing or destroyed, since Unity's object test treats a
	/// destroyed object as false; writing true shows it only while CHEATS is set, and writing while
	/// the panel is gone does nothing.
	/// </summary>
	public bool ShowCheats
	{
		get
		{
			return this.cheatsPanel && this.cheatsPanel.activeSelf;
		}

		set
		{
			if (this.cheatsPanel)
			{
				this.cheatsPanel.SetActive(CHEATS && value);
			}
		}
	}


	/// <summary>
	/// True only on an iOS player whose device model id begins with iPhone10.
	/// </summary>
	public static bool IsIphoneX
	{
		get
		{
			return Application.platform == RuntimePlatform.IPhonePlayer && SystemInfo.deviceModel.StartsWith("iPhone10");
		}
	}


	/// <summary>
	/// Learns the current culture's decimal separator by parsing two probes. A culture that treats
	/// the other character as a group separator reads, for example, 12.2455 as 122455, which fails
	/// the &lt; 13 test; if neither probe passes, the earlier values stay and only the log line
	/// runs.
	/// </summary>
	public static void GetReplaceChar()
	{

		string dotDecimal = "12.2455";

		string commaDecimal = "12,2456";

		float parsed;

		// Dot culture: stored commas are swapped for dots on load.
		if (float.TryParse(dotDecimal, out parsed) && parsed < 13f)
		{
			H_Core.rep_it = ',';

			H_Core.rep_on = '.';
		}
		// Comma culture: checked second, so it wins if both probes pass.
		if (float.TryParse(commaDecimal, out parsed) && parsed < 13f)
		{
			H_Core.rep_it = '.';

			H_Core.rep_on = ',';
		}

		Debug.Log("replace " + H_Core.rep_it + " on " + H_Core.rep_on);
	}



	/// <summary>
	/// Sets only the target scale; LateUpdate eases the applied scale toward it over the following
	/// frames, while UserSlowMoChanged listeners are told at once.
	/// </summary>
	public static void SetSlowMo(float TargetTimeScale)
	{
		H_Core.UserSlowMo = TargetTimeScale;

		H_Core.UserSlowMoChanged();
	}



	/// <summary>
	/// Back to normal speed: target 1 and pause cleared, so LateUpdate fades the applied scale up
	/// to 1 from wherever it is, including from 0 after a pause.
	/// </summary>
	public static void DisableTimeScale()
	{

		SetSlowMo(1f);

		H_Core.Pause = false;
	}



	/// <summary>
	/// Instance form of SetSlowMo, usable where only instance methods can be referenced.
	/// </summary>
	public void SetSlowMo_nonstatc(float TargetTimeScale)
	{

		SetSlowMo(TargetTimeScale);
	}



	/// <summary>
	/// Flips Pause only; the target scale is untouched, so unpausing fades back to the previous
	/// slow-motion value.
	/// </summary>
	public static void ToggleSlowMo()
	{
		H_Core.Pause = !H_Core.Pause;
	}



	/// <summary>
	/// Copies save files from the save folder (the signed-in user's, else /default) into /backup
	/// under the persistent data root, overwriting older copies. Runs only when nw_save0.save exists
	/// in the save folder and the player's hull is above 10. Missing files are skipped.
	/// </summary>
	public static void SavesBackup()
	{
		string root = Application.persistentDataPath;

		// Same folder rule as the save and load paths: per-user folder when signed in, else the
		// default folder.
		string saves = root + (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned() ? "/" + Assets.GameClients.GenericGameClient.Uname() : H_Core.defPathForSaves);

		// The hull test reads the live ship, so no backup is taken before a player ship exists or
		// while its hull is at 10 or below.
		if (File.Exists(saves + "/nw_save0.save") && T_Core.MyShip != null && T_Core.MyShip.case_HP != null && T_Core.MyShip.case_HP.Get() > 10)
		{
			string backupDir = root + "/backup";

			if (!Directory.Exists(backupDir))
			{
				Directory.CreateDirectory(backupDir);
			}

			// Only these names are copied; each copy overwrites the previous backup of the same
			// name.
			string[] backupFiles = { "nw_settings.save", "nw_save0.save", "nw_save2.save", "nw_save10.save", "nw_save11.save", "nw_save12.save", "nw_save01.save", "nw_save21.save", "nw_save20.save", "land1.save", "land2.save", "land3.save" };

			foreach (string fileName in backupFiles)
			{
				if (File.Exists(saves + "/" + fileName))
				{
					File.Copy(saves + "/" + fileName, backupDir + "/" + fileName, true);
				}
			}
		}
	}



	/// <summary>
	/// Allocates a fresh int_z for the saved counters before Start loads into them, because the
	/// Load and Save calls in GLOBAL_LOAD and GLOBAL_SAVE act on existing objects.
	/// ConfigPanel.Singleton must already be assigned when this runs.
	/// </summary>
	private void Awake()
	{

		H_Core.Singletoon = this;

		// Respawn point reset to the origin with map index -1 until a save is loaded.
		AdvCnfg.Respoun_X = 0f;

		AdvCnfg.Respoun_Y = 0f;

		AdvCnfg.Respoun_Map = -1;



		// Both arrays share this loop, so they must stay the same length.
		for (int i = 0; i < H_Core.ARR_case_HP.Length; i++)
		{
			ARR_case_HP[i] = new int_z(10000);
			ARR_parus_HP[i] = new int_z(10000);
		}

		for (int i = 0; i < H_Achieves.AchValue.Length; i++)
		{
			H_Achieves.AchValue[i] = new int_z(0);
		}

		// Slot 29 later carries the selected ammunition index (see GLOBAL_SAVE), so it starts at
		// -1 rather than 0.
		H_Achieves.AchValue[29].Set(-1);

		for (int i = 0; i < Explore.TrophyCounter.Length; i++)
		{
			Explore.TrophyCounter[i] = new int_z(0);
		}

		// Frac2Player is walked with a fixed count of 9 here and in save and load.
		for (int i = 0; i < 9; i++)
		{
			Fractions.Frac2Player[i] = new int_z(0);
		}

		ConfigPanel.Gold = new int_z(0);

		ConfigPanel.Piastr = new int_z(0);

		NewGlobalMap.Year = new int_z(0);

		NewGlobalMap.Month = new int_z(0);

		NewGlobalMap.Day = new int_z(0);

		ConfigPanel.Deposite = new int_z(0);

		Skills.RepairVal = new int_z(0);

		Skills.RepairLim = new int_z(0);

		Skills.HealChnc = new int_z(0);

		Skills.HealAuto = new int_z(0);

		Skills.ShootDstn = new int_z(0);

		Skills.ShootPrec = new int_z(0);

		Skills.ArtefEnerg = new int_z(0);

		Skills.ArtefPower = new int_z(0);

		Skills.SailManeur = new int_z(0);

		Skills.SailSpeed = new int_z(0);

		Skills.AbordDef = new int_z(0);

		Skills.AbordDmg = new int_z(0);

		Journal.Stat_Distance_Passed = new int_z(0);

		Journal.Stat_Done_Qwests = new int_z(0);

		Journal.Stat_Done_Legends = new int_z(0);

		Journal.Stat_SummarGold = new int_z(0);

		Journal.Stat_SummarTrade = new int_z(0);

		Journal.Stat_Canonballs = new int_z(0);

		Journal.Stat_CanonballsMiss = new int_z(0);

		Journal.Stat_Kills = new int_z(0);

		Journal.Stat_Lose = new int_z(0);

		Journal.Stat_Abordaged = new int_z(0);

		Journal.Stat_Abordaged_fail = new int_z(0);

		Journal.Stat_Escape = new int_z(0);

		Journal.Stat_Kills_Towers = new int_z(0);

		Journal.Stat_Kills_Monstr = new int_z(0);

		Journal.HAWK_far_shoot = new int_z(0);

		Journal.RAM_hits = new int_z(0);

		Journal.SPIDER_knipp_canonb = new int_z(0);

		Journal.SNAKE_pois_canonb = new int_z(0);

		NewGlobalMap.CurrentMapNumber = 0;

		// Sets the default BuyedPerkSlot per slot: false when a perk link equals the slot's own
		// index and the slot is not an officer slot, else true. GLOBAL_SAVE and GLOBAL_LOAD use
		// the same test to decide whether a bool line is written or read for a slot, so the three
		// must change together.
		for (int i = 0; i < ConfigPanel.Singleton.AllSlots_New.Length; i++)
		{
			ConfigPanel.Singleton.AllSlots_eqindx[i] = new int_z(-1);

			ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot = true;

			for (int j = 0; j < ConfigPanel.Singleton.AllSlots_eqindx.Length; j++)
			{
				if (ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber || ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber)
				{
					if (ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Abordage && ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Canon && ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Parus)
					{
						ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot = false;
					}
				}
			}
		}

		// The loop length comes from Unvrs_item_Towar but also indexes Count and Where, so the
		// three arrays must be equally long.
		for (int i = 0; i < ConfigPanel.Unvrs_item_Towar.Length; i++)
		{
			ConfigPanel.Unvrs_item_Towar[i] = new int_z(0);

			ConfigPanel.Unvrs_item_Count[i] = new int_z(0);

			ConfigPanel.Unvrs_item_Where[i] = new int_z(0);
		}

	}



	/// <summary>
	/// Order matters: PROCREATE_FILES must run first so the files GLOBAL_LOAD opens exist,
	/// IsLogoSceneFinished must be set or GLOBAL_LOAD returns at once, and GetReplaceChar must run
	/// before floats are parsed. The map file is not loaded here.
	/// </summary>
	private void Start()
	{

		if (!CHEATS)
		{

			// Once destroyed, ShowCheats reads false and its setter does nothing.
			Destroy(cheatsPanel);
		}

		// Seeds the frame timer so the first LateUpdate step is measured from now.
		H_Core.PrevTime = Time.realtimeSinceStartup;

		H_Core.TF = 0.016f;

		H_Core.IsLogoSceneFinished = true;

		H_Core.PROCREATE_FILES(false);

		// Sets the separator swap that GLOBAL_LOAD applies to floats from this system's decimal separator.
		H_Core.GetReplaceChar();

		H_Core.GLOBAL_LOAD(true, true, false, true);

		// Applies the water quality just read from the settings file.
		T_Core.MySelf.SingletonePC.ChangeQuality(H_input.WaterQuality);
	}




	public GameObject TutorialGAMEOBJECT;
	public GameObject WheelGAMEOBJECT;



	/// <summary>
	/// Runs after all Updates each frame: counts down the save throttle, derives TF from real time,
	/// then applies pause or eases Time.timeScale toward UserSlowMo.
	/// </summary>
	private void LateUpdate()
	{

		H_Core.cloudSaveCooldown -= Time.unscaledDeltaTime;

		if (H_Core.save_culldown_1sec > 0f)
		{

			// The throttle uses the clamped TF, so on frames slower than 0.05 s it lasts longer
			// than one real second; at a steady 0.016 s it runs out after about 63 frames.
			H_Core.save_culldown_1sec -= H_Core.TF;

			if (H_Core.save_culldown_1sec <= 0f)
			{

				H_InterfacePresetup.singletone.Loader.SetActive(false);
			}

		}

		// Measured with realtimeSinceStartup, so TF does not depend on Time.timeScale.
		H_Core.TF = Time.realtimeSinceStartup - H_Core.PrevTime;

		H_Core.PrevTime = Time.realtimeSinceStartup;

		// Clamp: a 0.2 s hitch yields 0.05, a 0.0002 s frame yields 0.001.
		if (H_Core.TF > 0.05f)
		{

			H_Core.TF = 0.05f;

		}
		else if (H_Core.TF < 0.001f)
		{

			H_Core.TF = 0.001f;
		}



		// Kept to detect whether the applied scale moved this frame.
		float prevSystemSlowMo = H_Core.SystemSlowMo;

		if (H_Core.Pause)
		{

			// Pausing snaps the applied scale to 0 with no fade; after unpause it differs from
			// UserSlowMo, so the fade below starts from 0.
			H_Core.SystemSlowMo = 0f;

			Time.timeScale = 0f;

		}

		else
		{

			if (H_Core.SystemSlowMo != H_Core.UserSlowMo)
			{

				// FadeTF steps SystemSlowMo toward UserSlowMo; Time.timeScale is written only
				// while the two differ, so a reached target costs nothing.
				H_math.FadeTF(ref H_Core.SystemSlowMo, H_Core.UserSlowMo, 1f);

				Time.timeScale = H_Core.SystemSlowMo;
			}

			// Pitch follows the time scale only on frames where the scale changed.
			// Sources at exactly the world origin are left alone.
			if (prevSystemSlowMo != H_Core.SystemSlowMo)
			{
				foreach (AudioSource audioSource in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
				{

					if (audioSource != null && audioSource.transform.position != Vector3.zero)
					{
						audioSource.pitch = H_Core.SystemSlowMo;
					}
				}

			}
		}
	}



	/// <summary>
	/// Silences all audio while the window is unfocused and resumes it on regaining focus.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		AudioListener.pause = !focus;
	}



	/// <summary>
	/// Writes up to four files, each chosen by its flag: settings text, base text, binary map and
	/// quest text. When base or quest data is requested, a backup of the existing files is taken
	/// first; then all writing is skipped if a save ran within the throttle window or tournament
	/// mode is on. Base, map and quest writes are also skipped while the tutorial runs. GLOBAL_LOAD
	/// reads each text file back line for line, so the order and count here define the format.
	/// </summary>
	public static void GLOBAL_SAVE(bool save_settings = true, bool save_base = true, bool save_map = true, bool save_quests = true)
	{


		if (save_base || save_quests)
		{
			// Runs before the throttle test, so it copies the files as they were before this save
			// replaces them, even when the save itself is then skipped.
			H_Core.SavesBackup();
		}

		if (H_Core.save_culldown_1sec <= 0f && !H_Network.TournamentMode)
		{
			// Starts the throttle and shows the loader; LateUpdate hides it when the countdown
			// ends.
			H_Core.save_culldown_1sec = 1f;

			H_InterfacePresetup.singletone.Loader.SetActive(true);

			if (save_settings)
			{
				StreamWriter streamWriter;

				// File.CreateText replaces any existing file of that name.
				if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
				{
					streamWriter = File.CreateText(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_settings.save");

				}

				else
				{
					streamWriter = File.CreateText(Application.persistentDataPath + H_Core.defPathForSaves + "/nw_settings.save");
				}



				// Line order here must match the parse order in GLOBAL_LOAD; floats are written
				// with the current culture's separator and converted on load through rep_it and
				// rep_on.
				streamWriter.WriteLine(H_profile.singletone.PlayName.text);

				streamWriter.WriteLine(H_Localization.LANG);

				streamWriter.WriteLine(H_Settings.singletone.Cam.value);

				streamWriter.WriteLine(H_Settings.singletone.CamCinemat.value);

				streamWriter.WriteLine(H_Settings.singletone.LockCursorInWindow.isOn);

				streamWriter.WriteLine(H_Settings.singletone.MapSpd.value);

				streamWriter.WriteLine(H_Settings.VolumeMus);

				streamWriter.WriteLine(H_Settings.VolumeSnd);

				streamWriter.WriteLine(H_Settings.singletone.Autoshoot.isOn);

				streamWriter.WriteLine(H_Settings.singletone.CamFallow.isOn);

				streamWriter.WriteLine(H_Settings.singletone.ClickToSwim.isOn);

				streamWriter.WriteLine(H_input.Difficulty);

				streamWriter.WriteLine(H_Settings.singletone.InvX.isOn);

				streamWriter.WriteLine(H_Settings.singletone.InvY.isOn);

				streamWriter.WriteLine(H_Settings.singletone.InvZoom.isOn);

				streamWriter.WriteLine(H_Settings.singletone.TouchCntrl.isOn);

				// Constant false line; GLOBAL_LOAD reads it into an unused local, so removing it
				// would shift every later field.
				streamWriter.WriteLine(false);

				streamWriter.WriteLine(H_input.WaterQuality);

				streamWriter.WriteLine(H_Settings.singletone.UIsize.value);

				streamWriter.WriteLine(H_Settings.singletone.Wheel.isOn);

				streamWriter.WriteLine(H_Menu.WasAskTutor);

				streamWriter.WriteLine(H_Menu.WasAskDifficulty);

				// All key bindings but the last four; those four go at the very end, where
				// GLOBAL_LOAD reads them with TryParse and keeps current values when the lines are
				// absent.
				for (int i = 0; i < H_Settings.singletone.KeysArray.Length - 4; i++)
				{

					streamWriter.WriteLine(H_Settings.singletone.KeysArray[i]);
				}

				streamWriter.WriteLine(H_Settings.singletone.TV3D_render.isOn);

				streamWriter.WriteLine(H_Settings.singletone.EyeDst.value);

				streamWriter.WriteLine(H_Settings.singletone.AddDepth.value);

				streamWriter.WriteLine(QualitySettings.antiAliasing);

				streamWriter.WriteLine(H_Network.MUL_AUTOFIND);

				streamWriter.WriteLine(H_Network.MUL_OPEN_GAME);

				streamWriter.WriteLine(H_Network.MUL_ALL_ALLY);

				streamWriter.WriteLine(H_Network.RegionSaved);

				// Lighting, the gamepad map, landing shadows and the last four keys follow; the
				// loader reads these with TryParse and defaults.
				streamWriter.WriteLine(H_Settings.singletone.Lighting.isOn);

				for (int j = 0; j < H_input.singletone.Gamepad_Map.Length; j++)
				{

					streamWriter.WriteLine(H_input.singletone.Gamepad_Map[j]);
				}

				streamWriter.WriteLine(H_Settings.singletone.ShadowsLanding.isOn);

				for (int k = H_Settings.singletone.KeysArray.Length - 4; k < H_Settings.singletone.KeysArray.Length; k++)
				{

					streamWriter.WriteLine(H_Settings.singletone.KeysArray[k]);
				}

				streamWriter.Close();
			}


			if (save_base && !TUT.TUT_enabled)
			{

				StreamWriter streamWriter;
				if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
				{
					streamWriter = File.CreateText(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save0.save");

				}
				else
				{

					streamWriter = File.CreateText(Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save0.save");
				}



				// Respawn floats are written with WriteLine and parsed back after the separator
				// swap.
				streamWriter.WriteLine(AdvCnfg.Respoun_X);

				streamWriter.WriteLine(AdvCnfg.Respoun_Y);

				streamWriter.WriteLine(AdvCnfg.Respoun_Map);

				Skills.RepairVal.Save(streamWriter);

				Skills.RepairLim.Save(streamWriter);

				Skills.HealChnc.Save(streamWriter);

				Skills.HealAuto.Save(streamWriter);

				Skills.ShootDstn.Save(streamWriter);

				Skills.ShootPrec.Save(streamWriter);

				Skills.ArtefEnerg.Save(streamWriter);

				Skills.ArtefPower.Save(streamWriter);

				Skills.SailManeur.Save(streamWriter);

				Skills.SailSpeed.Save(streamWriter);

				Skills.AbordDef.Save(streamWriter);

				Skills.AbordDmg.Save(streamWriter);

				streamWriter.WriteLine(ConfigPanel.__ArtefMagicCUR);

				streamWriter.WriteLine(AdvCnfg.LastVisitedTown);

				for (int i = 0; i < Explore.TrophyCounter.Length; i++)
				{

					Explore.TrophyCounter[i].Save(streamWriter);
				}

				NewGlobalMap.Year.Save(streamWriter);

				NewGlobalMap.Month.Save(streamWriter);

				NewGlobalMap.Day.Save(streamWriter);

				ConfigPanel.Deposite.Save(streamWriter);

				streamWriter.WriteLine(NewGlobalMap.DayProc);

				streamWriter.WriteLine(NewGlobalMap.CurrentMapNumber);

				ConfigPanel.Gold.Save(streamWriter);

				ConfigPanel.Piastr.Save(streamWriter);

				// First ten hull and sail pairs, case then sail; slots 10 and up are written at
				// the end of the file.
				for (int i = 0; i < 10; i++)
				{

					H_Core.ARR_case_HP[i].Save(streamWriter);

					H_Core.ARR_parus_HP[i].Save(streamWriter);
				}

				Journal.HAWK_far_shoot.Save(streamWriter);

				Journal.RAM_hits.Save(streamWriter);

				Journal.SPIDER_knipp_canonb.Save(streamWriter);

				Journal.SNAKE_pois_canonb.Save(streamWriter);

				Journal.Stat_Distance_Passed.Save(streamWriter);

				Journal.Stat_Done_Qwests.Save(streamWriter);

				Journal.Stat_Done_Legends.Save(streamWriter);

				Journal.Stat_SummarGold.Save(streamWriter);

				Journal.Stat_SummarTrade.Save(streamWriter);

				Journal.Stat_Canonballs.Save(streamWriter);

				Journal.Stat_CanonballsMiss.Save(streamWriter);

				Journal.Stat_Kills.Save(streamWriter);

				Journal.Stat_Lose.Save(streamWriter);

				Journal.Stat_Abordaged.Save(streamWriter);

				Journal.Stat_Abordaged_fail.Save(streamWriter);

				Journal.Stat_Escape.Save(streamWriter);

				Journal.Stat_Kills_Towers.Save(streamWriter);

				Journal.Stat_Kills_Monstr.Save(streamWriter);

				// Morale and ammo index travel in achievement slots 28 and 29, set before those
				// slots are written: morale 75 is stored as 25, and GLOBAL_LOAD turns it back into
				// 100 - 25 = 75.
				H_Achieves.AchValue[28].Set(100 - (int)NewControlling.singletone.Morale.value);

				H_Achieves.AchValue[29].Set(NewControlling.SelectedAmunition_index);

				for (int i = 0; i < H_Achieves.AchValue.Length; i++)
				{

					H_Achieves.AchValue[i].Save(streamWriter);
				}

				for (int i = 0; i < 9; i++)
				{

					Fractions.Frac2Player[i].Save(streamWriter);
				}

				// A bool line follows a slot's index only when the slot passes the same test as in
				// Awake and GLOBAL_LOAD.
				for (int i = 0; i < ConfigPanel.Singleton.AllSlots_eqindx.Length; i++)
				{

					ConfigPanel.Singleton.AllSlots_eqindx[i].Save(streamWriter);

					if (ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber || ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber)
					{
						if (ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Abordage && ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Canon && ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Parus)
						{

							streamWriter.WriteLine(ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot);
						}
					}
				}

				for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
				{

					ConfigPanel.Unvrs_item_Count[i].Save(streamWriter);

					ConfigPanel.Unvrs_item_Towar[i].Save(streamWriter);

					ConfigPanel.Unvrs_item_Where[i].Save(streamWriter);
				}

				// Written as plain text; read back with TryParse, so a missing line leaves the
				// current value.
				streamWriter.WriteLine(NewControlling.AccumTeamPay);

				for (int i = 0; i < ConfigPanel.TotBufs.Length; i++)
				{

					ConfigPanel.TotBufs[i].Save(streamWriter);
				}

				// Slots 10..19 at the tail; GLOBAL_LOAD uses the first of them to tell whether a
				// file has this section at all.
				for (int i = 10; i < H_Core.ARR_case_HP.Length; i++)
				{

					H_Core.ARR_case_HP[i].Save(streamWriter);

					H_Core.ARR_parus_HP[i].Save(streamWriter);
				}

				streamWriter.Close();
			}

			// Map data needs the global map, an initialized fog-of-war system and main gameplay;
			// otherwise no map file is written.
			if (save_map && !TUT.TUT_enabled && NewGlobalMap.singletone != null && SimpleFogOfWar.FogOfWarSystem.initialized && H_Core.Main_Gameplay)
			{

				string path;
				if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
				{
					// File name is nw_save1 followed by the map number, so map 0 gives
					// nw_save10.save and map 2 gives nw_save12.save.
					path = Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save1" + NewGlobalMap.CurrentMapNumber + ".save";

				}

				else
				{

					path = Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save1" + NewGlobalMap.CurrentMapNumber + ".save";
				}


				var fileStream = new FileStream(path, FileMode.Create);

				var binaryWriter = new BinaryWriter(fileStream);



				// Binary layout: Int32 version, float x and float z of the virtual ship point,
				// Int32 fog resolution, Int32 byte count, then the fog bytes; GLOBAL_LOAD reads
				// any version from 1 to 99999 with this layout.
				int version = 1;

				binaryWriter.Write(version);

				binaryWriter.Write(NewGlobalMap.singletone.ShipPointVirtual.x);

				binaryWriter.Write(NewGlobalMap.singletone.ShipPointVirtual.z);

				byte[] persistentData = SimpleFogOfWar.FogOfWarSystem.Instance.GetPersistentData();

				binaryWriter.Write((int)SimpleFogOfWar.FogOfWarSystem.Instance.Resolution);

				binaryWriter.Write(persistentData.Length);

				binaryWriter.Write(persistentData);

				binaryWriter.Close();

				fileStream.Close();
			}



			// Quest file: per event in list order, four int_z values and the journal flag, then
			// each script step's optional int and journal values and its bool list. The layout
			// follows the current event definitions, so adding or reordering events or step
			// parameters changes where later data is read.
			if (save_quests && !TUT.TUT_enabled)
			{

				StreamWriter streamWriter;

				if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
				{

					streamWriter = File.CreateText(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save2.save");
				}
				else
				{

					streamWriter = File.CreateText(Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save2.save");
				}


				foreach (NewEvent newEvent in Events.Singletone.NewEventsList)
				{

					newEvent.EXE.Save(streamWriter);

					newEvent.ENABLE.Save(streamWriter);

					newEvent.DaysTo_Block.Save(streamWriter);

					newEvent.DaysTo_Unblock.Save(streamWriter);

					streamWriter.WriteLine(newEvent.NewQwestInJournal);

					for (int j = 0; j < newEvent.SCR.Count; j++)
					{

						// Null parameters write nothing; load applies the same null test, which
						// keeps the two in step.
						if (newEvent.SCR[j].param_int_save != null)
						{
							newEvent.SCR[j].param_int_save.Save(streamWriter);
						}

						if (newEvent.SCR[j].param_journ_save != null)
						{
							newEvent.SCR[j].param_journ_save.Save(streamWriter);
						}

						if (newEvent.SCR[j].param_bool.Count > 0)
						{
							for (int k = 0; k < newEvent.SCR[j].param_bool.Count; k++)
							{
								streamWriter.WriteLine(newEvent.SCR[j].param_bool[k]);
							}
						}

					}

				}

				streamWriter.Close();

			}

		}

	}



	/// <summary>
	/// Moves the map ship to (-0.13, 0, -0.13), marks decreaseXPonStart so the next GLOBAL_LOAD
	/// with map data repositions the ship and drains XP, optionally clears all tutorial flags
	/// listed below, then loads map 0.
	/// </summary>
	public static void ResetTutor(bool resetAllTutor)
	{
		H_Core.decreaseXPonStart = true;



		Transform mySelection = NewGlobalMap.singletone.MySelection;

		Vector3 tutorStart = new Vector3(-0.13f, 0f, -0.13f);

		NewGlobalMap.singletone.ShipPoint.position = tutorStart;

		NewGlobalMap.singletone.ShipPointVirtual = tutorStart;

		mySelection.position = tutorStart;

		if (resetAllTutor)
		{

			TUT.TUT_town_enabled = false;

			TUT.TUT_town_go = false;

			TUT.TUT_team_enabled = false;

			TUT.TUT_mail = false;

			TUT.TUT_team_main = false;

			TUT.TUT_team_toverna = false;

			TUT.TUT_team_upgrade = false;

			TUT.TUT_swimming_enabled = false;

			TUT.TUT_swimming = false;

			TUT.TUT_journal_enabled = false;

			TUT.TUT_journal = false;

			TUT.TUT_market_enabled = false;

			TUT.TUT_market = false;

			TUT.TUT_battle_event = false;

			// Indices 15..30 are cleared by position; the list needs at least 31 events, each of
			// those with a first step holding at least one bool.
			for (int i = 15; i < 31; i++)
			{
				Events.Singletone.NewEventsList[i].SCR[0].param_bool[0] = false;
			}

		}

		MapLoader.singletone.LOAD_MAP(0);

	}


	/// <summary>
	/// Wraps a full in-game reload in a callback given to H_blackScreen.CallBlackScreen, so nothing
	/// inside runs at call time. The callback resets the fight bar, optionally enters or leaves the
	/// tutorial, optionally rewrites the starter saves, reloads base and quest data (not settings
	/// or the map file), reloads the current map, then switches to the global map view and rebuilds
	/// ship placement and map UI.
	/// </summary>
	public static void STRICT_LOAD(bool LoadTutor, bool LoadReset, bool resetAllTutor = true)
	{

		H_Core.H_delegate reload = delegate ()
		{

			// Three fight bar slots: button disabled, auto marker hidden, target offset -145,
			// count zeroed.
			Events.Singletone.FightBAR_icon[0].GetComponent<Button>().interactable = false;

			Events.Singletone.FightBAR_auto[0].SetActive(false);

			Events.Singletone.FightBAR_appearTARG[0] = -145f;

			Events.Singletone.FightBAR_icon[1].GetComponent<Button>().interactable = false;

			Events.Singletone.FightBAR_auto[1].SetActive(false);

			Events.Singletone.FightBAR_appearTARG[1] = -145f;

			Events.Singletone.FightBAR_icon[2].GetComponent<Button>().interactable = false;

			Events.Singletone.FightBAR_auto[2].SetActive(false);

			Events.Singletone.FightBAR_appearTARG[2] = -145f;

			Events.FightBAR_cnt = 0;

			// No-op delegates replace earlier callbacks, so a slot pressed after the reload does
			// nothing until it is filled again.
			Events.Singletone.FightBAR_Delegate[0] = delegate ()
			{
				return;
			};

			Events.Singletone.FightBAR_Delegate[1] = delegate ()
			{
				return;
			};

			Events.Singletone.FightBAR_Delegate[2] = delegate ()
			{
				return;
			};

			Events.Singletone.FightBAR_DelegateAuto[0] = delegate ()
			{
				return;
			};

			Events.Singletone.FightBAR_DelegateAuto[1] = delegate ()
			{
				return;
			};

			Events.Singletone.FightBAR_DelegateAuto[2] = delegate ()
			{
				return;
			};

			// Tutorial start: tutorial mode is on before GLOBAL_LOAD, which then opens the
			// tutorial files nw_save01 and nw_save21, and the ship gets a fixed heading of 122
			// degrees.
			if (LoadTutor)
			{

				TUT.TUT_enabled = true;

				TUT.proc = 0;

				H_InterfacePresetup.singletone.NewTutorial.SetActive(true);

				T_Core.MyShip.transform.rotation = Quaternion.Euler(0f, 122f, 0f);

				T_Core.MyShip.Ship_RotationCurr360 = 122f;

			}

			NewGlobalMap.singletone.ClearOpenWorld();

			if (H_Core.Main_Gameplay)
			{

				H_Core.Pause = false;

				foreach (Cloth cloth in UnityEngine.Object.FindObjectsOfType(typeof(Cloth)))
				{

					cloth.enabled = true;
				}
			}

			// A running tutorial is left when a normal load is requested.
			if (TUT.TUT_enabled && !LoadTutor)
			{
				TUT.singletone.ExitTutorial();
			}

			// Reset rewrites the starter base and quest files before GLOBAL_LOAD reads them.
			if (LoadReset)
			{
				H_Core.PROCREATE_FILES(true);
				Events.Singletone.HideCurrentExeVisual();
			}

			// Base and quest data only; the ship point is then placed from ShipPointVirtual below.
			H_Core.GLOBAL_LOAD(false, true, false, true);

			if (H_Core.Main_Gameplay)
			{
				MapLoader.singletone.LOAD_MAP(NewGlobalMap.CurrentMapNumber);
			}


			if (LoadReset)
			{
				H_Settings.singletone.SettingsWindow.SetActive(false);

				H_Menu.singletone.Menu.SetActive(true);

				H_Menu.singletone.MM_ResumeOrPause(false);

				if (H_Core.Main_Gameplay)
				{
					H_Menu.singletone.Menu.SetActive(false);
				}
			}

			if (H_Core.Main_Gameplay)
			{
				NEW_UI_aditional.singletone.UI_InfoBar.SetActive(true);
			}

			NewGlobalMap.AllowSpounLoot = true;

			NewGlobalMap.ClearMapTrack();

			NewGlobalMap.singletone.RefreshDate();

			NewGlobalMap.FallowShip = true;

			Events.LockFightInOpenWorld = 0f;

			PointOnMap.ClickedTown = false;

			NewGlobalMap.AnyMapMovement = false;

			Events.InTown = false;

			Events.InTown_serv_repair = false;

			Events.InTown_serv_reconfig = false;

			Events.InTown_serv_storage = false;

			Events.InTown_serv_market = false;

			Events.InTown_serv_OFFER = 1f;

			Events.InTown_SAVEINDEX = -1;

			Events.InTown_serv_tabern = false;

			// Switches to map view if gameplay is running outside it: mouse-look off, cursor
			// restored per the lock setting, zoom off, map camera, a random map track, player ship
			// physics off, and all other ships except towers destroyed.
			if (H_Core.Main_Gameplay && !NewGlobalMap.MapShowed)
			{

				if (H_input.MouseMoveCam_ON)
				{

					H_input.MouseMoveCam_ON = false;

					H_Settings.singletone.zoomCam.Rot_By_MouseMove = false;

					H_Settings.singletone.zoomCam.Rot_By_MouseMove_lock_cursor = false;

					H_Settings.singletone.mainCam.Rot_By_MouseMove = false;

					H_Settings.singletone.mainCam.Rot_By_MouseMove_lock_cursor = false;

					H_input.Show_Cursor();

					if (H_Settings.singletone.LockCursorInWindow.isOn)
					{

						Cursor.lockState = CursorLockMode.None;

						Cursor.lockState = CursorLockMode.Confined;

					}
					else
					{

						Cursor.lockState = CursorLockMode.None;
					}

				}



				NewControlling.SetZoom(false);

				H_camera.ChangeCamera("H_Camera_Map");

				NewGlobalMap.MapShowed = true;

				NewGlobalMap.MapTargetShowed = true;

				// Range(0, 100) gives 0..99, so track 2 plays for 51..99 (49 in 100) and track 11
				// otherwise.
				if (UnityEngine.Random.Range(0, 100) > 50)
				{

					H_Sound_Music.playTrack(2);

				}
				else
				{

					H_Sound_Music.playTrack(11);
				}

				T_Core.MyShip.GetComponent<Collider>().enabled = false;

				T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = true;

				NewGlobalMap.singletone.gameObject.SetActive(true);

				int shipCount = Ship.ShipsArray.Length;

				for (int j = 0; j < shipCount; j++)
				{

					// The player ship and towers survive; every other ship object is destroyed.
					if (Ship.ShipsArray[j] != T_Core.MyShip && !Ship.ShipsArray[j].IsTower)
					{
						UnityEngine.Object.Destroy(Ship.ShipsArray[j].gameObject);
					}
				}



				foreach (reparentIt reparentIt in UnityEngine.Object.FindObjectsOfType(typeof(reparentIt)))
				{

					UnityEngine.Object.Destroy(reparentIt.gameObject);
				}


			}

			if (H_Core.Main_Gameplay)
			{

				ConfigPanel.Singleton.AvailableQwestsCounter.gameObject.SetActive(false);

				ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);

				Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false, string.Empty, string.Empty);

				Transform mySelection = NewGlobalMap.singletone.MySelection;

				// Rebuilt from ShipPointVirtual, which this reload leaves as it was because
				// GLOBAL_LOAD is called without the map part.
				Vector3 shipPoint = new Vector3(NewGlobalMap.singletone.ShipPointVirtual.x, 0f, NewGlobalMap.singletone.ShipPointVirtual.z);

				NewGlobalMap.singletone.ShipPoint.position = shipPoint;

				mySelection.position = shipPoint;

				// Open-world position is the map point times SCALE_COORD.
				NewGlobalMap.OpenWrldLastCrd = NewGlobalMap.singletone.ShipPoint.position * NewGlobalMap.SCALE_COORD;

				T_Core.MyShip.transform.position = NewGlobalMap.OpenWrldLastCrd;

				Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false, string.Empty, string.Empty);

				Events.Singletone.Refresh_small_icons(null);

			}

			H_InterfacePresetup.singletone.NewTutorial.SetActive(TUT.TUT_enabled);

			// signalpass grants achievement 12 once; the Get test skips unlocking it again.
			if (TUT.signalpass)
			{

				TUT.signalpass = false;

				if (H_Achieves.AchValue[12].Get() != 1)
				{

					H_Achieves.AchValue[12].Set(1);

					H_Achieves.UnlockAchieve(12, true, false);
				}
			}

			// After a reset, achievement values are restored from H_Settings.saveAchieves and only
			// the base file is written, so achievement progress outlasts the reset.
			if (LoadReset)
			{

				for (int i = 0; i < H_Achieves.AchValue.Length; i++)
				{

					H_Achieves.AchValue[i].Set(H_Settings.saveAchieves[i].Get());
				}

				H_Core.GLOBAL_SAVE(false, true, false, false);

			}

		};

		// The reload above runs when H_blackScreen invokes it.
		H_blackScreen.CallBlackScreen(reload);

	}



	/// <summary>
	/// Reads each selected part in turn, then applies settings and derived values to UI, camera,
	/// audio and the player ship. Required text fields are parsed strictly, so a missing or
	/// malformed line throws and stops the load; later optional fields use TryParse. In tutorial
	/// mode base, map and quest data come from the tutorial files. The ship point from the map file
	/// is applied only at the end and only when load_map is set.
	/// </summary>
	public static void GLOBAL_LOAD(bool load_settings = true, bool load_base = true, bool load_map = true, bool load_quests = true)
	{

		if (!IsLogoSceneFinished)
		{
			return;
		}

		Debug.Log("GLOBAL LOAD from NW!");

		if (T_Core.MyShip == null)
		{

			// No player ship yet: one is created with a random negative id from -1 down to
			// -49999998, since Range(1, 49999999) excludes its upper bound.
			T_Core.MySelf.InitShipAsPlayer(0, -UnityEngine.Random.Range(1, 49999999), ConfigPanel.FlagIndex, ConfigPanel.FracIndex, 0f, 0f, 180f, true, false, 0f, false, null);
		}

		if (load_settings)
		{
			StreamReader streamReader;

			if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
			{

				streamReader = File.OpenText(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_settings.save");
			}
			else
			{

				streamReader = File.OpenText(Application.persistentDataPath + H_Core.defPathForSaves + "/nw_settings.save");
			}


			H_profile.singletone.PlayName.text = streamReader.ReadLine();

			H_Localization.LANG = int.Parse(streamReader.ReadLine());

			// Each float line has rep_it swapped for rep_on before parsing, so a file written
			// under either separator reads back under the current culture.
			H_Settings.singletone.Cam.value = float.Parse(streamReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			// Parsed as an integer, so the stored slider value must be a whole number.
			H_Settings.singletone.CamCinemat.value = (float)int.Parse(streamReader.ReadLine());

			H_Settings.singletone.LockCursorInWindow.isOn = bool.Parse(streamReader.ReadLine());

			H_Settings.singletone.MapSpd.value = float.Parse(streamReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			H_Settings.VolumeMus = float.Parse(streamReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			H_Settings.VolumeSnd = float.Parse(streamReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			H_Settings.singletone.Autoshoot.isOn = bool.Parse(streamReader.ReadLine());

			H_Settings.singletone.CamFallow.isOn = bool.Parse(streamReader.ReadLine());

			H_Settings.singletone.ClickToSwim.isOn = bool.Parse(streamReader.ReadLine());

			H_input.Difficulty = float.Parse(streamReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			H_Settings.singletone.InvX.isOn = bool.Parse(streamReader.ReadLine());

			H_Settings.singletone.InvY.isOn = bool.Parse(streamReader.ReadLine());

			H_Settings.singletone.InvZoom.isOn = bool.Parse(streamReader.ReadLine());

			H_Settings.singletone.TouchCntrl.isOn = bool.Parse(streamReader.ReadLine());

			// Reads the constant line written by GLOBAL_SAVE and discards it.
			bool placeholder = bool.Parse(streamReader.ReadLine());

			H_input.WaterQuality = int.Parse(streamReader.ReadLine());

			H_Settings.singletone.UIsize.value = int.Parse(streamReader.ReadLine());

			// The wheel object is switched from the file and the toggle mirrors it.
			H_Settings.singletone.WheelInGame.SetActive(bool.Parse(streamReader.ReadLine()));

			H_Settings.singletone.Wheel.isOn = H_Settings.singletone.WheelInGame.activeSelf;

			H_Menu.WasAskTutor = bool.Parse(streamReader.ReadLine());

			H_Menu.WasAskDifficulty = bool.Parse(streamReader.ReadLine());

			for (int i = 0; i < H_Settings.singletone.KeysArray.Length - 4; i++)
			{

				H_Settings.singletone.KeysArray[i] = int.Parse(streamReader.ReadLine());
			}

			H_Settings.singletone.TV3D_render.isOn = bool.Parse(streamReader.ReadLine());

			H_Settings.singletone.EyeDst.value = float.Parse(streamReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			H_Settings.singletone.AddDepth.value = float.Parse(streamReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			QualitySettings.antiAliasing = int.Parse(streamReader.ReadLine());

			H_Network.MUL_AUTOFIND = bool.Parse(streamReader.ReadLine());

			H_Network.MUL_OPEN_GAME = bool.Parse(streamReader.ReadLine());

			H_Network.MUL_ALL_ALLY = bool.Parse(streamReader.ReadLine());

			H_Network.RegionSaved = int.Parse(streamReader.ReadLine());

			// From here fields are optional: ReadLine returns null at end of file, TryParse fails
			// on it, and the defaults apply.
			bool lightingOn = true;

			if (bool.TryParse(streamReader.ReadLine(), out lightingOn))
			{

				H_Settings.singletone.Lighting.isOn = lightingOn;

			}
			else
			{

				H_Settings.singletone.Lighting.isOn = true;
			}


			for (int j = 0; j < H_input.singletone.Gamepad_Map.Length; j++)
			{

				// TryParse writes straight into the array; a failed line leaves that entry 0 and
				// ends the loop, leaving later entries unchanged.
				if (!int.TryParse(streamReader.ReadLine(), out H_input.singletone.Gamepad_Map[j]))
				{
					break;
				}
			}

			bool shadowsLandingOn = true;

			if (bool.TryParse(streamReader.ReadLine(), out shadowsLandingOn))
			{

				H_Settings.singletone.ShadowsLanding.isOn = shadowsLandingOn;

			}
			else
			{

				H_Settings.singletone.ShadowsLanding.isOn = true;
			}


			// Last four key bindings; an unreadable line keeps the current binding.
			for (int k = H_Settings.singletone.KeysArray.Length - 4; k < H_Settings.singletone.KeysArray.Length; k++)
			{

				int keyCode = 0;
				if (int.TryParse(streamReader.ReadLine(), out keyCode))
				{

					H_Settings.singletone.KeysArray[k] = keyCode;
				}
			}

			streamReader.Close();
		}

		if (load_base)
		{
			StreamReader baseReader;

			// Tutorial mode reads nw_save01 instead of nw_save0.
			if (TUT.TUT_enabled)
			{

				if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
				{

					baseReader = File.OpenText(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save01.save");

				}
				else
				{

					baseReader = File.OpenText(Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save01.save");
				}



			}

			else if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
			{

				baseReader = File.OpenText(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save0.save");
			}

			else
			{
				baseReader = File.OpenText(Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save0.save");
			}


			AdvCnfg.Respoun_X = float.Parse(baseReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			AdvCnfg.Respoun_Y = float.Parse(baseReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			AdvCnfg.Respoun_Map = int.Parse(baseReader.ReadLine());

			Skills.RepairVal.Load(baseReader);

			Skills.RepairLim.Load(baseReader);

			Skills.HealChnc.Load(baseReader);

			Skills.HealAuto.Load(baseReader);

			Skills.ShootDstn.Load(baseReader);

			Skills.ShootPrec.Load(baseReader);

			Skills.ArtefEnerg.Load(baseReader);

			Skills.ArtefPower.Load(baseReader);

			Skills.SailManeur.Load(baseReader);

			Skills.SailSpeed.Load(baseReader);

			Skills.AbordDef.Load(baseReader);

			Skills.AbordDmg.Load(baseReader);

			ConfigPanel.__ArtefMagicCUR = int.Parse(baseReader.ReadLine());

			AdvCnfg.LastVisitedTown = baseReader.ReadLine();

			for (int l = 0; l < Explore.TrophyCounter.Length; l++)
			{

				Explore.TrophyCounter[l].Load(baseReader);
			}

			NewGlobalMap.Year.Load(baseReader);

			NewGlobalMap.Month.Load(baseReader);

			NewGlobalMap.Day.Load(baseReader);

			ConfigPanel.Deposite.Load(baseReader);

			NewGlobalMap.DayProc = float.Parse(baseReader.ReadLine().Replace(H_Core.rep_it, H_Core.rep_on));

			NewGlobalMap.CurrentMapNumber = int.Parse(baseReader.ReadLine());

			ConfigPanel.Gold.Load(baseReader);

			ConfigPanel.Piastr.Load(baseReader);

			for (int l = 0; l < 10; l++)
			{

				H_Core.ARR_case_HP[l].Load(baseReader);

				H_Core.ARR_parus_HP[l].Load(baseReader);
			}

			Journal.HAWK_far_shoot.Load(baseReader);

			Journal.RAM_hits.Load(baseReader);

			Journal.SPIDER_knipp_canonb.Load(baseReader);

			Journal.SNAKE_pois_canonb.Load(baseReader);

			Journal.Stat_Distance_Passed.Load(baseReader);

			Journal.Stat_Done_Qwests.Load(baseReader);

			Journal.Stat_Done_Legends.Load(baseReader);

			Journal.Stat_SummarGold.Load(baseReader);

			Journal.Stat_SummarTrade.Load(baseReader);

			Journal.Stat_Canonballs.Load(baseReader);

			Journal.Stat_CanonballsMiss.Load(baseReader);

			Journal.Stat_Kills.Load(baseReader);

			Journal.Stat_Lose.Load(baseReader);

			Journal.Stat_Abordaged.Load(baseReader);

			Journal.Stat_Abordaged_fail.Load(baseReader);

			Journal.Stat_Escape.Load(baseReader);

			Journal.Stat_Kills_Towers.Load(baseReader);

			Journal.Stat_Kills_Monstr.Load(baseReader);

			// Reputation is recomputed right after the journal counters are loaded.
			Journal.singletone.Recalc_Reputation();

			for (int l = 0; l < H_Achieves.AchValue.Length; l++)
			{

				H_Achieves.AchValue[l].Load(baseReader);

			}


			for (int l = 0; l < 9; l++)
			{

				Fractions.Frac2Player[l].Load(baseReader);
			}

			// Each slot's flag is reset to true and a line is read only for slots passing the
			// Awake test, matching what GLOBAL_SAVE wrote.
			for (int l = 0; l < ConfigPanel.Singleton.AllSlots_eqindx.Length; l++)
			{

				ConfigPanel.Singleton.AllSlots_eqindx[l].Load(baseReader);

				ConfigPanel.Singleton.AllSlots_New[l].BuyedPerkSlot = true;

				if (ConfigPanel.Singleton.AllSlots_New[l].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[l].Auto_InedxNumber || ConfigPanel.Singleton.AllSlots_New[l].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[l].Auto_InedxNumber)
				{
					if (ConfigPanel.Singleton.AllSlots_New[l].EquipType != AWE_global.SlotType.Officer_Abordage && ConfigPanel.Singleton.AllSlots_New[l].EquipType != AWE_global.SlotType.Officer_Canon && ConfigPanel.Singleton.AllSlots_New[l].EquipType != AWE_global.SlotType.Officer_Parus)
					{

						ConfigPanel.Singleton.AllSlots_New[l].BuyedPerkSlot = bool.Parse(baseReader.ReadLine());
					}
				}
			}

			for (int l = 0; l < ConfigPanel.Unvrs_item_Count.Length; l++)
			{

				ConfigPanel.Unvrs_item_Count[l].Load(baseReader);

				ConfigPanel.Unvrs_item_Towar[l].Load(baseReader);

				ConfigPanel.Unvrs_item_Where[l].Load(baseReader);
			}

			// Undoes the achievement-slot packing from GLOBAL_SAVE: a stored 25 gives morale 75.
			NewControlling.SelectedAmunition_index = H_Achieves.AchValue[29].Get();

			NewControlling.singletone.Morale.value = 100 - H_Achieves.AchValue[28].Get();

			int teamPay = 0;
			// A missing line keeps the current AccumTeamPay.
			if (int.TryParse(baseReader.ReadLine(), out teamPay))
			{
				NewControlling.AccumTeamPay = teamPay;
			}

			NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();

			NewControlling.singletone.ChangeMorale(0, 0, 0);

			// The first buff value's QwestLoad result decides whether the rest of the buff section
			// is read; when false the buffs keep their current values.
			bool hasData = ConfigPanel.TotBufs[0].QwestLoad(baseReader);

			if (hasData)
			{
				for (int l = 1; l < ConfigPanel.TotBufs.Length; l++)
				{
					ConfigPanel.TotBufs[l].Load(baseReader);
				}

				ConfigPanel.Singleton.RefreshBufs();
			}

			else
			{
				Debug.Log("NO_DATA_FOR_MONUMENT_BUFFS_YET!");
			}

			// Same presence test for the tail hull section, using slot 10.
			hasData = ARR_case_HP[10].QwestLoad(baseReader);


			// A hull of 0 in slot 10 is raised to 10000 whether or not the section was present.
			if (ARR_case_HP[10].Get() == 0)
			{
				ARR_case_HP[10].Set(10000);
			}

			if (hasData)
			{

				H_Core.ARR_parus_HP[10].Load(baseReader);

				for (int l = 11; l < H_Core.ARR_case_HP.Length; l++)
				{

					H_Core.ARR_case_HP[l].Load(baseReader);

					H_Core.ARR_parus_HP[l].Load(baseReader);
				}

			}

			baseReader.Close();
		}

		// Map point components: u is x and v is z; they stay 0 unless the map part sets them.
		float v = 0f;

		float u = 0f;

		if (load_map)
		{
			string path = string.Empty;

			// Tutorial mode reads the map point from nw_save20.
			if (TUT.TUT_enabled)
			{

				if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
				{

					path = Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save20.save";

				}

				else
				{

					path = Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save20.save";
				}


			}

			else if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
			{

				path = Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save1" + NewGlobalMap.CurrentMapNumber + ".save";

			}

			else
			{

				path = Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save1" + NewGlobalMap.CurrentMapNumber + ".save";
			}


			// A missing map file falls back to the map's default start point.
			if (File.Exists(path))
			{
				var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);

				var binaryReader = new BinaryReader(fileStream);

				var version = 0;

				StreamReader streamReader = null;

				try
				{

					// The first four bytes choose the format.
					version = binaryReader.ReadInt32();

					// Files whose first Int32 exceeds 99999 are read as the older text layout:
					// ordinary text read as an Int32 puts a character code in the top byte, far
					// above that limit. That layout is u, v, then 16 rows of 32 exploration
					// floats, 512 values in all.
					if (version > 99999)
					{

						binaryReader.Close();

						fileStream.Close();

						streamReader = File.OpenText(path);

						u = float.Parse(streamReader.ReadLine().Replace(rep_it, rep_on));

						v = float.Parse(streamReader.ReadLine().Replace(rep_it, rep_on));

						var explorValues = new float[512];

						var explorIndex = 0;

						for (int i = 0; i < 16; i++)
						{

							for (int j = 0; j < 32; j++)
							{

								explorValues[explorIndex] = float.Parse(streamReader.ReadLine().Replace(rep_it, rep_on));

								explorIndex++;
							}

						}

						streamReader.Close();

						SimpleFogOfWar.FogOfWarSystem.Instance.LoadFromOldData(explorValues);
					}

					else if (version < 1)
					{
						SimpleFogOfWar.FogOfWarSystem.Instance.LoadFromSaveVersion(version, binaryReader, ref u, ref v);

						binaryReader.Close();

						fileStream.Close();

					} 

					else
					{

						// Current layout, matching GLOBAL_SAVE; the resolution is applied before
						// the fog data.
						u = binaryReader.ReadSingle();

						v = binaryReader.ReadSingle();

						var resolution = binaryReader.ReadInt32();

						var persistentDataSize = binaryReader.ReadInt32();

						SimpleFogOfWar.FogOfWarSystem.Instance.SetResolution(resolution);

						SimpleFogOfWar.FogOfWarSystem.Instance.LoadPersistentData(binaryReader.ReadBytes(persistentDataSize));

						binaryReader.Close();

						fileStream.Close();
					}


				}
				catch (Exception)
				{

					// Any failure while reading falls back to the default start point for the map,
					// or -1 in the tutorial, and closes what was opened.
					var startPos = GetDefaultShipPosition(TUT.TUT_enabled ? -1 : NewGlobalMap.CurrentMapNumber);

					u = startPos.x;

					v = startPos.y;

					binaryReader.Close();

					fileStream.Close();

					if (streamReader != null)
					{
						streamReader.Close();
					}
				}
			}

			else
			{

				var startPos = GetDefaultShipPosition(TUT.TUT_enabled ? -1 : NewGlobalMap.CurrentMapNumber);

				u = startPos.x;

				v = startPos.y;
			}
		}

		if (load_quests)
		{
			StreamReader questReader;

			if (TUT.TUT_enabled)
			{

				if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
				{

					questReader = File.OpenText(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save21.save");

				}

				else
				{

					questReader = File.OpenText(Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save21.save");
				}


			}

			else if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
			{

				questReader = File.OpenText(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_save2.save");

			}

			else
			{

				questReader = File.OpenText(Application.persistentDataPath + H_Core.defPathForSaves + "/nw_save2.save");
			}


			foreach (NewEvent newEvent in Events.Singletone.NewEventsList)
			{

				// An event whose first value reports no data ends the loop; it and all later
				// events keep their current state, so a quest file covering fewer events than the
				// list still loads.
				bool hasData = newEvent.EXE.QwestLoad(questReader);

				if (hasData)
				{

					newEvent.debug_EXE = newEvent.EXE.Get();

					newEvent.ENABLE.Load(questReader);

					newEvent.DaysTo_Block.Load(questReader);

					newEvent.DaysTo_Unblock.Load(questReader);

					newEvent.NewQwestInJournal = bool.Parse(questReader.ReadLine());

					for (int m = 0; m < newEvent.SCR.Count; m++)
					{

						// Visuals of steps past the current EXE index are hidden: with EXE 2,
						// steps 3 and up are switched off.
						if (newEvent.SCR[m].visualComponent != null && m > newEvent.EXE.Get())
						{

							newEvent.SCR[m].visualComponent.SetActive(false);
						}

						if (newEvent.SCR[m].param_int_save != null)
						{
							newEvent.SCR[m].param_int_save.Load(questReader);
						}

						if (newEvent.SCR[m].param_journ_save != null)
						{
							newEvent.SCR[m].param_journ_save.Load(questReader);
						}

						if (newEvent.SCR[m].param_bool.Count > 0)
						{
							for (int k = 0; k < newEvent.SCR[m].param_bool.Count; k++)
							{
								newEvent.SCR[m].param_bool[k] = bool.Parse(questReader.ReadLine());
							}
						}

					}

				}
				else
				{

					Debug.Log("NO DATA FOR THIS QWEST YET!");

					break;
				}

			}
			questReader.Close();



			// Landing quests are enabled when DLC_LANDING is set, otherwise disabled and rewound
			// to step 0, whatever the file held.
			foreach (NewEvent newEvent in Events.Singletone.NewEventsList)
			{

				if (newEvent.ID == "DLC_Land_INTO" || newEvent.ID == "DLC_Land_1" || newEvent.ID == "DLC_Land_2" || newEvent.ID == "DLC_Land_3" || newEvent.ID == "DLC_Land_4" || newEvent.ID == "DLC_Land_5" || newEvent.ID == "DLC_Land_6" || newEvent.ID == "DLC_Land_7" || newEvent.ID == "DLC_Land_8" || newEvent.ID == "DLC_Land_9" || newEvent.ID == "DLC_Land_10" || newEvent.ID == "DLC_Land_11" || newEvent.ID == "DLC_Land_12")
				{

					if (DLC_LANDING)
					{

						newEvent.ENABLE.Set(1);

					}
					else
					{

						newEvent.ENABLE.Set(0);

						newEvent.EXE.Set(0);

						newEvent.debug_EXE = 0;
					}

				}
			}

			// The landing shadow option is shown only when either DLC flag is set.
			H_Settings.singletone.ShadowsLanding.gameObject.SetActive(DLC_LANDING || DLC_CHINE);



			// Same rule for LegPrinc, driven by DLC_CHINE.
			foreach (NewEvent newEvent in Events.Singletone.NewEventsList)
			{

				if (newEvent.ID == "LegPrinc")
				{

					if (DLC_CHINE)
					{

						newEvent.ENABLE.Set(1);

					}
					else
					{

						newEvent.ENABLE.Set(0);

						newEvent.EXE.Set(0);

						newEvent.debug_EXE = 0;
					}

				}

			}
		}

		// Applies loaded values; runs when any text part was loaded.
		if (load_settings || load_base || load_quests)
		{

			if (load_base)
			{
				Explore.Singletone.ExitBoarding(false, true);
			}

			if (load_settings)
			{

				// LANG -1 picks from the system language: Chinese variants give 4, French 3,
				// Spanish 5, German 2, Ukrainian or Russian 1, anything else 0.
				if (H_Localization.LANG == -1)
				{

					H_Localization.LANG = 0;

					if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
					{
						H_Localization.LANG = 4;

					}

					else if (Application.systemLanguage == SystemLanguage.French)
					{
						H_Localization.LANG = 3;

					}

					else if (Application.systemLanguage == SystemLanguage.Spanish)
					{
						H_Localization.LANG = 5;

					}

					else if (Application.systemLanguage == SystemLanguage.German)
					{
						H_Localization.LANG = 2;

					}

					else if (Application.systemLanguage == SystemLanguage.Ukrainian)
					{
						H_Localization.LANG = 1;

					}

					else if (Application.systemLanguage == SystemLanguage.Russian)
					{
						H_Localization.LANG = 1;

					}

				}

				H_Core.Singletoon.linker.SetLang(H_Localization.LANG);
			}

			ConfigPanel.CalculateShipParametrs(true, true);

			// Outside gameplay, a name shorter than three characters opens the profile screen with
			// the name cleared.
			if (H_profile.singletone.PlayName.text.Length < 3 && !H_Core.Main_Gameplay)
			{

				H_Menu.singletone.Menu.SetActive(false);

				H_Menu.singletone.Profile.SetActive(true);

				H_profile.singletone.PlayName.text = string.Empty;
			}

			// The name sent out is passed through AntiBlackword first.
			H_profile.SENDPlayerName = H_Localization.AntiBlackword(H_profile.singletone.PlayName.text);

			H_UI_Resizer.singletone.CallFixedUpdate();

			if (H_Settings.singletone.LockCursorInWindow.isOn)
			{

				// Set to None first, so Confined is applied as a fresh change.
				Cursor.lockState = CursorLockMode.None;

				Cursor.lockState = CursorLockMode.Confined;

			}
			else
			{

				Cursor.lockState = CursorLockMode.None;
			}

			H_camera.Stereo3D = H_Settings.singletone.TV3D_render.isOn;

			H_camera.Stereo3D_eyeDst = H_Settings.singletone.EyeDst.value;

			H_camera.Stereo3D_depth = H_Settings.singletone.AddDepth.value;

			// Vertical split follows the same toggle as stereo rendering.
			H_camera.Stereo3D_splitVertical = H_Settings.singletone.TV3D_render.isOn;



			if (H_Settings.singletone.EyeDst != null)
			{

				H_Settings.singletone.EyeDst.interactable = H_camera.Stereo3D;

			}

			if (H_Settings.singletone.AddDepth != null)
			{

				H_Settings.singletone.AddDepth.interactable = H_camera.Stereo3D;

			}

			if (H_camera.CurCamera != null)
			{

				H_camera.CurCamera.ResetStereo3D();

			}

			H_Settings.singletone.Snd.value = H_Settings.VolumeSnd;

			H_Settings.singletone.Mus.value = H_Settings.VolumeMus;

			H_Settings.singletone.SetGlobalVolumeGame();

			H_Settings.singletone.SetGlobalVolumeMusic();

			ConfigPanel.Singleton.GoldOutput.text = ConfigPanel.Gold.Get().ToString();

			ConfigPanel.Singleton.RefreshPiastrView();

			ConfigPanel.Singleton.RefreshXpPointsView();

			// CaseIndex is 1-based: case 1 reads slot 0, so it must stay within 1..20.
			T_Core.MyShip.case_HP.Set(ARR_case_HP[T_Core.MyShip.CaseIndex - 1].Get());

			T_Core.MyShip.parus_HP.Set(ARR_parus_HP[T_Core.MyShip.CaseIndex - 1].Get());



			// Whole hours only: DayProc 13.7 shows 13:00.
			int hour = (int)NewGlobalMap.DayProc;

			NewGlobalMap.singletone.Timer.text = hour.ToString("0") + ":00";
		}

		if (load_map)
		{

			// After ResetTutor the map point is forced to (0.13, 0.13) whatever the file held.
			if (H_Core.decreaseXPonStart)
			{

				u = 0.13f;

				v = 0.13f;
			}

			Transform mySelection = NewGlobalMap.singletone.MySelection;

			Vector3 shipPoint = new Vector3(u, 0f, v);

			NewGlobalMap.singletone.ShipPoint.position = shipPoint;

			NewGlobalMap.singletone.ShipPointVirtual = shipPoint;

			mySelection.position = shipPoint;

		}

		// When PROCREATE_FILES had to create the starter files, a full save follows at once
		// outside the tutorial; it is still subject to the save throttle.
		if (!H_Core.HaveSaves && !TUT.TUT_enabled)
		{

			GLOBAL_SAVE(true, true, true, true);

		}

		// Subtracts the current XP point count so none remain, and clears the flag so this happens
		// once.
		if (H_Core.decreaseXPonStart)
		{

			int xpPoints = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0);

			ConfigPanel.ChangeXpPoints(-xpPoints, false);

			H_Core.decreaseXPonStart = false;

		}
	}



	public UnityEngine.Texture TelegraphNormal;


	public UnityEngine.Texture TelegraphHide;



	/// <summary>
	/// Without the reset flag: creates the default folder and starter files from Resources
	/// StarterSave when the default settings file is missing, and for a signed-in user copies the
	/// default files into the user folder when that user has no settings file. With the reset flag:
	/// overwrites the base and quest files with starter data and deletes map files 10 to 12 in the
	/// folder picked by HaveGogSaves; settings and tutorial files are left alone.
	/// </summary>
	public static void PROCREATE_FILES(bool ResetSaves = false)
	{
		Debug.Log("PROCREATE RUN");

		string gogSavesDir = Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname();

		string defaultSavesDir = Application.persistentDataPath + defPathForSaves;
		if (!ResetSaves)
		{
			// Only the settings file is tested; when it exists the other starter files are not
			// checked and HaveSaves becomes true.
			if (!File.Exists(Application.persistentDataPath + string.Format("{0}/nw_settings.save", defPathForSaves)))
			{

				Debug.Log("CREATE FILES");

				H_Core.HaveSaves = false;

				Directory.CreateDirectory(defaultSavesDir);

				TextAsset starterSettings = Resources.Load("StarterSave/settings") as TextAsset;

				File.WriteAllText(Application.persistentDataPath + string.Format("{0}/nw_settings.save", defPathForSaves), starterSettings.text);

				TextAsset starterSave0 = Resources.Load("StarterSave/save0") as TextAsset;

				File.WriteAllText(Application.persistentDataPath + string.Format("{0}/nw_save0.save", defPathForSaves), starterSave0.text);

				TextAsset starterSave2 = Resources.Load("StarterSave/save2") as TextAsset;

				File.WriteAllText(Application.persistentDataPath + string.Format("{0}/nw_save2.save", defPathForSaves), starterSave2.text);

				TextAsset starterTutorSave0 = Resources.Load("StarterSave/Tutor_save0") as TextAsset;

				File.WriteAllText(Application.persistentDataPath + string.Format("{0}/nw_save01.save", defPathForSaves), starterTutorSave0.text);

				TextAsset starterTutorSave2 = Resources.Load("StarterSave/Tutor_save2") as TextAsset;

				File.WriteAllText(Application.persistentDataPath + string.Format("{0}/nw_save21.save", defPathForSaves), starterTutorSave2.text);


			}
			else
			{

				H_Core.HaveSaves = true;
			}


			if (Assets.GameClients.GenericGameClient.IsInitialized() && Assets.GameClients.GenericGameClient.IsUserSigned())
			{
				// Copies run only when the user settings file is absent; File.Copy without the
				// overwrite flag throws on an existing target, and the five unconditional sources
				// must exist in the default folder.
				if (!File.Exists(Application.persistentDataPath + "/" + Assets.GameClients.GenericGameClient.Uname() + "/nw_settings.save"))
				{

					Directory.CreateDirectory(gogSavesDir);

					Debug.Log("COPY FILES");

					File.Copy(defaultSavesDir + "/nw_settings.save", gogSavesDir + "/nw_settings.save");

					File.Copy(defaultSavesDir + "/nw_save0.save", gogSavesDir + "/nw_save0.save");

					File.Copy(defaultSavesDir + "/nw_save2.save", gogSavesDir + "/nw_save2.save");

					if (File.Exists(defaultSavesDir + "/nw_save10.save"))
					{
						File.Copy(defaultSavesDir + "/nw_save10.save", gogSavesDir + "/nw_save10.save");
					}

					if (File.Exists(defaultSavesDir + "/nw_save11.save"))
					{
						File.Copy(defaultSavesDir + "/nw_save11.save", gogSavesDir + "/nw_save11.save");
					}

					if (File.Exists(defaultSavesDir + "/nw_save12.save"))
					{
						File.Copy(defaultSavesDir + "/nw_save12.save", gogSavesDir + "/nw_save12.save");
					}

					File.Copy(defaultSavesDir + "/nw_save01.save", gogSavesDir + "/nw_save01.save");

					File.Copy(defaultSavesDir + "/nw_save21.save", gogSavesDir + "/nw_save21.save");

					if (File.Exists(defaultSavesDir + "/nw_save20.save"))
					{
						File.Copy(defaultSavesDir + "/nw_save20.save", gogSavesDir + "/nw_save20.save");
					}

				}
				// Set for any signed-in user, whether or not files were copied.
				H_Core.HaveGogSaves = true;
			}

		}
		else
		{

			Debug.Log("RESET FILES");

			TextAsset starterSave0 = Resources.Load("StarterSave/save0") as TextAsset;

			TextAsset starterSave2 = Resources.Load("StarterSave/save2") as TextAsset;
			// The reset target depends on HaveGogSaves from an earlier non-reset call, not on the
			// current sign-in state.
			if (H_Core.HaveGogSaves)
			{

				File.WriteAllText(gogSavesDir + "/nw_save0.save", starterSave0.text);

				File.WriteAllText(gogSavesDir + "/nw_save2.save", starterSave2.text);

				if (File.Exists(gogSavesDir + "/nw_save10.save"))
				{
					File.Delete(gogSavesDir + "/nw_save10.save");
				}

				if (File.Exists(gogSavesDir + "/nw_save11.save"))
				{
					File.Delete(gogSavesDir + "/nw_save11.save");
				}

				if (File.Exists(gogSavesDir + "/nw_save12.save"))
				{
					File.Delete(gogSavesDir + "/nw_save12.save");
				}

			}
			else
			{

				File.WriteAllText(defaultSavesDir + "/nw_save0.save", starterSave0.text);

				File.WriteAllText(defaultSavesDir + "/nw_save2.save", starterSave2.text);

				if (File.Exists(defaultSavesDir + "/nw_save10.save"))
				{
					File.Delete(defaultSavesDir + "/nw_save10.save");
				}

				if (File.Exists(defaultSavesDir + "/nw_save11.save"))
				{
					File.Delete(defaultSavesDir + "/nw_save11.save");
				}

				if (File.Exists(defaultSavesDir + "/nw_save12.save"))
				{
					File.Delete(defaultSavesDir + "/nw_save12.save");
				}

			}
		}
	}

	/// <summary>
	/// Fallback map point per map number, x used as u and y as v; -1 is the tutorial start and
	/// unknown numbers give the origin.
	/// </summary>
	private static Vector2 GetDefaultShipPosition(int mapNumber)
	{
		switch (mapNumber)
		{
			case -1:
				return new Vector2(0.13f, -0.26f);
			case 0:
				return new Vector2(-0.1086863f, -0.1626346f);
			case 1:
				return new Vector2(-2.07f, -0.36f);
			case 2:
				return new Vector2(0.6837712f, -1.041618f);
			case 3:
				return new Vector2(2.1f, -0.08f);
			default:
				return Vector2.zero;
		}
	}

}
