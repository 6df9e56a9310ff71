/*
 * Turns raw mouse, touch and joystick input into per-frame static state that other scripts read,
 * and drives a gamepad cursor that hops between UI elements. LateUpdate is the main pass: it fills
 * the pointer arrays (press, hold, release, click, drag deltas, plane hit), applies scroll-wheel
 * zoom, samples 20 joystick buttons and 14 axes into the 48-slot Gamepad_* arrays, then moves the
 * cursor and activates whatever it rests on. Gamepad_Map holds the slots used for up, down, left,
 * right, confirm and increase; the Preset methods fill it and Update rebinds one slot after
 * Gamepad_ListenSet. Update reads Gamepad_Down as the previous LateUpdate left it, because Unity
 * runs Update before LateUpdate.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class H_input: MonoBehaviour {
	/// <summary>
	/// Link is the current set of cursor targets; while it is null the gamepad cursor object is
	/// kept inactive by LateUpdate.
	/// </summary>
	public Transform[] Link, LinkMenu, LinkNetwork, LinkJournal, LinkTowDescribe, LinkSysMegssage, LinkQwestMessage, LinkMapBattles, LinkCentralPanel, LinkBoarding;
	public Toggle UseGamepad;
	public GameObject Gamepad_Cursor;
	/// <summary>
	/// The UnderCursor fields remember what the gamepad cursor rests on; at most one of them is set
	/// by a move, with ScrollRect used only when the target has no Button, Slider or Toggle.
	/// </summary>
	public Button UnderCursorBtn;
	public ScrollRect UnderCursorRect;
	public Slider UnderCursorSli;
	public Toggle UnderCursorTog;
	float Gamepad_CheckConnect = 0f;

	/// <summary>
	/// Index into Gamepad_Map of the binding being recorded, or -1 when no rebind is in progress.
	/// </summary>
	private int Gamepad_Listen = -1;
	public int[] Gamepad_Map;
	public Text[] Gamepad_Title;
	/// <summary>
	/// Set when slot 3 is rebound, so that releasing the just-bound button does not also click the
	/// button under the cursor; it is consumed by the first confirm release that finds
	/// UnderCursorBtn set.
	/// </summary>
	private bool BlockAfterListen = false;
	public Button Gamepad_Close;
	public static H_input singletone;
	public Texture2D CursorTex;
	public Texture2D CursorTexScaled;
	/// <summary>
	/// Layout of the 48 slots: 0 to 19 are JoystickButton0 to 19, 20 to 33 are Axis_1 to Axis_14
	/// above 0.4, and 34 to 47 are the same axes below -0.4. Down and Up are true for one frame on
	/// the edge, Downed while held.
	/// </summary>
	public static bool[] Gamepad_Down = new bool[48];
	public static bool[] Gamepad_Downed = new bool[48];
	public static bool[] Gamepad_Up = new bool[48];
	/// <summary>
	/// Raw values of the input axes named Axis_1 to Axis_14, forced to 0 while the UseGamepad
	/// toggle is off.
	/// </summary>
	public static float[] Gamepad_Axis = new float[14];
	/// <summary>
	/// Scans the per-joystick button codes in enum order and returns the first one held, or
	/// KeyCode.None if none is.
	/// </summary>
	KeyCode FetchKey() {
		KeyCode PressedKey = KeyCode.None;
		for(int code = (int)KeyCode.Joystick1Button0 ; code < (int)KeyCode.Joystick4Button19 ; code ++) {
			if(Input.GetKey((KeyCode)code)) {
				PressedKey = (KeyCode)code;
				break;
			}
		}

		return PressedKey;

	}
	/// <summary>
	/// Fills the 24 bindings the cursor code uses and refreshes every title; Gamepad_Map needs at
	/// least 24 entries and Gamepad_Title at least as many as Gamepad_Map. Values read as
	/// Gamepad_Down slots, so 26 means slot 20 + 6, Axis_7 pushed above 0.4, and 40 means slot 34 +
	/// 6, Axis_7 pushed below -0.4.
	/// </summary>
	public void Gamepad_PresetXbox() {
		//x360 xbox one
		Gamepad_Map[0] = 6;
		Gamepad_Map[1] = 7;
		Gamepad_Map[2] = 3;
		Gamepad_Map[3] = 0;
		Gamepad_Map[4] = 2;
		Gamepad_Map[5] = 1;

		Gamepad_Map[6] = 26;
		Gamepad_Map[7] = 40;
		Gamepad_Map[8] = 39;
		Gamepad_Map[9] = 25;
		Gamepad_Map[10] = 8;
		Gamepad_Map[11] = 9;
		Gamepad_Map[12] = 4;
		Gamepad_Map[13] = 22;
		Gamepad_Map[14] = 5;
		Gamepad_Map[15] = 29;
		Gamepad_Map[16] = 35;
		Gamepad_Map[17] = 21;
		Gamepad_Map[18] = 34;
		Gamepad_Map[19] = 20;
		Gamepad_Map[20] = 23;
		Gamepad_Map[21] = 37;
		Gamepad_Map[22] = 24;
		Gamepad_Map[23] = 38;
		// Shows each binding as its slot number, the same number a rebind writes.
		for (int a = 0; a < Gamepad_Map.Length; a++) {
			Gamepad_Title[a].text = Gamepad_Map[a].ToString();
		}
	}
	/// <summary>
	/// Same layout as the Xbox preset with a different button and axis assignment; slot 21 here is
	/// 36, Axis_3 below -0.4.
	/// </summary>
	public void Gamepad_PresetPS() {
		Gamepad_Map[0] = 8;
		Gamepad_Map[1] = 9;
		Gamepad_Map[2] = 0;
		Gamepad_Map[3] = 2;
		Gamepad_Map[4] = 3;
		Gamepad_Map[5] = 1;

		Gamepad_Map[6] = 26;
		Gamepad_Map[7] = 40;
		Gamepad_Map[8] = 39;
		Gamepad_Map[9] = 25;
		Gamepad_Map[10] = 10;
		Gamepad_Map[11] = 11;
		Gamepad_Map[12] = 4;
		Gamepad_Map[13] = 6;
		Gamepad_Map[14] = 5;
		Gamepad_Map[15] = 7;
		Gamepad_Map[16] = 35;
		Gamepad_Map[17] = 21;
		Gamepad_Map[18] = 34;
		Gamepad_Map[19] = 20;
		Gamepad_Map[20] = 22;
		Gamepad_Map[21] = 36;
		Gamepad_Map[22] = 24;
		Gamepad_Map[23] = 38;
		for (int a = 0; a < Gamepad_Map.Length; a++) {
			Gamepad_Title[a].text = Gamepad_Map[a].ToString();
		}
	}
	/// <summary>
	/// Same layout again; slots 6 to 9 use 41, 27, 40 and 26, which are Axis_8 and Axis_7 on the
	/// negative and positive sides.
	/// </summary>
	public void Gamepad_PresetPS4() {
		//PS4 DualShok
		Gamepad_Map[0] = 8;
		Gamepad_Map[1] = 9;
		Gamepad_Map[2] = 3;
		Gamepad_Map[3] = 1;
		Gamepad_Map[4] = 0;
		Gamepad_Map[5] = 2;

		Gamepad_Map[6] = 41;
		Gamepad_Map[7] = 27;
		Gamepad_Map[8] = 40;
		Gamepad_Map[9] = 26;
		Gamepad_Map[10] = 10;
		Gamepad_Map[11] = 11;
		Gamepad_Map[12] = 4;
		Gamepad_Map[13] = 6;
		Gamepad_Map[14] = 5;
		Gamepad_Map[15] = 7;
		Gamepad_Map[16] = 35;
		Gamepad_Map[17] = 21;
		Gamepad_Map[18] = 34;
		Gamepad_Map[19] = 20;
		Gamepad_Map[20] = 22;
		Gamepad_Map[21] = 36;
		Gamepad_Map[22] = 23;
		Gamepad_Map[23] = 37;
		for (int a = 0; a < Gamepad_Map.Length; a++) {
			Gamepad_Title[a].text = Gamepad_Map[a].ToString();
		}
	}
	/// <summary>
	/// Starts recording slot ID: only that slot's button stays clickable, its title shows a
	/// question mark and the close button is disabled until Update records a press or sees Return
	/// or Escape. ID must be a valid index into both Gamepad_Title and Gamepad_Map.
	/// </summary>
	public void Gamepad_ListenSet(int ID) {
		Gamepad_Listen = ID;
		if(Gamepad_Listen == 3) {
			BlockAfterListen = true;
		}
		for (int a = 0; a < Gamepad_Title.Length; a++) {
			// Each title is expected to sit under a Button; a parent without one makes this throw.
			Gamepad_Title[a].transform.parent.GetComponent<Button>().interactable = (a == ID);
		}
		Gamepad_Title[ID].text = "?";
		Gamepad_Close.interactable = false;
	}

	public bool TouchDown_IN_controll_Object = false;
	/// <summary>
	/// For code that marks a press as starting on a control; it must run before this frame's
	/// LateUpdate, which reads the flag on a press and then clears it.
	/// </summary>
	public void SetTouchDownHere() {
		TouchDown_IN_controll_Object = true;
	}
	
	/// <summary>
	/// Pointer position from the previous frame, used to build Frame_delta.
	/// </summary>
	private static Vector2[] prevframe = new Vector2[2];
	
	/// <summary>
	/// All pointer arrays are indexed 0 and 1, matching mouse buttons 0 and 1 or the first two
	/// touches.
	/// </summary>
	public static bool[] Down = new bool[2];
	public static bool[] Up = new bool[2];
	public static bool[] Downed = new bool[2];
	public static bool[] Click = new bool[2];
	public static bool[] Moving = new bool[2];
	/// <summary>
	/// Coordinates are divided by the screen width on both axes, so x runs 0 to 1 and y runs 0 to
	/// height/width.
	/// </summary>
	public static Vector2[] coord = new Vector2[2];
	
	public static Vector2[] start = new Vector2[2];
	public static Vector2[] final = new Vector2[2];
	/// <summary>
	/// delta is start minus current position, so it points back toward where the press began;
	/// Frame_delta is current minus previous frame.
	/// </summary>
	public static Vector2[] delta = new Vector2[2];
	public static Vector2[] Frame_delta = new Vector2[2];
	
	//cursor
	public static bool HideCursor = false;
	/// <summary>
	/// Hides the system cursor and records that state for other scripts.
	/// </summary>
	public static void Hide_Cursor() {
		Cursor.visible = false;
		HideCursor = true;
	}
	/// <summary>
	/// May run before Awake has set singletone, so it looks up the object named H_core and takes
	/// its H_input.
	/// </summary>
	public static void Show_Cursor() {
		if (singletone == null) {
			singletone = GameObject.Find ("H_core").GetComponent<H_input> ();
		}
		HideCursor = false;
		// The system cursor is made visible only when a cursor texture is assigned; HideCursor is
		// cleared either way.
		if (singletone.CursorTex != null) {
			Cursor.visible = true;
		}
	}
	public static bool MouseMoveCam_ON = false;
	public static float Difficulty = 0.4f;
	public static bool OnGui = false,
		OverGui = false,
		DoubleClickTap = false,
		DoubleClick_catch = false;
	public AudioClip UI_ClickSound;
	
	/// <summary>
	/// Window for a second press to count as a double click; set to 0.7 on a first press and passed
	/// through H_math.FadeTF every LateUpdate.
	/// </summary>
	public static float dbltaptimer = 0f;
	/// <summary>
	/// Zero means idle; once a double click sets it to 0.1 it grows by H_Core.TF each frame and
	/// clears DoubleClick_catch when it passes 0.3.
	/// </summary>
	public static float dbltaptimer_checkOff = 0f;

	/// <summary>
	/// Stores the toggle state in PlayerPrefs as 1 or 0 so Start can restore it next session.
	/// </summary>
	public void GamepadEnaTogg() {
		if (UseGamepad.isOn) {
			PlayerPrefs.SetInt ("gamepEna", 1);
		} else {
			PlayerPrefs.SetInt ("gamepEna", 0);
		}
	}
	/// <summary>
	/// Restores the gamepad toggle, then adds a click sound listener to every Button found,
	/// including inactive ones.
	/// </summary>
	void Start () {
		UseGamepad.isOn = PlayerPrefs.GetInt ("gamepEna", 0) == 1;
		Button[] AllButtons = (Button[])Resources.FindObjectsOfTypeAll (typeof(Button));
		foreach (var button in AllButtons) {
			// Buttons with these three names are left silent; any other button gets a listener
			// each time Start runs.
			if (button.name != "ROT_LEFT" && button.name != "ROT_RIGHT" && button.name != "NO_SOUND") {
				button.onClick.AddListener (() => {
					H_Sound_Music.PlayClipAt (UI_ClickSound, Vector3.zero, 0.7f, 3f, 25f);
				});
			}
		}
	}

	public static int WaterQuality = 0;

	/// <summary>
	/// Normalised position of the first press of a possible double click.
	/// </summary>
	public static Vector2 DblTapFirst;

	// Initialisation //
	void Awake () {
		// Published before any other script's Start, so static helpers can reach this instance.
		singletone = this;
		for (int a = 0; a < Gamepad_Map.Length; a++) {
			Gamepad_Title[a].text = Gamepad_Map[a].ToString();
		}
		// The texture is used with a top-left hotspot of zero.
		Cursor.SetCursor(CursorTex, Vector2.zero, CursorMode.Auto);

		// The hit plane is either the XY plane at z = PlaneIntersectHeight or the XZ plane at y =
		// PlaneIntersectHeight, fixed once here.
		if (VerticalPlane) {
			intersPlane = new Plane (Vector3.forward, new Vector3 (0f, 0f, PlaneIntersectHeight));
		} else {
			intersPlane = new Plane (Vector3.up, new Vector3 (0f, PlaneIntersectHeight, 0f));
		}
	}
	
	// ExecutIon! //
	void Update () {
		// Rebind mode: Return or Escape cancels and restores the old number, otherwise the lowest
		// Gamepad_Down slot pressed becomes the binding. Example: pushing Axis_3 below -0.4 sets
		// slot 34 + 2 = 36.
		if (Gamepad_Listen != -1) {
			if (Input.GetKey (KeyCode.Return) || Input.GetKey (KeyCode.Escape)) {
				Gamepad_Title [Gamepad_Listen].text = Gamepad_Map [Gamepad_Listen].ToString ();
				Gamepad_Listen = -1;
				for (int a = 0; a < Gamepad_Title.Length; a++) {
					Gamepad_Title [a].transform.parent.GetComponent<Button> ().interactable = true;
				}
				Gamepad_Close.interactable = true;
			} else {
				for (int a = 0; a < Gamepad_Down.Length; a++) {
					if (Gamepad_Down [a]) {
						Gamepad_Map [Gamepad_Listen] = a;
						Gamepad_Title [Gamepad_Listen].text = a.ToString ();
						for (int b = 0; b < Gamepad_Title.Length; b++) {
							Gamepad_Title [b].transform.parent.GetComponent<Button> ().interactable = true;
						}
						Gamepad_Close.interactable = true;
						Gamepad_Listen = -1;
						break;
					}
				}
			}
		}

	}
	public static Vector3[] PlaneIntersect = new Vector3[2];
	/// <summary>
	/// Height or depth of the plane built in Awake; changing it later has no effect on that plane.
	/// </summary>
	public float PlaneIntersectHeight;
	public bool VerticalPlane = false;
	static Plane intersPlane;
	/// <summary>
	/// Reciprocal of the screen width, recomputed each frame so a resize takes effect.
	/// </summary>
	public static float DivMultiplier = 0f;

	static float RememberTouchesDst = 0f;
	public static Vector2 MMcoord;
	public static Vector2 MMcoordRAW;
	public static Vector2 Mouse_Move_delta;
	void LateUpdate () {
		// Example with a 1920 by 1080 screen: a point at (960, 540) becomes (0.5, 0.28125) in
		// coord.
		DivMultiplier = 1f / Screen.width;
		OverGui = EventSystem.current.IsPointerOverGameObjectCP ();
		Vector2 lastMouse = MMcoord;
		// MMcoordRAW divides by width and height separately, giving 0 to 1 on both axes; MMcoord
		// shifts that to -0.5 to 0.5.
		MMcoordRAW = new Vector2 (Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
		MMcoord = new Vector2 (Input.mousePosition.x / Screen.width - 0.5f, Input.mousePosition.y / Screen.height - 0.5f);
		// In stereo each half of the screen is stretched to the full range: y = 0.25 becomes 0.5 -
		// 0.5 = 0, and y = -0.25 becomes -0.5 + 0.5 = 0.
		if (H_camera.Stereo3D) {
			if (MMcoord.y > 0f) {
				MMcoord.y *= 2f;
				MMcoord.y -= 0.5f;
			} else {
				MMcoord.y *= 2f;
				MMcoord.y += 0.5f;
			}

		}
		// Must be taken after the stereo remap so both samples use the same space.
		Mouse_Move_delta = MMcoord - lastMouse;
		// Reset every frame, so a double click is visible for one frame only; DoubleClick_catch
		// lasts longer.
		DoubleClickTap = false;
		H_math.FadeTF (ref H_input.dbltaptimer, 0, 1);
		if (dbltaptimer_checkOff != 0) {
			dbltaptimer_checkOff += H_Core.TF;
			if (dbltaptimer_checkOff > 0.3f) {
				dbltaptimer_checkOff = 0;
				DoubleClick_catch = false;
			}
		}
		#region MOUSE	
		// Two passes, one per pointer; a touch whose fingerId is above 2 falls back to mouse
		// coordinates.
		int touchCount = Input.touchCount;
		for (int i = 0; i < 2; i++)  {
			int touchid = -1;
			if(i < touchCount) {
				touchid = Input.touches[i].fingerId;
				if (touchid > 2)
					touchid = -1;
				// A touch with fingerId 1 drops any drag or click state held by pointer 1 before
				// this frame is evaluated.
				if(touchid == 1) {
					Moving[1] = false;
					Click[1] = false;
				}
			}
			// Press, hold and release come from mouse button i even when a touch supplies the
			// coordinates.
			Click[i] = false;
			Down[i] = Input.GetMouseButtonDown (i);
			Downed[i] = Input.GetMouseButton (i);
			Up[i] = Input.GetMouseButtonUp (i);
			if(touchid != -1) {
				coord [i] = new Vector2 (Input.touches [i].position.x, Input.touches [i].position.y) * DivMultiplier;
			} else {
				coord [i] = new Vector2 (Input.mousePosition.x, Input.mousePosition.y) * DivMultiplier;
			}
			// A press clears Downed for that frame, so press and hold branches never run in the
			// same frame.
			if (Down [i]) {
			
				OnGui = EventSystem.current.IsPointerOverGameObjectCP () || TouchDown_IN_controll_Object;
				Downed [i] = false;
				if(i == 0) {
					// Only button 0 counts for double clicks: a second press within the timer and
					// within 0.05 of the first on both axes fires; a press farther away starts a
					// new first press instead.
					if(dbltaptimer <= 0) {
						dbltaptimer = 0.7f;
						DblTapFirst = coord[i];
					} else if (Mathf.Abs(DblTapFirst.x - coord[i].x) < 0.05f && Mathf.Abs(DblTapFirst.y - coord[i].y) < 0.05f ) {
						dbltaptimer = 0;
						DoubleClickTap = true;
						DoubleClick_catch = true;
						dbltaptimer_checkOff = 0.1f;
					} else {
						DblTapFirst = coord[i];
						dbltaptimer = 0.7f;
					}
				}
				// Start and previous position are reset to the press point, so the deltas below
				// come out as zero on the press frame.
				start [i] = prevframe [i] = coord [i];	
				Frame_delta[i] = delta[i] = new Vector2(0f,0f);
				Moving [i] = false;
				Click [i] = false;
				delta [i] = start [i] - coord [i];
				Frame_delta[i] = coord[i] - prevframe[i];
				prevframe [i] = coord [i];
					// In stereo the ray comes from one eye camera chosen by
					// H_UI_Resizer.DefaultCamAction; otherwise from the current camera.
					Ray ray = H_camera.CurCamera.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
					if (H_camera.Stereo3D) {
						if (H_UI_Resizer.DefaultCamAction) {
							ray = H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
						} else {
							ray = H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
						}
					}
					float distance;
					
					// If the ray does not hit the plane, the last intersection is kept.
					if (intersPlane.Raycast (ray, out distance)) {
						PlaneIntersect [i] = ray.GetPoint (distance);	
					}
			} else if(Downed[i]) {
				// While held, delta and Frame_delta track the drag and the plane point follows the
				// pointer.
				delta[i] = start[i] - coord[i];
				Frame_delta[i] = coord[i] - prevframe[i];
				prevframe[i] = coord[i];
					Ray ray= H_camera.CurCamera.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
					if (H_camera.Stereo3D) {
						if (H_UI_Resizer.DefaultCamAction) {
							ray = H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
						} else {
							ray = H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
						}
					}
					float distance;
					
					if (intersPlane.Raycast (ray, out distance)) {
						PlaneIntersect [i] = ray.GetPoint (distance);	
					}
					// A drag begins once either axis of delta passes 0.02 of the screen width,
					// about 38 pixels on a 1920 wide screen; it then stays true until release.
					if (!(Moving[i])) {
						if ((Mathf.Abs (delta[i].x) > 0.02f) || (Mathf.Abs (delta[i].y) > 0.02f)) {
							Moving[i] = true;
						}
					}
			} else if(Up[i]) {
				// A release counts as a click only if no drag began, and final records where it
				// happened.
				if (!(Moving[i])) {
					Click[i] = true;
					final[i] = coord[i];
				}
				
				Moving[i] = false;
				Downed[i] = false;
			}
		}
		// When touch 0 lifts while touch 1 is still held, pointer 0 takes over pointer 1's start
		// and deltas so a drag continues with the remaining finger.
		if (Up [0] && Downed [1] && touchCount > 0) {
			start[0] = start[1]; 
			delta[0] = start[1] - coord[1];
			Frame_delta[0] = coord[1] - prevframe[1];
			prevframe[0] = coord[1];
		}
		#endregion

		// Wheel zoom is skipped while zoom or camera control is locked, or while the result window
		// or the journal is open.
		if (!(TUT.Lock_zoom) && !(H_camera.CurCamera.LockCameraControl) &&
		    !M_Event_ResultWin.singletone.MySelf.activeSelf && !NEW_UI_aditional.singletone.UI_Journal.activeSelf) {
			// The inverted setting only flips the sign; the step is the wheel axis times
			// Zoom_speed.
			if (H_Settings.singletone.InvZoom.isOn) {
				H_camera.CurCamera.Zoom += Input.GetAxis ("Mouse ScrollWheel") * H_camera.CurCamera.Zoom_speed;
			} else {
				H_camera.CurCamera.Zoom -= Input.GetAxis ("Mouse ScrollWheel") * H_camera.CurCamera.Zoom_speed;
			}
		}
		// Cleared after this frame's press handling, so SetTouchDownHere affects only the frame it
		// is called in.
		TouchDown_IN_controll_Object = false;

		#region GAMEPAD
		// Each axis feeds two virtual buttons: slot 20 + a for the positive side and slot 34 + a
		// for the negative side.
		for(int a = 0 ; a < 14 ; a ++) {
			Gamepad_Axis[a] = Input.GetAxis("Axis_" + (a+1).ToString());
				if(!(UseGamepad.isOn)) {
				Gamepad_Axis[a] = 0f;
			}
			// Down and Up compare against last frame's Downed before it is overwritten, so these
			// three lines must stay in this order. Example: 0.1 then 0.6 gives Down[20] true once;
			// staying at 0.6 next frame gives false.
			Gamepad_Down[20 + a] = !Gamepad_Downed[20 + a] && Gamepad_Axis[a] > 0.4f;
			Gamepad_Up[20 + a] = Gamepad_Downed[20 + a] && Gamepad_Axis[a] <= 0.4f;
			Gamepad_Downed[20 + a] = Gamepad_Axis[a] > 0.4f;	

			Gamepad_Down[20 + a + 14] = !Gamepad_Downed[20 + a + 14] && Gamepad_Axis[a] < -0.4f;
			Gamepad_Up[20 + a + 14] = Gamepad_Downed[20 + a + 14] && Gamepad_Axis[a] >= -0.4f;
			Gamepad_Downed[20 + a + 14] = Gamepad_Axis[a] < -0.4f;	
			
		}
		// Buttons use the codes for any joystick, so pads connected at the same time share the
		// same slots.
		Gamepad_Down[0] = Input.GetKeyDown(KeyCode.JoystickButton0);
		Gamepad_Down[1] = Input.GetKeyDown(KeyCode.JoystickButton1);
		Gamepad_Down[2] = Input.GetKeyDown(KeyCode.JoystickButton2);
		Gamepad_Down[3] = Input.GetKeyDown(KeyCode.JoystickButton3);
		Gamepad_Down[4] = Input.GetKeyDown(KeyCode.JoystickButton4);
		Gamepad_Down[5] = Input.GetKeyDown(KeyCode.JoystickButton5);
		Gamepad_Down[6] = Input.GetKeyDown(KeyCode.JoystickButton6);
		Gamepad_Down[7] = Input.GetKeyDown(KeyCode.JoystickButton7);
		Gamepad_Down[8] = Input.GetKeyDown(KeyCode.JoystickButton8);
		Gamepad_Down[9] = Input.GetKeyDown(KeyCode.JoystickButton9);
		Gamepad_Down[10] = Input.GetKeyDown(KeyCode.JoystickButton10);
		Gamepad_Down[11] = Input.GetKeyDown(KeyCode.JoystickButton11);
		Gamepad_Down[12] = Input.GetKeyDown(KeyCode.JoystickButton12);
		Gamepad_Down[13] = Input.GetKeyDown(KeyCode.JoystickButton13);
		Gamepad_Down[14] = Input.GetKeyDown(KeyCode.JoystickButton14);
		Gamepad_Down[15] = Input.GetKeyDown(KeyCode.JoystickButton15);
		Gamepad_Down[16] = Input.GetKeyDown(KeyCode.JoystickButton16);
		Gamepad_Down[17] = Input.GetKeyDown(KeyCode.JoystickButton17);
		Gamepad_Down[18] = Input.GetKeyDown(KeyCode.JoystickButton18);
		Gamepad_Down[19] = Input.GetKeyDown(KeyCode.JoystickButton19);
		
		// Unlike the axes, buttons are read even while UseGamepad is off.
		Gamepad_Downed[0] = Input.GetKey(KeyCode.JoystickButton0);
		Gamepad_Downed[1] = Input.GetKey(KeyCode.JoystickButton1);
		Gamepad_Downed[2] = Input.GetKey(KeyCode.JoystickButton2);
		Gamepad_Downed[3] = Input.GetKey(KeyCode.JoystickButton3);
		Gamepad_Downed[4] = Input.GetKey(KeyCode.JoystickButton4);
		Gamepad_Downed[5] = Input.GetKey(KeyCode.JoystickButton5);
		Gamepad_Downed[6] = Input.GetKey(KeyCode.JoystickButton6);
		Gamepad_Downed[7] = Input.GetKey(KeyCode.JoystickButton7);
		Gamepad_Downed[8] = Input.GetKey(KeyCode.JoystickButton8);
		Gamepad_Downed[9] = Input.GetKey(KeyCode.JoystickButton9);
		Gamepad_Downed[10] = Input.GetKey(KeyCode.JoystickButton10);
		Gamepad_Downed[11] = Input.GetKey(KeyCode.JoystickButton11);
		Gamepad_Downed[12] = Input.GetKey(KeyCode.JoystickButton12);
		Gamepad_Downed[13] = Input.GetKey(KeyCode.JoystickButton13);
		Gamepad_Downed[14] = Input.GetKey(KeyCode.JoystickButton14);
		Gamepad_Downed[15] = Input.GetKey(KeyCode.JoystickButton15);
		Gamepad_Downed[16] = Input.GetKey(KeyCode.JoystickButton16);
		Gamepad_Downed[17] = Input.GetKey(KeyCode.JoystickButton17);
		Gamepad_Downed[18] = Input.GetKey(KeyCode.JoystickButton18);
		Gamepad_Downed[19] = Input.GetKey(KeyCode.JoystickButton19);
		
		// Released buttons feed confirm and slider actions, which therefore fire on release, not
		// on press.
		Gamepad_Up[0] = Input.GetKeyUp(KeyCode.JoystickButton0);
		Gamepad_Up[1] = Input.GetKeyUp(KeyCode.JoystickButton1);
		Gamepad_Up[2] = Input.GetKeyUp(KeyCode.JoystickButton2);
		Gamepad_Up[3] = Input.GetKeyUp(KeyCode.JoystickButton3);
		Gamepad_Up[4] = Input.GetKeyUp(KeyCode.JoystickButton4);
		Gamepad_Up[5] = Input.GetKeyUp(KeyCode.JoystickButton5);
		Gamepad_Up[6] = Input.GetKeyUp(KeyCode.JoystickButton6);
		Gamepad_Up[7] = Input.GetKeyUp(KeyCode.JoystickButton7);
		Gamepad_Up[8] = Input.GetKeyUp(KeyCode.JoystickButton8);
		Gamepad_Up[9] = Input.GetKeyUp(KeyCode.JoystickButton9);
		Gamepad_Up[10] = Input.GetKeyUp(KeyCode.JoystickButton10);
		Gamepad_Up[11] = Input.GetKeyUp(KeyCode.JoystickButton11);
		Gamepad_Up[12] = Input.GetKeyUp(KeyCode.JoystickButton12);
		Gamepad_Up[13] = Input.GetKeyUp(KeyCode.JoystickButton13);
		Gamepad_Up[14] = Input.GetKeyUp(KeyCode.JoystickButton14);
		Gamepad_Up[15] = Input.GetKeyUp(KeyCode.JoystickButton15);
		Gamepad_Up[16] = Input.GetKeyUp(KeyCode.JoystickButton16);
		Gamepad_Up[17] = Input.GetKeyUp(KeyCode.JoystickButton17);
		Gamepad_Up[18] = Input.GetKeyUp(KeyCode.JoystickButton18);
		Gamepad_Up[19] = Input.GetKeyUp(KeyCode.JoystickButton19);
		

		// The cursor object is active only with a target list and the toggle on; the rest of the
		// cursor logic is skipped otherwise.
		singletone.Gamepad_Cursor.SetActive (Link != null && UseGamepad.isOn);

		int joystickCount = Input.GetJoystickNames().Length;
		Image cursorIcon = singletone.Gamepad_Cursor.transform.GetChild(0).GetComponent<Image>();
		// The images are shown when the toggle is on and the first joystick name is longer than
		// one character, or when the second or third name is longer than one character.
		bool showCursor = (UseGamepad.isOn && joystickCount > 0 && Input.GetJoystickNames()[0].Length > 1) || (joystickCount > 1 && Input.GetJoystickNames()[1].Length > 1) || (joystickCount > 2 && Input.GetJoystickNames()[2].Length > 1);
		singletone.Gamepad_Cursor.GetComponent<Image>().enabled = showCursor;
		cursorIcon.enabled = showCursor;
		// While the cursor is active, the same name check without the toggle is repeated whenever
		// the countdown, lowered by H_Core.TF, drops below zero, and the countdown is then set
		// back to 2.
		if(Gamepad_Cursor.activeSelf) {
			Gamepad_CheckConnect -= H_Core.TF;
			if (Gamepad_CheckConnect < 0f) {
				Image checkedIcon = Gamepad_Cursor.transform.GetChild(0).GetComponent<Image>();
				bool padConnected = (joystickCount > 0 && Input.GetJoystickNames()[0].Length > 1) || (joystickCount > 1 && Input.GetJoystickNames()[1].Length > 1) || (joystickCount > 2 && Input.GetJoystickNames()[2].Length > 1);
				Gamepad_Cursor.GetComponent<Image>().enabled = padConnected;
				checkedIcon.enabled = padConnected;
				Gamepad_CheckConnect = 2f;
			}
		}
		if (Gamepad_Cursor.activeSelf) {
			// Squared distance and best target are shared by all four direction checks and the
			// snap step below, so a later step only replaces Best with something nearer.
			float Distance = 100000000f;
			Transform Best = null;
			Vector2 cursorPos = new Vector2 (Gamepad_Cursor.transform.position.x, Gamepad_Cursor.transform.position.y);
			if (Link != null && Link.Length > 0) {
				// Up: a target qualifies when it lies in the 90 degree cone above the cursor, y >
				// |x|. Example: cursor at (100, 100) and item at (110, 150) give (10, 50), inside
				// the cone with squared distance 2600.
				if (Gamepad_Down [Gamepad_Map[6]]) {
					// In list modes 5 and 8 the children of ItemsPredlog_LIST are candidates too,
					// skipping child 0.
					if (GamepadAddon.CurrLinkList == 5 || GamepadAddon.CurrLinkList == 8) {
						for (int i = 1; i < ConfigPanel.Singleton.ItemsPredlog_LIST.childCount; i++) {
							if (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).gameObject.activeInHierarchy) {
								Vector2 candidatePos = new Vector2 (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).position.x, ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).position.y);
								Vector2 toCandidate = candidatePos - cursorPos;
								float CurrentDist = toCandidate.sqrMagnitude;
								// Squared distance must exceed 10, so the item the cursor already
								// sits on is never picked again.
								if (CurrentDist > 10) {
									if (CurrentDist < Distance) {
										if (toCandidate.y > Mathf.Abs (toCandidate.x)) {
											Distance = CurrentDist;
											Best = ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i);
										}
									}
								}
							}
						}
					}
					// Eligible items are active and either an interactable Button, Toggle or
					// Slider, or any RectTransform with no Button and no Slider.
					foreach(Transform item in Link) {
						if (item.gameObject.activeInHierarchy) {
							if (item.GetComponent<Button> () != null && item.GetComponent<Button> ().interactable || item.GetComponent<Toggle> () != null && item.GetComponent<Toggle> ().interactable || item.GetComponent<Slider> () != null && item.GetComponent<Slider> ().interactable || item.GetComponent<RectTransform> () != null && item.GetComponent<Button> () == null && item.GetComponent<Slider> () == null) {
								Vector2 candidatePos = new Vector2 (item.transform.position.x, item.transform.position.y);
								Vector2 toCandidate = candidatePos - cursorPos;
								float CurrentDist = toCandidate.sqrMagnitude;
								if (CurrentDist > 10) {
									if (CurrentDist < Distance) {
										if (toCandidate.y > Mathf.Abs (toCandidate.x)) {
											Distance = CurrentDist;
											Best = item;
										}
									}
								}
							}
						}
					}
				} 
				// Down: same search with the cone below the cursor, -y > |x|.
				if (Gamepad_Down [Gamepad_Map[7]]) {
					if (GamepadAddon.CurrLinkList == 5 || GamepadAddon.CurrLinkList == 8) {
						for (int i = 1; i < ConfigPanel.Singleton.ItemsPredlog_LIST.childCount; i++) {
							if (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).gameObject.activeInHierarchy) {
								Vector2 candidatePos = new Vector2 (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).position.x, ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).position.y);
								Vector2 toCandidate = candidatePos - cursorPos;
								float CurrentDist = toCandidate.sqrMagnitude;
								if (CurrentDist > 10) {
									if (CurrentDist < Distance) {
										if (-toCandidate.y > Mathf.Abs (toCandidate.x)) {
											Distance = CurrentDist;
											Best = ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i);
										}
									}
								}
							}
						}
					}
					foreach(Transform item in Link) {
						if (item.gameObject.activeInHierarchy) {
							if (item.GetComponent<Button> () != null && item.GetComponent<Button> ().interactable || item.GetComponent<Toggle> () != null && item.GetComponent<Toggle> ().interactable || item.GetComponent<Slider> () != null && item.GetComponent<Slider> ().interactable || item.GetComponent<RectTransform> () != null && item.GetComponent<Button> () == null && item.GetComponent<Slider> () == null) {
								Vector2 candidatePos = new Vector2 (item.transform.position.x, item.transform.position.y);
								Vector2 toCandidate = candidatePos - cursorPos;
								float CurrentDist = toCandidate.sqrMagnitude;
								if (CurrentDist > 10) {
									if (CurrentDist < Distance) {
										if (-toCandidate.y > Mathf.Abs (toCandidate.x)) {
											Distance = CurrentDist;
											Best = item;
										}
									}
								}
							}
						}
					}
				} 
				// Left: cone to the left, -x > |y|.
				if (Gamepad_Down [Gamepad_Map[8]]) {
					if (GamepadAddon.CurrLinkList == 5 || GamepadAddon.CurrLinkList == 8) {
						for (int i = 1; i < ConfigPanel.Singleton.ItemsPredlog_LIST.childCount; i++) {
							if (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).gameObject.activeInHierarchy) {
								Vector2 candidatePos = new Vector2 (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).position.x, ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).position.y);
								Vector2 toCandidate = candidatePos - cursorPos;
								float CurrentDist = toCandidate.sqrMagnitude;
								if (CurrentDist > 10) {
									if (CurrentDist < Distance) {
										if (-toCandidate.x > Mathf.Abs (toCandidate.y)) {
											Distance = CurrentDist;
											Best = ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i);
										}
									}
								}
							}
						}
						// With the cursor past x = -250 in world space, the list also pages back
						// through Click_Prev(70).
						if (Gamepad_Cursor.transform.position.x < -250) {
							ConfigPanel.Singleton.Click_Prev (70);
						}
					}
					foreach(Transform item in Link) {
						if (item.gameObject.activeInHierarchy) {
							if (item.GetComponent<Button> () != null && item.GetComponent<Button> ().interactable || item.GetComponent<Toggle> () != null && item.GetComponent<Toggle> ().interactable || item.GetComponent<Slider> () != null && item.GetComponent<Slider> ().interactable || item.GetComponent<RectTransform> () != null && item.GetComponent<Button> () == null && item.GetComponent<Slider> () == null) {
								Vector2 candidatePos = new Vector2 (item.transform.position.x, item.transform.position.y);
								Vector2 toCandidate = candidatePos - cursorPos;
								float CurrentDist = toCandidate.sqrMagnitude;
								if (CurrentDist > 10) {
									if (CurrentDist < Distance) {
										if (-toCandidate.x > Mathf.Abs (toCandidate.y)) {
											Distance = CurrentDist;
											Best = item;
										}
									}
								}
							}
						}
					}
				} 
				// Right: cone to the right, x > |y|.
				if (Gamepad_Down [Gamepad_Map[9]]) {
					if (GamepadAddon.CurrLinkList == 5 || GamepadAddon.CurrLinkList == 8) {
						for (int i = 1; i < ConfigPanel.Singleton.ItemsPredlog_LIST.childCount; i++) {
							if (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).gameObject.activeInHierarchy) {
								Vector2 candidatePos = new Vector2 (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).position.x, ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).position.y);
								Vector2 toCandidate = candidatePos - cursorPos;
								float CurrentDist = toCandidate.sqrMagnitude;
								if (CurrentDist > 10) {
									if (CurrentDist < Distance) {
										if (toCandidate.x > Mathf.Abs (toCandidate.y)) {
											Distance = CurrentDist;
											Best = ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i);
										}
									}
								}
							}
						}
						// Past x = 250 the list pages forward through Click_Next(70).
						if (Gamepad_Cursor.transform.position.x > 250) {
							ConfigPanel.Singleton.Click_Next (70);
						}
					}
					foreach(Transform item in Link) {
						if (item.gameObject.activeInHierarchy) {
							if (item.GetComponent<Button> () != null && item.GetComponent<Button> ().interactable || item.GetComponent<Toggle> () != null && item.GetComponent<Toggle> ().interactable || item.GetComponent<Slider> () != null && item.GetComponent<Slider> ().interactable || item.GetComponent<RectTransform> () != null && item.GetComponent<Button> () == null && item.GetComponent<Slider> () == null) {
								Vector2 candidatePos = new Vector2 (item.transform.position.x, item.transform.position.y);
								Vector2 toCandidate = candidatePos - cursorPos;
								float CurrentDist = toCandidate.sqrMagnitude;
								if (CurrentDist > 10) {
									if (CurrentDist < Distance) {
										if (toCandidate.x > Mathf.Abs (toCandidate.y)) {
											Distance = CurrentDist;
											Best = item;
										}
									}
								}
							}
						}
					}
				}
				// If the remembered target is no longer an active member of Link or the list, all
				// of it is dropped together with this frame's directional pick, so the cursor
				// snaps fresh below.
				if (Link != null) {
					bool IsPartOf = false;
					for(int i = 0 ; i < Link.Length; i ++) {
						if(Link[i].gameObject.activeInHierarchy) {
							if(UnderCursorBtn != null && Link[i] == UnderCursorBtn.transform || UnderCursorRect != null && Link[i] == UnderCursorRect.transform || UnderCursorSli != null && Link[i] == UnderCursorSli.transform || UnderCursorTog != null && Link[i] == UnderCursorTog.transform) {
								IsPartOf = true;
								break;
							}
						}
					}
					if (GamepadAddon.CurrLinkList == 5 || GamepadAddon.CurrLinkList == 8) {
						for (int i = 1; i < ConfigPanel.Singleton.ItemsPredlog_LIST.childCount; i++) {
							if (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i).gameObject.activeInHierarchy) {
								if (UnderCursorBtn != null && ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i) == UnderCursorBtn.transform || UnderCursorRect != null && ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i) == UnderCursorRect.transform || UnderCursorSli != null && ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i) == UnderCursorSli.transform || UnderCursorTog != null && ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i) == UnderCursorTog.transform) {
									IsPartOf = true;
									break;
								}
							}
						}
					}
					// Resetting Distance here lets the snap step search from scratch.
					if (!IsPartOf) {
						Best = null;
						Distance = 100000000f;
						UnderCursorBtn = null;
						UnderCursorSli = null;
						UnderCursorRect = null;
						UnderCursorTog = null;
					}
				}
				// When nothing valid is under the cursor, it jumps to the nearest eligible item
				// with no cone and no minimum distance, even without a direction pressed.
				if (UnderCursorBtn == null || !UnderCursorBtn.interactable || !UnderCursorBtn.gameObject.activeInHierarchy) {
					if (UnderCursorSli == null || !UnderCursorSli.interactable || !UnderCursorSli.gameObject.activeInHierarchy) {
						if (UnderCursorRect == null || !UnderCursorRect.gameObject.activeInHierarchy) {
							if (UnderCursorTog == null || !UnderCursorTog.interactable || !UnderCursorTog.gameObject.activeInHierarchy) {
								if (GamepadAddon.CurrLinkList == 5 || GamepadAddon.CurrLinkList == 8) {
									for(int i = 1 ; i < ConfigPanel.Singleton.ItemsPredlog_LIST.childCount; i ++) {
										if(ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild(i).gameObject.activeInHierarchy) {
											Vector2 candidatePos = new Vector2 (ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild(i).position.x, ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild(i).position.y);
											Vector2 toCandidate = candidatePos - cursorPos;
											float CurrentDist = toCandidate.sqrMagnitude;
											if (CurrentDist < Distance) {
												Distance = CurrentDist;
												Best = ConfigPanel.Singleton.ItemsPredlog_LIST.GetChild (i);
											}
										}
									}
								}
								foreach (Transform item in Link) {
									if (item.gameObject.activeInHierarchy) {
										if (item.GetComponent<Button> () != null && item.GetComponent<Button> ().interactable || item.GetComponent<Toggle> () != null && item.GetComponent<Toggle> ().interactable || item.GetComponent<Slider> () != null && item.GetComponent<Slider> ().interactable || item.GetComponent<RectTransform> () != null && item.GetComponent<Button> () == null && item.GetComponent<Slider> () == null) {
											Vector2 candidatePos = new Vector2 (item.transform.position.x, item.transform.position.y);
											Vector2 toCandidate = candidatePos - cursorPos;
											float CurrentDist = toCandidate.sqrMagnitude;
											if (CurrentDist < Distance) {
												Distance = CurrentDist;
												Best = item;
											}
										}
									}
								}
							}
						}
					}
				}
				// Moves the cursor onto the chosen target and records which of Button, Slider,
				// Toggle or ScrollRect it carries.
				if (Best != null) {
					Gamepad_Cursor.transform.position = Best.position;
					if(Best.GetComponent<Button>() != null) {
						UnderCursorBtn = Best.GetComponent<Button>();
					} else {
						UnderCursorBtn = null;
					}
					if(Best.GetComponent<Slider>() != null) {
						UnderCursorSli = Best.GetComponent<Slider>();
					} else {
						UnderCursorSli  = null;
					}
					if(Best.GetComponent<Toggle>() != null) {
						UnderCursorTog = Best.GetComponent<Toggle>();
					} else {
						UnderCursorTog = null;
					}
					if(UnderCursorBtn == null && UnderCursorSli == null && UnderCursorTog == null && Best.GetComponent<ScrollRect> () != null) {
						UnderCursorRect = Best.GetComponent<ScrollRect>();
					} else {
						UnderCursorRect = null;
					}
				}
				// Releasing confirm clicks the button, flips the toggle and lowers the slider, in
				// that order, for whatever is set; EventTrigger handlers get null event data.
				if(Gamepad_Up [Gamepad_Map[3]]) {
					if (UnderCursorBtn != null) {
						// Swallows exactly one confirm after rebinding slot 3.
						if (BlockAfterListen) {
							BlockAfterListen = false;
						} else {
							UnderCursorBtn.onClick.Invoke ();
							if (UnderCursorBtn.GetComponent<UnityEngine.EventSystems.EventTrigger> () != null) {
								UnderCursorBtn.GetComponent<UnityEngine.EventSystems.EventTrigger> ().OnPointerClick (null);
							}
							if (UnderCursorBtn.GetComponent<UnityEngine.EventSystems.EventTrigger> () != null) {
								UnderCursorBtn.GetComponent<UnityEngine.EventSystems.EventTrigger> ().OnPointerUp (null);
							}
						}
					}
					if(UnderCursorTog != null) {
						UnderCursorTog.isOn = !UnderCursorTog.isOn;
						if (UnderCursorTog.GetComponent<UnityEngine.EventSystems.EventTrigger> () != null) {
							UnderCursorTog.GetComponent<UnityEngine.EventSystems.EventTrigger> ().OnPointerClick (null);
						}
					}
					if(UnderCursorSli != null) {
						// Each step is 14 percent of the range; on a 0 to 1 slider the value drops
						// by 0.14, and Slider clamps it to its limits.
						UnderCursorSli.value -= (UnderCursorSli.maxValue - UnderCursorSli.minValue) * 0.14f;
						if (UnderCursorSli.GetComponent<UnityEngine.EventSystems.EventTrigger> () != null) {
							UnderCursorSli.GetComponent<UnityEngine.EventSystems.EventTrigger> ().OnPointerClick (null);
						}
						if (UnderCursorSli.GetComponent<UnityEngine.EventSystems.EventTrigger> () != null) {
							UnderCursorSli.GetComponent<UnityEngine.EventSystems.EventTrigger> ().OnPointerUp (null);
						}
					}
				}
				// Releasing slot 5 raises a slider by the same 14 percent step.
				if(Gamepad_Up [Gamepad_Map[5]] && UnderCursorSli != null) {
					UnderCursorSli.value += (UnderCursorSli.maxValue - UnderCursorSli.minValue) * 0.14f;
					if (UnderCursorSli.GetComponent<UnityEngine.EventSystems.EventTrigger> () != null) {
						UnderCursorSli.GetComponent<UnityEngine.EventSystems.EventTrigger> ().OnPointerClick (null);
					}
					if (UnderCursorSli.GetComponent<UnityEngine.EventSystems.EventTrigger> () != null) {
						UnderCursorSli.GetComponent<UnityEngine.EventSystems.EventTrigger> ().OnPointerUp (null);
					}
				}
				// Holding confirm over a ScrollRect moves its first child's first child, or the
				// first child if it has none, up by 300 times H_Core.TF per frame in local space.
				if(Gamepad_Downed [Gamepad_Map[3]] && UnderCursorRect != null) {
					if (UnderCursorRect.transform.GetChild (0).childCount > 0) {
						UnderCursorRect.transform.GetChild (0).GetChild(0).localPosition += new Vector3 (0f, 300f, 0f) * H_Core.TF;
					} else {
						UnderCursorRect.transform.GetChild (0).localPosition += new Vector3 (0f, 300f, 0f) * H_Core.TF;
					}
				}
				// Holding slot 5 moves the same transform down by the same amount.
				if(Gamepad_Downed [Gamepad_Map[5]] && UnderCursorRect != null) {
					if (UnderCursorRect.transform.GetChild (0).childCount > 0) {
						UnderCursorRect.transform.GetChild (0).GetChild(0).localPosition -= new Vector3 (0f, 300f, 0f) * H_Core.TF;
					} else {
						UnderCursorRect.transform.GetChild (0).localPosition -= new Vector3 (0f, 300f, 0f) * H_Core.TF;
					}
				}
			}
		}
		#endregion

	}
	/// <summary>
	/// Asks the event system whether the given pointer is over UI through the
	/// IsPointerOverGameObjectCP extension.
	/// </summary>
	public static bool OverGuiByIndex(int index) {
		return EventSystem.current.IsPointerOverGameObjectCP(index);
	}
}
