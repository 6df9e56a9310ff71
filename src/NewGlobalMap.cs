/*
 * Runs the global sea map. The player drags or clicks to lay a track of waypoints over a 140 by 70
 * cell grid, and each frame the map ship sails along that track while game time advances through
 * DayProcAdd and NextDay. Grid value 0 marks sailable cells, and cell conversions go through
 * GLOBAL_OFFSET and GLOBAL_SCALE_DOWN. FindPath turns a clicked target into points that Update
 * copies into MyWay. ShowMap switches between the map and the open world behind a black screen,
 * converting the ship position with OFFSET and SCALE_COORD, and OpenWorld then streams tiles and
 * event locations near the ship. Static helpers reach the instance through singletone, so Awake
 * must run first.
 */
using System.Collections.Generic;
using Photon;
using UnityEngine;
using UnityEngine.UI;
using System;

public class NewGlobalMap : MonoBehaviour
{
[Header("Множитель размера карты,ШxВ по осям Z и X")]
public static float SCALE_COORD = 320f; //320
/// <summary>
/// Open-world position of the current map origin. Leaving the map puts the ship at x,z 0 and stores
/// the real position here; tiles are then placed at their stored offsets minus this value.
/// </summary>
public static Vector3 OFFSET = new Vector3(0, 0f, 0);
/// <summary>
/// Set when the ship sails on the map or is teleported there, or when entering with a destroyed
/// ship. On exit it chooses OpenWorld(true, true), which may move the ship, over OpenWorld(false,
/// false).
/// </summary>
public static bool AnyMapMovement = false;
/// <summary>
/// Cleared on entering the map and set again once the ship moves on it or is teleported.
/// </summary>
public static bool AllowSpounLoot = true;
/// <summary>
/// Filters event markers and locations by map. Map 2 has five extra cells that count as open, and
/// map 3 updates islands in OpenWorld.
/// </summary>
public static int CurrentMapNumber = 0;
/// <summary>
/// Becomes true only when the enter transition's black screen callback runs, and false in the exit
/// callback, so it lags behind MapTargetShowed.
/// </summary>
public static bool MapShowed = false;
/// <summary>
/// Requested map state, set at once by ShowMap; calls whose Show already equals it do nothing.
/// </summary>
public static bool MapTargetShowed = false;
/// <summary>
/// Gate for writing waypoints. A click or hold sets it; it is cleared when the track is complete or
/// nothing is left to write.
/// </summary>
private bool isShipSelected;
/// <summary>
/// While true and the map is shown, Update pans the camera toward the ship; any press of either
/// button outside the GUI clears it.
/// </summary>
public static bool FallowShip = false;
public static bool ShowPoint = false;
/// <summary>
/// True while a course is being dragged with the mouse or stick; the ship does not sail while it is
/// set.
/// </summary>
public static bool DraggingFlag = false;
    /// <summary>
    /// Set when the next waypoint lies in a blocked cell. It stops sailing until Update clears the
    /// track and resets it, once dragging has ended and GainEnding is set.
    /// </summary>
    private bool wasBreakWhileDrag;
/// <summary>
/// Written waypoints: x and z hold the map position and y holds the marker heading in degrees.
/// ClearMapTrack empties it.
/// </summary>
private static List<Vector3> MyWay = new List<Vector3>();
/// <summary>
/// True when the course is drawn step by step toward Drag_targ; false when it is copied from
/// Drag_free after FindPath.
/// </summary>
private bool isManualPoint = true;
/// <summary>
/// In manual mode, the slot the next waypoint is written to; in path mode, the index of the last
/// written path point. It also caps how far SwimTo may sail.
/// </summary>
public static int lastPointWrite = 0;
/// <summary>
/// Set once every waypoint is written and dragging has ended; it blocks further writing until
/// ClearMapTrack resets it.
/// </summary>
public static bool GainEnding = false;
/// <summary>
/// Index into MyWay of the waypoint the ship is heading for; it advances only on exact arrival.
/// </summary>
public static int SwimTo = 0;
public Transform QwestList;
public Transform QwestListShadow;
public Vector3 offset1;
public Vector3 offset2;
public Text QwestListText;

public static int WriteFromOpenWorld;
/// <summary>
/// Set on leaving the map to the marker position times SCALE_COORD.
/// </summary>
public static Vector3 OpenWrldLastCrd;
int LastFraction = -1;
/// <summary>
/// Its interactable flag is one of the conditions of the input gate in Update.
/// </summary>
public CanvasGroup MainUIenablCheck;

public GameObject[] MapSignatures;

/// <summary>
/// Set in Awake. ClearMapTrack, DayProcAdd and the other static helpers go through it.
/// </summary>
public static NewGlobalMap singletone;
float  wasAlpha = -0.123f; //Временная переменная


//V1.2:-----------------
public static Vector2 PointToShow;
//----------------------



public AudioClip MapSound;
public Sprite[] FractionFlags;

/// <summary>
/// Time of day in hours, starting at 7. DayProcAdd adds to it and subtracts 24 for each day passed.
/// </summary>
public static float DayProc = 7f;

 /// <summary>
 /// Marker at the drag target or the chosen cell; ClearMapTrack hides its renderer.
 /// </summary>
 public Transform MySelection;
 /// <summary>
 /// Start of the drag and, in manual mode, the point each new waypoint steps on from.
 /// </summary>
 public Vector2 Drag_curr;
 /// <summary>
 /// Cursor position in map units, always clamped to the map rectangle before use.
 /// </summary>
 public Vector2 Drag_targ;
 /// <summary>
 /// Visible ship marker; it trails ShipPointVirtual through the smoothing in Update.
 /// </summary>
 public Transform ShipPoint;
 /// <summary>
 /// Logical ship position on the map. The sailing code moves it, and the grid checks and camera use
 /// it.
 /// </summary>
 public Vector3 ShipPointVirtual;

 /// <summary>
 /// Sprite markers reused by index: slot n shows MyWay[n].
 /// </summary>
 public SpriteRenderer[] WayPoints;
 public Sprite NewPointWay;
 public Sprite PassedPointWay;



 /// <summary>
 /// Date text; the cheat coordinate readout overwrites it until RefreshDate runs again.
 /// </summary>
 public Text DateOutput;
 /// <summary>
 /// Shows the whole hour set by DayProcAdd.
 /// </summary>
 public Text Timer;
 /// <summary>
 /// Calendar with 30-day months and 12 months, advanced by NextDay.
 /// </summary>
 public static int_z Year;// = 1706;
 public static int_z Month;// = 4;
 public static int_z Day;// = 1;
 /// <summary>
 /// Allows one automatic crew heal roll per day after hour 5; hours 0 to 5 reset it.
 /// </summary>
 public static bool healToday = false;

 /// <summary>
 /// Tile prefabs picked in OpenWorld by the matching prefIndex value: 33, 44, 52, 63, 73 or 95.
 /// </summary>
 public GameObject CONT_33;
 public GameObject CONT_44;
 public GameObject CONT_52;
 public GameObject CONT_63;
 public GameObject CONT_73;
 public GameObject CONT_95;

 public HelpContentData HelpData;


 void Awake()
 {
     singletone = this;
     // The map object starts hidden and is activated in ShowMap's enter callback; seaIslands gets
     // three empty slots.
     singletone.gameObject.SetActive(false);
     seaIslands = new GameObject[3];
 }

/// <summary>
/// Path from FindPath in map units; Update copies it into MyWay one point at a time.
/// </summary>
public List<Vector3> Drag_free = new List<Vector3>();

/// <summary>
/// Cursor at which the hint was last built. A press rebuilds the hint when the cursor is more than
/// about 0.14 from here.
/// </summary>
private Vector3 LastCursorVec3 = new Vector3(0f, 100f, 0f);
/// <summary>
/// Lists the names of events whose pending map condition lies under the pointer and shows them in a
/// panel at the cursor. Only outside tournament mode.
/// </summary>
public void HintOnMap()
{

    if (H_Network.TournamentMode == false)
    {
        // The pointer's hit on the map plane is clamped to x ±2.2044 and z ±1.066, which
        // WrldToGridX and WrldToGridY turn into cells 0..139 and 0..69.
        Vector2 cursor2D = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
        cursor2D.x = Mathf.Clamp(cursor2D.x, -2.2044f, 2.2044f);
        cursor2D.y = Mathf.Clamp(cursor2D.y, -1.066f, 1.066f);
        Vector3 cursor = new Vector3(cursor2D.x, 0f, cursor2D.y);
        LastCursorVec3 = cursor;
        QwestListText.text = "\n\n";

        QwestList.position = cursor + new Vector3(0f, 0.12f, 0.08f);
        QwestListShadow.position = cursor + new Vector3(0f, 0f, 0.18f);

        foreach (NewEvent E in Events.Singletone.NewEventsList)
        {
            // Only enabled events (ENABLE 1) marked ShowOnMap contribute, and one event ID is left
            // out.
            if (E.ENABLE.Get() == 1)
            {
                if (E.ShowOnMap && E.ID != "Frac_5_A2")
                {
                    int currentStep = E.EXE.Get();
                    // The scan starts at the event's current step EXE and stops at the first DO
                    // step, so only IF or WAIT steps before it can add a hint.
                    for (int j = currentStep; j < E.SCR.Count; j++)
                    {
                        if (E.SCR[j].DO) break;
                        if (E.SCR[j].IF || E.SCR[j].WAIT)
                        {
                            // Each command finds its marker in its own way: 36 uses the first step
                            // of param_event[0], 77 and 78 the step's own visual (77 with a null
                            // check), 37 several linked events, and 41 circles. Command 34 adds no
                            // hint.
                            switch (E.SCR[j].cmd)
                            {
                                case 36://MAP2
                                    {

                                        if (E.SCR[j].param_event[0].SCR[0].visualComponent.activeSelf)
                                        {
                                                // sqrMagnitude below 0.014 means the marker is
                                                // within about 0.118 map units of the cursor.
                                                if ((E.SCR[j].param_event[0].SCR[0].visualComponent.transform.position - cursor).sqrMagnitude < 0.014f)
                                            {
                                                // The name is added once for each matching step, so
                                                // an event with two matching steps is listed twice.
                                                QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                            }
                                        }
                                    }
                                    break;

                                case 77://MAP1
                                    {

                                        if (E.SCR[j].visualComponent != null)
                                        {
                                            if (E.SCR[j].visualComponent.activeSelf)
                                            {

                                                    if ((E.SCR[j].visualComponent.transform.position - cursor).sqrMagnitude < 0.014f)
                                                {
                                                    QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                                }
                                            }
                                        }
                                    }
                                    break;

                                case 78://MAP2
                                    {
                                            if (E.SCR[j].visualComponent.activeSelf)
                                        {

                                                if ((E.SCR[j].visualComponent.transform.position - cursor).sqrMagnitude < 0.014f)
                                                {
                                                    QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                                }
                                            }
                                        }
                                    break;

                                case 34://Локация расположена на карте
                                    break;

                                case 37://MAP2 +
                                    {
                                        bool anyNear = false;
                                        for (int m = 0; m < E.SCR[j].param_event.Count; m++)
                                        {


                                            // Markers whose param_bool entry is true are skipped.
                                            // One near marker is enough, and the event is listed
                                            // once however many are near.
                                            if (E.SCR[j].param_event[m].SCR[0].visualComponent.activeSelf && (!E.SCR[j].param_bool[m]))
                                            {


                                                    if ((E.SCR[j].param_event[m].SCR[0].visualComponent.transform.position - cursor).sqrMagnitude < 0.014f)
                                                {
                                                    anyNear = true;
                                                }
                                            }
                                        }
                                        if (anyNear)
                                        {
                                            QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                        }
                                    }
                                    break;

                                case 41://MAP2
                                    {

                                        if (E.SCR[j].visualComponent != null)
                                        {
                                            if (E.SCR[j].visualComponent.activeSelf)
                                            {
                                                bool insideCircle = false;
                                                for (int m = 0; m < E.SCR[j].param_vec3.Count; m++)
                                                {

                                                        // Each param_vec3 is a circle: x and y are the
                                                        // centre in map x,z and z is the radius. Centre
                                                        // (0.5, 0.2) with radius 0.1 contains a cursor at
                                                        // (0.55, 0.2), which is 0.05 away.
                                                        Vector2 circleCentre = new Vector2(E.SCR[j].param_vec3[m].x, E.SCR[j].param_vec3[m].y);

                                                        float Distance = H_math.FindDistance2D(new Vector2(cursor.x, cursor.z), circleCentre);
                                                        if (Distance <= E.SCR[j].param_vec3[m].z)
                                                        {
                                                            insideCircle = true;
                                                            break;
                                                        }
                                                    

                                                }
                                                if (insideCircle)
                                                {
                                                    QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                }
            }
        }

        // The text starts as two newlines, so anything longer means at least one event matched.
        if (QwestListText.text != "\n\n")
        {
            // Switching the panel off before on makes Unity run its disable and enable handlers
            // again, even when it was already showing.
            QwestList.gameObject.SetActive(false);
                QwestList.gameObject.SetActive(true);
                QwestListShadow.gameObject.SetActive(true);
            }
        else
        {
            QwestList.gameObject.SetActive(false);
            QwestListShadow.gameObject.SetActive(false);
        }
    }
}



    /// <summary>
    /// Same scan as HintOnMap, with three differences: it runs only in tournament mode, it uses the
    /// stick cursor Drag_targ, and it has no ShowOnMap check or event ID filter.
    /// </summary>
    public void HintOnMapGamepad()
    {
        if (H_Network.TournamentMode)
        {
            Vector2 cursor2D = new Vector2(Drag_targ.x, Drag_targ.y);
            cursor2D.x = Mathf.Clamp(cursor2D.x, -2.2044f, 2.2044f);
            cursor2D.y = Mathf.Clamp(cursor2D.y, -1.066f, 1.066f);
            Vector3 cursor = new Vector3(cursor2D.x, 0f, cursor2D.y);
            LastCursorVec3 = cursor;
            QwestListText.text = "\n\n";

            QwestList.position = cursor + new Vector3(0f, 0.12f, 0.08f);
            QwestListShadow.position = cursor + new Vector3(0f, 0f, 0.18f);

            foreach (NewEvent E in Events.Singletone.NewEventsList)
            {
                if (E.ENABLE.Get() == 1)
                {
                    int currentStep = E.EXE.Get();
                    for (int j = currentStep; j < E.SCR.Count; j++)
                    {
                        if (E.SCR[j].DO) break;
                        if (E.SCR[j].IF || E.SCR[j].WAIT)
                        {
                            switch (E.SCR[j].cmd)
                            {
                                case 36://MAP2
                                    {

                                        if (E.SCR[j].param_event[0].SCR[0].visualComponent.activeSelf)
                                        {
                                            if ((E.SCR[j].param_event[0].SCR[0].visualComponent.transform.position - cursor).sqrMagnitude < 0.014f)
                                            {
                                                QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                            }
                                        }
                                    }
                                    break;

                                case 77://MAP1
                                    {

                                        if (E.SCR[j].visualComponent != null)
                                        {
                                            if (E.SCR[j].visualComponent.activeSelf)
                                            {

                                                if ((E.SCR[j].visualComponent.transform.position - cursor).sqrMagnitude < 0.014f)
                                                {
                                                    QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                                }
                                            }
                                        }
                                    }
                                    break;

                                case 78://MAP2
                                    {
                                        if (E.SCR[j].visualComponent.activeSelf)
                                        {

                                            if ((E.SCR[j].visualComponent.transform.position - cursor).sqrMagnitude < 0.014f)
                                            {
                                                QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                            }
                                        }
                                    }
                                    break;

                                case 34://Локация расположена на карте
                                    break;

                                case 37://MAP2 +
                                    {
                                        bool anyNear = false;
                                        for (int m = 0; m < E.SCR[j].param_event.Count; m++)
                                        {


                                            if (E.SCR[j].param_event[m].SCR[0].visualComponent.activeSelf && (!E.SCR[j].param_bool[m]))
                                            {


                                                if ((E.SCR[j].param_event[m].SCR[0].visualComponent.transform.position - cursor).sqrMagnitude < 0.014f)
                                                {
                                                    anyNear = true;
                                                }
                                            }
                                        }
                                        if (anyNear)
                                        {
                                            QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                        }
                                    }
                                    break;

                                case 41://MAP2
                                    {

                                        if (E.SCR[j].visualComponent != null)
                                        {
                                            if (E.SCR[j].visualComponent.activeSelf)
                                            {
                                                bool insideCircle = false;
                                                for (int m = 0; m < E.SCR[j].param_vec3.Count; m++)
                                                {

                                                    Vector2 circleCentre = new Vector2(E.SCR[j].param_vec3[m].x, E.SCR[j].param_vec3[m].y);

                                                    float Distance = H_math.FindDistance2D(new Vector2(cursor.x, cursor.z), circleCentre);
                                                    if (Distance <= E.SCR[j].param_vec3[m].z)
                                                    {
                                                        insideCircle = true;
                                                        break;
                                                    }


                                                }
                                                if (insideCircle)
                                                {
                                                    QwestListText.text += H_Localization.GetTextLang(E.NAME, "").ToString() + "\n\n";
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                }
            }

            if (QwestListText.text != "\n\n")
            {
                QwestList.gameObject.SetActive(false);
                QwestList.gameObject.SetActive(true);
                QwestListShadow.gameObject.SetActive(true);
            }
            else
            {
                QwestList.gameObject.SetActive(false);
                QwestListShadow.gameObject.SetActive(false);
            }
        }
    }







    /// <summary>
    /// Set when the camera zoom changed during the current press; it blocks drag selection until
    /// both buttons are released.
    /// </summary>
    bool wasCameraZoom = false;
    /// <summary>
    /// Seconds left before a held press counts as a drag, started at 0.2 on each press.
    /// </summary>
    float ZoomAwait =0f;
    float wasZoom_targ = 0f;
    /// <summary>
    /// How long a button has been held. A release under 0.15 s counts as a click.
    /// </summary>
    float MoveCameraTime = 0f;
    /// <summary>
    /// Stick state from the last frame, compared with this frame's to find press, hold and release
    /// edges.
    /// </summary>
    float WasLStickSumm = 0f;
/// <summary>
/// Each frame, while no other window covers the map, turns pointer and stick input into a track and
/// sails the ship along it. A hold near the ship draws a course by hand. A short click or gamepad
/// button 4 picks a cell and plans with FindPath. Waypoints go into MyWay, up to three per frame,
/// and the ship heads for MyWay[SwimTo] until it passes the last one. Camera follow and the cheat
/// teleport run outside the gate.
/// </summary>
void Update()
{

// Any press of either button outside the GUI stops camera follow.
if(H_input.Down[0] || H_input.Down[1]){if(H_input.OnGui==false) FallowShip = false;}

if(ZoomAwait >0f)ZoomAwait-=Time.deltaTime;
// A press records the zoom and starts the 0.2 s wait. If the zoom differs while the button is
// held, the press counts as a camera zoom and starts no drag.
if(H_input.Down[0]){wasCameraZoom=false;wasZoom_targ = H_camera.CurCamera.Zoom;ZoomAwait = 0.2f;}
if(H_input.Downed[0] && wasCameraZoom == false && wasZoom_targ != H_camera.CurCamera.Zoom){wasCameraZoom=true;}

// Input and sailing run only when all of these hold: the map panel is open and interactable, no
// reward, settings, message, offer, journal or faction window is up, the game is not paused, the
// tutorial does not lock movement, and the black screen is hidden or only peeking.
if(TUT.Lock_MapMovement==false && NEW_UI_aditional.singletone.UI_map.activeSelf && MainUIenablCheck.interactable && NEW_UI_aditional.singletone.UI_evnt_revard.activeSelf==false && H_Core.Pause==false && H_Settings.singletone.SettingsWindow.activeSelf==false && H_Message.singletone.MsgWin.activeSelf==false && NEW_UI_aditional.singletone.UI_slot_predlog.activeSelf==false)
if(!H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek==true)
if(NEW_UI_aditional.singletone.UI_Journal.activeSelf==false && NEW_UI_aditional.singletone.UI_faction_change_mobile.activeSelf == false)
{

    if (H_input.Down[0])
    {
        Vector2 cursor2D = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
        cursor2D.x = Mathf.Clamp(cursor2D.x, -2.2044f, 2.2044f);
        cursor2D.y = Mathf.Clamp(cursor2D.y, -1.066f, 1.066f);
        Vector3 cursor = new Vector3(cursor2D.x, 0f, cursor2D.y);

// The hint is rebuilt when hidden or when the cursor moved more than about 0.14 (squared 0.02)
// since the last build.
if(QwestList.gameObject.activeSelf==false || (LastCursorVec3 - cursor).sqrMagnitude > 0.02f)
{
        HintOnMap();
        if(QwestList.gameObject.activeSelf) ShowedQwestListNow = true;
}

        // Each press restarts the course from the ship's logical position.
        Drag_curr = new Vector2(ShipPointVirtual.x, ShipPointVirtual.z);

        int WX_Ship = WrldToGridX(Drag_curr.x);
        int WY_Ship = WrldToGridY(Drag_curr.y);

        // A ship on a cell marked 1 or 2 is moved to the first open neighbour. The check starts at
        // (x, y-1) and goes round through (x+1, y-1), (x+1, y) and so on to (x-1, y-1). If all
        // eight are blocked the ship stays put.
        if (grid[WX_Ship, WY_Ship] == 1 || grid[WX_Ship, WY_Ship] == 2)
        {
            int Targ_WX = 0;
            int Targ_WY = 0;
            for (int i = 0; i < 8; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            Targ_WX = WX_Ship;
                            Targ_WY = WY_Ship - 1;
                        }
                        break;
                    case 1:
                        {
                            Targ_WX = WX_Ship + 1;
                            Targ_WY = WY_Ship - 1;
                        }
                        break;
                    case 2:
                        {
                            Targ_WX = WX_Ship + 1;
                            Targ_WY = WY_Ship;
                        }
                        break;
                    case 3:
                        {
                            Targ_WX = WX_Ship + 1;
                            Targ_WY = WY_Ship + 1;
                        }
                        break;
                    case 4:
                        {
                            Targ_WX = WX_Ship;
                            Targ_WY = WY_Ship + 1;
                        }
                        break;
                    case 5:
                        {
                            Targ_WX = WX_Ship - 1;
                            Targ_WY = WY_Ship + 1;
                        }
                        break;
                    case 6:
                        {
                            Targ_WX = WX_Ship - 1;
                            Targ_WY = WY_Ship;
                        }
                        break;
                    case 7:
                        {
                            Targ_WX = WX_Ship - 1;
                            Targ_WY = WY_Ship - 1;
                        }
                        break;
                }

                if (Targ_WX >= 0 && Targ_WX < 140 && Targ_WY >= 0 && Targ_WY < 70 && grid[Targ_WX, Targ_WY] == 0)
                {
                    ShipPointVirtual = new Vector3(GridToWrldX(Targ_WX), ShipPointVirtual.y, GridToWrldY(Targ_WY));
                    break;
                }
            }

        }

        // The clamped cursor becomes the drag target.
        Drag_targ = cursor2D;

    }


    // 0.5 only marks that one of the four mapped stick directions is held.
    float WasLStickSumm_targ = H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[16]] || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[17]] || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[18]] || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[19]] ? 0.5f : 0f;
    // Stick press edge: clears the old track and starts a drag at the ship, clamped to the map.
    if (WasLStickSumm_targ > 0f && WasLStickSumm==0f)
    {
        ClearMapTrack();
        DraggingFlag = true;

        Drag_curr = new Vector2(ShipPointVirtual.x, ShipPointVirtual.z);
        Drag_targ = Drag_curr;

        Drag_targ.x = Mathf.Clamp(Drag_targ.x, -2.2044f, 2.2044f);
        Drag_targ.y = Mathf.Clamp(Drag_targ.y, -1.066f, 1.066f);

        MySelection.position = new Vector3(Drag_targ.x, 0f, Drag_targ.y);
        MySelection.GetComponent<Renderer>().enabled = true;
        // Clearing this lets the hold branch below move the cursor even if a hint was showing.
        ShowedQwestListNow = false;
    }


    // While held, each direction moves the cursor 0.25 map units per second, about 0.0042 per
    // frame at 60 fps, and diagonals combine.
    if (ShowedQwestListNow == false && WasLStickSumm_targ > 0f && WasLStickSumm > 0f && DraggingFlag)
    {

        if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[18]]) Drag_targ.x -= 0.25f * Time.deltaTime;
        if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[19]]) Drag_targ.x += 0.25f * Time.deltaTime;
        if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[16]]) Drag_targ.y += 0.25f * Time.deltaTime;
        if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[17]]) Drag_targ.y -= 0.25f * Time.deltaTime;

        Drag_targ.x = Mathf.Clamp(Drag_targ.x, -2.2044f, 2.2044f);
        Drag_targ.y = Mathf.Clamp(Drag_targ.y, -1.066f, 1.066f);

        MySelection.position = new Vector3(Drag_targ.x, 0f, Drag_targ.y);
    }


    // Stick release edge: ends the drag, turns on camera follow unless the track is already
    // complete, and shows hints at the cursor. ShowedQwestListNow then keeps the drag branches off
    // while the hint is up.
    if(WasLStickSumm_targ ==0f && WasLStickSumm>0f)
    {
        if(DraggingFlag && GainEnding==false)FallowShip = true;
        DraggingFlag = false;
        HintOnMapGamepad();
        ShowedQwestListNow = true;
    }

    WasLStickSumm = WasLStickSumm_targ;


  // A mouse drag starts on a hold past ZoomAwait, a release, a click or a move, but only if the
  // press did not zoom and the right button is idle. It clears the old track and puts the target
  // under the pointer.
  if (ShowedQwestListNow == false && DraggingFlag == false)
  if ((H_input.Downed[0] && wasCameraZoom == false && ZoomAwait <= 0f && H_input.OnGui == false) || (wasCameraZoom == false && H_input.Up[0] && H_input.OnGui == false) || (wasCameraZoom == false && H_input.Click[0]) || (wasCameraZoom == false && H_input.Moving[0] && H_input.OnGui == false))
  if (H_input.OnGui == false || H_input.Moving[0] == true)
      if (H_input.Down[1] == false)
       if (H_input.Downed[1] == false)
        {
            ClearMapTrack();
              DraggingFlag = true;

            Drag_targ = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);

            Drag_targ.x = Mathf.Clamp(Drag_targ.x, -2.2044f, 2.2044f);
            Drag_targ.y = Mathf.Clamp(Drag_targ.y, -1.066f, 1.066f);

            MySelection.position = new Vector3(Drag_targ.x, 0f, Drag_targ.y);
            MySelection.GetComponent<Renderer>().enabled = true;

             Drag_curr = new Vector2(ShipPointVirtual.x, ShipPointVirtual.z);
        }


            // While dragging, the target follows the pointer.
            if (ShowedQwestListNow == false)
       if (H_input.Downed[0])
        if (DraggingFlag)
        if (H_input.Downed[1] == false)
        {
            Drag_targ = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);

            Drag_targ.x = Mathf.Clamp(Drag_targ.x, -2.2044f, 2.2044f);
            Drag_targ.y = Mathf.Clamp(Drag_targ.y, -1.066f, 1.066f);

            MySelection.position = new Vector3(Drag_targ.x, 0f, Drag_targ.y);
        }

           // Release ends the drag, turns on follow unless the track is complete, and shows hints
           // for the release point.
           if (ShowedQwestListNow == false)
         if (H_input.Up[0])
        {
            if (DraggingFlag && GainEnding==false)FallowShip = true;
            DraggingFlag = false;
            HintOnMap();
        }


         // A course is chosen in three cases: the button is held with the pointer within 0.044 of
         // the ship, a release comes less than 0.15 s after the press, or gamepad button 4 is
         // pressed. Holding near the ship leaves isManualPoint true, so moving away then draws the
         // course by hand.
         if ((((H_input.Downed[0] && H_math.FindDistance2D(Drag_curr, Drag_targ) <= 0.044f) || (H_input.Up[0] && MoveCameraTime < 0.15f)) && H_input.OnGui == false) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[4]])
        {
            isShipSelected = true;
            isManualPoint = true;
            H_camera.CurCamera.Pan_By_LMB_or_Finger = false;

            // Only a release or the gamepad button plans a path; isManualPoint false then makes
            // writing copy from Drag_free.
            if ((H_input.Up[0] && MoveCameraTime < 0.15f) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[4]])
            {
                ClearMapTrack();

                int Targ_W_X = WrldToGridX(Drag_targ.x);
                int Targ_W_Y = WrldToGridY(Drag_targ.y);
                // A blocked target is moved to open water. At distance ring only the eight cells
                // straight and diagonally out from it are checked, and the open one nearest the
                // ship cell by squared grid distance wins. Target (50,30) and ship (40,30), with
                // only (48,30) and (50,32) open at ring 2, give (48,30): 64 against 104.
                if (grid[Targ_W_X, Targ_W_Y] == 1 || grid[Targ_W_X, Targ_W_Y] == 2)
                {
                        bool done = false;
                        int ring = 1;
                        Vector2 shipCell = new Vector2(WrldToGridX(Drag_curr.x), WrldToGridY(Drag_curr.y));
                        List<Vector2> waterCells = new List<Vector2>();
                        while (!done)
                        {
                            if (Targ_W_X - ring >= 0 && grid[Targ_W_X - ring, Targ_W_Y] == 0)
                            {
                                waterCells.Add(new Vector2(Targ_W_X - ring, Targ_W_Y));
                            }
                            if (Targ_W_X - ring >= 0 && Targ_W_Y - ring >= 0 && grid[Targ_W_X - ring, Targ_W_Y - ring] == 0)
                            {
                                waterCells.Add(new Vector2(Targ_W_X - ring, Targ_W_Y - ring));
                            }
                            if (Targ_W_X + ring < 140 && grid[Targ_W_X + ring, Targ_W_Y] == 0)
                            {
                                waterCells.Add(new Vector2(Targ_W_X + ring, Targ_W_Y));
                            }
                            if (Targ_W_X + ring < 140 && Targ_W_Y + ring < 70 && grid[Targ_W_X + ring, Targ_W_Y + ring] == 0)
                            {
                                waterCells.Add(new Vector2(Targ_W_X + ring, Targ_W_Y + ring));
                            }
                            if (Targ_W_Y - ring >= 0 && grid[Targ_W_X, Targ_W_Y - ring] == 0)
                            {
                                waterCells.Add(new Vector2(Targ_W_X, Targ_W_Y - ring));
                            }
                            if (Targ_W_Y + ring < 70 && grid[Targ_W_X, Targ_W_Y + ring] == 0)
                            {
                                waterCells.Add(new Vector2(Targ_W_X, Targ_W_Y + ring));
                            }
                            if (Targ_W_X + ring < 140 && Targ_W_Y - ring >= 0 && grid[Targ_W_X + ring, Targ_W_Y - ring] == 0)
                            {
                                waterCells.Add(new Vector2(Targ_W_X + ring, Targ_W_Y - ring));
                            }
                            if (Targ_W_X - ring >= 0 && Targ_W_Y + ring < 70 && grid[Targ_W_X - ring, Targ_W_Y + ring] == 0)
                            {
                                waterCells.Add(new Vector2(Targ_W_X - ring, Targ_W_Y + ring));
                            }
                            if (waterCells.Count > 0)
                            {
                                float best_distance = 9999999f;
                                foreach (Vector2 cell in waterCells)
                                {
                                    float distance = (cell - shipCell).sqrMagnitude;
                                    if (distance < best_distance)
                                    {
                                        best_distance = distance;
                                        Targ_W_X = (int)cell.x;
                                        Targ_W_Y = (int)cell.y;
                                    }
                                }

                                done = true;
                            }
                            else
                            {
                                ring++;
                            }
                        }
                }

                // Cell plus 0.5 is the cell centre: cell 69 gives 69.5 * 0.0318 - 2.21, about
                // 0.0001.
                MySelection.position = new Vector3(GridToWrldX(Targ_W_X + 0.5f), 0f, GridToWrldY(Targ_W_Y + 0.5f));
                MySelection.GetComponent<Renderer>().enabled = true;


                Drag_free.Clear();
                    // FindPath gets the ship's rounded cell and the target cell, and its result
                    // replaces Drag_free.
                    Drag_free = FindPath(WrldToGridX(Drag_curr.x), WrldToGridY(Drag_curr.y), Targ_W_X, Targ_W_Y);


                    isManualPoint = false;
            }
        }

        if(H_input.Up[0]) ShowedQwestListNow = false;

  // Up to three waypoints are written per frame, and none once GainEnding is set.
  if (GainEnding == false)
  for (int k = 0; k < 3; k++)
        if (((H_math.FindDistance2D(Drag_curr, Drag_targ) > 0.044f && isManualPoint) || (lastPointWrite < Drag_free.Count && isManualPoint == false)) && isShipSelected == true)
        {
                if (isManualPoint)
                {
                    // Each step aims at the target with up to 0.1 radian of random wobble, so
                    // hand-drawn tracks bend slightly, and moves Drag_curr 0.044 along that angle.
                    float stepAngle = 0f; stepAngle = H_math.GetAngle2D(Drag_curr.x, Drag_curr.y, Drag_targ.x, Drag_targ.y) + UnityEngine.Random.Range(-0.1f, 0.1f);
                    Vector2 stepVec = new Vector2(H_math.RADsin(stepAngle), H_math.RADcos(stepAngle)) * 0.044f;
                    Drag_curr -= stepVec;


                    // y stores the marker heading in degrees: the angle times 57.29578, negated,
                    // plus 90, plus a jitter from -10 to 9, because Random.Range with ints leaves
                    // out its maximum.
                    MyWay.Add(new Vector3(Drag_curr.x, -stepAngle * 57.29578f + 90f + UnityEngine.Random.Range(-10, 10), Drag_curr.y));


                    // Slot lastPointWrite of WayPoints shows this point, turned by the stored
                    // heading.
                    WayPoints[lastPointWrite].transform.position = new Vector3(MyWay[lastPointWrite].x, 0.0f, MyWay[lastPointWrite].z);
                    WayPoints[lastPointWrite].transform.localRotation = Quaternion.Euler(0f, 0f, MyWay[lastPointWrite].y);
                    WayPoints[lastPointWrite].gameObject.SetActive(true);
                    WayPoints[lastPointWrite].sprite = NewPointWay;

                }
                else
                {
                   // pathBuilding marks that path points are being copied; it is cleared when
                   // writing ends.
                   pathBuilding = true;
                        MyWay.Add(Drag_free[lastPointWrite]);
                        WayPoints[lastPointWrite].transform.position = new Vector3(MyWay[lastPointWrite].x, 0.0f, MyWay[lastPointWrite].z);
                        WayPoints[lastPointWrite].transform.localRotation = Quaternion.Euler(0f, 0f, MyWay[lastPointWrite].y);
                        WayPoints[lastPointWrite].gameObject.SetActive(true);
                        WayPoints[lastPointWrite].sprite = NewPointWay;
                }

                // Manual mode moves lastPointWrite on to the next free slot after each point. Path
                // mode walks Drag_free up to its last index.
                if ((!isManualPoint && lastPointWrite < Drag_free.Count-1) || (isManualPoint && lastPointWrite < MyWay.Count)) lastPointWrite++;
                else
                {
                    // Writing is done: the drag ends and the course is deselected, so the next
                    // check reaches the else branch and sets GainEnding.
                    DraggingFlag = false;
                    isShipSelected = false;
                        pathBuilding = false;
                    }
        }
        else
        {

            // Nothing is left to write; once dragging has stopped the track counts as complete.
            if (DraggingFlag==false)
            {
                GainEnding = true;
                isShipSelected = false;
            }

        }


        //Calculate SHIP:



        int passes = 1;
        // In tournament mode the sailing block runs five times per frame, so the ship moves and
        // game time passes five times as fast.
        if (H_Network.TournamentMode) passes = 5;
        for (int p = 0; p < passes; p++)
        {




        // In manual mode lastPointWrite is the next free slot, so the last point written is
        // lastPointWrite - 1. Path mode may sail to the last written point.
        if (MyWay.Count > 0)
            if (SwimTo <= (isManualPoint ? lastPointWrite - 1 : lastPointWrite))
                if (DraggingFlag == false)if (!wasBreakWhileDrag)
                    {

                        // Sailing needs a track, a target index within what was written, no drag
                        // in progress and no blocked-cell break.
                        AllowSpounLoot = true;
                        AnyMapMovement = true;


                        // Both factors scale with the map speed slider plus 0.5, so slider 0.5
                        // gives 1.0. Each active fight bar cuts sailing by 20% and the clock by
                        // 13%; two bars give 0.6 and 0.74.
                        float clockSpeed = AdvCnfg.MapSpeed_K * (H_Settings.singletone.MapSpd.value + 0.5f);
                        float sailSpeed = 0.35f * (H_Settings.singletone.MapSpd.value + 0.5f);

                        sailSpeed *= 1f - Events.FightBAR_cnt * 0.2f;
                        clockSpeed *= 1f - Events.FightBAR_cnt * 0.13f;

                        // Game hours advance only while sailing, and the true flag lets DayProcAdd
                        // advance waiting events.
                        DayProcAdd(AdvCnfg.Time_Speed * clockSpeed * 0.8f * Time.deltaTime,true);

                    

                        // moveStep points from the waypoint to the ship. Its angle sets the
                        // heading and the size of each axis sets that axis's step.
                        Vector3 shipPos = new Vector3(ShipPointVirtual.x, 0f, ShipPointVirtual.z);
                        Vector3 moveStep = shipPos;
                        moveStep.x -= MyWay[SwimTo].x;
                        moveStep.z -= MyWay[SwimTo].z;
                        moveStep.y = 0f;
                        moveStep.Normalize();




                        float heading = ShipPoint.localRotation.eulerAngles.z;
                        // The heading is eased toward the direction of travel rather than snapped;
                        // 57.29578 turns radians into degrees.
                        float targetHeading = (-(H_math.GetAngle2D(0f, 0f, moveStep.x, moveStep.z) * 57.29578f) + 90f);
                        H_math.AngularFlow_GRAD(ref heading, targetHeading, 2, 3, false);

                        
                        ShipPoint.localRotation = Quaternion.Euler(0f, 0f, heading);

                    
                        


                        // A normalized vector has |x|+|z| of at least 1, so this only fires when
                        // Normalize returned zero, with the ship on the waypoint; a random unit
                        // vector is then used so the step is not zero.
                        if (Mathf.Abs(moveStep.x) + Mathf.Abs(moveStep.z) < 0.2f)
                        {
                            moveStep.x = UnityEngine.Random.Range(-0.5f, 0.5f);
                            moveStep.z = UnityEngine.Random.Range(-0.5f, 0.5f);
                            moveStep.Normalize();
                            Debug.Log("Antibag");
                        }

                        // Without MyShip no step is computed and the position stays the same.
                        if (T_Core.MyShip != null)
                        {
                            // Step length grows with sail health: full sails give 0.012 + 0.0035 =
                            // 0.0155 and torn sails 0.0035. Speed, load and sail efficiency
                            // factors follow, and the efficiency term maps 0..1 to 0.2..1.
                            float stepLength = (float)T_Core.MyShip.parus_HP.Get() / (float)T_Core.MyShip.Max_HP_parus.Get() * 0.012f + 0.0035f;
                            stepLength *= ConfigPanel.__Speed * sailSpeed * ConfigPanel.GRUZOPODJOMmul * (0.2f + ConfigPanel.Efective_Parus * 0.8f);
                            // A load factor of zero or less makes the step zero, so the ship stops
                            // and the overload notice is raised every frame this holds.
                            if(ConfigPanel.GRUZOPODJOMmul <=0f)H_Notify.AddNotify(H_Notify.singletone.Overload, 7f, true, "notf_overload", false, true, false, -1);
                            moveStep *= stepLength;

                        

                        float angl_compensation = 0.7f;
                        // The reference direction comes from position: (x + z) * 320 is read as
                        // degrees, so it sweeps around as the ship moves. Sailing along it gives
                        // alignment 1 and movescale 0.6; sailing against it gives alignment 0 and 1.1.
                        // angl_compensation therefore ranges from 0.42 to 0.77.
                        float refAngle = ShipPoint.transform.position.x * SCALE_COORD + ShipPoint.transform.position.z * SCALE_COORD;

                        float alignment = 1f - (Mathf.Abs(Mathf.DeltaAngle((-ShipPoint.localRotation.eulerAngles.z - 90f), refAngle)) / 180f);

                        float movescale = 0f;
                        movescale = (1f - alignment * 0.5f) + 0.1f;

                        angl_compensation *= movescale;

                        // The waypoint's cell is found by truncation, unlike the rounding used for
                        // the ship's cell.
                        int wayCellX = RealWrldToGridX(MyWay[SwimTo].x);
                        int wayCellY = RealWrldToGridY(MyWay[SwimTo].z);


                        // Movement goes on only if that cell is open or is one of five cells on
                        // map 2 treated as open; otherwise the track is dropped.
                        if (grid[wayCellX, wayCellY] == 0 || (CurrentMapNumber == 2 && ((wayCellX == 23 && wayCellY == 24) || (wayCellX == 47 && wayCellY == 29) || (wayCellX == 70 && wayCellY == 29) || (wayCellX == 98 && wayCellY == 48) || (wayCellX == 121 && wayCellY == 21))))//Расчет попадания в сетку
                        {
                            // Each axis moves toward the waypoint on its own, by that axis's part
                            // of the step times angl_compensation.
                            H_math.Fade(ref shipPos.x, MyWay[SwimTo].x, Mathf.Abs(moveStep.x) * angl_compensation);//SwimTo.x
                            H_math.Fade(ref shipPos.z, MyWay[SwimTo].z, Mathf.Abs(moveStep.z) * angl_compensation);//SwimTo.z
                        }
                        else
                        {
                            // A blocked waypoint clears the track and sets wasBreakWhileDrag,
                            // which halts sailing until the cleanup below runs.
                            ClearMapTrack();
                            wasBreakWhileDrag = true;
                        }
                        }

                   

                        // The logical position is stored whether or not MyShip exists.
                        shipPos.y = 0f;
                        ShipPointVirtual = shipPos;






                        // The visible marker trails the logical position. Each blend keeps 80% of
                        // the old point, so the two together close 36% of the gap per frame: a gap
                        // of 1 shrinks to 0.64.
                        Vector3 smoothedMarkerPos = ShipPoint.position;

	                    smoothedMarkerPos = (smoothedMarkerPos * 4f + ShipPointVirtual) * 0.2f;
                        smoothedMarkerPos = (smoothedMarkerPos * 4f + ShipPointVirtual) * 0.2f;
                       
	                    ShipPoint.position = smoothedMarkerPos;
	


                        // A waypoint counts as passed only when both coordinates equal it exactly.
                        if (lastPointWrite >= SwimTo)
                        {
                            if (shipPos.x == MyWay[SwimTo].x)
                            {
                                if (shipPos.z == MyWay[SwimTo].z)
                                {
                                    WayPoints[SwimTo].sprite = PassedPointWay;
                                    // Passed inner waypoints are turned to lie along the line from
                                    // the previous point to the next.
                                    if (SwimTo > 0 && SwimTo < lastPointWrite - 1)
                                    {
                                        float markerAngle = H_math.GetAngle2D(MyWay[SwimTo - 1].x, MyWay[SwimTo - 1].z, MyWay[SwimTo + 1].x, MyWay[SwimTo + 1].z) * 57.29578f;
                                        WayPoints[SwimTo].transform.localRotation = Quaternion.Euler(0f, 0f, -markerAngle + 90f);
                                    }
                                    // Each passed waypoint adds 1 to the distance statistic.
                                    Journal.Stat_Distance_Passed += 1;
                                    SwimTo++;

                                    //-CHECK_IF_IN_TOWN-
                                    if (SwimTo > lastPointWrite)
                                    {
                                        // Past the last waypoint, the first map point that is a
                                        // town and shows its click highlight is entered.
                                        PointOnMap TownMark = PointsOnMap.Find(point => point.ClickHighlight.activeSelf && point.IsTown);
                                        if (TownMark)
                                        {
                                            TownMark.Enter();
                                        }
                                    }

                                }

                            }
                       }
                    }

           }



            // After a blocked waypoint, the track is cleared once dragging has ended and
            // GainEnding is set. SwimTo becomes 1, past the reset lastPointWrite of 0, so nothing
            // sails until a new track is written.
            if(wasBreakWhileDrag && DraggingFlag==false && GainEnding)
            {
                ClearMapTrack();
                wasBreakWhileDrag = false;
                SwimTo = lastPointWrite + 1;
            }

  }




            // Follow mode pans to the midpoint of ship and target while sailing is under way. When
            // the ship is at or past the last waypoint, or a drag or break is active, it centres
            // on the ship once and turns follow off.
            if (FallowShip && MapShowed)
            {
                      if (SwimTo < lastPointWrite && DraggingFlag==false)
                      if(wasBreakWhileDrag == false)
                                {
                                    H_camera.CurCamera.PaningX = (ShipPointVirtual.x + MySelection.transform.position.x) * 0.5f;
                                    H_camera.CurCamera.PaningZ = (ShipPointVirtual.z + MySelection.transform.position.z) * 0.5f;
                                }
                                else
                                {
                        FallowShip = false;
                        H_camera.CurCamera.PaningX = ShipPointVirtual.x;
                        H_camera.CurCamera.PaningZ = ShipPointVirtual.z;
                                }
                                else
                                {
                                    FallowShip = false;
                                    H_camera.CurCamera.PaningX = ShipPointVirtual.x;
                                    H_camera.CurCamera.PaningZ = ShipPointVirtual.z;
                                }


                // ShowPoint is a one-shot request: it pans to PointToShow, 0.045 lower on z, and
                // cancels follow mode.
                if (ShowPoint)
                {
                    FallowShip = false;
                    ShowPoint = false;
                    H_camera.CurCamera.PaningX = PointToShow.x;
                    H_camera.CurCamera.PaningZ = PointToShow.y - 0.045f;
                }

            }

// With both buttons up, the zoom flags and hold timer reset; otherwise MoveCameraTime counts the
// hold for the 0.15 s click test.
if ((H_input.Downed[0] == false) && (H_input.Downed[1] == false))
{
    wasCameraZoom = false; ZoomAwait = -0.1f;
    H_camera.CurCamera.Pan_By_LMB_or_Finger = false;

        MoveCameraTime = 0f;

}
else MoveCameraTime += Time.deltaTime;







// Developer cheat. While LeftShift is held, the map point under the mouse is shown in DateOutput;
// on release the ship is teleported there.
if(MapShowed)
if(H_Core.CHEATS)
{
if (Input.GetKey(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.LeftShift))
{
        AllowSpounLoot = true;
    AnyMapMovement = true;

    Vector3 HITPOINT = Vector3.zero;
    float enter = 0.0f;
    // The plane lies at y 0.01, and if the ray misses it HITPOINT stays at the origin.
    Plane plane = new Plane(Vector3.up, new Vector3(0f, 0.01f, 0f));
    Ray ray = H_camera.CurCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);


    if (plane.Raycast(ray, out enter))
    {
        HITPOINT = ray.GetPoint(enter);
    }

    DateOutput.text = "map=" + CurrentMapNumber + "  " + HITPOINT.x.ToString("0.00") + "  " + HITPOINT.z.ToString("0.00");





        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            // In developer mode the map number and coordinates are also copied to the clipboard.
            if (H_Core.DEV_MODE) GUIUtility.systemCopyBuffer = CurrentMapNumber + " " + HITPOINT.x.ToString("0.00") + " " + HITPOINT.z.ToString("0.00");

            ShipPoint.position = ShipPointVirtual = new Vector3(HITPOINT.x, 0f, HITPOINT.z);
            
        }



   }

}







}


    //-------------------------------------
    //-------------------------------------
    //-------------------------------------






    public static float GridToWrldX(float grid)
    {
        // Inverse of WrldToGridX without rounding or clamping: cell 0 gives -2.21 and cell 139
        // gives 2.2102. Fractional cells work, so cell + 0.5 is the cell centre.
        return grid * NewGlobalMap.GLOBAL_SCALE_DOWN.x - NewGlobalMap.GLOBAL_OFFSET.x;
    }

    public static float GridToWrldY(float grid)
    {
        // Cell 0 gives -1.07 and cell 69 gives 69 * 0.031 - 1.07 = 1.069.
        return grid * NewGlobalMap.GLOBAL_SCALE_DOWN.z - NewGlobalMap.GLOBAL_OFFSET.z;
    }

    public static int WrldToGridX(float wrldX)
    {

            // Rounds to the nearest cell and clamps to 0..139: x = 0 gives 2.21 / 0.0318, about
            // 69.497, so 69. Anything past either edge lands in the edge cell.
            int result = Mathf.RoundToInt((wrldX + GLOBAL_OFFSET.x) / GLOBAL_SCALE_DOWN.x);



            if (result < 0)
            {
                result = 0;
            }
            else
            {
                if (result > 139)
                {
                    result = 139;
                }
            }

        return result;
    }

    public static int WrldToGridY(float wrldY)
    {

            // y = 0 gives 1.07 / 0.031, about 34.52, so 35; results are clamped to 0..69.
            int result = Mathf.RoundToInt((wrldY + GLOBAL_OFFSET.z) / GLOBAL_SCALE_DOWN.z);

            if (result < 0)
            {
                result = 0;
            }
            else
            {
                if (result > 69)
                {
                    result = 69;
                }
            }

        return result;


    }

    public static int RealWrldToGridX(float wrldX)
    {

            // Truncates instead of rounding, so x = 0 gives 69 here. The cast truncates toward
            // zero, so values just left of the grid also give 0 before the clamp.
            int result = ((int)((wrldX + GLOBAL_OFFSET.x) / GLOBAL_SCALE_DOWN.x));
            if (result < 0)
            {
                result = 0;
            }
            else if (result > 139)
            {
                result = 139;
            }

        return result;

    }

    public static int RealWrldToGridY(float wrldY)
    {
        // Truncating: y = 0 gives 34 here, where WrldToGridY gives 35.
        int result = ((int)((wrldY + GLOBAL_OFFSET.z) / GLOBAL_SCALE_DOWN.z));

            if (result < 0)
            {
                result = 0;
            }
            else if (result > 69)
            {
                result = 69;
            }
        
        return result;
    }



    /// <summary>
    /// Hides every waypoint marker and the selection marker and resets the track counters and
    /// GainEnding. It goes through singletone, so Awake must have run. Drag_free is not touched.
    /// </summary>
    public static void ClearMapTrack()
    {
        for (int i = 0; i < singletone.WayPoints.Length; i++)
        {
            singletone.WayPoints[i].gameObject.SetActive(false);
        }

        MyWay.Clear();
        lastPointWrite = 0;
        SwimTo = 0;
        GainEnding = false;
        singletone.MySelection.GetComponent<Renderer>().enabled = false;
    }

    public void SaveRespawnParameters()
    {
        // Stores the visible marker position in map units, not ShipPointVirtual. ShowMap compares
        // ShipPoint with it on entry.
        AdvCnfg.Respoun_X = ShipPoint.position.x;
        AdvCnfg.Respoun_Y = ShipPoint.position.z;
        AdvCnfg.Respoun_Map = CurrentMapNumber;
    }









    /// <summary>
    /// True while a hint from a press or release is showing. It blocks the drag branches in Update
    /// until the next release clears it.
    /// </summary>
    private bool ShowedQwestListNow;

    public static void DayProcAdd(float hours, bool CheckEvents)
    {
        // Adds hours to DayProc. Whole-hour changes drive weather, buffs, healing, artefact charge
        // and event timers, and each full day passed calls NextDay. Adding 0.2 to 23.9 gives hour
        // 23 before and 24, read as 0, after, so the hourly block runs; DayProc then drops to 0.1
        // with one NextDay.
        int hourBefore = (int)NewGlobalMap.DayProc;
        NewGlobalMap.DayProc += hours;
        int hourAfter = (int)NewGlobalMap.DayProc;
        // Hour 24 is read as 0, so the timer shows 0:00 before the rollover below.
        if (hourAfter == 24) hourAfter = 0;




        // The weather call gets true only when the hour changed.
        if (hourBefore != hourAfter)
        {
            Events.SetWeather(true);
        }
        else
        {
            Events.SetWeather(false);
        }





        if (hourBefore != hourAfter)
        {
            bool buffsChanged = false;
            // Each positive buff counter loses one per hour, and the panel is refreshed only if
            // any changed.
            for (int buffIndex = 0; buffIndex < ConfigPanel.TotBufs.Length; buffIndex++)
            {
                if (ConfigPanel.TotBufs[buffIndex].Get() > 0)
                {
                    ConfigPanel.TotBufs[buffIndex] -= 1;
                    buffsChanged = true;
                }
            }
            if (buffsChanged) ConfigPanel.Singleton.RefreshBufs();

            // The compass updates only while the map is hidden.
            if (MapShowed == false)
            {
                SingletonMonoBehaviour<Compass>.Instance.CheckNearestPoints();
            }

            // The ship heals once per hour unless it is defeated.
            if (T_Core.MyShip.DEFEATED == false)
            {
                T_Core.HEAL_SHIP(false);
            }







            // The heal roll happens once a day after hour 5. healToday resets during hours 0 to 5
            // and is set on the first later hour with no fight UI and no attack running, whether
            // or not the roll succeeds.
            if (hourAfter <= 5) healToday = false;
            if (hourAfter > 5 && healToday == false)
            {
                if (NEW_UI_aditional.singletone.UI_fight.activeSelf == false)
                if (ColossusAttack.AttackCount == 0)
                {
                    healToday = true;
                    if (Skills.HealAuto.Get() > 0)
                    {
                        // Chance is HealAuto times 20 percent: level 2 passes on rolls 0 to 39, or
                        // 40%. Tiers 1 to 5 are tried in order.
                        if (UnityEngine.Random.Range(0, 100) < Skills.HealAuto.Get() * 20)
                        {
                            for (int i = 1; i <= 5; i++)
                            {
                                int woundedCount = 0;
                                int woundedIndex = -1;
                                if (i == 1) woundedIndex = TowarListLoad.TEAM_rank_Wund1._SysIndex;
                                if (i == 2) woundedIndex = TowarListLoad.TEAM_rank_Wund2._SysIndex;
                                if (i == 3) woundedIndex = TowarListLoad.TEAM_rank_Wund3._SysIndex;
                                if (i == 4) woundedIndex = TowarListLoad.TEAM_rank_Wund4._SysIndex;
                                if (i == 5) woundedIndex = TowarListLoad.TEAM_rank_Wund5._SysIndex;
                                if (woundedIndex != -1)
                                {
                                    woundedCount = ConfigPanel.GetTowarCountUNIVERSAL(woundedIndex);
                                }
                                if (woundedCount != 0)
                                {
                                    Tovar healedItem = null;
                                    bool pickA = false;
                                    bool pickC = true;
                                    bool pickP = false;
                                    float ChoosByPriority = 1000f;

                                    int TeamCount = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage);
                                    // Picks the lowest of sail and hull efficiency, ignoring
                                    // values below 0.01. A crew count of 1 to 4 overrides both
                                    // with 70, which selects the A items. With no pick, pickC stays
                                    // true.
                                    if (ConfigPanel.Efective_Parus < ChoosByPriority && ConfigPanel.Efective_Parus >= 0.01f) ChoosByPriority = ConfigPanel.Efective_Parus;
                                    if (ConfigPanel.Efective_Case < ChoosByPriority && ConfigPanel.Efective_Case >= 0.01f) ChoosByPriority = ConfigPanel.Efective_Case;
                                    if (TeamCount < 5 && TeamCount >= 1) ChoosByPriority = 70f;


                                    // Sails are compared first, so equal sail and hull values pick
                                    // the P items.
                                    if (ConfigPanel.Efective_Parus == ChoosByPriority) { pickP = true; pickC = false; pickA = false; }
                                    else
                                        if (ConfigPanel.Efective_Case == ChoosByPriority) { pickP = false; pickC = true; pickA = false; }
                                    else
                                            if (ChoosByPriority == 70f) { pickP = false; pickC = false; pickA = true; }

                                    if (pickA == true)
                                    {
                                        if (i == 1) healedItem = TowarListLoad.TEAM_rank_A1;
                                        if (i == 2) healedItem = TowarListLoad.TEAM_rank_A2;
                                        if (i == 3) healedItem = TowarListLoad.TEAM_rank_A3;
                                        if (i == 4) healedItem = TowarListLoad.TEAM_rank_A4;
                                        if (i == 5) healedItem = TowarListLoad.TEAM_rank_A5;
                                    }
                                    else
                                                    if (pickP == true)
                                    {
                                        if (i == 1) healedItem = TowarListLoad.TEAM_rank_P1;
                                        if (i == 2) healedItem = TowarListLoad.TEAM_rank_P2;
                                        if (i == 3) healedItem = TowarListLoad.TEAM_rank_P3;
                                        if (i == 4) healedItem = TowarListLoad.TEAM_rank_P4;
                                        if (i == 5) healedItem = TowarListLoad.TEAM_rank_P5;
                                    }
                                    else
                                                        if (pickC == true)
                                    {
                                        if (i == 1) healedItem = TowarListLoad.TEAM_rank_C1;
                                        if (i == 2) healedItem = TowarListLoad.TEAM_rank_C2;
                                        if (i == 3) healedItem = TowarListLoad.TEAM_rank_C3;
                                        if (i == 4) healedItem = TowarListLoad.TEAM_rank_C4;
                                        if (i == 5) healedItem = TowarListLoad.TEAM_rank_C5;
                                    }

                                    if (healedItem != null)
                                    {
                                        // One wounded unit of this tier becomes one healed unit of
                                        // the chosen kind, and the loop stops, so at most one unit
                                        // heals per day.
                                        ConfigPanel.AddTovarUNIVERSAL(healedItem._SysIndex, 1, 0, false, false);
                                        ConfigPanel.DecTowarUNIVERSAL(woundedIndex, 1);
                                        H_Notify.AddNotify(ConfigPanel.GetIconTovar(healedItem), 3f, false, "+1", false, false, true, -1);
                                        break;
                                    }

                                }
                            }
                        }
                    }
                }
            }



            if (CheckEvents)
            {

                // Artefact charge gains 5 per hour, 10 while the map is hidden, capped at the
                // maximum.
                ConfigPanel.__ArtefMagicCUR += 5;
                if (MapShowed == false) ConfigPanel.__ArtefMagicCUR += 5;
                if (ConfigPanel.__ArtefMagicCUR > ConfigPanel.__ArtefMagicMax) ConfigPanel.__ArtefMagicCUR = ConfigPanel.__ArtefMagicMax;

                NewControlling.singletone.CheckArtefactEnabing();


            }

            if (H_Network.TournamentMode == false)
            {

                // Each visible fight bar with a skip speed loses that much per hour. At zero its
                // button is disabled and its target set to -145. Morale drops unless its skip
                // colour is skipAllay1, and the linked event is answered back. The -145 check
                // keeps this to once.
                if (Events.FightBAR_cnt > 0)
                    if (MapShowed)
                        for (int j = 0; j < 3; j++)
                        {
                            if (Events.Singletone.FightBAR[j].activeSelf && Events.Singletone.FightBAR_skipSpeed[j] > 0f)
                            {
                                Events.Singletone.FightBAR_skipValue[j] -= Events.Singletone.FightBAR_skipSpeed[j];
                                if (Events.Singletone.FightBAR_skipValue[j] <= 0f)
                                {
                                    Events.Singletone.FightBAR_icon[j].GetComponent<Button>().interactable = false;
                                    if (Events.Singletone.FightBAR_appearTARG[j] != -145f)
                                    {
                                        Events.Singletone.FightBAR_appearTARG[j] = -145f;

                                        if (Events.Singletone.FightBAR_skip1[j].color != Events.Singletone.skipAllay1)
                                        {
                                            NewControlling.singletone.ChangeMorale(-1, -2, -2);
                                        }

                                        if (Events.Singletone.FightBar_event[j] != null)
                                        {
                                            Events.Singletone.FightBar_event[j].Answer_BACK = true;
                                        }
                                    }


                                }
                            }
                        }




                // Events on a step whose cmd is 1 count hours in param_int_save, two per hour
                // while the map is hidden. On a WAIT step, a count above param_int[0] moves the
                // event forward.
                foreach (NewEvent E in Events.Singletone.NewEventsList)
                {
                    if (E.ENABLE.Get() == 1)
                    {
                        int step = E.EXE.Get();

                        if (step < E.SCR.Count)
                        {
                            if (E.SCR[step].cmd == 1)
                            {
                                E.SCR[step].param_int_save += 1;
                                if (MapShowed == false) E.SCR[step].param_int_save += 1;
                                if (E.SCR[step].WAIT && E.SCR[step].param_int_save.Get() > E.SCR[step].param_int[0])
                                    if (CheckEvents == true)
                                    {
                                        E.Answer_FORVARD = true;
                                        Events.Singletone.NEW_DisablingEnablingEventsPoint(E, NewControlling.EnemyInAGR == null && NEW_UI_aditional.singletone.UI_evnt_revard.activeSelf == false && MicroEvent.ANY_MICRO_EVENT == false);
                                        // Clearing CheckEvents lets only one event advance per
                                        // call and skips the general refresh below.
                                        CheckEvents = false;
                                        Events.Singletone.Refresh_small_icons(null);
                                    }
                            }

                        }
                    }
                }

                // If no event advanced, event points are refreshed once per hour while no attack
                // is running.
                if (CheckEvents)
                    if(ColossusAttack.AttackCount == 0)
                    Events.Singletone.NEW_DisablingEnablingEventsPoint(null, NewControlling.EnemyInAGR == null && NEW_UI_aditional.singletone.UI_evnt_revard.activeSelf == false && (MicroEvent.ANY_MICRO_EVENT == false || MapShowed));
            }



            singletone.Timer.text = hourAfter.ToString("0") + ":00";
        }



        // Subtracts 24 once per day passed, at most 20 times per call. NextDay is skipped in
        // tournament mode, but the hours still wrap. The test is strict, so a DayProc of exactly
        // 24 waits for the next addition.
        for (int j = 0; j < 20; j++)
        {
            if (NewGlobalMap.DayProc > 24f)
            {
                if (H_Network.TournamentMode == false)
                    NewGlobalMap.singletone.NextDay();
                NewGlobalMap.DayProc -= 24f;
            }
            else
            {
                break;
            }
        }

    }

    /// <summary>
    /// Moves the calendar on one day. It adds the day's crew pay, counts down event block and
    /// unblock timers, rolls the date, grows the deposit on four days a month and updates the date
    /// text.
    /// </summary>
    public void NextDay()
    {


        // No pay builds up during the tutorial, but the pay text is still refreshed.
        if(TUT.TUT_enabled == false) 
        {


                // A crew total of zero is recomputed before it is used.
                if (Team_managment_new.cnt_summ == 0)
                {
                    Team_managment_new.singletone.Refresh();
                }


                // Pay adds half the crew total, another half below 66 morale and a third half
                // below 33. A total of 10 at morale 50 adds 5 + 5 = 10. Integer division drops
                // remainders, so a total of 3 adds 1 per half.
                NewControlling.AccumTeamPay += Team_managment_new.cnt_summ / 2;
                if (NewControlling.singletone.Morale.value < 66f)
                    NewControlling.AccumTeamPay += Team_managment_new.cnt_summ / 2;
                if (NewControlling.singletone.Morale.value < 33f)
                    NewControlling.AccumTeamPay += Team_managment_new.cnt_summ / 2;

        }

        NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();



        foreach (NewEvent E in Events.Singletone.NewEventsList)
        {
            // When a block timer reaches zero, a legend event gets ENABLE 2; any other event gets
            // 0 and all its map visuals are hidden.
            if (E.DaysTo_Block.Get() > 0)
            {
                E.DaysTo_Block -= 1;
                if (E.DaysTo_Block.Get() == 0)
                {
                    if (E.IS_LEGEND)
                    {
                        E.ENABLE.Set(2);
                    }
                    else
                    {
                        E.ENABLE.Set(0);
                        for (int j = 0; j < E.SCR.Count; j++)
                        {
                            if (E.SCR[j].visualComponent != null)
                            {
                                E.SCR[j].visualComponent.SetActive(false);
                            }
                        }
                    }

                }
            }
            // An unblock timer reaching zero sets ENABLE 1. It runs after the block check, so both
            // can act on the same day.
            if (E.DaysTo_Unblock.Get() > 0)
            {
                E.DaysTo_Unblock -= 1;
                if (E.DaysTo_Unblock.Get() == 0)
                    E.ENABLE.Set(1);
            }
        }

        // Months have 30 days: day 31 wraps to 1, and month 13 wraps to 1 with the year raised by
        // one.
        Day += 1;

        if (Day.Get() == 31)
        {
            Day.Set(1);
            Month += 1;
            if (Month.Get() == 13)
            {
                Month.Set(1);
                Year += 1;
            }

        }


        // On days 1, 8, 16 and 23, a deposit that is nonzero and not 15000 grows by twice its 1%,
        // at least 2. 5000 gains 100 and 40 gains 2, and the result is capped at 15000.
        if (Day.Get() == 1 || Day.Get() == 8 || Day.Get() == 16 || Day.Get() == 23)
        {
            int deposit = ConfigPanel.Deposite.Get();
            if (deposit != 0)
                if (deposit != 15000)
                {
                    int onePercent = deposit / 100;
                    if (onePercent < 1) onePercent = 1;
                    ConfigPanel.Deposite += onePercent * 2;
                    if (ConfigPanel.Deposite.Get() > 15000)
                        ConfigPanel.Deposite.Set(15000);
                }
        }



        RefreshDate();
    }

    public void RefreshDate()
    {
        // Day number, the localized month name under key month1 to month12, then the year.
        string date = Day.Get().ToString() + " ";
        date += H_Localization.GetTextLang("month" + Month.Get().ToString(), "");
        date += " " + Year.Get().ToString();

        DateOutput.text = date;
    }


    /// <summary>
    /// Passability per cell, indexed [x, y] over 140 by 70, with 0 open. The sailing and target
    /// search treat 1 and 2 as blocked, and the entry check treats any nonzero value as land.
    /// </summary>
    public static int[,] grid = new int[140, 70];       //  WIDTH /  HEIGHT
    /// <summary>
    /// Per-cell tile data read by OpenWorld: location path, spawned object, prefab index, rotation,
    /// scale, offsets, collider flag and four side flags for which children stay.
    /// </summary>
    public static string[,] prefLocation = new string[140, 70];
    public static GameObject[,] prefGO = new GameObject[140, 70];
    public static int[,] prefIndex = new int[140, 70];
    public static int[,] prefRotate = new int[140, 70];
    public static bool[,] waterIndex = new bool[140, 70];
    public static float[,] prefScale = new float[140, 70];
    public static float[,] prefOffsetX = new float[140, 70];
    public static float[,] prefOffsetY = new float[140, 70];
    public static bool[,] prefCollider = new bool[140, 70];
    public static bool[,] prefQ_DOWN = new bool[140, 70];
    public static bool[,] prefQ_UP = new bool[140, 70];
    public static bool[,] prefQ_LEFT = new bool[140, 70];
    public static bool[,] prefQ_RGHT = new bool[140, 70];





    /// <summary>
    /// Offset and cell size of the grid, used by WrldToGridX/Y, RealWrldToGridX/Y and GridToWrldX/Y
    /// (2.21, 1.07, 0.0318, 0.031).
    /// </summary>
    public static Vector3 GLOBAL_OFFSET = new Vector3(2.21f, 0f, 1.07f);
    public static Vector3 GLOBAL_SCALE_DOWN = new Vector3(0.0318f, 1f, 0.031f);
    /// <summary>
    /// Reciprocals of GLOBAL_SCALE_DOWN: 1 / 0.0318 and 1 / 0.031.
    /// </summary>
    public static Vector3 GLOBAL_SCALE_UP = new Vector3(31.446539f, 1f, 32.258064f);







/// <summary>
/// Switches between map and open world. Either way it acts only when Show differs from
/// MapTargetShowed, and the main work runs in the black screen callback, so MapShowed changes after
/// the fade. Entering turns the open-world ship position into map units. Leaving sets OFFSET from
/// the map position and puts the ship at x,z 0 before OpenWorld builds the surroundings.
/// </summary>
public void ShowMap(bool Show, H_Core.H_delegate MapAditionalFunc=null, bool ItsMapChanging =false)
{

    if (Show != MapTargetShowed)
    {
            ColossusAttack.AttackCount = 0;
        ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
        T_Core.MyShip.Ship_RotationChange = 0f;

        // Both directions reset the attack count, hide offers and disable the time scale before
        // the fade.
        H_Core.DisableTimeScale();


        MapTargetShowed = Show;



        if (Show)///Enter in map
        {
                NewControlling.singletone.LinkToIt(-1);

                Explore.PlayerExitFromLocation = false;
            Events.LockFightInOpenWorld = 0f;

            PointOnMap.ClickedTown = false;

            // A destroyed ship counts as having moved, so leaving the map repositions it even
            // without sailing.
            if (T_Core.MyShip.WasDestriyed)
            {
                    AnyMapMovement = true;
                T_Core.MyShip.WasDestriyed = false;
            }
                else AnyMapMovement = false;

                AllowSpounLoot = false;
                NewControlling.singletone.ExitMouseLook();
                Events.InTown = false;

            Events.InTown_serv_repair = false;
            Events.InTown_serv_reconfig = false;
            Events.InTown_serv_storage = false;
            Events.InTown_serv_market = false;
            Events.InTown_serv_OFFER = 1f;
            Events.InTown_SAVEINDEX = -1;
            Events.InTown_serv_tabern = false;


            // Crew health is refilled on every entry.
            T_Core.MyShip.team_HP.Set(T_Core.MyShip.Max_HP_team.Get());

            H_Core.SetSlowMo(1f);

            // Starts one reconnect probe if the network is disconnected and none is pending.
            if (PhotonNetwork.connectionState == ConnectionState.Disconnected && H_Network.Reconnect_Probes==0) H_Network.Reconnect_Probes = 1;


            H_Sound_Music.PlayClipAt(MapSound, Vector3.zero, 1f, 100f, 1000f);
            H_Sound_Music.playTrack(-1);
            // Everything in this delegate runs later, once the black screen covers the view.
            H_blackScreen.CallBlackScreen(delegate
            {

                NEW_UI_aditional.singletone.UI_journBtn.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(36.4f, 132.6f);



                // Open-world tiles and event locations are removed before the map camera takes
                // over.
                ClearOpenWorld();

                NEW_UI_aditional.singletone.UI_InfoBar.SetActive(true);
                NewControlling.SetZoom(false);
                H_camera.ChangeCamera("H_Camera_Map");
                NewGlobalMap.MapShowed = true;
                if (UnityEngine.Random.Range(0, 100) > 50)
                {
                    H_Sound_Music.playTrack(2);
                }
                else
                {
                    H_Sound_Music.playTrack(11);
                }
                // The real ship's collider and physics stay off while the map is shown; leaving
                // turns them back on.
                T_Core.MyShip.GetComponent<Collider>().enabled = false;
                T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = true;
                NewGlobalMap.singletone.gameObject.SetActive(true);
                Events.SetWeather(false);

                    RefreshDate();

                   





                    // All other ships except towers are destroyed and every object with reparentIt
                    // is removed. The same sweep runs again after the event points are refreshed.
                    int shipCount = Ship.ShipsArray.Length;
                    for (int j = 0; j < shipCount; j++)
                    {
                        if (Ship.ShipsArray[j] != T_Core.MyShip)
                            if (Ship.ShipsArray[j].IsTower == false)
                                Destroy(Ship.ShipsArray[j].gameObject);
                    }

                    reparentIt[] reparented = (reparentIt[])FindObjectsOfType(typeof(reparentIt));
                    foreach (reparentIt rp in reparented)
                    {
                        Destroy(rp.gameObject);
                    }



                    if (T_Core.MyShip.DEFEATED)
                    {
                        T_Core.HEAL_SHIP(false);
                    }

                    // The caller's callback runs before the ship position is taken over from the
                    // open world.
                    if (MapAditionalFunc != null) MapAditionalFunc();











                    // When not changing maps and the marker is off the saved respawn point, the
                    // open-world position plus OFFSET over SCALE_COORD becomes the map position. A
                    // ship at exactly 0 on x or z keeps the old marker. Leaving at 0.5 set
                    // OFFSET.x to 160 and the ship to 0, and (0 + 160) / 320 brings back 0.5.
                    if (ItsMapChanging == false)
                    {
                        if (NewGlobalMap.singletone.ShipPoint.position != new Vector3(AdvCnfg.Respoun_X, 0f, AdvCnfg.Respoun_Y))
                        {
                            if (T_Core.MyShip.transform.position.x != 0f)
                            {
                                if (T_Core.MyShip.transform.position.z != 0f)//Save Real Sea Crd-s
                                {
                                    Vector3 mapPos = NewGlobalMap.singletone.ShipPoint.position;
                                    mapPos = (T_Core.MyShip.transform.position + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD;
                                    mapPos.y = 0f;

                                    NewGlobalMap.singletone.ShipPoint.position = mapPos;
                                    NewGlobalMap.singletone.ShipPointVirtual = mapPos;
                                }
                            }
                        }
                    }














                // A marker on land away from the grid border counts that cell and its eight
                // neighbours. With six or more nonzero, it searches toward lower y, up to 99
                // cells, for the first open cell and moves both positions there.
                Vector3 markerPos = NewGlobalMap.singletone.ShipPoint.position;
                    int cellX = NewGlobalMap.WrldToGridX(markerPos.x);
                    int cellY = NewGlobalMap.WrldToGridY(NewGlobalMap.singletone.ShipPoint.position.z);
                if (NewGlobalMap.grid[cellX, cellY] != 0)
                {
                    if (cellX >= 1 && cellX <= 138 && cellY >= 1 && cellY <= 68)
                    {
                        Debug.Log("ONLANDGRID");
                        int landCount = 1;
                        if (NewGlobalMap.grid[cellX - 1, cellY - 1] != 0) landCount++;
                        if (NewGlobalMap.grid[cellX - 1, cellY] != 0) landCount++;
                        if (NewGlobalMap.grid[cellX - 1, cellY + 1] != 0) landCount++;
                        if (NewGlobalMap.grid[cellX + 1, cellY - 1] != 0) landCount++;
                        if (NewGlobalMap.grid[cellX + 1, cellY] != 0) landCount++;
                        if (NewGlobalMap.grid[cellX + 1, cellY + 1] != 0) landCount++;
                        if (NewGlobalMap.grid[cellX, cellY - 1] != 0) landCount++;
                        if (NewGlobalMap.grid[cellX, cellY + 1] != 0) landCount++;
                        if (landCount >= 6)
                        {
                            Debug.Log("NEED RESQUE");
                            for (int j = 1; j < 100 && cellY - j >= 0; j++)
                            {
                                if (NewGlobalMap.grid[cellX, cellY - j] == 0)
                                {

                                    Vector3 waterPos = new Vector3(NewGlobalMap.GridToWrldX(cellX), 0f, NewGlobalMap.GridToWrldY(cellY - j));
                                    NewGlobalMap.singletone.ShipPoint.position = waterPos;
                                    NewGlobalMap.singletone.ShipPointVirtual = waterPos;


                                    break;
                                }
                            }
                        }
                    }
                }




                    //Корабль глобальной карты:
                    NewGlobalMap.singletone.ShipPoint.localRotation = Quaternion.Euler(0f, 0f, -T_Core.MyShip.Ship_RotationCurr360 - 90f);
                // The heading set just above is -r - 90; the exit path reverses it with -z - 90,
                // so r = 30 becomes -120 and comes back as -330, the same as 30. Follow then
                // centres the camera on the ship.
                NewGlobalMap.FallowShip = true;






                    // Event points and small icons are refreshed for the map view.
                    Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false);
                    Events.Singletone.Refresh_small_icons(null);







                    shipCount = Ship.ShipsArray.Length;
                    for (int j = 0; j < shipCount; j++)
                    {
                        if (Ship.ShipsArray[j] != T_Core.MyShip)
                            if (Ship.ShipsArray[j].IsTower == false) Destroy(Ship.ShipsArray[j].gameObject);
                    }

                    reparented = (reparentIt[])FindObjectsOfType(typeof(reparentIt));
                    foreach (reparentIt rp in reparented)
                    {
                        Destroy(rp.gameObject);
                    }










                    ConfigPanel.Singleton.AvailableQwestsCounter.gameObject.SetActive(false);
                    ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
                    // The game is saved once the map is set up.
                    H_Core.GLOBAL_SAVE(true, true, true, true);


                H_InterfacePresetup.singletone.NewTutorial.SetActive(TUT.TUT_enabled);


                ConfigPanel.Singleton.CurrentHelpDataMobile = HelpData;




                // Islands are hidden only if a MapController exists.
                if (SingletonMonoBehaviour<MapController>.Instance != null)
                {
                    SingletonMonoBehaviour<MapController>.Instance.HideIslands();
                }


            });
        }
        else//Exit from map
        {
            H_Sound_Music.playTrack(-1);
            H_Sound_Music.PlayClipAt(MapSound, Vector3.zero, 1f, 100f, 1000f);
            H_blackScreen.CallBlackScreen(delegate
            {
                // Leaving clears the open-world target highlight and its trail.
                NewControlling.PointTarget = false;
                NewControlling.singletone.TrackHlight.enableEmission = false;
                NewControlling.singletone.TrackHlight.Clear();

                NEW_UI_aditional.singletone.UI_journBtn.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(36.4f, 132.6f);


            H_Core.SetSlowMo(1f);

            NEW_UI_aditional.singletone.UI_InfoBar.SetActive(true);



            AccumDmgRefresh.Play_Discover_Music();





            // The current value of the first equipment slot is copied to T_Core.LAST_VALUE.
            T_Core.LAST_VALUE = ConfigPanel.Singleton.AllSlots_eqindx[0].Get();

            H_camera.ChangeCamera("H_Camera_Main");





            //ENTER FROM MAP
            if (NewGlobalMap.AnyMapMovement)
            {
                // The open-world coordinates that match the marker are kept in OpenWrldLastCrd.
                OpenWrldLastCrd = NewGlobalMap.singletone.ShipPoint.position * NewGlobalMap.SCALE_COORD;


                // Reverses the heading set on entry, so the ship faces the way the map marker
                // pointed.
                T_Core.MyShip.transform.rotation = Quaternion.Euler(0f, -NewGlobalMap.singletone.ShipPoint.localRotation.eulerAngles.z - 90f, 0f);


                // The map position becomes the new OFFSET, and the ship goes to x,z 0 at its
                // current height. Both branches do this; they differ only in the OpenWorld flags,
                // so without map movement there is no repositioning and no town spawn.
                NewGlobalMap.OFFSET = NewGlobalMap.singletone.ShipPoint.position * NewGlobalMap.SCALE_COORD;
                NewGlobalMap.OFFSET.y = 0f;
                Vector3 seaPos = T_Core.MyShip.transform.position;
                seaPos.x = 0f;
                seaPos.z = 0f;
                T_Core.MyShip.transform.position = seaPos;

                NewGlobalMap.singletone.OpenWorld(true, true);

            }
            else
            {
                NewGlobalMap.OFFSET = NewGlobalMap.singletone.ShipPoint.position * NewGlobalMap.SCALE_COORD;
                NewGlobalMap.OFFSET.y = 0f;
                Vector3 seaPos = T_Core.MyShip.transform.position;
                seaPos.x = 0f;
                seaPos.z = 0f;
                T_Core.MyShip.transform.position = seaPos;

                NewGlobalMap.singletone.OpenWorld(false,false);

            }



            // Both flags reset only after OpenWorld, which reads MapShowed for the town spawn.
            NewGlobalMap.AnyMapMovement = false;
            NewGlobalMap.MapShowed = false;

            // The caller's callback runs after OFFSET and the surroundings are set but before the
            // camera snaps to the ship.
            if (MapAditionalFunc != null)
            {
                MapAditionalFunc();
            }

            // Every camera position and target is snapped to the ship so nothing pans in from the
            // old spot.
            Auto_camera.singletone.transform.position = T_Core.MyShip.transform.position;
            Auto_camera.MidPointSmooth = T_Core.MyShip.transform.position;
            H_camera.CurCamera.PaningX = T_Core.MyShip.transform.position.x;
            H_camera.CurCamera.PaningZ = T_Core.MyShip.transform.position.z;
            H_camera.CurCamera.PaningX_targ = T_Core.MyShip.transform.position.x;
            H_camera.CurCamera.PaningZ_targ = T_Core.MyShip.transform.position.z;
            T_Core.MyShip.ClearPFX_caller();




            // Ship stats are recalculated, and both reloads start at 85% of the reload time.
            ConfigPanel.CalculateShipParametrs(false, true);

            ConfigPanel.Singleton.RefreshAvailableSkillPoint();
            NewControlling.singletone.SetAmunition(NewControlling.SelectedAmunition_index, false);
            T_Core.MyShip.AUTO_reload_left = ConfigPanel.__ReloadSpeed * 0.85f;
            T_Core.MyShip.AUTO_reload_right = ConfigPanel.__ReloadSpeed * 0.85f;
            NewControlling.WIDE = ConfigPanel.__ShootZone_Wide * 0.1f;

            NewControlling.singletone.SetPrecission();




            T_Core.MyShip.sinkin = 0f;

            // Physics returns only after OpenWorld has placed the ship.
            T_Core.MyShip.GetComponent<Collider>().enabled = true;
            T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = false;
            NewGlobalMap.singletone.gameObject.SetActive(false);




            

                // The artefact bar shows the current charge as a fraction of the maximum.
                NewControlling.singletone.ArtefactPower.value = (float)ConfigPanel.__ArtefMagicCUR / (float)ConfigPanel.__ArtefMagicMax;
                NewControlling.singletone.CheckArtefactEnabing();




            // The game is saved after leaving the map.
            H_Core.GLOBAL_SAVE(false, true, true, true);



                if (TUT.TUT_enabled)
                {
                    H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                }


                // Help switches back to the ship-controls help used in the open world.
                ConfigPanel.Singleton.CurrentHelpDataMobile = ConfigPanel.Singleton.ShipControllingHelpData;

            });


            }


    }


}







































//0.Функция очистки мира перед его переходом в ОВ режим
public void ClearOpenWorld()
{
        // DestroyImmediate makes each slot compare equal to null at once, so an OpenWorld call in
        // the same frame sees the tile as missing and builds it again.
        for (int i = 0; i < 140; i++)
        {
            for (int j = 0; j < 70; j++)
            {
                if (prefGO[i, j] != null)
                {
                    DestroyImmediate(prefGO[i, j]);
                }
            }
        }


    // Event locations use Destroy, which takes effect at the end of the frame. OpenWorld reloads a
    // location only once its reference compares equal to null.
    foreach (NewEvent E in Events.Singletone.NewEventsList)
        {
            if (E.loadedLocation != null)
            {
                Destroy(E.loadedLocation);
            }


            for (int i = 0; i < E.SCR.Count; i++)
            {
                if (E.SCR[i].microLocation != null) Destroy(E.SCR[i].microLocation);
            }
        }
    }



//This mehtod is executed if we are on map and wait from it to open worls mode back


private GameObject[] seaIslands;

    /// <summary>
    /// Streams the open world around the ship. It loads locations for events near the ship's cell
    /// and places the ship at a town entrance when a watched town is in range. It keeps tile
    /// prefabs and locations only inside a square of cells, loads micro locations, and may push the
    /// ship forward out of obstacles.
    /// </summary>
    public void OpenWorld(bool RepositionOfPlayer = false, bool allowSpoun = true)
{


        // On map 3 outside explore mode, islands are updated with the negated OFFSET.
        if(CurrentMapNumber==3 && !Explore.ExploreMode)
        MapController.Instance.UpdateIslands(-OFFSET);




        int shipCellX = WrldToGridX( ShipPoint.position.x);
    int shipCellY = WrldToGridY(ShipPoint.position.z);

    // Ranges in cells are 4 by default, or 6 for events and 10 for tiles at water quality 3
    // outside the tutorial. Each area is a square of side 2 * range + 1 without its corners, so
    // range 4 covers 81 - 4 = 77 cells.
    int eventRange = 4;
    int tileRange = 4;
    if (H_input.WaterQuality == 3 && !TUT.TUT_enabled)
    {
        eventRange = 6;
        tileRange =  10;
    }


    bool townInRange = false; // Находимся в локе
    bool anyTargetTown = false;
        foreach (NewEvent E in Events.Singletone.NewEventsList)
        {
        if (E.ENABLE.Get() == 1)
        {
            // Only enabled events whose first step has a marker on this map count, and the cell
            // comes from that marker's map position.
            if (E.SCR[0].visualComponent != null && E.SCR[0].param_int[0] == NewGlobalMap.CurrentMapNumber)
            {
                int eventX = WrldToGridX( E.SCR[0].visualComponent.transform.position.x);
                int eventY = WrldToGridY(E.SCR[0].visualComponent.transform.position.z);


                    if (eventX >= shipCellX - eventRange && eventX <= shipCellX + eventRange && eventY >= shipCellY - eventRange && eventY <= shipCellY + eventRange
                        && (Mathf.Abs(eventY - shipCellY) != eventRange || Mathf.Abs(eventX - shipCellX) != eventRange))
                {
                        if (string.IsNullOrEmpty(E.SCR[0].param_strLOC) == false)
                        {
                            bool isTargetTown = false;
                            // Only a town (cmd 34) whose ClickHighlight is on counts as being
                            // entered. Any such town sets anyTargetTown for the spawn step below.
                            if (E.SCR[0].cmd == 34)
                            { isTargetTown = E.SCR[0].visualComponent.GetComponent<PointOnMap>().ClickHighlight.activeSelf;if (anyTargetTown == false) anyTargetTown = isTargetTown; } // Эта точка включена? (следят ли за нами)

                            // A location loads once and stays while in range; the fraction from
                            // param_int[1] is stored before loading.
                            if (E.loadedLocation == null)//Загрузка локации-спеца
                            {

                                Events.InTownFortFraction = E.SCR[0].param_int[1];

                                    string loadPath = E.SCR[0].param_strLOC;
                                    E.loadedLocation = Location_Load.singletone.LOAD(loadPath, E.SCR[0].visualComponent.transform.position, E.SCR[0].param_flo[2], isTargetTown, false);

                            }
                        }


                            // A town gets one TownDetector, linked to this event at step 0.
                            if (E.SCR[0].cmd == 34)//TOWN
                            {
                                townInRange = true;
                                if (E.loadedLocation.GetComponent<TownDetector>() == null)
                                {
                                    E.loadedLocation.AddComponent<TownDetector>();

                                    TownDetector townDetector = E.loadedLocation.GetComponent<TownDetector>();
                                    townDetector.timer = 100f;
                                    townDetector.eventLink = E;
                                    townDetector.eventLinkEXE = 0;
                                }

                            }

                            // A step with cmd 321 gets one FortDetector with the event's fraction.
                            if (E.SCR[0].cmd == 321 && E.loadedLocation.GetComponent<FortDetector>() == null)//FORT
                            {
                                E.loadedLocation.AddComponent<FortDetector>();

                                FortDetector fortDetector = E.loadedLocation.GetComponent<FortDetector>();
                                fortDetector.timer = 100f;
                                fortDetector.Fraction = E.SCR[0].param_int[1];
                            }
                    }
                    else
                    {
                        // An event out of range or not enabled has its location destroyed.
                        if (E.loadedLocation != null) Destroy(E.loadedLocation);
                }
            }
        }
        else
        {
            if (E.loadedLocation != null) Destroy(E.loadedLocation);
        }

        }

    


    // Spawning at the town entrance needs a watched town in range, the map still marked shown and
    // allowSpoun. The camera's rotation values all become the spawn point's yaw minus 120.
    if (anyTargetTown && MapShowed && allowSpoun)//SPOUN_PLAYER_IN_TOWN
    {
        Debug.Log("SPOUN_WORK");
        //Кораблик расположить рядом с входом в локу
        T_Core.MyShip.transform.position = Location_Load.singletone.PlayerSpoun.transform.position;
        T_Core.MyShip.transform.rotation = Quaternion.Euler(0f, Location_Load.singletone.PlayerSpoun.transform.rotation.eulerAngles.y, 0f);
            //Повернуть камеру, сделать как если ты кораблем крутил
            Auto_camera.TargRot = Auto_camera.CurRot = Auto_camera.singletone.Rot_wasZ = H_camera.CurCamera.Rot_Z = H_camera.CurCamera.Targ_Rot_Z = Location_Load.singletone.PlayerSpoun.transform.rotation.eulerAngles.y - 120f;


            //Поменять скорость в ноль
            if (townInRange)
        {
            // Inside a town the ship is stopped; otherwise it starts at speed 0.6 with target 1.0.
            NewControlling.singletone.Set_spd_Icon(0);

            T_Core.MyShip.Ship_CurrentSpeed = 0f;
            T_Core.MyShip.Ship_TargetSpeed = 0f;
            T_Core.MyShip.gameObject.layer = 11; //отключить коллизию корабля, положить его в слой фантомов, чтобы его могли спокойно проходить любые
            Debug.Log("LAYER 11 for players ship SETTED!");
        }
        else
        {
                NewControlling.singletone.Set_spd_Icon(100);

            T_Core.MyShip.Ship_CurrentSpeed = 0.6f;
                T_Core.MyShip.Ship_TargetSpeed = 1.0f;

            }
        }

        //Пересение всех локаций и ракушек
        shipCellX = WrldToGridX((T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) / NewGlobalMap.SCALE_COORD);
        // The cell is recomputed from the ship's open-world position, which the town spawn may
        // have changed. (position + OFFSET) / SCALE_COORD gives map units, so a ship at x,z 0 maps
        // back to the marker's cell.
        shipCellY = WrldToGridY((T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) / NewGlobalMap.SCALE_COORD);
        //





        for (int i = 0; i < 140; i++)
        {
            for (int j = 0; j < 70; j++)
            {
                // Tiles outside the square are destroyed at once. Corner cells pass this test, so
                // tiles there are kept if already built.
                if (i < shipCellX - tileRange || i > shipCellX + tileRange || j < shipCellY - tileRange || j > shipCellY + tileRange)
                {
                    if (prefGO[i, j] != null)
                    {
                        DestroyImmediate(prefGO[i, j]);
                    }
                }
            }
        }


        for (int i = shipCellX - tileRange; i <= shipCellX + tileRange; i++)
        {
            if (i >= 0 && i < 140)
            {
                for (int j = shipCellY - tileRange; j <= shipCellY + tileRange; j++)
                {
                    if (j >= 0 && j < 70)
                    {
                            // Corner cells are skipped, as in the event area.
                            if (Mathf.Abs(i - shipCellX) != tileRange || Mathf.Abs(j - shipCellY) != tileRange)
                            {
                                // A positive prefIndex picks one of six prefabs by value. The
                                // position is the stored offset minus OFFSET, so tiles follow the
                                // shifted world.
                                if (prefIndex[i, j] > 0 && prefGO[i, j] == null)
                                {
                                    if (prefIndex[i, j] == 33)
                                    {
                                        prefGO[i, j] = Instantiate(CONT_33, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, j], 0f));
                                    }
                                    if (prefIndex[i, j] == 44)
                                    {
                                        prefGO[i, j] = Instantiate(CONT_44, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, j], 0f));
                                    }
                                    if (prefIndex[i, j] == 52)
                                    {
                                        prefGO[i, j] = Instantiate(CONT_52, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, j], 0f));
                                    }
                                    if (prefIndex[i, j] == 63)
                                    {
                                        prefGO[i, j] = Instantiate(CONT_63, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, j], 0f));
                                    }

                                    if (prefIndex[i, j] == 73)
                                    {
                                        prefGO[i, j] = Instantiate(CONT_73, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, j], 0f));
                                    }

                                    if (prefIndex[i, j] == 95)
                                    {
                                        prefGO[i, j] = Instantiate(CONT_95, new Vector3(prefOffsetX[i, j] - OFFSET.x, 0f, prefOffsetY[i, j] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, j], 0f));
                                    }

                                    // Children 3, 2, 1 and 0 are the right, down, left and up
                                    // parts, and each goes unless its flag is set. Destroy waits
                                    // until the end of the frame, so the child indexes stay valid
                                    // in any order.
                                    if (prefQ_RGHT[i, j] == false)
                                    {
                                        Destroy(prefGO[i, j].transform.GetChild(3).gameObject);
                                    }
                                    if (prefQ_DOWN[i, j] == false)
                                    {
                                        Destroy(prefGO[i, j].transform.GetChild(2).gameObject);
                                    }
                                    if (prefQ_LEFT[i, j] == false)
                                    {
                                        Destroy(prefGO[i, j].transform.GetChild(1).gameObject);
                                    }
                                    if (prefQ_UP[i, j] == false)
                                    {
                                        Destroy(prefGO[i, j].transform.GetChild(0).gameObject);
                                    }

                                    // Tiles without the collider flag lose their collider, and
                                    // every tile is scaled by its prefScale.
                                    if (prefCollider[i, j] == false)
                                    {
                                        Destroy(prefGO[i, j].GetComponent<Collider>());
                                    }


                                    prefGO[i, j].transform.localScale *= prefScale[i, j];
                                }
                                else
                                {
                                    // Cells without a prefab load a location when the path is
                                    // longer than one character, at the cell's map-unit position.
                                    if (prefLocation[i, j].Length > 1 && prefGO[i, j] == null)
                                    {
                                        prefGO[i, j] = Location_Load.singletone.LOAD(prefLocation[i, j], new Vector3(GridToWrldX(i), 0f, GridToWrldY(j)), prefRotate[i, j], false, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }





            // For each step with cmd 78 on this map, param_flo[0] and [1] over SCALE_COORD give
            // the map position. In range, a micro location loads once with a MicroEvent pointing
            // back to the event and step index; out of range it is destroyed.
            foreach( NewEvent E in Events.Singletone.NewEventsList)
            {
                for (int i = 0; i < E.SCR.Count; i++)
                {
                    if (E.SCR[i].cmd == 78 && E.SCR[i].param_int[0] == CurrentMapNumber)
                    {

                        int eventX = WrldToGridX(E.SCR[i].param_flo[0] / SCALE_COORD);
                        int eventY = WrldToGridY(E.SCR[i].param_flo[1] / SCALE_COORD);


                        if (eventX >= shipCellX - eventRange && eventX <= shipCellX + eventRange && eventY >= shipCellY - eventRange && eventY <= shipCellY + eventRange
                            && (Mathf.Abs(eventY - shipCellY) != eventRange || Mathf.Abs(eventX - shipCellX) != eventRange))
                        {

                                if (E.SCR[i].microLocation == null)
                                {
                                    string locationPath = E.SCR[i].param_str[0];
                                    Vector3 pos = new Vector3(E.SCR[i].param_flo[0] / SCALE_COORD, 0f, E.SCR[i].param_flo[1] / SCALE_COORD);
                                    E.SCR[i].microLocation = Location_Load.singletone.LOAD(locationPath, pos, E.SCR[i].param_flo[2], false, true);

                                    E.SCR[i].microLocation.AddComponent<MicroEvent>();
                                    MicroEvent microEvent = E.SCR[i].microLocation.GetComponent<MicroEvent>();
                                    microEvent.MyEvent = E;
                                    microEvent.MyCMDindex = i;

                                }

                        }
                        else
                {

                            if (E.SCR[i].microLocation != null) Destroy(E.SCR[i].microLocation);
                        }

                    }
                }
            }


    // A town spawn already placed the ship, so only other cases reach the repositioning below.
    if (anyTargetTown && MapShowed)
    {

    }
    else

        if (RepositionOfPlayer && TUT.TUT_enabled == false)
    {
        // The probe moves 3 units along the ship's visual forward while a downward ray from height
        // 5.5 or a 5-unit backward ray at sea level hits something, for at most 21 steps. Two
        // blocked probes then a clear one leave the ship 6 units ahead.
        Vector3 probeHigh = new Vector3(T_Core.MyShip.transform.position.x, 5.5f, T_Core.MyShip.transform.position.z);

        Vector3 probeSea = T_Core.MyShip.transform.position;
        // The ship is moved 15 units off on each axis while probing; the final assignment puts it
        // at the probe point.
        T_Core.MyShip.transform.position -= new Vector3(15f, 15f, 15f);


        //-----
        int probeMoves = 0;

        while (true)
        {
            probeMoves++;
            Vector3 highPoint = probeHigh;
            Vector3 seaPoint = probeSea;
            seaPoint.y = 0.02f;

            if (Physics.Raycast(highPoint, Vector3.down, 6f) || Physics.Raycast(seaPoint, -T_Core.MyShip.MyNewVisualTransform.forward, 5f))
            {

                probeSea += T_Core.MyShip.MyNewVisualTransform.forward * 3f;
                probeHigh += T_Core.MyShip.MyNewVisualTransform.forward * 3f;
            }
            else
            {
                break;
            }


            if (probeMoves > 20)
            {

                break;
            }

        }
        T_Core.MyShip.transform.position = probeSea;

    }











}







/// <summary>
/// Builds a new list on every read from the direct children that carry PointOnMap, in child order;
/// deeper descendants are not included.
/// </summary>
public List<PointOnMap> PointsOnMap
{
    get
    {
        List<PointOnMap> list = new List<PointOnMap>();

        for (int i = 0; i < transform.childCount; i++)
        {
            PointOnMap childPoint = transform.GetChild(i).GetComponent<PointOnMap>();
            if (childPoint) {
                list.Add(childPoint);
            }
        }

        return list;
    }
}





///////////////////////PATH/FINDER////////////////////////





    #region Field

    public static LctNavMesh mesh;

    #endregion






public List<Vector3> FindPath(float startX, float startY, int targetX, int targetY)
{

        // Cell indexes plus 0.5 are cell centres in grid space.
        Vector3 crd_offset = new Vector3(0.5f, 0.0f, 0.5f);
        Vector3 startVec = new Vector3(startX, 0f, startY) + crd_offset;
        Vector3 endVec = new Vector3(targetX, 0f, targetY) + crd_offset;
        float maxSpeed = 90f;

        // An empty path falls back to a straight line from start to target. A two-point path is
        // drawn from the start to its second point, and longer paths segment by segment.
        LctPath path = mesh.GetPath(0, startVec, endVec, 0.49f, maxSpeed);

        List<Vector3> res = new List<Vector3>();
        if (path.Length == 0)
        {
            InterpolatePath(ref res, startVec, endVec);
            return res;
        }
        if (path.Length == 2)
        {
            InterpolatePath(ref res, startVec, path[1]); return res;
        }

        for (int i = 0; i < path.Length - 1; i++)
        {
            InterpolatePath(ref res, path[i], path[i + 1]);
        }

        return res;
    }

    /// <summary>
    /// Adds points from just past start to end, spaced at least one grid unit apart. Distance 3.5
    /// gives 3 steps of 1.1667, so points at 1.17, 2.33 and the end; under 1 unit only the end is
    /// added. The start is never added, so joined segments do not repeat their shared point.
    /// </summary>
    private void InterpolatePath(ref List<Vector3> res, Vector3 start, Vector3 end)
    {
        float maxDistanceBetweenPoints = 1f;
        Vector3 diff = end - start;
        float distance = diff.magnitude;
        diff.Normalize();
        // Truncating the step count makes each spacing one unit or more.
        int steps = (int)(distance / maxDistanceBetweenPoints);
        maxDistanceBetweenPoints = distance / steps;
        if (steps == 0) {
            res.Add(GridToWorld(end));
            return;
        }
        for (int i = 1; i < steps; i++)
        {
            res.Add(GridToWorld(start + diff * maxDistanceBetweenPoints * i));
        }
        res.Add(GridToWorld(end));
    }

    /// <summary>
    /// Grid to map units with the same formula as GridToWrldX and GridToWrldY; y is scaled by 1 and
    /// offset by 0, so it is unchanged.
    /// </summary>
    private Vector3 GridToWorld(Vector3 point) {
        point = Vector3.Scale(point, GLOBAL_SCALE_DOWN) + GLOBAL_OFFSET * -1f;
        return point;
    }









    //-------------------
    //-------------------
    //-------------------
    //-------------------





        bool pathBuilding = false;
}
