/*
 * Runs the main menu: starting a game through chained prompts, starting or restarting the
 * tutorial, returning to the menu mid-game, and pausing or resuming. The static UnderMainMenu flag
 * tracks whether the menu is up; MM_CallMenu sets it, while MM_Play, MM_PlayTutorial and an
 * unpausing MM_ResumeOrPause clear it. MM_Play builds its steps as nested delegates passed to
 * H_Message dialogs and the map picker, so each step runs only after the player answers the one
 * before. The static WasAskTutor and WasAskDifficulty flags keep each prompt to a single showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class H_Menu : MonoBehaviour
{
	/// <summary>
	/// Starts true because the scene opens on the menu; MM_CallMenu does nothing while it is true,
	/// so the menu is never reopened over itself.
	/// </summary>
	public static bool UnderMainMenu = true;

	public GameObject Tutor_btn;

	public GameObject Decor4_img;

	public GameObject DecorEnd_img;

	public GameObject Credits_btn;

	public GameObject Decor5_img;

	[SerializeField]
	private GameObject DLC_LANDING_BG;

	[SerializeField]
	private GameObject DLC_CHINA_BG;

	[SerializeField]
	private GameObject DEFAULT_TOWN_BG;

	public GameObject Tutorial_Shine;

	public static H_Menu singletone;

	public GameObject Menu;

	public GameObject Profile;

	public GameObject Play_btn;

	public GameObject Resume_btn;

	public GameObject UserMainUI;

	public BaseWindow SettingsMobile;

	public Text versionText;

	private const string LastGCLoginSuccessKey = "LastGCLoginSuccess";

	public static bool WasAskTutor;

	public static bool WasAskDifficulty;

	/// <summary>
	/// Persisted through PlayerPrefsExtra under LastGCLoginSuccessKey; reads return false until a
	/// value has been set.
	/// </summary>
	public bool LastGCLoginSuccess
	{
		get
		{
			return PlayerPrefsExtra.GetBool(LastGCLoginSuccessKey, defaultValue: false);
		}
		set
		{
			PlayerPrefsExtra.SetBool(LastGCLoginSuccessKey, value);
		}
	}

	public void MM_CallMenu()
	{
		if (!UnderMainMenu)
		{
			// Only mouse-move camera rotation hides and locks the cursor during play, so only then
			// does the menu have to release it here.
			if (H_camera.CurCamera.Rot_By_MouseMove_lock_cursor)
			{
				if (H_Settings.singletone.LockCursorInWindow.isOn)
				{
					Cursor.lockState = CursorLockMode.None;
					Cursor.lockState = CursorLockMode.Confined;
				}
				else
				{
					Cursor.lockState = CursorLockMode.None;
				}
				H_input.Show_Cursor();
			}
			Menu.SetActive(value: true);
			UnderMainMenu = true;
			// Pausing goes through MM_ResumeOrPause, which keeps the game running when a
			// multiplayer ship is present; the full save of settings, base, map and quests follows
			// on every call that opens the menu.
			MM_ResumeOrPause(@set: true);
			H_Core.GLOBAL_SAVE(save_settings: true, save_base: true, save_map: true, save_quests: true);
		}
	}

	/// <summary>
	/// Flow: an optional tutorial prompt, then a one-time difficulty prompt, then the map picker.
	/// Loading happens only in startOnChosenMap, once a map is chosen.
	/// </summary>
	public void MM_Play()
	{
		UnderMainMenu = false;
		H_Core.H_delegate startOnChosenMap = delegate
		{
			MapLoader.singletone.LOAD_MAP(NewGlobalMap.CurrentMapNumber);
			T_Core.MyShip.transform.position = Vector3.zero;
			Play_btn.SetActive(value: false);
			Resume_btn.SetActive(value: true);
			H_Core.Main_Gameplay = true;
			H_InterfacePresetup.singletone.StarterUserUI.SetActive(value: true);
			H_InterfacePresetup.singletone.NewTutorial.SetActive(value: false);
			T_Core.MyShip.transform.rotation = Quaternion.Euler(0f, 122f, 0f);
			T_Core.MyShip.Ship_RotationCurr360 = 122f;
			UnityEngine.Object.Destroy(GameObject.Find("_MainMenuBG"));
		};
		H_Core.H_delegate askDifficulty = delegate
		{
			if (!WasAskDifficulty)
			{
				WasAskDifficulty = true;
				H_Core.H_delegate playLow = delegate
				{
					H_Settings.singletone.SetDifficulty(0.6f);
					NewGlobalMap.singletone.ShowMap(true, startOnChosenMap, false);
				};
				H_Core.H_delegate playMid = delegate
				{
					H_Settings.singletone.SetDifficulty(1f);
					NewGlobalMap.singletone.ShowMap(true, startOnChosenMap, false);
				};
				H_Core.H_delegate playHigh = delegate
				{
					H_Settings.singletone.SetDifficulty(1.4f);
					NewGlobalMap.singletone.ShowMap(true, startOnChosenMap, false);
				};
				// Labels and delegates match by position: the first button reads "high" and runs
				// playHigh (0.6), the second reads "low" and runs playLow, the third reads "mid"
				// and runs playMid (1).
				H_Message.ShowMessage("ChooseDifficulty", "high", "low", "mid", playHigh, playLow, playMid);
			}
			else
			{
				NewGlobalMap.singletone.ShowMap(true, startOnChosenMap, false);
			}
		};
		if (!WasAskTutor && H_Core.isTutorEnabled)
		{
			WasAskTutor = true;
			H_Core.H_delegate playTutorial = delegate
			{
				MM_PlayTutorial();
			};
			// Answering no runs askDifficulty, so the difficulty prompt and the map picker still
			// follow.
			H_Message.ShowMessage("recomendTutor", "yes", "no", playTutorial, askDifficulty);
		}
		else
		{
			askDifficulty();
		}
		Tutorial_Shine.SetActive(value: false);
	}

	public void MM_PlayTutorial()
	{
		Tutorial_Shine.SetActive(value: false);
		UnderMainMenu = false;
		// Three cases: outside gameplay the map picker opens and its callback then loads map 0;
		// during a running tutorial a strict reload resets it and hides the tutorial panel; during
		// normal play a strict reload is made with LoadTutor set.
		if (!H_Core.Main_Gameplay)
		{
			H_Core.H_delegate startTutorial = delegate
			{
				TUT.TUT_enabled = true;
				WasAskTutor = true;
				// Settings are saved first, then base, map and quests are loaded, so the
				// tutorial starts from loaded state rather than the live one.
				H_Core.GLOBAL_SAVE(save_settings: true, save_base: false, save_map: false, save_quests: false);
				H_Core.GLOBAL_LOAD(false, load_base: true, load_map: true, load_quests: true);
				MapLoader.singletone.LOAD_MAP(0);
				T_Core.MyShip.transform.position = Vector3.zero;
				Play_btn.SetActive(value: false);
				Resume_btn.SetActive(value: true);
				H_Core.Main_Gameplay = true;
				H_InterfacePresetup.singletone.StarterUserUI.SetActive(value: true);
				H_InterfacePresetup.singletone.NewTutorial.SetActive(value: true);
				T_Core.MyShip.transform.rotation = Quaternion.Euler(0f, 122f, 0f);
				T_Core.MyShip.Ship_RotationCurr360 = 122f;
				UnityEngine.Object.Destroy(GameObject.Find("_MainMenuBG"));
			};
			NewGlobalMap.singletone.ShowMap(true, startTutorial, false);
		}
		else if (TUT.TUT_enabled)
		{
			H_Core.STRICT_LOAD(LoadTutor: false, LoadReset: false, resetAllTutor: true);
			H_InterfacePresetup.singletone.NewTutorial.SetActive(value: false);
		}
		else
		{
			H_Core.STRICT_LOAD(LoadTutor: true, LoadReset: false, resetAllTutor: true);
		}
	}

	public void MM_ResumeOrPause(bool set)
	{
		bool multiplayerShipPresent = false;
		// A ship counts as multiplayer when its MultiplayerName has two or more characters; null
		// slots and objects without a Ship component are skipped.
		for (int i = 0; i < Ship.ShipsArray.Length; i++)
		{
			if (Ship.ShipsArray[i] != null)
			{
				Ship ship = Ship.ShipsArray[i].GetComponent<Ship>();
				if (ship != null && ship.MultiplayerName.Length > 1)
				{
					multiplayerShipPresent = true;
				}
			}
		}
		// Exploring outside boarding mode overrides the check, so the game can still pause there.
		if (Explore.ExploreMode && !Explore.AbordageMode)
		{
			multiplayerShipPresent = false;
		}
		if (multiplayerShipPresent)
		{
			H_Core.Pause = false;
		}
		else
		{
			// Cloth simulation is off while paused and on again when resumed; with a multiplayer
			// ship the game is forced unpaused and cloth is left alone.
			H_Core.Pause = set;
			UnityEngine.Object[] cloths = UnityEngine.Object.FindObjectsOfType(typeof(Cloth));
			foreach (Cloth cloth in cloths)
			{
				cloth.enabled = !set;
			}
		}
		if (!set)
		{
			UnderMainMenu = false;
			// The cursor is hidden and locked only when mouse-move rotation is on and none of the
			// four panels checked here is active; otherwise it stays visible, confined to the
			// window if that setting is on.
			if (H_camera.CurCamera.Rot_By_MouseMove_lock_cursor && !NewControlling.singletone.BoardingResult.activeSelf && !NEW_UI_aditional.singletone.UI_evnt_revard.activeSelf && !NEW_UI_aditional.singletone.UI_trum_storage_market.activeSelf && !NEW_UI_aditional.singletone.UI_conf_team.activeSelf)
			{
				H_input.Hide_Cursor();
				Cursor.lockState = CursorLockMode.Locked;
			}
			else if (H_Settings.singletone.LockCursorInWindow.isOn)
			{
				Cursor.lockState = CursorLockMode.None;
				Cursor.lockState = CursorLockMode.Confined;
			}
			else
			{
				Cursor.lockState = CursorLockMode.None;
			}
		}
	}

	public void MM_Exit()
	{
		Application.Quit();
	}

	private void Start()
	{
		versionText.text = Application.version;
	}

	private void OnEnable()
	{
		if (H_Core.Singletoon)
		{
			H_Core.Singletoon.ShowCheats = true;
		}
	}

	private void OnDisable()
	{
		H_Core.Singletoon.ShowCheats = false;
	}

	public void CloseCredits()
	{
		base.gameObject.SetActive(value: true);
	}

	private void Awake()
	{
		singletone = this;
		// The landing DLC background is shown on top of the default town background, while the
		// China DLC background replaces it.
		if (H_Core.DLC_LANDING)
		{
			DLC_LANDING_BG.SetActive(value: true);
		}
		if (H_Core.DLC_CHINE)
		{
			DLC_CHINA_BG.SetActive(value: true);
			DEFAULT_TOWN_BG.SetActive(value: false);
		}
	}

	private void Update()
	{
		// Keeps the tutorial highlight off once the tutorial question has been asked, whichever
		// path set WasAskTutor.
		if (WasAskTutor && Tutorial_Shine.activeSelf)
		{
			Tutorial_Shine.SetActive(value: false);
		}
	}

	public void LoginInSocialNetwork(Action<bool> callback = null)
	{
	}
}
