/*
 * Holds references to the scene's HUD panels and, every LateUpdate, decides from global game state
 * which of them are visible. That state includes map shown or changing, combat, journal, tutorial
 * step, black screen and tournament spectator mode. Later rules read the activeSelf of panels set
 * earlier in the same pass, so their order matters. The spectator block runs last and overrides
 * four of the results. Button handlers open the journal and the monetization panel, switch between
 * map and sea, skip the tutorial and hide the whole HUD. Awake must run before any static member,
 * since those use the singleton it assigns.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; using System;
/*
* Game additional UI main logic.
* One of main scripts of the game.
*/
using UnityEngine.UI; using ExitGames.Client.Photon;


public class NEW_UI_aditional : RectTransformMonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. ToggleUiDisplay and the Update and LateUpdate code read it, so static
    /// calls made before an instance wakes will throw.
    /// </summary>
    public static NEW_UI_aditional singletone = null;

    public Transform UI_main_menu_grey;
    public Button UI_user_main_ui_back_locker;
    public Button UI_user_main_ui_locker;

    public GameObject UI_morale;

    public GameObject Map_title;
    public Text Map_title_text;
    public Image Map_title_bg;
    public GameObject UI_journBtn;
    public EquipSlot_new UI_fracBtnChange;

    /// <summary>
    /// Awake moves the faction change button under this parent and makes it the first child.
    /// </summary>
    [SerializeField] private Transform pc_fracButtonParrent;

    public GameObject UI_base_down, UI_base_MENU_HELP;
    public GameObject UI_monetization;
    public GameObject UI_monetization_bougth;

    public GameObject UI_fight;
    public GameObject UI_fight_controll;
    public GameObject UI_Compass;
    public GameObject UI_artefact_btns;
    public GameObject UI_fight_CanonsRotation;

    public RateMeDialog UI_RateMeDialog;

    public GameObject GoldButton, GoldImage;

    public ShopDialogNew UI_ShopDialogNew;

    public GameObject UI_fight_victory_speedUP, UI_fight_pickup, PauseBt;

    public GameObject UI_map, UI_town;
    public GameObject UI_conf, UI_conf_equip, UI_conf_qwest, UI_conf_artef;
    public GameObject UI_conf_decor, UI_conf_decor_mobile;
    public GameObject UI_conf_team, UI_conf_team_mobile;
    public GameObject UI_conf_skill, UI_trum_storage_market;

    public GameObject UI_evnt_revard, UI_slot_predlog;
    public GameObject UI_slot_details, UI_slot_details_BG;
    public GameObject UI_slot_Functions_FF_show_on_map;
    public GameObject FF_PANEL;
    public GameObject FF_BuySimple;
    public GameObject FF_BuyPremium;
    public GameObject FF_Unequip;
    public GameObject FF_Equip;
    public GameObject FF_ToShip;
    public GameObject FF_ToStorage;
    public GameObject FF_ThrowAway;
    public GameObject FF_Sell;
    public GameObject FF_Progressbar;
    public Slider FF_ProgressbarSlider;
    public Text FF_ProgressbarText;
    public GameObject FF_NoReconfig;

    public GameObject UI_RepairServ;
    public GameObject UI_RepairServPiastr;
    public RectTransform UI_RepairSlider, Repair_LONG, Repair_SHORT, Repair_NOGOLD;

    public GameObject UI_Journal;
    public GameObject UI_SwitchToMap;

    [Header("Network UI")]
    public RectTransform UI_chat_btn;
    public RectTransform UI_chat_list;
    [Space(10)]
    public RectTransform UI_top_title_parent;
    public Text UI_top_title;
    public RectTransform UI_fraction_parent;
    public Text UI_fraction;
    public GameObject UI_faction_change_mobile;

    /// <summary>
    /// Only the PC bar survives, because Awake destroys the mobile one; UI_InfoBar always returns
    /// the PC object.
    /// </summary>
    [SerializeField] private GameObject ui_InfoBar_PC, ui_InfoBar_Mobile;
    public GameObject UI_InfoBar => ui_InfoBar_PC;

    public GameObject UI_Zoom;

    public Text ReloadTimeL, ReloadTimeR;
    public Image ReloadTimeL_img, ReloadTimeR_img;
    public PopupInfoViewMobile PopupInfoViewMobilePrefab;

    #region UX_UI_change

    /// <summary>
    /// On every platform this returns the same field as the non-platform name;
    /// UI_conf_team_by_platform below works the same way.
    /// </summary>
    public GameObject UI_conf_decor_by_platform => UI_conf_decor;

    public GameObject UI_conf_team_by_platform => UI_conf_team;

    #endregion UX_UI_change

    #region UI_for_ExtraBar_lock
    /// <summary>
    /// Awake sets this to true. LateUpdate needs it to be true before it shows UI_conf, so setting
    /// it false hides that panel whatever the other state is.
    /// </summary>
    public bool UIConfVisibleExtra { get; set; }
    #endregion UI_for_ExtraBar_lock

    /// <summary>
    /// Each call to onHoldPointDOWN adds one frame's unscaled delta. A release opens the window
    /// only when the total is under 0.2 s. For example, 10 calls at 1/60 s give about 0.167, which
    /// opens it, while 15 calls give 0.25, which does not.
    /// </summary>
    private float HoldTime = 0;
    public GameObject UI_Hold_Window;
    public void onHoldPointDOWN()
    {
        HoldTime += Time.unscaledDeltaTime;
    }

    public void onHoldPointUP(int window)
    {
        // The window type is stored on UI_Hold before the window is activated, so it is already
        // set when the window becomes active.
        if (HoldTime < 0.2f) { UI_Hold.WindowType = window; UI_Hold_Window.SetActive(true); }
        // The counter is reset after every release, whether or not the window opened, so each
        // press is timed from zero.
        HoldTime = 0;
    }

    public Alert UI_top_alert;

    public GameObject dlc_map_zoom_intr;
    Vector3 dlc_map_scale;
    Vector3 dlc_map_pos;
    int dlc_map_zoom;

    public GameObject dlc_map;
    public GameObject dlc_map1;
    public GameObject dlc_map2;
    public GameObject dlc_map3;

    #region ADVERTISING

    public Text AdvertisingSpeedUpTime;
    public GameObject AdvertisingSpeedUpImage;

    public Text[] AdvertisingFracTime;
    public GameObject[] AdvertisingFracImage;

    #endregion  ADVERTISING

    /// <summary>
    /// The cases are tried in priority order. A highlighted map point runs its button delegate.
    /// With no fight bar entries, or when the ship is in a map town, the map is toggled straight
    /// away. Otherwise one fight bar slot is handled per call.
    /// </summary>
    public void Ship_Map_TimeGoStop_nodelegat()
    {
        PointOnMap point = null;
        // This scans the whole scene on every call. The first active point whose ClickHighlight is
        // also active in the hierarchy wins.
        foreach (PointOnMap p in FindObjectsOfType(typeof(PointOnMap)))
        {
            if (p.gameObject.activeInHierarchy && p.ClickHighlight.activeInHierarchy)
            {
                point = p;
                break;
            }
        }

        if (point != null)
        {
            point.GetComponent<H_UI_button>().DelegateAction();
        } else if (Events.FightBAR_cnt == 0 || T_Core.MyShip.InMapTown)
        {
            Ship_Map_TimeGoStop();
        } else
        {
            bool nextSkipSHIP = false;
            // The three slots are walked in order. The first visible slot whose skip indicator
            // colour differs from skipAllay1 is acted on, and the loop stops, so repeated calls
            // work through the slots one at a time.
            for (int i = 0; i < 3; i++)
            {
                if (Events.Singletone.FightBAR[i].activeSelf)
                {
                    if (Events.Singletone.FightBAR_skip1[i].color != Events.Singletone.skipAllay1)
                    {
                        Events.Singletone.FightBarAct(i);
                        nextSkipSHIP = true;
                        break;
                    }
                }
            }

            // This runs when no visible slot is left with a different colour, including when none
            // is visible. The bar is reset: count to zero, icons made non-interactive, auto
            // markers hidden and appear targets set to -145. Then the map is toggled.
            if (!nextSkipSHIP)
            {
                Events.FightBAR_cnt = 0;
                Events.Singletone.FightBAR_icon[0].GetComponent<Button>().interactable = false; Events.Singletone.FightBAR_auto[0].SetActive(false); Events.Singletone.FightBAR_appearTARG[0] = -145f;
                Events.Singletone.FightBAR_icon[1].GetComponent<Button>().interactable = false; Events.Singletone.FightBAR_auto[1].SetActive(false); Events.Singletone.FightBAR_appearTARG[1] = -145f;
                Events.Singletone.FightBAR_icon[2].GetComponent<Button>().interactable = false; Events.Singletone.FightBAR_auto[2].SetActive(false); Events.Singletone.FightBAR_appearTARG[2] = -145f;
                Ship_Map_TimeGoStop();
            }
        }
    }

    /// <summary>
    /// The map track is cleared and a delegate is built that resets all town service state and the
    /// weather. It is handed to ShowMap(false, ...), which receives it as the action to run.
    /// </summary>
    public void Ship_Map_TimeGoStop(H_Core.H_delegate addIt = null)
    {
        NewGlobalMap.ClearMapTrack();
        H_Core.H_delegate del_to_open = delegate
        {
            Events.SetWeather(false);
            Events.InTown = false;
            Events.InTown_serv_repair = false;
            Events.InTown_serv_reconfig = false;
            Events.InTown_serv_storage = false;
            Events.InTown_serv_market = false;
            Events.InTown_serv_tabern = false;
            Events.InTown_serv_OFFER = 1f;
            Events.InTown_sale_list = null;
        };

        bool combatShip = false;

        // This check runs only inside a Photon room. It looks for a map ship whose OwnerOnMap is
        // false within 0.1 units of the player's ship point (squared distance 0.01). An offset of
        // (0.05, 0.05, 0) gives 0.005 and counts; (0.1, 0.05, 0) gives 0.0125 and does not.
        if (PhotonNetwork.inRoom)
        {
            for (int i = 0; i < Ship.MapShipsArray.Length; i++)
            {
                if (!Ship.MapShipsArray[i].GetComponent<MapShip>().OwnerOnMap)
                {
                    if ((NewGlobalMap.singletone.ShipPoint.position - Ship.MapShipsArray[i].GetComponent<MapShip>().OSM_MustBeHere).sqrMagnitude < 0.01f)
                    {
                        combatShip = true;
                        break;
                    }
                }
            }
        }


        // When such a ship is found, addIt is dropped. Otherwise the + builds a multicast delegate
        // that runs the town reset first and addIt after it.
        if (addIt == null || combatShip)
        {
            NewGlobalMap.singletone.ShowMap(false, del_to_open, false);
        }
        else {
            NewGlobalMap.singletone.ShowMap(false, del_to_open + addIt, false);
        }
    }

    /// <summary>
    /// With the journal tutorial on, the Task page is forced to page 0 (only if it was not already
    /// showing) and then refreshed. Otherwise every journal page that is currently active is
    /// refreshed in place.
    /// </summary>
    public void Call_Journal()
    {
        UI_Journal.SetActive(true);
        if (TUT.TUT_journal_enabled)
        {
            if (!Journal.singletone.Task.activeSelf)
            {
                Journal.Task_Page = 0;
                Journal.singletone.Task.SetActive(true); Journal.singletone.Legend.SetActive(false);
                Journal.singletone.Goods.SetActive(false); Journal.singletone.Status.SetActive(false);
                Journal.singletone.Statistic.SetActive(false); Journal.singletone.Task_describe.SetActive(false);
            }
            Journal.singletone.Task_refresh();
        }
        else
        {
            if (Journal.singletone.Task.activeSelf) { Journal.singletone.Task_refresh(); }
            if (Journal.singletone.Legend.activeSelf) { Journal.singletone.Legend_refresh(); }
            if (Journal.singletone.Goods.activeSelf) { Journal.singletone.Goods_refresh(); }
            if (Journal.singletone.Status.activeSelf) { Journal.singletone.Status_Refresh(); }
            if (Journal.singletone.Statistic.activeSelf) { Journal.singletone.Statistic_Refresh(); }
        }
    }

    /// <summary>
    /// The panel opens only when H_Core.ENABLED_GOLD is set. The current camera stops rendering
    /// while the panel is open; Close_Monetization turns it back on without checking that flag.
    /// </summary>
    public void Call_Monetization()
    {
        if (H_Core.ENABLED_GOLD)
        {
            UI_monetization.SetActive(true);
            H_camera.CurCamera.GetComponent<Camera>().enabled = false;
        }
    }

    public void Close_Monetization()
    {
        UI_monetization.SetActive(false);
        H_camera.CurCamera.GetComponent<Camera>().enabled = true;
    }

    public void RotaionCamera()
    {
        H_camera.CurCamera.Rot_By_MouseMove = true;
    }

    /// <summary>
    /// base.Awake runs first. Then the faction button is reparented, the mobile info bar destroyed,
    /// the singleton set and Monetiz_Bought wired to the bought panel. The team and storage/market
    /// panels are forced active. Because gold_predm_allow is fixed at false, the gold button is
    /// hidden and the gold image shown.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        UI_fracBtnChange.transform.SetParent(pc_fracButtonParrent);
        UI_fracBtnChange.transform.SetAsFirstSibling();

        Destroy(ui_InfoBar_Mobile.gameObject);

        singletone = this;

        Monetiz_Bought.singletone = UI_monetization_bougth.GetComponent<Monetiz_Bought>();

        UI_conf_team.SetActive(true);
        UI_trum_storage_market.SetActive(true);

        UIConfVisibleExtra = true;

        bool gold_predm_allow = false;
        GoldButton.SetActive(gold_predm_allow);
        GoldImage.SetActive(!gold_predm_allow);
    }

    public void ZoomDlcMap()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Under touch control, releasing the first input ends panning by mouse or finger on the
        // current camera.
        if (H_Settings.singletone.TouchCntrl.isOn)
        {
            if (H_input.Up[0])
            {
                H_camera.CurCamera.Pan_By_LMB_or_Finger = false;
            }
        }
    }

    /// <summary>
    /// Visibility is recomputed from scratch every frame, so a panel activated elsewhere by hand is
    /// overwritten on the next LateUpdate unless its condition here holds.
    /// </summary>
    void LateUpdate()
    {
        // The map UI needs the map to be shown and not mid-transition, which is when MapShowed
        // equals MapTargetShowed.
        SetGameObjectActive(UI_map, !ConfigPanel.Singleton.BackBtn.activeSelf && NewGlobalMap.MapShowed
            && !UI_monetization.activeSelf && !UI_Journal.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed);

        SetGameObjectActive(UI_base_MENU_HELP, !UI_monetization.activeSelf && !UI_Journal.activeSelf);

        // && binds tighter than ||, so on the map the journal button can show even during combat.
        // The black-screen clause passes when the black screen exists and is inactive, or when
        // ShowingPeek is set.
        SetGameObjectActive(UI_journBtn, !H_Network.TournamentMode && !UI_monetization.activeSelf &&
            (NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0 || NewGlobalMap.MapShowed) 
            && !UI_Journal.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed && !UI_slot_predlog.activeSelf
            && !M_Event_ResultWin.singletone.MySelf.activeSelf && !ConfigPanel.Singleton.BackBtn.activeSelf && !NewControlling.singletone.BoardingResult.activeSelf
            && (H_blackScreen.singletone != null && !H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek)
            && !T_Core.MyShip.DEFEATED);
        
        // The bottom bar hides during any combat, while the journal is open, or while the mobile
        // faction change panel is shown.
        SetGameObjectActive(UI_base_down, NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0 
            && !UI_Journal.activeSelf && !UI_faction_change_mobile.activeSelf);



        SetGameObjectActive(UI_town, !H_Network.TournamentSpectator && Events.InTown && !NewGlobalMap.MapShowed && !NewControlling.zoom);


        // The top title shows only with the town UI and non-empty text; the faction line also
        // needs the title to be visible.
        UI_top_title_parent.gameObject.SetActive(UI_town.activeSelf && !string.IsNullOrEmpty(UI_top_title.text));
        UI_fraction_parent.gameObject.SetActive(UI_top_title_parent.gameObject.activeSelf && !string.IsNullOrEmpty(UI_fraction.text));
        Vector2 title_margin, faction_margin;
        // With fight controls visible, the title sits at y -16 and the faction at -45; otherwise
        // they sit at 0 and -30.
        if (UI_fight_controll.activeSelf)
        {
            title_margin = new Vector2(0, -16);
            faction_margin = new Vector2(0, -45);
        }
        else {
            UI_top_title_parent.anchoredPosition = new Vector2(0, 1f);
            UI_fraction_parent.anchoredPosition = new Vector2(0, -47f);
            title_margin = new Vector2(0, 0);
            faction_margin = new Vector2(0, -30f);
        }
        UI_top_title_parent.anchoredPosition = title_margin;
        UI_fraction_parent.anchoredPosition = faction_margin;


        SetGameObjectActive(UI_SwitchToMap, !ConfigPanel.Singleton.BackBtn.activeSelf && !NewGlobalMap.MapShowed
            && NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0 && !T_Core.MyShip.DEFEATED
            && !M_Event_ResultWin.singletone.MySelf.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed
            && (H_blackScreen.singletone != null && !H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek)
            && !UI_Journal.activeSelf);
        SetGameObjectActive(UI_Zoom, !ConfigPanel.Singleton.BackBtn.activeSelf && NewControlling.zoom && !NewGlobalMap.MapShowed
            && (H_blackScreen.singletone != null && !H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek));


        // During the visual tutorial, fight UI shows only for steps in [1, 8). Step 7.5 shows it;
        // step 8 hides it.
        if (TUT.TUT_enabled && TUT.newTUT && TUT.newTUT_visual2 && !TUT.TUT_shooting)
        {
            SetGameObjectActive(UI_fight, TUT.step >= 1f && TUT.step < 8f);
        }
        else
        {
            // Outside that tutorial state, fight UI needs an aggressive enemy or a colossus
            // attack, off the map, with the ship not defeated, and not in spectator mode.
            SetGameObjectActive(UI_fight, !H_Network.TournamentSpectator && 
                (NewControlling.EnemyInAGR != null || ColossusAttack.AttackCount > 0) 
                && !NewGlobalMap.MapShowed && !T_Core.MyShip.DEFEATED);
        }


        // This is read after UI_fight was set above, so the rum prompt never shows alongside fight
        // UI.
        SetGameObjectActive(NewControlling.singletone.MoraleDrink, NewControlling.AllowDrinkRum && !UI_fight.activeSelf);

        // Outside the tutorial this stays true. In the tutorial it needs the parent of
        // LinkCentralPanel[1] to be active and at least one of links 0 to 6 to be active.
        bool allow_ConfigPanel = true;

        if (TUT.TUT_enabled)
            allow_ConfigPanel = H_input.singletone.LinkCentralPanel[1].parent.gameObject.activeSelf
                && (H_input.singletone.LinkCentralPanel[0].gameObject.activeSelf || H_input.singletone.LinkCentralPanel[1].gameObject.activeSelf
                || H_input.singletone.LinkCentralPanel[2].gameObject.activeSelf || H_input.singletone.LinkCentralPanel[3].gameObject.activeSelf
                || H_input.singletone.LinkCentralPanel[4].gameObject.activeSelf || H_input.singletone.LinkCentralPanel[5].gameObject.activeSelf
                || H_input.singletone.LinkCentralPanel[6].gameObject.activeSelf);


        // This depends on UI_fight from earlier in this frame, so the config panel and fight UI
        // are never both shown by this pass.
        SetGameObjectActive(UI_conf, UIConfVisibleExtra && allow_ConfigPanel 
            && !UI_monetization.activeSelf && !NewGlobalMap.MapShowed && !NewControlling.zoom && !UI_fight.activeSelf
            && !UI_slot_predlog.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed
            && !M_Event_ResultWin.singletone.MySelf.activeSelf && !UI_Journal.activeSelf && !NewControlling.singletone.BoardingResult.activeSelf
            && !T_Core.MyShip.DEFEATED
            && (H_blackScreen.singletone != null && !H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek)
            && !H_Network.TournamentSpectator);


        // The same tutorial step window as UI_fight applies here.
        if (TUT.TUT_enabled && TUT.newTUT && TUT.newTUT_visual2 && !TUT.TUT_shooting)
        {
            SetGameObjectActive(UI_fight_controll, TUT.step >= 1f && TUT.step < 8f);
        }
        else
        {
            SetGameObjectActive(UI_fight_controll, !H_Network.TournamentSpectator && T_Core.MyShip.UnderAbordage == null && !ConfigPanel.Singleton.BackBtn.activeSelf 
            && !ConfigPanel.Singleton.BackBtnMobile.gameObject.activeSelf && !NewControlling.zoom && !NewGlobalMap.MapShowed && !T_Core.MyShip.DEFEATED 
            && !M_Event_ResultWin.singletone.MySelf.activeSelf && !UI_Journal.activeSelf);
        }


        // When the fight controls are hidden, held left or right steering is released, so a touch
        // that started before they hid does not stay latched.
        if (!UI_fight_controll.activeSelf)
        {
            if (NewControlling.Pressed_Left || NewControlling.Pressed_Right)
            {
                NewControlling.singletone.setLeft_touch(false);
                NewControlling.singletone.setRight_touch(false);
            }
        }

        SetGameObjectActive(UI_Compass, T_Core.MyShip.UnderAbordage == null && !ConfigPanel.Singleton.BackBtn.activeSelf
            && !ConfigPanel.Singleton.BackBtnMobile.gameObject.activeSelf && !NewControlling.zoom && !NewGlobalMap.MapShowed
            && !T_Core.MyShip.DEFEATED && !M_Event_ResultWin.singletone.MySelf.activeSelf && !UI_Journal.activeSelf);

        // Artefact buttons need at least one of the four artefact slots filled, and either the
        // fight controls or the artefact config panel visible.
        bool allow_artefs = ConfigPanel.__ArtefTovarLink[0] != null || ConfigPanel.__ArtefTovarLink[1] != null
            || ConfigPanel.__ArtefTovarLink[2] != null || ConfigPanel.__ArtefTovarLink[3] != null;
        allow_artefs &= UI_fight_controll.activeSelf || UI_conf_artef.activeSelf;
        SetGameObjectActive(UI_artefact_btns, allow_artefs);

        // During the tutorial this is left untouched here.
        if (!TUT.TUT_enabled)
            UI_fracBtnChange.gameObject.SetActive(!H_Network.TournamentSpectator && !UI_fight.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed);


        UI_morale.SetActive(!H_Network.TournamentSpectator && !UI_fight.activeSelf && !UI_Journal.activeSelf && !ConfigPanel.Singleton.BackBtn.activeSelf);

        // A right click toggles mouse-look, unless the tutorial locks it or the map is shown.
        // Turning it on makes both the zoom and main cameras rotate with the mouse and locks and
        // hides the cursor. Turning it off restores the cursor, confined to the window if
        // LockCursorInWindow is on and free otherwise.
        if (H_input.Click[1] && !TUT.Lock_RMB_rot && !NewGlobalMap.MapShowed)
        {
            H_input.MouseMoveCam_ON = !H_input.MouseMoveCam_ON;
            if (H_input.MouseMoveCam_ON)
            {
                H_Settings.singletone.zoomCam.Rot_By_MouseMove = true;
                H_Settings.singletone.zoomCam.Rot_By_MouseMove_lock_cursor = true;
                H_Settings.singletone.mainCam.Rot_By_MouseMove = true;
                H_Settings.singletone.mainCam.Rot_By_MouseMove_lock_cursor = true;
                Cursor.lockState = CursorLockMode.Locked;
                H_input.Hide_Cursor();
            }
            else {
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
                else {
                    Cursor.lockState = CursorLockMode.None;
                }
            }
        }

        // Ship info shows while any of the five config panels listed is open, or at tutorial proc
        // 49.
        ConfigPanel.Singleton.Info_ship.SetActive(UI_conf_decor.activeSelf || UI_conf_skill.activeSelf || UI_conf_team.activeSelf || UI_conf_equip.activeSelf ||
                                                  UI_trum_storage_market.activeSelf || (TUT.TUT_enabled && TUT.proc == 49));

        if (TUT.TUT_enabled && TUT.newTUT && TUT.newTUT_visual2 && !TUT.TUT_shooting)
        {
            SetGameObjectActive(UI_InfoBar, TUT.step >= 1f && TUT.step < 8f);
        }
        else
        {
            // The outer || lets the info bar show whenever the repair service panel is active in
            // the hierarchy, even for spectators or while a back button is showing.
            SetGameObjectActive(UI_InfoBar, !H_Network.TournamentSpectator && (!ConfigPanel.Singleton.BackBtn.activeSelf && !UI_Journal.activeSelf 
        && !M_Event_ResultWin.singletone.MySelf.activeSelf && (H_blackScreen.singletone != null && !H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek)) || UI_RepairServ.activeInHierarchy);
        }


        if (TUT.TUT_enabled)
        {
            // Both highlight images are hidden while zoom UI is visible.
            TUT.singletone.ButtonHighlight.GetComponent<Image>().enabled = !UI_Zoom.activeSelf;
            TUT.singletone.ButtonHighlight.transform.GetChild(0).GetComponent<Image>().enabled = !UI_Zoom.activeSelf;
        }

        // Speed-up needs no explore mode, zoom, fight UI or town, plus fight controls or the map
        // visible. It also needs no rum prompt or back button and no network room.
        bool allowFightSpeedUp = !Explore.ExploreMode && !NewControlling.zoom && !UI_fight.activeSelf && !Events.InTown && (UI_fight_controll.activeSelf || NewGlobalMap.MapShowed)
            && (!NewControlling.singletone.MoraleDrink.activeSelf && !ConfigPanel.Singleton.BackBtn.activeSelf) && !H_Network.InRoom;
        SetGameObjectActive(singletone.UI_fight_victory_speedUP, allowFightSpeedUp);

        // The touch arrow areas follow the touch setting. Their first child shows unless the
        // tutorial locks ship rotation.
        bool allow_move_cursor = H_Settings.singletone.TouchCntrl.isOn;

        NewControlling.singletone.Arrow1_area.SetActive(allow_move_cursor);
        NewControlling.singletone.Arrow2_area.SetActive(allow_move_cursor);

        bool active_opacity = !TUT.TUT_enabled || !TUT.Lock_RotationShip;

        NewControlling.singletone.Arrow1_area.transform.GetChild(0).gameObject.SetActive(active_opacity);
        NewControlling.singletone.Arrow2_area.transform.GetChild(0).gameObject.SetActive(active_opacity);

        // If combat begins while config back buttons are open and no result window is showing,
        // every back action is called to close the menus. The journal tutorial skips this.
        if (!M_Event_ResultWin.singletone.MySelf.activeSelf && ConfigPanel.Singleton.AnyBackButtonsActive)
        {
            if (NewControlling.EnemyInAGR != null || ColossusAttack.AttackCount > 0)
            {
                if (!TUT.TUT_journal_enabled)
                {
                    ConfigPanel.Singleton.Call_BACK_All();
                }
            }
        }

        // The zoom button also needs an icon sprite assigned.
        SetGameObjectActive(NewControlling.singletone.BTTN_ZOOM, !H_Network.TournamentSpectator
        && T_Core.MyShip.UnderAbordage == null && NewControlling.singletone.ICON_ZOOM.sprite != null && !ConfigPanel.Singleton.BackBtn.activeSelf
        && !NewControlling.singletone.BoardingResult.activeSelf && !M_Event_ResultWin.singletone.MySelf.activeSelf);

        // This runs last, so for spectators it overrides the values set above for these four
        // objects in the same frame.
        if (H_Network.TournamentSpectator)
        {
            SetGameObjectActive(UI_base_down, true);
            SetGameObjectActive(UI_map, NewGlobalMap.MapShowed && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed);
            SetGameObjectActive(UI_SwitchToMap, !NewGlobalMap.MapShowed && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed);
            SetGameObjectActive(UI_Compass, !NewGlobalMap.MapShowed);
        }
    }

    #region ADVERTISING

    public void SetTopTitleOnMobile(string text)
    {
    }


    #endregion  ADVERTISING

    #region Active_ifNESSESERY_dummy_mobile

    /// <summary>
    /// SetActive is called only when the requested state differs from activeSelf, so the
    /// every-frame passes in LateUpdate cost nothing for unchanged panels. The comparison uses
    /// activeSelf, not the hierarchy, and a null object throws.
    /// </summary>
    private void SetGameObjectActive(GameObject o, bool active)
    {
        if (active && !o.activeSelf)
        {
            o.SetActive(true);
        }
        else if (!active && o.activeSelf)
        {
            o.SetActive(false);
        }
    }

    #endregion Active_ifNESSESERY_dummy_mobile

    #region Skip_tutor
    public GameObject skipTutBtn;
    [HideInInspector]
    public static bool tutorWasSkiped = false;

    public void OnSkipTutorBtnClick()
    {
        // ConfirmReset receives the pressed button index; "yes" is passed as the first button
        // label.
        H_Message.ShowMessage("ExitTutor", "yes", "no", ConfirmReset);
    }

    private void ConfirmReset(int button)
    {
        // Index 0 confirms. Every tutorial section flag is set true, the tutorial component
        // disabled and step and proc set to -1. STRICT_LOAD, GLOBAL_SAVE and GLOBAL_LOAD then run
        // in that order. Camera controls are unlocked only when the map is not shown.
        if (button == 0)
        {
            tutorWasSkiped = true;
            TUT.singletone.ExitTutorial();
            H_Core.isTutorEnabled = false;

            TUT.Lock_RMB_rot = false;
            TUT.TUT_team_enabled = true;
            TUT.TUT_shooting = true;
            TUT.TUT_town_go = true;
            TUT.TUT_team_main = true;
            TUT.TUT_mail = true;
            TUT.TUT_team_toverna = true;
            TUT.TUT_team_upgrade = true;
            TUT.TUT_swimming = true;
            TUT.TUT_journal = true;
            TUT.TUT_battle_event = true;
            TUT.TUT_market = true;

            TUT.singletone.enabled = false;
            TUT.step = -1; TUT.proc = -1;

            H_Core.STRICT_LOAD(false, true);
            H_Core.GLOBAL_SAVE(true);
            H_Core.GLOBAL_LOAD();

            if (!NewGlobalMap.MapShowed)
            {
                H_camera.CurCamera.LockCameraControl = false;
                H_camera.CurCamera.Rot_By_LMB_or_Finger = true;
                H_camera.CurCamera.Rot_By_RMB_or_TwoFingers = true;
            }
        }
    }
    #endregion Skip_tutor

    /// <summary>
    /// The HUD and every notification object are flipped to the same new visibility. Hiding this
    /// GameObject also stops its LateUpdate, so the visibility rules freeze until it is shown
    /// again.
    /// </summary>
    public static void ToggleUiDisplay()
    {
        bool visible = !singletone.gameObject.activeSelf;
        singletone.gameObject.SetActive(visible);
        for (int i = 0; i < H_Notify.singletone.Notify.Length; i++)
        {
            H_Notify.singletone.Notify[i].gameObject.SetActive(visible);
        }
        // In explore or boarding mode the telegraph objects keep their current visibility.
        if (Explore.ExploreMode || Explore.AbordageMode)
        {
            return;
        }
        // FindGameObjectsWithTag returns only active objects, so inactive telegraphs do not
        // receive AllowShow.
        GameObject[] telegraph = GameObject.FindGameObjectsWithTag("Telegraph");
        foreach (GameObject oTelegraph in telegraph)
        {
            oTelegraph.SendMessage("AllowShow", visible);
        }
    }
}
