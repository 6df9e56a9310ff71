using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings window: its widgets hold the values the game reads (H_Core saves and loads them),
/// the key bindings and the volumes. KeysArray holds KeyCode values as ints, two bindings per
/// action: 0-9 with their alternates 10-19 (sail up, sail down, steer left, steer right, fire,
/// ammo, elevation down, elevation up, journal, map/action), 20/21 zoom or block, 22-29 camera
/// forward, back, left, right (two each), 30-37 artefacts 1-4 (two each), 38/39 hide the UI,
/// 40/41 pause, 42/43 free camera.
/// </summary>
public class H_Settings : MonoBehaviour
{
	public static H_Settings singletone;

	public Slider Cam, MapSpd, EyeDst, AddDepth, Snd, Mus, CamCinemat, UIsize;
	public Toggle LockCursorInWindow, Autoshoot, CamFallow, ClickToSwim, InvX, InvY, InvZoom, TouchCntrl, Wheel, TV3D_render, Lighting, ShadowsLanding;
	public GameObject WheelInGame, SettingsWindow;
	public H_camera mainCam, zoomCam;

	public int[] KeysArray = {
		119, 115, 97, 100, 32, 113, 102, 114, 106, 109,   // W S A D Space Q F R J M
		273, 274, 276, 275, 261, 256, 281, 280, 9, 101,   // arrows, Keypad5, Keypad0, PageDown, PageUp, Tab, E
		122, 120,                                         // Z, X
		105, 264, 107, 258, 260, 257, 262, 259,           // I/Keypad8, K/Keypad2, Keypad4/Keypad1, Keypad6/Keypad3
		49, 282, 50, 283, 51, 284, 52, 285,               // 1/F1 .. 4/F4
		104, 291, 112, 19, 99, 290 };                     // H/F10, P/Pause, C/F9

	public static float VolumeMus = 1f, VolumeSnd = 1f;
	/// <summary>A copy of the achievements, kept up to date every frame, that a reset of the game
	/// restores from.</summary>
	public static int_z[] saveAchieves = new int_z[0];

	void Awake()
	{
		singletone = this;
	}

	void LateUpdate()
	{
		int_z[] ach = H_Achieves.AchValue;
		if (ach == null) return;
		if (saveAchieves.Length != ach.Length)
		{
			saveAchieves = new int_z[ach.Length];
			for (int i = 0; i < ach.Length; i++) saveAchieves[i] = new int_z(0);
		}
		for (int i = 0; i < ach.Length; i++)
			if (ach[i] != null) saveAchieves[i].Set(ach[i].Get());
	}

	public void SetGlobalVolumeGame()
	{
		VolumeSnd = Snd.value;
		AudioListener.volume = VolumeSnd;
	}

	public void SetGlobalVolumeMusic()
	{
		VolumeMus = Mus.value;
		if (H_Sound_Music.singletone != null && H_Sound_Music.singletone.Music != null)
			H_Sound_Music.singletone.Music.volume = VolumeMus;
	}

	/// <summary>0.6 low, 1 mid, 1.4 high: scales the damage enemies deal and the pay.</summary>
	public void SetDifficulty(float difficulty)
	{
		H_input.Difficulty = difficulty;
	}
}
