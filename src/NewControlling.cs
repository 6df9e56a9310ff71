/*
 * Runs the player's battle HUD and ship controls every frame: Update polls keys, gamepad and touch
 * flags, then steers the player ship by hand or toward a clicked sea point, turns the cannon aim
 * angles, fires broadsides, cycles ammunition, fires artefacts, opens or closes the zoom camera,
 * sweeps nearby loot and runs a boarding countdown when a boarding area comes within reach. The
 * After* handlers resolve a finished boarding: they pay rewards, release the boarded ship over the
 * network and spawn an exit area. Much of the state is static (selected ammunition, aim angles,
 * zoom, point target), and other methods reach the instance through singletone, which Awake sets.
 * Every half second at most one queued event ship is spawned, and while the global map is hidden
 * the ship's trail is written onto its waypoints.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects one active instance. Awake writes singletone, and DringRum and CheckArtefactEnabing go
/// through it, so those calls must come after Awake.
/// </summary>
public class NewControlling : MonoBehaviour
{
    /// <summary>
    /// -7777 marks that no grid cell has been seen yet. On the first frame with the map hidden, the
    /// current cell is copied into both fields, so OpenWorld runs only on later cell changes and
    /// not on that first frame.
    /// </summary>
    private int PrevOWcrdX = -7777, PrevOWcrdY = -7777;
    /// <summary>
    /// Countdown in scaled seconds, lowered in every Update. When it drops below zero it is reset
    /// to exactly 0.5, and the ship-spawn block fires only on that reset frame.
    /// </summary>
    private float OncePerHalfSec = 0.5f;


    /// <summary>
    /// PCBoardingWaiter is shown while a boarding area is within reach. PCBoardingTimer's fill then
    /// grows at 0.33 per second, and boarding begins once the fill reaches 1. Leaving range hides
    /// the waiter and resets the fill to 0.
    /// </summary>
    [SerializeField]
    private GameObject PCBoardingWaiter;
    [SerializeField]
    private Image PCBoardingTimer;
    /// <summary>
    /// CamAlign, CamAlignHP, CamAlignEye, CamShipLink and CamAlignIcon are parallel arrays indexed
    /// by slot. SetCamAligns writes CamShipLink and CamAlignIcon for each CamAlign slot, and
    /// Update's half-second pass walks CamAlignHP and reads CamShipLink at the same index. So
    /// CamShipLink and CamAlignIcon must be at least as long as CamAlign and CamAlignHP.
    /// </summary>
    public GameObject[] CamAlign;
    public Image[] CamAlignHP;
    public GameObject[] CamAlignEye;
    public Ship[] CamShipLink;
    public Image[] CamAlignIcon;
    [SerializeField]
    private AutoFocusIcons AutoFocusIcons;
    public void LinkToIt(int id)
    {
    }

    public void HideCamPanel()
    {
    }

    public void RefreshCamPanel()
    {   
    }

    /// <summary>
    /// Fills the alignment slots with target ships. Candidates from Ship.ShipsArray must be active,
    /// not DEFEATED, with CaseIndex up to 12 and FracIndex of at least 100. Scanning stops once
    /// maxaligns candidates have been gathered that are neither surrendered (ESC_SURREND) nor
    /// towers. Surrendered ships and towers are kept but do not count, so the list can be longer
    /// than the slots, and only its first maxaligns entries are shown. Example: 4 slots, a tower
    /// and then 4 plain ships give 5 entries, and one of them is left out after sorting.
    /// </summary>
    private void SetCamAligns()
    {
        int maxaligns = CamAlign.Length;

        List<Ship> ships = new List<Ship>();
        int countedShips = 0;
        // freshFill is true only when no alignment slot is currently active, which means this is a
        // fresh fill. Only then is the list sorted by distance and the first slot auto-clicked.
        bool freshFill = !Array.Exists<GameObject>(CamAlign, c => c.activeSelf);
        for (int i = 0; i < Ship.ShipsArray.Length && countedShips < maxaligns; i++)
        {
            Ship ship = Ship.ShipsArray[i];
            if (ship.gameObject.activeSelf && !ship.DEFEATED && ship.CaseIndex <= 12 && ship.FracIndex >= 100)
            {
                ships.Add(ship);
                if (!ship.ESC_SURREND && !ship.IsTower)
                    countedShips++;
            }
        }

        // When the candidate count differs from the previous call's enemiesCount, every active
        // slot is switched off first. The fill loop below switches back on only the slots it
        // fills, so slots past the new count stay hidden. freshFill was computed before this step,
        // so switching slots off here does not make the call count as fresh.
        for (int i = 0; i < maxaligns; i++)
        {
            if (CamAlign[i].activeSelf && enemiesCount != ships.Count && CamAlign[i].activeSelf)
                CamAlign[i].SetActive(false);
        }

        // Orders by the sum of two bool comparisons, with false before true. A ship that is
        // neither surrendered nor a tower therefore comes ahead of a ship that is either one.
        ships.Sort((e1, e2) =>
        {
            return (e1.ESC_SURREND.CompareTo(e2.ESC_SURREND) + e1.IsTower.CompareTo(e2.IsTower));
        });
        // On a fresh fill the list is sorted again by squared distance to the player ship, nearest
        // first. This second Sort reorders the whole list, so distance decides which ships land in
        // the visible slots. Squared lengths keep the same order as true distances and skip the
        // square root.
        if (freshFill)
            ships.Sort((e1, e2) =>
            {
                return ((e1.transform.position - T_Core.MyShip.transform.position).sqrMagnitude).CompareTo((e2.transform.position - T_Core.MyShip.transform.position).sqrMagnitude);
            });

        for (int i = 0; i < ships.Count && i < maxaligns; i++)
        {
            Ship ship = ships[i];

            Sprite icon = null;
            // Choosing the icon: the four Sys_config values listed take MonsterIcon and towers
            // take FortIcon. Everything else indexes ShipIcons by CaseIndex, so ShipIcons needs an
            // entry for each CaseIndex that passes the filter above, up to 12.
            if (ship.Sys_config == "SYS_kraken" || ship.Sys_config == "SYS_crab" || ship.Sys_config == "SYS_unicorn" || ship.Sys_config == "SYS_dragon")
                icon = AutoFocusIcons.MonsterIcon;
            else if (ship.IsTower)
                icon = AutoFocusIcons.FortIcon;
            else
                icon = AutoFocusIcons.ShipIcons[ship.CaseIndex];
            CamAlignIcon[i].sprite = icon;

            // Links the slot to its ship. Update's half-second pass reads this link to set the
            // slot's HP fill.
            CamShipLink[i] = ship;
            if (!CamAlign[i].activeSelf)
                CamAlign[i].SetActive(true);
        }

        // On a fresh fill with at least one slot filled and the tutorial off, the first slot's
        // button is clicked from code. Its listeners run as if the player had pressed it.
        if (freshFill && CamAlign[0].activeSelf && !TUT.TUT_enabled)
            CamAlign[0].GetComponent<Button>().onClick.Invoke();

        // Stored so the next call can tell whether the candidate count changed and the slots must
        // be cleared.
        enemiesCount = ships.Count;
    }

    /// <summary>
    /// Returns moraleDrinkPC only; moraleDrinkMobile is not reached through this property.
    /// </summary>
    public GameObject MoraleDrink
    {
        get
        {
            return moraleDrinkPC;
        }
    }

    public void HintMorale()
    {
        H_Message.ShowMessage("HintMorale2", "ok", null);
    }
    /// <summary>
    /// Shows the HP description, then edits the text the message window now holds: each "olor="
    /// followed by a line break becomes "olor=#". The edit must come after ShowMessage, because it
    /// works on the text that call has just placed.
    /// </summary>
    public void HintHP()
    {
        H_Message.ShowMessage("HP_desc", "ok", null);
        H_Message.singletone.MessageText.text = H_Message.singletone.MessageText.text.Replace("olor=\n", "olor=#");
    }

    #region MORALE
    private float lastSetSpeedTime = 0;
    public WindDirection WindDirectionPrefab;
    public Transform MORALE_BAR_speed;
    public bool boardIsShown = false;
    /// <summary>
    /// Candidate count from the last SetCamAligns call; it starts at 0.
    /// </summary>
    private int enemiesCount = 0;
    public Slider Morale;
    public Color MoraleMax, MoraleMid, MoraleMin;
    [SerializeField]
    private GameObject moraleDrinkPC, moraleDrinkMobile;

    public Text TeamPayment, TeamPaymentDaily;
    public static int AccumTeamPay = 0;
    /// <summary>
    /// Recomputed at the end of each ChangeMorale. It is true when morale is below 66 and the rum
    /// stock covers the current rum cost.
    /// </summary>
    public static bool AllowDrinkRum;

    public GameObject ArefactBlock;

    public GameObject BoardingResult;
    public GameObject BRcannotRepair;
    public GameObject BRcannotDobor;
    public Image TrophyShipIcon;
    /// <summary>
    /// The ship the player last boarded. AditionalRevard pays out its ammunition types as loot.
    /// AfterBoardRepair, AfterBoardTeam and AfterBoarTrophyShip reset its DEFEATED flag and HP
    /// values and send them with ShpFrmClnt.
    /// </summary>
    public Ship WasUnderBoarding;

    /// <summary>
    /// Offers a rum party. The rum cost is 1 plus the crew total divided by 6 with integer
    /// division: 17 crew gives 1 + 2 = 3, and 5 crew gives 1. When cnt_summ reads 0,
    /// Team_managment_new is refreshed first so the cost comes from the refreshed total. The floor
    /// of 1 holds even for a negative total.
    /// </summary>
    public void DringRum()
    {
        if(Team_managment_new.cnt_summ==0)
            Team_managment_new.singletone.Refresh();
        int RumReq = 1 + Team_managment_new.cnt_summ / 6;
        if (RumReq < 1)
            RumReq = 1;
        // Runs only if the player answers yes. It removes RumReq rum, shows a "-N" notification
        // and raises morale through the singleton by 50, 45 or 40, depending on difficulty. The
        // "$" in the localized prompt is replaced by the rum cost.
        H_Core.H_delegate drinkRum = new H_Core.H_delegate(() =>
        {
            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.Rum._SysIndex, RumReq, 0);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.Rum), 5f, false, "-" + RumReq.ToString() + " ", false, true, false, -1, false);
            singletone.ChangeMorale(50, 45, 40);
        });
        H_Message.ShowMessage(H_Localization.GetTextLang("rum_party", string.Empty).Replace("$", RumReq.ToString()), "yes", "no", drinkRum, null, null);
       
    }

    /// <summary>
    /// Adds the amount for the current difficulty: above 1.35 uses valHard, above 0.65 uses
    /// valNorm, and anything else uses valEasy, so a difficulty of exactly 1 uses valNorm. Morale
    /// is then kept at 5 or more. The upper end comes from the Slider, which clamps its value to
    /// its range.
    /// </summary>
    public void ChangeMorale(int valEasy, int valNorm, int valHard)
    {
        if (H_input.Difficulty > 1.35f)
            Morale.value += valHard;
        else if(H_input.Difficulty > 0.65f)
            Morale.value += valNorm;
        else
            Morale.value += valEasy;

        if (Morale.value < 5)
            Morale.value = 5;

        // Colors the fill image, found as the first child of the slider's first child, so the
        // slider hierarchy must keep that layout. 66 and above uses MoraleMax, 33 up to 66 uses
        // MoraleMid, and below 33 uses MoraleMin.
        if (Morale.value >= 66f)
            Morale.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = MoraleMax;
        else if (Morale.value >= 33f)
            Morale.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = MoraleMid;
        else
            Morale.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = MoraleMin;

        if(Team_managment_new.cnt_summ==0)
            Team_managment_new.singletone.Refresh();
        // Same rum cost rule as DringRum, so the flag and the prompt agree.
        int RumReq = 1 + Team_managment_new.cnt_summ / 6;
        if (RumReq < 1)
            RumReq = 1;
        AllowDrinkRum = Morale.value < 66f && !(ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex, 0) < RumReq);
        if (Team_managment_new.cnt_summ == 0)
            Team_managment_new.singletone.Refresh();
        // Daily pay preview built from cnt_summ / 2 with integer division: added once at 66 or
        // above, twice at 33 up to 66, and three times below 33. Example: 15 crew gives 7, so the
        // text is "(+7)", "(+14)" or "(+21)". Lower morale shows a larger daily payment.
        if (Morale.value >= 66f)
            TeamPaymentDaily.text = "(+" + (Team_managment_new.cnt_summ / 2).ToString() + ")";
        else if (Morale.value >= 33f)
            TeamPaymentDaily.text = "(+" + ((Team_managment_new.cnt_summ / 2) + (Team_managment_new.cnt_summ / 2)).ToString() + ")";
        else
            TeamPaymentDaily.text = "(+" + ((Team_managment_new.cnt_summ / 2) + (Team_managment_new.cnt_summ / 2) + (Team_managment_new.cnt_summ / 2)).ToString() + ")";
    }
    #endregion

    /// <summary>
    /// Loot for a finished boarding. UnityEngine.Random.Range with ints excludes its upper bound,
    /// so the player gets 100 to 299 piastres. When a boarded ship is recorded, the player also
    /// gets 30 to 39 of its Amunition_case and 20 to 29 of its Amunition_paru, each with its own
    /// notification. The same variable holds all three rolls in turn.
    /// </summary>
    public void AditionalRevard()
    {
        int revard = UnityEngine.Random.Range(100, 300);
        ConfigPanel.ChangePiastr(revard, true, false);
        if (WasUnderBoarding != null)
        {
            revard = UnityEngine.Random.Range(30, 40);
            ConfigPanel.AddTovarUNIVERSAL(WasUnderBoarding.ParamsLink.Amunition_case._SysIndex, revard, 0, false, false);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(WasUnderBoarding.ParamsLink.Amunition_case), 3f, false, "+" + revard.ToString() + " ", false, false, true, -1, false);
            revard = UnityEngine.Random.Range(20, 30);
            ConfigPanel.AddTovarUNIVERSAL(WasUnderBoarding.ParamsLink.Amunition_paru._SysIndex, revard, 0, false, true);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(WasUnderBoarding.ParamsLink.Amunition_paru), 3f, false, "+" + revard.ToString() + " ", false, false, true, -1, false);
        }
    }

    /// <summary>
    /// Repair choice after boarding; it does nothing while BRcannotRepair is shown. Hull and sail
    /// HP each gain 300 to 499, are capped at their maximums, and are copied into the H_Core arrays
    /// at CaseIndex - 1, so CaseIndex must be at least 1. The boarded ship is then released with
    /// team HP 1 and hull HP 0, which is sent through ShpFrmClnt. After that the extra loot is
    /// paid, the result panel closes, the cursor is locked and an exit area is created at the
    /// first-person camera.
    /// </summary>
    public void AfterBoardRepair()
    {
        if (!BRcannotRepair.activeSelf)
        {
            T_Core.MyShip.case_HP += UnityEngine.Random.Range(300, 500);
            T_Core.MyShip.parus_HP += UnityEngine.Random.Range(300,500);
            if (T_Core.MyShip.case_HP.Get() > T_Core.MyShip.Max_HP_case.Get())
            {
                T_Core.MyShip.case_HP.Set(T_Core.MyShip.Max_HP_case.Get());
            }
            if (T_Core.MyShip.parus_HP.Get() > T_Core.MyShip.Max_HP_parus.Get())
            {
                T_Core.MyShip.parus_HP.Set(T_Core.MyShip.Max_HP_parus.Get());
            }
            H_Core.ARR_case_HP[T_Core.MyShip.CaseIndex - 1].Set(T_Core.MyShip.case_HP.Get());
            H_Core.ARR_parus_HP[T_Core.MyShip.CaseIndex - 1].Set(T_Core.MyShip.parus_HP.Get());
            T_Core.HEAL_SHIP(true);
            if (WasUnderBoarding != null)
            {
                WasUnderBoarding.DEFEATED = false;
                WasUnderBoarding.team_HP.Set(1);
                WasUnderBoarding.case_HP.Set(0);
                H_Network.singletone.ShpFrmClnt(WasUnderBoarding.UniqueID, 0, 1, false);
            }
            AditionalRevard();
            BoardingResult.SetActive(false);
            H_input.Hide_Cursor();
            Cursor.lockState = CursorLockMode.Locked;
            // The exit area is instantiated at FirstPersonCampos with H_math.ZeroAngle rotation
            // and stored in ExitAreaInited, and ExitTimer restarts from 0. The same steps close
            // AfterBoardTeam and AfterBoarTrophyShip.
            Explore.Singletone.ExitAreaInited = UnityEngine.Object.Instantiate(Explore.Singletone.ExitAreaPref, T_Core.MyShip.FirstPersonCampos.position, H_math.ZeroAngle);
            Explore.ExitTimer = 0;
        }
    }

    /// <summary>
    /// Crew choice after boarding; it does nothing while BRcannotDobor is shown. The current crew
    /// is the sum of the four crew types. One random crew member is added for each free place up to
    /// __TeamMAX, so a full or overfull crew gets none. Example: a maximum of 20 with 17 aboard
    /// gives 3 rolls.
    /// </summary>
    public void AfterBoardTeam()
    {
        if (!BRcannotDobor.activeSelf)
        {
            int CurrTeam = 0;
            CurrTeam += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0);
            CurrTeam += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon, 0);
            CurrTeam += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus, 0);
            CurrTeam += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded, 0);
            for (int i = 0; i < ConfigPanel.__TeamMAX - CurrTeam; i++)
            {
                Tovar gainedTovar = null;
                // Range(0, 90) yields 0 to 89, which splits into nine bands of ten, one for each
                // rank from A2 to P4. Each rank therefore has a one-in-nine chance, and the last
                // band's "<= 100" test catches 80 to 89.
                int revardVal = UnityEngine.Random.Range(0, 90);

                if (revardVal < 10)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_A2;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }
                else if (revardVal < 20)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_A3;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }
                else if (revardVal < 30)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_A4;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }
                else if (revardVal < 40)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_C2;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }
                else if (revardVal < 50)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_C3;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }
                else if (revardVal < 60)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_C4;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }
                else if (revardVal < 70)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_P2;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }
                else if (revardVal < 80)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_P3;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }
                else if (revardVal <= 100)
                {
                    gainedTovar = TowarListLoad.TEAM_rank_P4;
                    ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, true);
                }

                // Every roll from 0 to 89 lands in a band, so a notification follows each added
                // crew member.
                if (gainedTovar != null)
                {
                    H_Notify.AddNotify(ConfigPanel.GetIconTovar(gainedTovar), 3f, false, "+1", false, false, true, -1, false);
                }
            }
            Team_managment_new.singletone.Refresh();
            // The boarded ship is released the same way as in AfterBoardRepair: DEFEATED is
            // cleared, team HP is set to 1 and hull HP to 0, and those values are sent with
            // ShpFrmClnt.
            if (WasUnderBoarding != null)
            {
                WasUnderBoarding.DEFEATED = false;
                WasUnderBoarding.team_HP.Set(1);
                WasUnderBoarding.case_HP.Set(0);
                H_Network.singletone.ShpFrmClnt(WasUnderBoarding.UniqueID, 0, 1, false);
            }
            AditionalRevard();
            BoardingResult.SetActive(false);
            H_input.Hide_Cursor();
            Cursor.lockState = CursorLockMode.Locked;
            Explore.Singletone.ExitAreaInited = UnityEngine.Object.Instantiate(Explore.Singletone.ExitAreaPref, T_Core.MyShip.FirstPersonCampos.position, H_math.ZeroAngle);
            Explore.ExitTimer = 0;
        }
    }

    /// <summary>
    /// Trophy choice: gives the player the boarded ship as an item. With DLC_LANDING on and
    /// CaseIndex 10, the item is fixed to Tovars[350]. Otherwise the item list is searched from
    /// index 30 for the first SHIP-type item whose _UnvrsalSysIndex equals the boarded ship's
    /// ParamsLink.CaseIndex. If nothing matches, no item is given, but the rest of the exit still
    /// runs. Unlike the other two choices, no AditionalRevard loot is paid.
    /// </summary>
    public void AfterBoarTrophyShip()
    {
        Tovar gainedTovar = null;
        if (H_Core.DLC_LANDING && WasUnderBoarding.CaseIndex == 10)
            gainedTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[350];
        else
        for (int i = 30; i < ConfigPanel.Singleton.TowarListLoad.Tovars.Count; i++)
        {
            Tovar CurrentTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[i];
            if (CurrentTovar._Type == AWE_global.SlotType.SHIP)
            {
                if (CurrentTovar._UnvrsalSysIndex == WasUnderBoarding.ParamsLink.CaseIndex)
                {
                    gainedTovar = CurrentTovar;
                    break;
                }
            }
        }
        // Here the boarded ship keeps its hull HP and only its crew is set to 0; those values are
        // sent with ShpFrmClnt.
        if (WasUnderBoarding != null)
        {
            WasUnderBoarding.DEFEATED = false;
            WasUnderBoarding.team_HP.Set(0);
            H_Network.singletone.ShpFrmClnt(WasUnderBoarding.UniqueID, WasUnderBoarding.case_HP.Get(), 0, false);
        }
        if (gainedTovar != null)
        {
            ConfigPanel.AddTovarUNIVERSAL(gainedTovar._SysIndex, 1, 0, false, false);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(gainedTovar), 5f, false, "+1", false, false, true, -1, false);
        }
        BoardingResult.SetActive(false);
        H_input.Hide_Cursor();
        Cursor.lockState = CursorLockMode.Locked;
        Explore.Singletone.ExitAreaInited = UnityEngine.Object.Instantiate(Explore.Singletone.ExitAreaPref, T_Core.MyShip.FirstPersonCampos.position, H_math.ZeroAngle);
        Explore.ExitTimer = 0;
    }

    /// <summary>
    /// Static switch between the zoom camera and the main camera. It does nothing while the free
    /// camera is on or outside main gameplay. zoom records the requested state, which the zoom key
    /// and click handling in Update read.
    /// </summary>
    public static void SetZoom(bool IsZoom)
    {
        if (H_camera.CameraFree)
            return;
        if (H_Core.Main_Gameplay)
        {
            zoom = IsZoom;

            if (IsZoom)
            {
                // Opening zoom shows NEW_UI_aditional and every notification again if that UI had
                // been hidden.
                if (!NEW_UI_aditional.singletone.gameObject.activeSelf)
                {
                    NEW_UI_aditional.singletone.gameObject.SetActive(true);
                    for (int i = 0; i < H_Notify.singletone.Notify.Length; i++)
                        H_Notify.singletone.Notify[i].gameObject.SetActive(true);
                }
                // The current camera's yaw is read before ChangeCamera and written into the new
                // camera afterwards, so the view keeps its heading across the switch. Both the Rot
                // and Targ_Rot values are set, so the new camera starts already at its target.
                // Rot_X and its target are both set to 720.
                float lastangle = H_camera.CurCamera.Rot_Z;
                H_camera.ChangeCamera("H_Camera_Zoom");

                H_camera.CurCamera.Rot_X = 720f;
                H_camera.CurCamera.Rot_Z = lastangle;
                H_camera.CurCamera.Targ_Rot_X = 720f;
                H_camera.CurCamera.Targ_Rot_Z = lastangle;
                // SetShipView gets -1 while zoomed. On closing it gets 1 in first person and 0
                // otherwise.
                T_Core.MyShip.SetShipView(-1);
                ConfigPanel.Singleton.CurrentHelpDataMobile = null;
            }
            else
            {
                // Closing hides UI_Zoom, returns to "H_Camera_Main" with the yaw carried over, and
                // calls Call_BACK.
                NEW_UI_aditional.singletone.UI_Zoom.SetActive(false);
                float lastangle = H_camera.CurCamera.Rot_Z;
                H_camera.ChangeCamera("H_Camera_Main");
                H_camera.CurCamera.Rot_Z = lastangle;
                H_camera.CurCamera.Targ_Rot_Z = lastangle;
                if (Auto_camera.FirstPerson)
                    T_Core.MyShip.SetShipView(1);
                else
                    T_Core.MyShip.SetShipView(0);
                ConfigPanel.Singleton.Call_BACK();
            }
        }
    }

    #region Container Of Power
    public static int LinkIt = -1;
    #endregion

    #region luska
    // luska
    public UnityEngine.UI.Image ICON_ZOOM;
    public GameObject BTTN_ZOOM;

    //UI AMUN
    public static Tovar SelectedAmunition;
    /// <summary>
    /// Index into the ConfigPanel.Unvrs_item_* arrays of the inventory slot that holds
    /// SelectedAmunition; -1 means none. UpdatemainPanel clears both when that slot's count reaches
    /// 0.
    /// </summary>
    public static int SelectedAmunition_index = -1;
    public static int SelectedAmunition_indexDEC = -1;

    public Image SelectedAmunIcon;
    public Text SelectedAmunText;
    /// <summary>
    /// Maps each visible ammunition list entry to its inventory slot. OpenList fills it and
    /// SelectAmunitionSlot reads it. It has 10 entries and OpenList writes one per AmunList entry,
    /// so AmunList must have no more than 10 entries.
    /// </summary>
    private int[] Potencial_Amun_Index = new int[10];
    public GameObject AmunList_group;
    public GameObject[] AmunList;
    public Image[] AmunList_icon;
    public Text[] AmunList_text;

    //UI Dohodnik
    public Image CANON_SHOOT_BUTTON_ICON;
    public Sprite DefaultCanon;
    public Text Speed_Percent_text;
    public Text CanonRotation_text;
    public Image SpeedToggle_Icon;
    public Sprite ParusIcon_0, ParusIcon_50, ParusIcon_100;
    public Transform shturwal;
    public Image shturwal_img;
    bool SpriteBlured;
    public Sprite whell_normal;
    public Sprite whell_blured;
    public float Roter = 0;
    /// <summary>
    /// While true, SetAmunition leaves the reload counters and the telegraph visibility as they
    /// are.
    /// </summary>
    public static bool NoShootsYet = true;
    /// <summary>
    /// Width passed with every SetParams_Line call on both telegraphs.
    /// </summary>
    public static float WIDE = 29f;

    // CONTROLLERS
    public static bool Pressed_Left = false;
    public static bool Pressed_Right = false;

    public GameObject Arrow1_area, Arrow2_area;
    public Image RightBg, LeftBg;

    private float WasShip_Rot = 0f;

    /// <summary>
    /// Cannon aim angle for each side, in degrees, shown in CanonRotation_text. Update changes the
    /// side facing the camera and clamps it to plus or minus __Rotate_limit, or to plus or minus 30
    /// during the tutorial.
    /// </summary>
    public static float ShootRotationL = 0f;
    public static float ShootRotationR = 0f;

    /// <summary>
    /// PressedINC and PressedDEC come from the on-screen buttons and keep their value until a
    /// button sets them again. The _keyb pair is cleared and read again from the keys every frame.
    /// </summary>
    public static bool PressedINC, PressedDEC;
    public static bool PressedINC_keyb, PressedDEC_keyb;

    // UI Artefacts
    public Slider ArtefactPower;
    public Text[] Artefact_reload_culldown;
    public Text[] Artefact_txt_power, Artefact_txt_energycost;
    public Button[] Artefact_ICON;
    public Image[] Atefact_BG;
    #endregion
    public AudioClip ManeurLeft;
    public AudioClip ManeurRight;
    public ParticleSystem TrackHlight;
    /// <summary>
    /// Click-to-sail target: x is the world x and y is the negated world z of the clicked point.
    /// The track highlight and the arrival test rebuild the world point as (x, 0, -y).
    /// </summary>
    public static Vector2 Patch;
    public static bool PointTarget = false;
    /// <summary>
    /// Speed multiplier shown as a percentage change. 1.12 shows "+12%" in the light color, 0.85
    /// shows "-15%" in the warning color, and exactly 1 shows "0%" in the light color.
    /// </summary>
    public static float Player_Wind_Affect_keeper = 0.5f;
    /// <summary>
    /// Seconds of aiming needed to reach full precision. SetPrecission recomputes it whenever
    /// ammunition is set.
    /// </summary>
    public static float PrecissionShootTime = 2.3f;
    #region run
    /// <summary>
    /// Picks ammunition automatically only when none is selected.
    /// </summary>
    public void SetAmunitionIfEmpty()
    {
        if (SelectedAmunition == null)
            SetAmunition(0, true);
    }
    /// <summary>
    /// Cooldown in seconds for the sail sound. SetParusSpeed sets it to 10 when it finds it at zero
    /// or below, and Update counts it down in scaled time.
    /// </summary>
    private static float SoundScreamBlock = 0f;
    /// <summary>
    /// Selects cannon ammunition. A requested slot is rejected when it is negative, empty, not in
    /// location 0, holds no item or holds something other than Canonballs; the first usable slot in
    /// inventory order is taken instead. Once ammunition is selected, the telegraphs' range is set
    /// from it. SetPrecission then resets both aim timers, and UpdatemainPanel redraws the buttons.
    /// </summary>
    public void SetAmunition(int Int_Slot_link, bool Auto)
    {
        if (Int_Slot_link < 0)
            Auto = true;
        else if (ConfigPanel.Unvrs_item_Count[Int_Slot_link].Get() <= 0 || ConfigPanel.Unvrs_item_Where[Int_Slot_link].Get() != 0 || ConfigPanel.Unvrs_item_Towar[Int_Slot_link].Get() < 0)
            Auto = true;
        else
        {
            Tovar CurrentTov_0 = ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[Int_Slot_link].Get()];
            if (CurrentTov_0._Type != AWE_global.SlotType.Canonballs)
                Auto = true;
        }
        if (Auto)
        {
            for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
            {
                if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0 && ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                {
                    Tovar CurrentTov_0 = ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[i].Get()];
                    if (CurrentTov_0._Type == AWE_global.SlotType.Canonballs)
                    {
                        SelectedAmunition = CurrentTov_0;
                        SelectedAmunition_index = i;
                        break;
                    }
                }
            }
        }
        else
        {
            SelectedAmunition = ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[Int_Slot_link].Get()];
            SelectedAmunition_index = Int_Slot_link;
        }
        if (SelectedAmunition != null)
        {
            // Changing ammunition after the first shot restarts both reloads. They start from 0,
            // or from -5 with the reload debuff, plus 2 when TotBufs[1] is positive. Example: the
            // debuff and the buff together start at -3, which is further from the reload threshold
            // than 0.
            if (!NoShootsYet)
            {
                if (T_Core.MyShip.debuf_C_reload)
                {
                    T_Core.MyShip.AUTO_reload_left = -5;
                    T_Core.MyShip.AUTO_reload_right = -5;
                }
                else
                {
                    T_Core.MyShip.AUTO_reload_left = 0;
                    T_Core.MyShip.AUTO_reload_right = 0;
                }
                if (ConfigPanel.TotBufs[1].Get() > 0)
                {
                    T_Core.MyShip.AUTO_reload_left += 2;
                    T_Core.MyShip.AUTO_reload_right += 2;
                }
            }
            // Telegraph range is (__distance_addon + the ammunition's _distance) scaled by
            // AdvCnfg.DistanceEtalon, the same for both sides.
            T_Core.MyShip.Telegraph_LEFT.SetParams_Line(ConfigPanel.__distance_addon * AdvCnfg.DistanceEtalon + SelectedAmunition._distance * AdvCnfg.DistanceEtalon, WIDE);
            T_Core.MyShip.Telegraph_RIGHT.SetParams_Line(ConfigPanel.__distance_addon * AdvCnfg.DistanceEtalon + SelectedAmunition._distance * AdvCnfg.DistanceEtalon, WIDE);
            if (!NoShootsYet)
            {
                T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
                T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
            }
        }
        else
        {
            T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
            T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
        }
        SetPrecission();
        UpdatemainPanel();
    }

    public void UpdatemainPanel()
    {
        // cannonSlot and zoomSlot are the inventory slots equipped in the two AllSlots_eqindx
        // entries read here; a negative value means nothing is equipped. A null zoom icon also
        // blocks the zoom key in Update, which opens zoom only while ICON_ZOOM has a sprite.
        int cannonSlot = ConfigPanel.Singleton.AllSlots_eqindx[36].Get();
        if (cannonSlot >= 0)
            CANON_SHOOT_BUTTON_ICON.sprite = ConfigPanel.GetIconTovar(ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[cannonSlot].Get()]);
        else
            CANON_SHOOT_BUTTON_ICON.sprite = DefaultCanon;

        int zoomSlot = ConfigPanel.Singleton.AllSlots_eqindx[9].Get();
        if (zoomSlot >= 0)
            ICON_ZOOM.sprite = ConfigPanel.GetIconTovar(ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[zoomSlot].Get()]);
        else
            ICON_ZOOM.sprite = null;

        // Ammunition that has run out is dropped here, so the panel hides its icon and shows a
        // blank count.
        if (SelectedAmunition_index != -1 && ConfigPanel.Unvrs_item_Count[SelectedAmunition_index].Get() == 0)
        {
            SelectedAmunition = null;
            SelectedAmunition_index = -1;
        }
        if (SelectedAmunition != null)
        {
            SelectedAmunIcon.gameObject.SetActive(true);
            SelectedAmunIcon.sprite = ConfigPanel.GetIconTovar(SelectedAmunition);
            SelectedAmunText.text = ConfigPanel.Unvrs_item_Count[SelectedAmunition_index].Get().ToString();
        }
        else
        {
            SelectedAmunIcon.gameObject.SetActive(false);
            SelectedAmunText.text = " ";
        }
    }

    /// <summary>
    /// slot is the position in the visible list. Potencial_Amun_Index turns it into an inventory
    /// slot before SetAmunition checks it, and the list closes afterwards.
    /// </summary>
    public void SelectAmunitionSlot(int slot)
    {
        SetAmunition(Potencial_Amun_Index[slot], false);
        AmunList_group.SetActive(false);
    }

    /// <summary>
    /// Fire button; it does nothing while the tutorial locks shooting. In the tutorial, steps 2 and
    /// 4 advance by one and clear TutPause, and step 3 calls Highlight_Size. With newTUT_visual2,
    /// steps 2.1, 3 and 5 move to 2.2, 4 and 6, and slow motion is set back to 1. Both sides then
    /// try to fire through ShootBoard.
    /// </summary>
    public void Manual_Shoot()
    {
        if (TUT.Lock_shoot)
            return;

        if (TUT.newTUT && (TUT.step == 2f || TUT.step == 4f) && !TUT.newTUT_visual2)
        {
            TUT.step++;
            TUT.nextStep = true;
            TUT.TutPause = false;
            if (TUT.step == 3f)
                TUT.singletone.Highlight_Size(1, 750, 750);
        }
        if (TUT.newTUT && TUT.newTUT_visual2 && (TUT.step == 2.1f || TUT.step == 3f || TUT.step == 5f))
        {
            if (TUT.step == 2.1f)
                TUT.step = 2.2f;
            else
                TUT.step++;
            H_Core.SetSlowMo(1f);
        }

        int sidesShot = 0;
        if (ShootBoard(true))
            sidesShot++;
        if (ShootBoard(false))
            sidesShot++;

        // Achievement 0 counts double broadsides, meaning calls where both sides fired. The < 50
        // guard stops counting at 50, and the unlock happens on the call that reaches exactly 50.
        if (sidesShot == 2 && H_Achieves.AchValue[0].Get() < 50)
        {
            H_Achieves.AchValue[0] += 1;
            if (H_Achieves.AchValue[0].Get() == 50)
                H_Achieves.UnlockAchieve(0, true, false);
        }
    }

    /// <summary>
    /// Fires one side and reports whether it fired. Precision grows with aim time t as 0.3 + 0.7 *
    /// t / PrecissionShootTime: with the default of 2.3, t = 1.15 gives 0.65 and t = 2.3 gives 1. A
    /// false return leaves the reload and aim timers untouched.
    /// </summary>
    private bool ShootBoard(bool left)
    {
        Ship myShip = T_Core.MyShip;
        var telegraph = left ? myShip.Telegraph_LEFT : myShip.Telegraph_RIGHT;
        float precissionTime = left ? myShip.PrecissionTime_LEFT : myShip.PrecissionTime_RIGHT;
        float reloaded = left ? myShip.AUTO_reload_left : myShip.AUTO_reload_right;
        float precission = 0.3f + 0.7f / PrecissionShootTime * precissionTime;

        // The side fires only when its reload counter has passed __ReloadSpeed / (0.1 +
        // Efective_Case * 0.9) and its telegraph has a first target. Example: a reload speed of 6
        // with Efective_Case 0.5 needs more than 6 / 0.55 ≈ 10.9, and with Efective_Case 1 it
        // needs more than 6.
        if (!(reloaded > ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f)) || telegraph.MyTargets[0] == null)
            return false;

        int shot = 0;
        // No shot is attempted unless a selected slot still has stock. A zero result from
        // CTRL_Shoot counts as not fired.
        if (SelectedAmunition_index >= 0 && ConfigPanel.Unvrs_item_Count[SelectedAmunition_index].Get() > 0)
            shot = myShip.CTRL_Shoot(SelectedAmunition, left, !left, precission, true, -1f, -1);
        if (shot == 0)
            return false;

        // A cinematic view is rolled with a chance of CamCinemat.value percent, since Range(0,
        // 100) gives 0 to 99. It is rolled only when the cooldown has run out and neither pointer
        // is pressed. It picks one of four cameras: indexes 0 to 3 for the left side and 4 to 7
        // for the right, so LeftRightDamageCamera needs 8 entries. The target's CameraOffsetGO is
        // passed when it has one.
        if (UnityEngine.Random.Range(0, 100) < H_Settings.singletone.CamCinemat.value && cinematic_culldown <= 0f && !H_input.Down[0] && !H_input.Downed[0] && !H_input.Downed[1])
        {
            Transform offset = telegraph.MyTargets[0].CameraOffsetGO != null ? telegraph.MyTargets[0].CameraOffsetGO.transform : null;
            int firstCamera = left ? 0 : 4;
            Auto_camera.SetRakurs(myShip.LeftRightDamageCamera[UnityEngine.Random.Range(firstCamera, firstCamera + 4)], CinematicSeconds, offset);
            cinematic_culldown = cinematic_culldown_set;
        }

        // Same reload restart rule as SetAmunition: 0, or -5 with the reload debuff, plus 2 when
        // TotBufs[1] is positive.
        float reloadStart = myShip.debuf_C_reload ? -5f : 0f;
        if (ConfigPanel.TotBufs[1].Get() > 0)
            reloadStart += 2f;

        // After a shot, the side's aim timer and reload restart and its telegraph hides. The ship
        // under TargetLeft or TargetRight also has its aim state cleared.
        if (left)
        {
            myShip.PrecissionTime_LEFT = 0f;
            myShip.AUTO_reload_left = reloadStart;
            telegraph.SetVisible(false);
            myShip.TargetLeft.GetComponent<Ship>().ChangeMyAimState(false);
        }
        else
        {
            myShip.PrecissionTime_RIGHT = 0f;
            myShip.AUTO_reload_right = reloadStart;
            telegraph.SetVisible(false);
            myShip.TargetRight.GetComponent<Ship>().ChangeMyAimState(false);
        }
        return true;
    }

    /// <summary>
    /// Cycles the sail speed through 0, 0.5 and 1 using exact comparisons. Any other target speed,
    /// such as 0.3, falls to the stop branch. Stopping also cancels a click-to-sail course and
    /// centers the rudder at once.
    /// </summary>
    public void Toggle_Speed()
    {
        if (TUT.Lock_ControllParus)
            return;
        if (T_Core.MyShip.Ship_TargetSpeed == 0f)
        {
            SetParusSpeed(0.5f);
            Set_spd_Icon(50);
        }
        else if (T_Core.MyShip.Ship_TargetSpeed == 0.5f)
        {
            SetParusSpeed(1f);
            Set_spd_Icon(100);
        }
        else
        {
            PointTarget = false;
            TrackHlight.enableEmission = false;
            TrackHlight.Clear();
            SetParusSpeed(0f);
            Set_spd_Icon(0);
            T_Core.MyShip.Ship_RotationChange = 0f;
        }
    }

    public void setLeft_touch(bool set)
    {
        Pressed_Left = set;
    }

    public void setRight_touch(bool set)
    {
        Pressed_Right = set;
    }

    /// <summary>
    /// Leaves mouse-look. It turns off mouse rotation and cursor lock on both the zoom and main
    /// cameras, shows the cursor and frees it, or confines it to the window when that setting is
    /// on. It does nothing if mouse-look is already off.
    /// </summary>
    public void ExitMouseLook()
    {
        if (!H_input.MouseMoveCam_ON)
            return;
        H_input.MouseMoveCam_ON = false;
        H_Settings.singletone.zoomCam.Rot_By_MouseMove = false;
        H_Settings.singletone.zoomCam.Rot_By_MouseMove_lock_cursor = false;
        H_Settings.singletone.mainCam.Rot_By_MouseMove = false;
        H_Settings.singletone.mainCam.Rot_By_MouseMove_lock_cursor = false;
        H_input.Show_Cursor();
        Cursor.lockState = CursorLockMode.None;
        if (H_Settings.singletone.LockCursorInWindow.isOn)
            Cursor.lockState = CursorLockMode.Confined;
    }

    /// <summary>
    /// The rudder commands pass a target of -1 (left), 1 (right) or 0 (stop), with a rate of 2, to
    /// H_math.Fade on Ship_RotationChange. Update reads that value for the wheel and the turning
    /// sounds. In the tutorial, turning also marks the controls as used.
    /// </summary>
    public void Rot_LEFT()
    {
        if (TUT.TUT_enabled)
            TUT.TUT_controls_enable = true;
        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -1f, 2f, false);
    }

    public void Rot_RIGHT()
    {
        if (TUT.TUT_enabled)
            TUT.TUT_controls_enable = true;
        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 1f, 2f, false);
    }

    public void Rot_STOP()
    {
        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 0f, 2f, false);
    }

    /// <summary>
    /// Only 0 and 50 have their own icons; every other value shows the full-sail icon.
    /// </summary>
    public void Set_spd_Icon(int parus)
    {
        if (parus == 0)
            SpeedToggle_Icon.sprite = ParusIcon_0;
        else if (parus == 50)
            SpeedToggle_Icon.sprite = ParusIcon_50;
        else
            SpeedToggle_Icon.sprite = ParusIcon_100;
    }

    /// <summary>
    /// Toggles the ammunition list. Opening hides every entry, then shows one entry per usable
    /// Canonballs slot whose item is not the selected one, in inventory order, until AmunList is
    /// full. The comparison is by item, so other slots holding the selected type are left out too.
    /// </summary>
    public void OpenList()
    {
        if (AmunList_group.activeSelf)
        {
            AmunList_group.SetActive(false);
            return;
        }
        for (int i = 0; i < AmunList.Length; i++)
            AmunList[i].SetActive(false);

        int shown = 0;
        for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
        {
            if (ConfigPanel.Unvrs_item_Count[i].Get() <= 0 || ConfigPanel.Unvrs_item_Where[i].Get() != 0 || ConfigPanel.Unvrs_item_Towar[i].Get() < 0)
                continue;
            Tovar candidate = ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[i].Get()];
            if (candidate._Type != AWE_global.SlotType.Canonballs || candidate == SelectedAmunition)
                continue;
            Potencial_Amun_Index[shown] = i;
            AmunList[shown].SetActive(true);
            AmunList_icon[shown].sprite = ConfigPanel.GetIconTovar(candidate);
            AmunList_text[shown].text = ConfigPanel.Unvrs_item_Count[i].Get().ToString();
            shown++;
            if (shown == AmunList.Length)
                break;
        }
        AmunList_group.SetActive(true);
    }

    /// <summary>
    /// Sets the static singleton through which DringRum, CheckArtefactEnabing and other code reach
    /// this instance.
    /// </summary>
    private void Awake()
    {
        NewControlling.singletone = this;
    }
    #region CONTROLS_new

    /// <summary>
    /// Sets the target sail speed, but only when the ship is not being boarded and the boarding
    /// result panel is closed; JunkParusRefresh runs either way. The sail sound and crew shout play
    /// only when the change is more than 0.2, yet the 10-second cooldown starts on any call that
    /// passes it. Example: 0 to 1 plays, while 0.5 to 0.6 plays nothing and still blocks sounds for
    /// 10 seconds.
    /// </summary>
    public void SetParusSpeed(float speedSet01)
    {
        if (T_Core.MyShip.UnderAbordage == null && !BoardingResult.activeSelf)
        {
            if (SoundScreamBlock <= 0f)
            {
                SoundScreamBlock = 10f;
                if ((Mathf.Abs(speedSet01 - T_Core.MyShip.Ship_TargetSpeed) > 0.2) )
                {
                    H_Sound_Music.PlayClipAt(T_Core.MySelf.DeployingSails[0], T_Core.MyShip.transform.position, 1f, 1f, 11f);
                    T_Core.MySelf.PutTeamScreem(T_Core.MyShip.transform.position);
                }
            }
            T_Core.MyShip.Ship_TargetSpeed = speedSet01;
        }
        T_Core.MyShip.JunkParusRefresh();
    }
    /// <summary>
    /// INCREASE sets PressedDEC, which Update uses to raise the aim angle, and DECREASE sets
    /// PressedINC, which lowers it. Both do nothing while the tutorial locks cannon rotation.
    /// </summary>
    public void RotateTelegraph_INCREASE(bool increase)
    {
        if (!TUT.Lock_canonRot)
            PressedDEC = increase;
    }
    public void RotateTelegraph_DECREASE(bool increase)
    {
        if (!TUT.Lock_canonRot)
            PressedINC = increase;
    }
    /// <summary>
    /// Resets both aim timers and recomputes the full-precision time as __ShootZone_PrecisTime *
    /// 0.1 / (0.1 + Efective_Case * 0.9). Example: a value of 23 gives 2.3 at Efective_Case 1 and
    /// 23 at Efective_Case 0. With ammunition selected, both telegraphs are reset at their current
    /// radius and WIDE; without it, they are hidden.
    /// </summary>
    public void SetPrecission()
    {
        T_Core.MyShip.PrecissionTime_LEFT = 0f;
        T_Core.MyShip.PrecissionTime_RIGHT = 0f;
        PrecissionShootTime = ConfigPanel.__ShootZone_PrecisTime * 0.1f / (0.1f + ConfigPanel.Efective_Case * 0.9f);
        if (SelectedAmunition != null)
        {
            T_Core.MyShip.Telegraph_LEFT.SetParams_Line(T_Core.MyShip.Telegraph_LEFT.Radius, WIDE);
            T_Core.MyShip.Telegraph_RIGHT.SetParams_Line(T_Core.MyShip.Telegraph_RIGHT.Radius, WIDE);
        }
        else
        {
            T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
            T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
        }
    }
    /// <summary>
    /// Fires the artefact in slot loc unless the tutorial locks artefacts. FindNearesShip leaves
    /// its result in NearestEnemyShip, so each result is copied before the next search overwrites
    /// it. The searches are: any enemy within 400 (CanonAvaible), then candidates at 210 with two
    /// flag sets and at 2.5, all passed to RunArtefact. A final search at 400 refreshes EnemyInAGR.
    /// </summary>
    public void DownArtefacet(int loc)
    {
        if (!TUT.Lock_Artefacts)
        {
            bool CanonAvaible = false;
            T_Core.MyShip.FindNearesShip(false, 400f, true, true);
            CanonAvaible = T_Core.MyShip.NearestEnemyShip != null;

            T_Core.MyShip.FindNearesShip(false, 210f, true, true);
            Ship TargetNear = T_Core.MyShip.NearestEnemyShip;
            T_Core.MyShip.FindNearesShip(true, 210f, false, true);
            Ship TargetNearAuto = T_Core.MyShip.NearestEnemyShip;
            T_Core.MyShip.FindNearesShip(true, 2.5f, false, false);
            Ship TargetNearSafe = T_Core.MyShip.NearestEnemyShip;
            T_Core.MyShip.RunArtefact(loc, 1f, TargetNear, TargetNearAuto, TargetNearSafe, CanonAvaible, true);
            T_Core.MyShip.FindNearesShip(true, 400f, false, true);
            EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
        }
    }
    #endregion
    /// <summary>
    /// Nearest enemies from the half-second pass in Update: EnemyInAGR within 400 and EnemyInVISION
    /// within 1800. Day progress passes DayProcAdd whether EnemyInVISION is null.
    /// </summary>
    public static Ship EnemyInAGR;
    public static Ship EnemyInVISION;
    public GameObject settingsWindows;

    /// <summary>
    /// Decided when pointer 0 goes down. It is true if a menu, reward, message, back button or
    /// black screen is open, or if the black screen is missing; click-to-sail then ignores that
    /// press.
    /// </summary>
    private static bool LockPointSea = false;

    #region Pickup
    /// <summary>
    /// Seconds until the next loot scan. PickUP sets it to -1 so the scan runs on the next frame
    /// that reaches it.
    /// </summary>
    private float CheckPickUp = 0f;
    public static bool AnyLootAround;
    /// <summary>
    /// Requests one sweep that takes every loot object with three or more children or a hidden
    /// mesh, at any distance, at 70% of its count. AnyLootAround is cleared until the sweep
    /// rebuilds it.
    /// </summary>
    public void PickUP()
    {
        PickUpAllWithPercent = true;
        CheckPickUp = -1f;
        AnyLootAround = false;
    }

    private bool PickUpAllWithPercent;

    #endregion

    /// <summary>
    /// cinematic counts down the running cinematic view. While it runs, follow rotation is active
    /// only after the first 1.05 seconds of CinematicSeconds, and the view ends when the count
    /// reaches 0. cinematic_culldown is the wait before another view can be rolled.
    /// </summary>
    public static float cinematic_culldown = 0f;
    public const float cinematic_culldown_set = 0f;
    public static float cinematic = 0f;
    public const float CinematicSeconds = 3f;
    public static bool zoom = false;
    public static bool ShowSecondaryRakurs;

    public static NewControlling singletone;
    private bool RightSound, LeftSound;

    private static float timer05, timer01;
    /// <summary>
    /// Frames during which a click or the zoom key cannot close zoom. Zoom_Btn_Act sets it to 10,
    /// and Update counts it down by one per frame after its check.
    /// </summary>
    private static int BlockUnzoomFrames;
    /// <summary>
    /// These track whether a press of pointer 0 changed the camera zoom. When it did, wasCameraZoom
    /// stops the release of that press from setting a click-to-sail course.
    /// </summary>
    private bool wasCameraZoom;
    private float ZoomAwait;
    private float wasZoom_targ;
    /// <summary>
    /// Only opens zoom. It refuses while the tutorial locks it, while already zoomed, while the
    /// boarding result is open or while the ship is being boarded. It first clears both touch
    /// rotate flags and hides the chat input, then starts the unzoom block.
    /// </summary>
    public void Zoom_Btn_Act()
    {
        if (!TUT.Lock_Podzorka_zoom)
        {
            if (!zoom)
            {
                if (!BoardingResult.activeSelf)
                {
                    if (T_Core.MyShip.UnderAbordage == null)
                    {
                        setLeft_touch(false);
                        setRight_touch(false);
                        H_Network.singletone.NewChatInput.gameObject.SetActive(false);
                        SetZoom(true);
                        BlockUnzoomFrames = 10;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enables each artefact button whose slot holds an artefact when current energy covers its
    /// cost plus the slot's perk cost and its activation timer is at or below 0. Example: energy 30
    /// with cost 25 and perk 5 enables it, while energy 29 does not. Slots without an artefact keep
    /// their current state.
    /// </summary>
    public void CheckArtefactEnabing()
    {
        for (int i = 0; i < T_Core.MyShip.ArtefactsLimit; i++)
        {
            if (T_Core.MyShip.ArtefactTovar[i] != null)
            {
                if (ConfigPanel.__ArtefMagicCUR >= (T_Core.MyShip.ArtefactTovar[i]._ArtefEnergyCost + ConfigPanel.Artef_perk_EnCost[i])
                    && ConfigPanel.ArtefactACTIVATION[i] <= 0)
                    singletone.Artefact_ICON[i].interactable = true;
                else
                    singletone.Artefact_ICON[i].interactable = false;
            }
        }
    }

    /// <summary>
    /// Hides the boarding waiter, starts out of zoom, and moves the victory speed-up element under
    /// MORALE_BAR_speed as its first child.
    /// </summary>
    private void Start()
    {
        PCBoardingWaiter.SetActive(false);
        SetZoom(false);
        NEW_UI_aditional.singletone.UI_fight_victory_speedUP.transform.SetParent(MORALE_BAR_speed);
        NEW_UI_aditional.singletone.UI_fight_victory_speedUP.transform.SetAsFirstSibling();
    }

    public float timer3D = 0f;
    /// <summary>
    /// In stereo 3D the timer adds fixed-step time. Once it is over 3600 seconds and the global map
    /// is shown, it resets and shows a message with two delegates: one turns the 3D render toggle
    /// off and the other does nothing. Off the map the timer keeps growing, so the message appears
    /// as soon as the map opens. Leaving 3D resets the timer.
    /// </summary>
    private void FixedUpdate()
    {
        if (H_camera.Stereo3D)
        {
            timer3D += Time.fixedDeltaTime;
            if (timer3D > 3600 && NewGlobalMap.MapShowed)
            {
                timer3D = 0;
                H_Core.H_delegate turnOff3D = delegate ()
                {
                    H_Settings.singletone.TV3D_render.isOn = false;
                };
                H_Core.H_delegate close = delegate ()
                {
                };
                H_Message.ShowMessage("TooLong3D", "close", "off", close, turnOff3D, null);
            }
        }
        else if (timer3D != 0)
            timer3D = 0;

    }
    /// <summary>
    /// Per-frame driver. The first block runs during main gameplay with the menu closed. The second
    /// block needs a living player ship and the map hidden. The event ship spawn and the map trail
    /// run after both.
    /// </summary>
    void Update()
    {
        if (H_Core.Main_Gameplay && !H_Menu.singletone.Menu.activeSelf)
        {
            // Spectators move the player ship object directly. Pointer drag deltas and the A/D/W/S
            // or gamepad keys are rotated by the camera yaw, so movement follows the screen. Key
            // steps are a fixed 0.005 times 20 per frame, not scaled by time. D overrides A, and S
            // overrides W, when both are held.
            if (H_Network.TournamentSpectator)
            {
                float cos = -H_math.GRADcos(H_camera.CurCamera.Rot_Z);
                float sin = -H_math.GRADsin(H_camera.CurCamera.Rot_Z);
                if (H_input.Moving[0] && !H_input.Moving[1])
                {
                    T_Core.MyShip.transform.position += new Vector3(H_input.Frame_delta[0].y * 20f * sin + H_input.Frame_delta[0].x * 20f * cos, 0, -(H_input.Frame_delta[0].x * 20f * sin - H_input.Frame_delta[0].y * 20f * cos));
                }
                Vector2 keyMoving = Vector2.zero;
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[18]] || Input.GetKey(KeyCode.A))
                    keyMoving.x = 0.005f;
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[19]] || Input.GetKey(KeyCode.D))
                    keyMoving.x = -0.005f;
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[16]] || Input.GetKey(KeyCode.W))
                    keyMoving.y = -0.005f;
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[17]] || Input.GetKey(KeyCode.S))
                    keyMoving.y = 0.005f;

                T_Core.MyShip.transform.position += new Vector3(keyMoving.y * 20f * sin + keyMoving.x * 20f * cos, 0, -(keyMoving.x * 20f * sin - keyMoving.y * 20f * cos));
            }
            // Each action here accepts either of two KeysArray bindings. Slow motion toggles only
            // outside a Photon room and with the map hidden; the free camera toggles only with the
            // map hidden.
            if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[38]) ||
                Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[39]))
                NEW_UI_aditional.ToggleUiDisplay();
            if (!PhotonNetwork.inRoom && !NewGlobalMap.MapShowed)
            {
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[40]) ||
                Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[41]))
                    H_Core.ToggleSlowMo();
            }
            if (!NewGlobalMap.MapShowed)
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[42]) ||
                Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[43]))
                    H_camera.ToggleFreeCamera();


            // Camera yaw relative to the ship, folded into 0 to 360. C# % keeps the sign of the
            // dividend, hence the +360. Example: camera 30 and ship 350 give -320, then 40, so the
            // left side is active. Below 180 means the left side for both the aim text and the aim
            // keys.
            float relativeYaw = (H_camera.CurCamera.Rot_Z - T_Core.MyShip.Ship_RotationCurr360) % 360;
            if (relativeYaw < 0f)
                relativeYaw += 360f;

            if (relativeYaw < 180f)
                CanonRotation_text.text = ShootRotationL.ToString("0.0") + "°";
            else
                CanonRotation_text.text = ShootRotationR.ToString("0.0") + "°";
            // In first person, a relative yaw between 123 and 167 degrees moves ShowHide through
            // Flow and Fade toward -0.0088 and places the ship marker on the first-person map. Any
            // other angle moves ShowHide toward -0.0166. The map model moves only on frames where
            // ShowHide changed.
            if (Auto_camera.FirstPerson)
            {
                float wasShowHide = T_Core.MyShip.ShowHide;
                if (relativeYaw > 123f && relativeYaw < 167f)
                {
                    H_math.Flow(ref T_Core.MyShip.ShowHide, -0.0088f, 1, 2, false);
                    H_math.Fade(ref T_Core.MyShip.ShowHide, -0.0088f, 0.003f, false);
                    T_Core.MyShip.MapPointFP.transform.localPosition = new Vector3((T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) * 0.0000115f, (T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) * 0.0000115f, -0.00024f);
                    T_Core.MyShip.MapPointFP.transform.localRotation = Quaternion.Euler(0, 0, -T_Core.MyShip.Ship_RotationCurr360 - 180);
                }
                else
                {
                    H_math.Flow(ref T_Core.MyShip.ShowHide, -0.0166f, 9, 10, false);
                    H_math.Fade(ref T_Core.MyShip.ShowHide, -0.0166f, 0.001f, false);
                }
                if (wasShowHide != T_Core.MyShip.ShowHide)
                    T_Core.MyShip.MapFP.transform.localPosition = new Vector3(-0.0122f, T_Core.MyShip.ShowHide, 0.01651f);
            }
            // Aim keys: INC lowers the facing side's angle and DEC raises it, at __Rotate_speed *
            // 0.1 degrees per unscaled second, so slow motion does not slow aiming. Example: a
            // rotate speed of 100 turns 10 degrees per second.
            if (PressedINC || PressedINC_keyb)
            {
                if (relativeYaw < 180f)
                {
                    ShootRotationL -= (ConfigPanel.__Rotate_speed * 0.1f) * Time.unscaledDeltaTime;
                    if (TUT.TUT_enabled)
                    {
                        if (ShootRotationL < -30f)
                            ShootRotationL = -30f;
                    }
                    else if (ShootRotationL < -ConfigPanel.__Rotate_limit)
                        ShootRotationL = -ConfigPanel.__Rotate_limit;
                }
                else
                {
                    ShootRotationR -= (ConfigPanel.__Rotate_speed * 0.1f) * Time.unscaledDeltaTime;
                    if (TUT.TUT_enabled)
                    {
                        if (ShootRotationR < -30f)
                            ShootRotationR = -30f;
                    }
                    else if (ShootRotationR < -ConfigPanel.__Rotate_limit)
                        ShootRotationR = -ConfigPanel.__Rotate_limit;
                }
            }
            if (PressedDEC || PressedDEC_keyb)
            {
                if (relativeYaw < 180f)
                {
                    ShootRotationL += (ConfigPanel.__Rotate_speed * 0.1f) * Time.unscaledDeltaTime;
                    if (TUT.TUT_enabled)
                    {
                        if (ShootRotationL > 30f)
                            ShootRotationL = 30f;
                    }
                    else if (ShootRotationL > ConfigPanel.__Rotate_limit)
                        ShootRotationL = ConfigPanel.__Rotate_limit;
                }
                else
                {
                    ShootRotationR += (ConfigPanel.__Rotate_speed * 0.1f) * Time.unscaledDeltaTime;
                    if (TUT.TUT_enabled)
                    {
                        if (ShootRotationR > 30f)
                            ShootRotationR = 30f;
                    }
                    else if (ShootRotationR > ConfigPanel.__Rotate_limit)
                        ShootRotationR = ConfigPanel.__Rotate_limit;
                }
            }
            // Journal and exit keys are ignored while the network list or chat input is open.
            if (!H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf)
            {
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[8]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[18]))
                {
                    if (NEW_UI_aditional.singletone.UI_journBtn.activeSelf && !TUT.Lock_JournalCall)
                        NEW_UI_aditional.singletone.Call_Journal();
                }
                // The exit key works when no journal or event result is open and one of the map
                // switch, map or pickup buttons is usable. An open pickup prompt sweeps the loot
                // and closes. Otherwise, only when the map is not changing state, it calls
                // Ship_Map_TimeGoStop_nodelegat on the map, or Call_Exit at sea.
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[9]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[19]) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Exit]])
                {
                    if (!NEW_UI_aditional.singletone.UI_Journal.activeSelf && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        if ((NEW_UI_aditional.singletone.UI_SwitchToMap.activeInHierarchy && NEW_UI_aditional.singletone.UI_SwitchToMap.transform.GetChild(0).GetComponent<Button>().interactable)
                        || (NEW_UI_aditional.singletone.UI_map.transform.GetChild(0).gameObject.activeInHierarchy && NEW_UI_aditional.singletone.UI_map.transform.GetChild(0).GetChild(0).GetComponent<Button>().interactable)
                       || NEW_UI_aditional.singletone.UI_fight_pickup.activeInHierarchy)
                        {
                            if (NEW_UI_aditional.singletone.UI_fight_pickup.activeSelf)
                            {
                                PickUP();
                                NEW_UI_aditional.singletone.UI_fight_pickup.SetActive(false);
                            }
                            else if (NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed)
                            {
                                if (NewGlobalMap.MapShowed)
                                {
                                    NEW_UI_aditional.singletone.Ship_Map_TimeGoStop_nodelegat();
                                }
                                else
                                    ConfigPanel.Singleton.Call_Exit();
                            }
                        }
                    }
                }
            }
        }
        if (T_Core.MyShip != null && !T_Core.MyShip.DEFEATED && H_Core.Main_Gameplay && !NewGlobalMap.MapShowed)
        {
            // Wind effect percentage and its color; see Player_Wind_Affect_keeper for worked
            // values.
            if ((Player_Wind_Affect_keeper) * 100f - 100f > 0f)
                Speed_Percent_text.text = "+" + Mathf.RoundToInt(Player_Wind_Affect_keeper * 100f - 100f).ToString() + "%";
            else
                Speed_Percent_text.text = Mathf.RoundToInt(Player_Wind_Affect_keeper * 100f - 100f).ToString() + "%";
            if (Player_Wind_Affect_keeper < 1f)
                Speed_Percent_text.color = new Color32(248, 107, 66, 255);
            else
                Speed_Percent_text.color = new Color32(238, 255, 161, 255);
            // Camera follow: the camera yaw turns by 0.75 of the ship's heading change since the
            // last frame, with the change wrapped into -180 to 180. Example: a heading of 359
            // followed by 1 gives 358, wrapped to -2, so Rot_Z grows by 1.5. The last heading is
            // stored even while the black screen blocks the turn.
            if (H_Settings.singletone.CamFallow.isOn && Auto_camera.singletone.MainCamera.enabled)
            {
                float currRot = WasShip_Rot;
                float ShipROT = T_Core.MyShip.Ship_RotationCurr360;
                WasShip_Rot = T_Core.MyShip.Ship_RotationCurr360;

                float DeltaRot = currRot - ShipROT;
                if (DeltaRot > 180)
                    DeltaRot -= 360f;
                if (DeltaRot > 180)
                    DeltaRot -= 360f;
                if (DeltaRot < -180)
                    DeltaRot += 360f;
                if (DeltaRot < -180)
                    DeltaRot += 360f;
                if (!H_blackScreen.singletone.gameObject.activeSelf)
                    H_camera.CurCamera.Rot_Z -= DeltaRot * 0.75f;
            }

            // Sail sound cooldown, counted in scaled time.
            if (SoundScreamBlock > 0f)
                SoundScreamBlock -= Time.deltaTime;

            // Loot sweep every half second over objects tagged "PickUp". Objects with
            // H_math.FindDistance3D_opt over 12000 are destroyed after one second. Objects below
            // 2.2 are collected and removed at once, as are, during a PickUP sweep, any with three
            // or more children or a hidden mesh. Other objects with three or more children set
            // AnyLootAround.
            CheckPickUp -= Time.deltaTime;
            if (CheckPickUp < 0f)
            {
                CheckPickUp = 0.5f;
                AnyLootAround = false;
                Vector3 ShipPos = T_Core.MyShip.transform.position;
                int PickUpMoney = 0;
                int PickUpGold = 0;
                GameObject[] AllPickUps = GameObject.FindGameObjectsWithTag("PickUp");
                foreach (GameObject CurrentPickUp in AllPickUps)
                {
                    float Distance = H_math.FindDistance3D_opt(CurrentPickUp.transform.position, ShipPos);
                    if (Distance > 12000f)
                        Destroy(CurrentPickUp, 1f);
                    if (Distance < 2.2f || (PickUpAllWithPercent && (CurrentPickUp.transform.childCount >= 3 || !CurrentPickUp.GetComponent<MeshRenderer>().enabled)))
                    {
                        PickUp ScriptPickUp = CurrentPickUp.GetComponent<PickUp>();
                        int Count = ScriptPickUp.Count;
                        int Type = ScriptPickUp.Type;

                        // Negative types are money: -1 is piastres and -2 is gold. Money gains
                        // difficulty bonuses with integer division: 50% at difficulty 0.65 and
                        // below, and 25% at exactly 1. Example: 10 becomes 15 on easy and 12 at
                        // difficulty 1. A PickUP sweep then takes 70%, so 12 becomes 8.
                        if (Type <= -1)
                        {
                            if (H_input.Difficulty <= 0.65f)
                                Count += Count / 2;

                            if (H_input.Difficulty == 1)
                                Count += Count / 4;
                        }
                        if (PickUpAllWithPercent)
                            Count = Mathf.RoundToInt(Count * 0.7f);
                        if (Count != 0)
                        {
                            // A PickUP sweep adds up money and gold and pays them once after the
                            // loop, while single pickups pay at once. Gold turns into 13 piastres
                            // each when gold is disabled. Items go through AddTovarUNIVERSAL and
                            // notify only when it returns true; the notification's flag is set for
                            // Flag and Fraction items.
                            if (PickUpAllWithPercent)
                            {
                                if (Type == -2)
                                {
                                    if (H_Core.ENABLED_GOLD)
                                        PickUpGold += Count;
                                    else
                                        PickUpMoney += Count * 13;
                                }
                                else if (Type == -1)
                                    PickUpMoney += Count;
                                else
                                {
                                    Tovar gainedTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[Type];
                                    if (ConfigPanel.AddTovarUNIVERSAL(Type, Count, 0, false, true))
                                        H_Notify.AddNotify(ConfigPanel.GetIconTovar(gainedTovar), 5f, false, "+" + Count.ToString() + " ",
                                            gainedTovar._Type == AWE_global.SlotType.Flag || gainedTovar._Type == AWE_global.SlotType.Fraction, false, true, -1, false);
                                }
                            }
                            else
                            {
                                if (Type == -2)
                                {
                                    if (H_Core.ENABLED_GOLD)
                                    {
                                        ConfigPanel.ChangeGold(Count);
                                        H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5f, false, "+" + Count.ToString() + " ", false, false, true, -1, false);
                                    }
                                    else
                                        ConfigPanel.ChangePiastr(Count * 13, true, true);
                                }
                                else if (Type == -1)
                                    ConfigPanel.ChangePiastr(Count, true, true);
                                else
                                {
                                    Tovar gainedTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[Type];
                                    if (ConfigPanel.AddTovarUNIVERSAL(Type, Count, 0, false, true))
                                        H_Notify.AddNotify(ConfigPanel.GetIconTovar(gainedTovar), 5f, false, "+" + Count.ToString() + " ",
                                            gainedTovar._Type == AWE_global.SlotType.Flag || gainedTovar._Type == AWE_global.SlotType.Fraction, false, true, -1, false);
                                }
                            }
                        }
                        // Removed even when its count came to 0 or the item could not be added.
                        DestroyImmediate(CurrentPickUp);
                    }
                    else if (CurrentPickUp.transform.childCount >= 3)
                        AnyLootAround = true;
                }
                // Pays the sweep totals, with one gold notification, and clears the flag, so a
                // PickUP request covers exactly one sweep.
                if (PickUpAllWithPercent)
                {
                    if (PickUpGold > 0)
                    {
                        ConfigPanel.ChangeGold(PickUpGold);
                        H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5f, false, "+" + PickUpGold.ToString() + " ", false, false, true, -1, false);
                        PickUpGold = 0;
                    }
                    if (PickUpMoney > 0)
                    {
                        ConfigPanel.ChangePiastr(PickUpMoney, true, false);
                        PickUpMoney = 0;
                    }
                    PickUpAllWithPercent = false;
                }
            }



            // Copied every frame; the HUD accuracy percentage below is multiplied by it.
            T_Core.MyShip.ShootPrecission_z = ConfigPanel.__ShootZone_Precis;

            if (ZoomAwait > 0)
                ZoomAwait -= Time.deltaTime;
            // When pointer 0 goes down, the current camera zoom is noted, and if it changes while
            // held, wasCameraZoom is set. With both pointers up, the state resets.
            if (H_input.Down[0])
            {
                wasCameraZoom = false;
                ZoomAwait = 0.2f;
                wasZoom_targ = H_camera.CurCamera.Zoom;
            }
            if (H_input.Downed[0] && !wasCameraZoom && wasZoom_targ != H_camera.CurCamera.Zoom)
                wasCameraZoom = true;
            if (H_input.Down[0])
                LockPointSea = !(!H_Menu.singletone.Menu.activeSelf && !NEW_UI_aditional.singletone.UI_evnt_revard.activeSelf && !H_Message.singletone.MsgWin.activeSelf
                            && !ConfigPanel.Singleton.BackBtn.activeSelf && H_blackScreen.singletone != null && !H_blackScreen.singletone.gameObject.activeSelf);
            if (!H_input.Downed[0] && !H_input.Downed[1])
            {
                wasCameraZoom = false;
                ZoomAwait = -0.1f;
            }
            if (!H_Menu.singletone.Menu.activeSelf && !NEW_UI_aditional.singletone.UI_evnt_revard.activeSelf
                        && !H_Message.singletone.MsgWin.activeSelf && !ConfigPanel.Singleton.BackBtn.activeSelf)
            {
                if (!H_Core.Pause && !H_Settings.singletone.SettingsWindow.activeSelf)
                {
                    // Click-to-sail needs the ClickToSwim setting outside the tutorial, or
                    // Allow_PointSwim inside it. The click must not be over UI, and the ship must
                    // not be zoomed, in town or being boarded. The press must not be blocked by
                    // LockPointSea or be part of a camera zoom.
                    if ((!TUT.TUT_enabled && H_Settings.singletone.ClickToSwim.isOn) || (TUT.TUT_enabled && TUT.Allow_PointSwim))
                    {
                        if (T_Core.MyShip.UnderAbordage == null && H_input.Click[0] &&
                            !LockPointSea && !H_input.OnGui && !zoom && !wasCameraZoom && !H_input.OverGui && !Events.InTown)
                        {
                            // A ray from 6 units above the clicked plane point goes down 6.5
                            // units. If it hits any collider, the click sets no course.
                            Vector3 rayStart = new Vector3(H_input.PlaneIntersect[0].x, 6.0f, H_input.PlaneIntersect[0].z);
                            bool rejected = false;
                            if (TUT.TUT_enabled && TUT.proc == 20)
                            {
                                // At tutorial step 20, a click close to the fixed tutorial point
                                // (squared distance 7, about 2.65 units) is snapped onto that
                                // point. Any farther click sets rejected.
                                if ((rayStart + NewGlobalMap.OFFSET - new Vector3(31.41f, 6f, -85.13f)).sqrMagnitude > 7f)
                                {
                                    rejected = true;
                                }
                                else
                                {
                                    rayStart = new Vector3(31.41f, 6.0f, -85.13f) - NewGlobalMap.OFFSET;
                                    H_input.PlaneIntersect[0].x = 31.41f - NewGlobalMap.OFFSET.x;
                                    H_input.PlaneIntersect[0].z = -85.13f - NewGlobalMap.OFFSET.z;
                                }
                            }

                            // An accepted click sets full sail, stores the target and lights the
                            // track highlight there.
                            if (!rejected && !(Physics.Raycast(rayStart, Vector3.down, 6.5f)))
                            {
                                PointTarget = true;
                                SetParusSpeed(1f);
                                Set_spd_Icon(100);
                                Patch.x = (H_input.PlaneIntersect[0].x);
                                Patch.y = (-H_input.PlaneIntersect[0].z);
                                TrackHlight.transform.position = new Vector3(Patch.x, 0f, -Patch.y);
                                TrackHlight.enableEmission = true;
                            }
                        }
                    }
                }

                // off cancels the course. It is set during boarding, by a rotate key press or
                // touch hold, or by a sail key press, so manual input takes over from the click
                // course.
                bool off = T_Core.MyShip.UnderAbordage != null;
                if (!TUT.Lock_RotationShip)
                {
                    if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[2]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[12]) || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Port_left]] || Pressed_Left)
                        off = true;
                    else
                     if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[3]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[13]) || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Port_right]] || Pressed_Right)
                        off = true;
                }

                if (!TUT.Lock_ControllParus && !H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf)
                {
                    if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[1]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[11]) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.All_up]])
                        off = true;
                    if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[0]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[10]) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.All_up]])
                        off = true;
                }
                if (off)
                {
                    PointTarget = false;
                    TrackHlight.enableEmission = false;
                    TrackHlight.Clear();
                }
                if (PointTarget)
                {
                    // The click course tolerances scale with __Maneur. A factor of (__Maneur * 0.5
                    // + 5) gives MaxTemp = 0.035 times the factor and MinTemp = 0.015 times it,
                    // and the Proc values add 0.05. Example: __Maneur 10 gives a factor of 10,
                    // MaxTemp 0.35, MinTemp 0.15, MaxProc 0.4 and MinProc 0.2.
                    float MaxTemp = 0.035f * ((ConfigPanel.__Maneur * 0.5f) + 5f);
                    float MinTemp = 0.015f * ((ConfigPanel.__Maneur * 0.5f) + 5f);

                    float MaxProc = MaxTemp + 0.05f;
                    float MinProc = MinTemp + 0.05f;

                    float targetAngle = H_math.GetAngle2D(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z, Patch.x, -Patch.y);
                    float shipAngle = T_Core.MyShip.Ship_RotationCurr;
                    // The rudder is chosen in three tiers from
                    // H_math.AngularInterpol_RAD_noTimeFactor between heading and target bearing,
                    // at steps of 0.8, 0.4 and 0.2 of MaxProc. Beyond 0.8 of MaxTemp the rudder
                    // goes to ±1; otherwise beyond 0.4 it goes to ±0.5; otherwise beyond 0.2 it
                    // goes to ±0.2; otherwise it goes to 0. A positive result steers right.
                    float b1 = H_math.AngularInterpol_RAD_noTimeFactor(shipAngle, targetAngle, MaxProc * 0.8f);
                    float b2 = H_math.AngularInterpol_RAD_noTimeFactor(shipAngle, targetAngle, MaxProc * 0.4f);
                    float b3 = H_math.AngularInterpol_RAD_noTimeFactor(shipAngle, targetAngle, MaxProc * 0.2f);

                    bool rudderSet = false;
                    if (b1 > (MaxTemp * 0.8f))
                    {
                        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 1.0f, 2.0f, false);
                        rudderSet = true;
                    }
                    else if (b1 < -(MaxTemp * 0.8f))
                    {
                        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -1.0f, 2.0f, false);
                        rudderSet = true;
                    }
                    if (!rudderSet)
                    {
                        if (b2 > (MaxTemp * 0.4f))
                        {
                            H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 0.5f, 2.0f, false);
                            rudderSet = true;
                        }
                        else if (b2 < -(MaxTemp * 0.4f))
                        {
                            H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -0.5f, 2.0f, false);
                            rudderSet = true;
                        }
                        if (!rudderSet)
                        {
                            if (b3 > (MaxTemp * 0.2f))
                            {
                                H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 0.2f, 2.0f, false);
                                rudderSet = true;
                            }
                            else if (b3 < -(MaxTemp * 0.2f))
                            {
                                H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, -0.2f, 2.0f, false);
                                rudderSet = true;
                            }
                        }
                    }

                    if (!rudderSet)
                        H_math.Fade(ref T_Core.MyShip.Ship_RotationChange, 0.0f, 2.0f, false);

                    float Dist = H_math.FindDistance3D_opt(T_Core.MyShip.transform.position, new Vector3(Patch.x, 0f, -Patch.y));
                    int offCourse = 0;
                    float a1 = H_math.AngularInterpol_RAD_noTimeFactor(shipAngle, targetAngle, MinProc);
                    if (Mathf.Abs(a1) > MinTemp)
                        offCourse++;
                    float a2 = H_math.AngularInterpol_RAD_noTimeFactor(shipAngle, targetAngle, MaxProc);
                    if (Mathf.Abs(a2) > MaxTemp)
                        offCourse++;
                    // When H_math.FindDistance3D_opt to the target is below 1.8, the course ends:
                    // the highlight goes off, sails drop to 0 and the rudder is centered at once.
                    if (Dist < 1.8f)
                    {
                        PointTarget = false;
                        TrackHlight.enableEmission = false;
                        TrackHlight.Clear();
                        SetParusSpeed(0f);
                        Set_spd_Icon(0);
                        T_Core.MyShip.Ship_RotationChange = 0f;
                    }
                }
                else
                {
                    // Manual steering: held left input wins over right, no input centers the
                    // rudder, and a tutorial lock keeps it centered.
                    if (!TUT.Lock_RotationShip)
                    {
                        if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[2]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[12]) || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Port_left]] || Pressed_Left)
                            Rot_LEFT();
                        else
                        if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[3]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[13]) || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Port_right]] || Pressed_Right)
                            Rot_RIGHT();
                        else
                            Rot_STOP();
                    }
                    else
                        Rot_STOP();
                    if (!TUT.Lock_ControllParus && !H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf)
                    {
                        // The gamepad button cycles speed through 0, 0.5 and 1 using ranges: up to
                        // 0.1, up to 0.9, and above. The lower key drops full sail to half and
                        // anything else to stop. The raise key lifts a near stop to half and
                        // anything else to full. Example: at 0.5, raise gives 1 and lower gives 0.
                        if (H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.All_up]])
                        {
                            if (T_Core.MyShip.Ship_TargetSpeed <= 0.1f)
                            {
                                SetParusSpeed(0.5f);
                                Set_spd_Icon(50);
                            }
                            else if (T_Core.MyShip.Ship_TargetSpeed <= 0.9f)
                            {
                                SetParusSpeed(1f);
                                Set_spd_Icon(100);
                            }
                            else
                            {
                                SetParusSpeed(0f);
                                Set_spd_Icon(0);
                            }
                        }
                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[1]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[11]))
                        {
                            if (T_Core.MyShip.Ship_TargetSpeed > 0.9f)
                            {
                                SetParusSpeed(0.5f);
                                Set_spd_Icon(50);
                            }
                            else
                            {
                                SetParusSpeed(0f);
                                Set_spd_Icon(0);
                            }
                        }
                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[0]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[10]))
                        {
                            if (T_Core.MyShip.Ship_TargetSpeed <= 0.1f)
                            {
                                SetParusSpeed(0.5f);
                                Set_spd_Icon(50);
                            }
                            else
                            {
                                SetParusSpeed(1f);
                                Set_spd_Icon(100);
                            }
                        }
                    }


                    // Swaps the wheel sprite to its blurred version above 0.9 rudder and back at
                    // 0.9 or less, only when the state changes. Roter turns 380 degrees per second
                    // at full rudder, opposite in sign to the rudder, and is wrapped into 0 to
                    // 360.
                    if (!SpriteBlured && Mathf.Abs(T_Core.MyShip.Ship_RotationChange) > 0.9f)
                    {
                        SpriteBlured = true;
                        shturwal_img.sprite = whell_blured;
                    }
                    if (SpriteBlured && Mathf.Abs(T_Core.MyShip.Ship_RotationChange) <= 0.9f)
                    {
                        SpriteBlured = false;
                        shturwal_img.sprite = whell_normal;
                    }

                    Roter -= (T_Core.MyShip.Ship_RotationChange * 380f) * Time.deltaTime;
                    if (Roter > 360)
                        Roter -= 360;
                    if (Roter < 0)
                        Roter += 360;
                    shturwal.rotation = Quaternion.Euler(0, 0, Roter);
                }

                // Keyboard aim flags last only while the key is held, since they are cleared here
                // each frame and read again below.
                PressedINC_keyb = false;
                PressedDEC_keyb = false;
                if (!H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf)
                {
                    if (!TUT.Lock_canonRot)
                    {
                        if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[7]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[17]) || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Trj_up]])
                            PressedINC_keyb = true;
                        if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[6]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[16]) || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Trj_down]])
                            PressedDEC_keyb = true;
                    }
                    // The fire key fires both sides through Manual_Shoot, but not while the ship
                    // is being boarded.
                    if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[4]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[14]) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Exit]])
                    {
                        if (T_Core.MyShip.UnderAbordage == null)
                        {
                            Manual_Shoot();
                        }
                    }
                    // The zoom key closes zoom when it is open. It opens zoom only while ICON_ZOOM
                    // has a sprite, which means UpdatemainPanel found a zoom item equipped.
                    if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[20]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[21]) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Cam_zoom]])
                    {
                        if (zoom)
                            SetZoom(false);
                        else if (ICON_ZOOM.sprite != null)
                            Zoom_Btn_Act();
                    }
                    if (!TUT.Lock_AmunitionChange)
                    {
                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[5]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[15]) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.FireMode]])
                        {
                            // Cycles ammunition: finds the selected item's slot in inventory order
                            // and picks the next Canonballs slot holding a different item. If none
                            // follows, the second pass wraps to the first different one. Example:
                            // with slots A (selected), B and C it picks B; with C selected it
                            // wraps to A. With a single type nothing changes.
                            bool SelectedFound = false;
                            bool Setted = false;
                            for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
                            {
                                if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0 && ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                                {
                                    Tovar ammoTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[i].Get()];
                                    if (ammoTovar._Type == AWE_global.SlotType.Canonballs)
                                    {
                                        if (ammoTovar == SelectedAmunition)
                                        {
                                            SelectedFound = true;
                                        }
                                        else if (ammoTovar != SelectedAmunition && SelectedFound)
                                        {
                                            Setted = true;
                                            SetAmunition(i, false);
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!Setted)
                            {
                                for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
                                {
                                    if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0 && ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                                    {
                                        Tovar ammoTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[i].Get()];
                                        if (ammoTovar._Type == AWE_global.SlotType.Canonballs && ammoTovar != SelectedAmunition)
                                        {
                                            SetAmunition(i, false);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Artefact keys for slots 0 to 3 fire only when the icon is shown and
                    // interactable. For slots 0 and 1, && binds tighter than ||, so the
                    // CurrLinkList != 8 test blocks only the gamepad button, not the keys.
                    if (!TUT.Lock_Artefacts && T_Core.MyShip.UnderAbordage == null)
                    {
                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[30]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[31])
                            || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Artef_1]] && GamepadAddon.CurrLinkList != 8)
                        {
                            if (Artefact_ICON[0].gameObject.activeSelf && Artefact_ICON[0].interactable)
                                DownArtefacet(0);
                        }
                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[32]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[33])
                            || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Artef_2]] && GamepadAddon.CurrLinkList != 8)
                        {
                            if (Artefact_ICON[1].gameObject.activeSelf && Artefact_ICON[1].interactable)
                                DownArtefacet(1);
                        }
                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[34]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[35])
                            || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Artef_3]])
                        {
                            if (Artefact_ICON[2].gameObject.activeSelf && Artefact_ICON[2].interactable)
                                DownArtefacet(2);
                        }
                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[36]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[37])
                            || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[(int)FlashConfig.Controll.joy_map.Artef_4]])
                        {
                            if (Artefact_ICON[3].gameObject.activeSelf && Artefact_ICON[3].interactable)
                                DownArtefacet(3);
                        }
                    }
                }
            }
            else Rot_STOP();

            if (Auto_camera.FirstPerson)
            {
                // The first-person wheel model follows Roter around its local y axis.
                T_Core.MyShip.Wheel.localRotation = Quaternion.Euler(0, -Roter, 0f);
            }
            // Turning sounds: each side's clip plays once when the rudder passes 0.95 in that
            // direction. It can play again only after the other side's clip has played.
            if (T_Core.MyShip.Ship_RotationChange > 0.95f && !RightSound)
            {
                RightSound = true;
                LeftSound = false;
                H_Sound_Music.PlayClipAt(ManeurRight, T_Core.MyShip.transform.position, 0.6f, 1.2f, 7);
            }
            if (T_Core.MyShip.Ship_RotationChange < -0.95f && !LeftSound)
            {
                LeftSound = true;
                RightSound = false;
                H_Sound_Music.PlayClipAt(ManeurLeft, T_Core.MyShip.transform.position, 0.6f, 1.2f, 7);
            }
            // A click or the zoom key closes zoom when no network list, chat input, menu or
            // settings window is open.
            if (zoom)
            {
                // BlockUnzoomFrames is set to 10 when zoom opens. The click that opened zoom
                // cannot close it during those frames.
                if (H_input.Click[0] || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[20])
                    || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[21]))
                {
                    if (BlockUnzoomFrames == 0 && !H_Network.singletone.MAIN_List.activeInHierarchy && !H_Network.singletone.NewChatInput.gameObject.activeSelf
                        && !H_Menu.singletone.Menu.activeSelf && !settingsWindows.activeSelf)
                        SetZoom(false);
                }
            }
            if (BlockUnzoomFrames > 0)
                BlockUnzoomFrames--;
            // Artefact energy shown as a fraction; skipped when the maximum is 0 or no artefacts
            // are active.
            if ((ConfigPanel.__ArtefMagicMax != 0) && (ConfigPanel.ActiveArtefacts != -1))
                ArtefactPower.value = ((float)ConfigPanel.__ArtefMagicCUR) / ((float)ConfigPanel.__ArtefMagicMax);

            // Seconds left to reload on each side: the full reload time minus the side's counter,
            // clamped to 0 to 100. Example: a full time of 10.9 with a counter of 4 leaves 6.9,
            // shown as "7 sec"; values of 1 or less show one decimal. The fill runs from 0 to 0.5:
            // 0.5 - 6.9 / 10.9 * 0.5 ≈ 0.18.
            float LeftReload = Mathf.Clamp((ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f)) - T_Core.MyShip.AUTO_reload_left, 0, 100);
            float RightReload = Mathf.Clamp((ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f)) - T_Core.MyShip.AUTO_reload_right, 0, 100);
            // Loaded, or no ammunition. No ammunition shows "!" and an empty fill. Loaded shows a
            // half fill and, once aiming has begun, accuracy as ShootPrecission_z * (0.3 + 0.7 * t
            // / PrecissionShootTime). Example: 100 with t 1.15 and a full time of 2.3 gives 65%.
            if (LeftReload == 0 || SelectedAmunition == null)
            {
                if (SelectedAmunition == null)
                {
                    NEW_UI_aditional.singletone.ReloadTimeL.text = "!";
                    NEW_UI_aditional.singletone.ReloadTimeL_img.fillAmount = 0f;
                }
                else
                {
                    float precisionZ = T_Core.MyShip.ShootPrecission_z;
                    float accuracy = precisionZ * (0.3f + 0.7f / PrecissionShootTime * T_Core.MyShip.PrecissionTime_LEFT);
                    if (T_Core.MyShip.PrecissionTime_LEFT > 0f)
                        NEW_UI_aditional.singletone.ReloadTimeL.text = Mathf.RoundToInt(accuracy) + "%";
                    else
                        NEW_UI_aditional.singletone.ReloadTimeL.text = string.Empty;
                    NEW_UI_aditional.singletone.ReloadTimeL_img.fillAmount = 0.5f;
                }
            }
            else
            {
                if (LeftReload <= 1)
                    NEW_UI_aditional.singletone.ReloadTimeL.text = LeftReload.ToString("0.0") + " " + H_Localization.GetTextLang("sec", string.Empty);
                else
                    NEW_UI_aditional.singletone.ReloadTimeL.text = LeftReload.ToString("0") + " " + H_Localization.GetTextLang("sec", string.Empty);
                NEW_UI_aditional.singletone.ReloadTimeL_img.fillAmount = 0.5f - ((1f / (ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f))) * LeftReload) * 0.5f;
            }

            // The right side follows the same rules with its own counter and aim timer.
            if (RightReload == 0 || SelectedAmunition == null)
            {
                if (SelectedAmunition == null)
                {
                    NEW_UI_aditional.singletone.ReloadTimeR.text = "!";
                    NEW_UI_aditional.singletone.ReloadTimeR_img.fillAmount = 0f;
                }
                else
                {
                    float precisionZ = T_Core.MyShip.ShootPrecission_z;
                    float accuracy = precisionZ * (0.3f + 0.7f / PrecissionShootTime * T_Core.MyShip.PrecissionTime_RIGHT);
                    if (T_Core.MyShip.PrecissionTime_RIGHT > 0f)
                        NEW_UI_aditional.singletone.ReloadTimeR.text = Mathf.RoundToInt(accuracy) + "%";
                    else
                        NEW_UI_aditional.singletone.ReloadTimeR.text = string.Empty;
                    NEW_UI_aditional.singletone.ReloadTimeR_img.fillAmount = 0.5f;
                }
            }
            else
            {
                if (RightReload <= 1)
                    NEW_UI_aditional.singletone.ReloadTimeR.text = RightReload.ToString("0.0") + " " + H_Localization.GetTextLang("sec", string.Empty);
                else
                    NEW_UI_aditional.singletone.ReloadTimeR.text = RightReload.ToString("0") + " " + H_Localization.GetTextLang("sec", string.Empty);
                NEW_UI_aditional.singletone.ReloadTimeR_img.fillAmount = 0.5f - ((1f / (ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f))) * RightReload) * 0.5f;
            }

            // Cinematic cooldown and cinematic view timer, both in scaled time.
            if (cinematic_culldown > 0f)
                cinematic_culldown -= Time.deltaTime;
            if (cinematic > 0f)
            {
                cinematic -= Time.deltaTime;
                H_camera.CurCamera.Rot_As_Fallow_Active = cinematic < (CinematicSeconds - 1.05f) && H_camera.CurCamera.Rot_As_Fallow_object != null;

                if (cinematic <= 0f)
                    Auto_camera.OffRakurs();
            }



            // timer01 is 0 only on the frame it is reset after passing 0.1 seconds. That limits
            // the boarding check below to about ten times a second.
            timer01 += Time.deltaTime;
            if (timer01 > 0.1f)
            {
                timer01 = 0f;
            }
            // Half-second pass. The last FindNearesShip(false, 400, ...) call leaves
            // NearestEnemyShip set for the boarding check below, so it must stay last. An enemy
            // within reach closes the journal and refreshes the HP fills of the linked ships.
            timer05 += Time.deltaTime;
            if (timer05 > 0.5f)
            {
                timer05 = 0f;
                T_Core.MyShip.FindNearesShip(true, 400f, false, true);
                EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
                if (EnemyInAGR != null)
                {
                    if (NEW_UI_aditional.singletone.UI_Journal.activeSelf)
                        Journal.singletone.Close_Journal();
                    for (int i = 0; i < CamAlignHP.Length; i++)
                    {
                        // The HP fill is hull HP divided by maximum hull HP, as floats.
                        if (this.CamShipLink[i] != null)
                            CamAlignHP[i].fillAmount = (float)CamShipLink[i].case_HP.Get() / (float)CamShipLink[i].Max_HP_case.Get();
                    }
                }
                T_Core.MyShip.FindNearesShip(false, 1800f, false, true);
                EnemyInVISION = T_Core.MyShip.NearestEnemyShip;
                T_Core.MyShip.FindNearesShip(false, 400f, false, true);
                if (!TUT.TUT_enabled)
                {
                    // Outside the tutorial, an AI ship returned by FindFarShip(1900) is destroyed
                    // unless some map ship has H_math.FindDistance2D_opt below 1800 to it. Map
                    // ship positions are turned into world coordinates by scaling with SCALE_COORD
                    // and subtracting OFFSET.
                    GameObject farShip = T_Core.MyShip.FindFarShip(1900f);
                    if (farShip != null && farShip.GetComponent<Ship>().is_AI)
                    {
                        bool mapShipNear = false;
                        for (int i = 0; i < Ship.MapShipsArray.Length; i++)
                        {
                            float tdist = H_math.FindDistance2D_opt(new Vector2(Ship.MapShipsArray[i].transform.position.x * NewGlobalMap.SCALE_COORD - NewGlobalMap.OFFSET.x,
                                Ship.MapShipsArray[i].transform.position.z * NewGlobalMap.SCALE_COORD - NewGlobalMap.OFFSET.z), new Vector2(farShip.transform.position.x, farShip.transform.position.z));
                            if (tdist < 1800)
                            {
                                mapShipNear = true;
                            }
                        }
                        if (!mapShipNear)
                        {
                            Destroy(farShip);
                        }
                    }
                }
            }

            if (PCBoardingWaiter.activeSelf && T_Core.MyShip.UnderAbordage == null)
                PCBoardingTimer.fillAmount += 0.33f * Time.deltaTime; // 3 sec

            if (timer01 == 0f && T_Core.MyShip.UnderAbordage == null)
            {
                // 10000 means no boarding area is in reach. Two checks can fill the squared
                // distances: the nearest enemy against this ship's boarding areas, then this ship
                // against the enemy's, which overwrites the first. The enemy must not be defeated,
                // already boarded or under boarding, and its MultiplayerName must be at most one
                // character long.
                float BoardingOne = 10000f;
                float BoardingTwo = 10000f;
                if (T_Core.MyShip.NearestEnemyShip != null && !T_Core.MyShip.DEFEATED && !T_Core.MyShip.NearestEnemyShip.DEFEATED && !T_Core.MyShip.NearestEnemyShip.BoardedOnce && T_Core.MyShip.NearestEnemyShip.MultiplayerName.Length <= 1 && T_Core.MyShip.NearestEnemyShip.UnderAbordage == null)
                {
                    if (T_Core.MyShip.BoardingArea1.activeSelf || T_Core.MyShip.BoardingArea2.activeSelf)
                    {
                        BoardingOne = (T_Core.MyShip.NearestEnemyShip.transform.position - T_Core.MyShip.BoardingArea1.transform.position).sqrMagnitude;
                        BoardingTwo = (T_Core.MyShip.NearestEnemyShip.transform.position - T_Core.MyShip.BoardingArea2.transform.position).sqrMagnitude;
                    }
                }
                // An enemy boarded before is marked DEFEATED while this ship still has hull, so it
                // cannot be boarded again.
                if (T_Core.MyShip.NearestEnemyShip != null && T_Core.MyShip.case_HP.Get() > 0 && T_Core.MyShip.NearestEnemyShip.BoardedOnce && !T_Core.MyShip.NearestEnemyShip.DEFEATED)
                    T_Core.MyShip.NearestEnemyShip.DEFEATED = true;

                if (T_Core.MyShip.NearestEnemyShip != null && T_Core.MyShip.team_HP.Get() > 0 && T_Core.MyShip.case_HP.Get() > 0 && !T_Core.MyShip.DEFEATED && !T_Core.MyShip.NearestEnemyShip.DEFEATED && T_Core.MyShip.NearestEnemyShip.UnderAbordage == null && !T_Core.MyShip.NearestEnemyShip.BoardedOnce)
                {
                    if ((T_Core.MyShip.NearestEnemyShip.BoardingArea1 != null && T_Core.MyShip.NearestEnemyShip.BoardingArea1.activeSelf) || (T_Core.MyShip.NearestEnemyShip.BoardingArea2 != null && T_Core.MyShip.NearestEnemyShip.BoardingArea2.activeSelf))
                    {
                        BoardingOne = (T_Core.MyShip.NearestEnemyShip.BoardingArea1.transform.position - T_Core.MyShip.transform.position).sqrMagnitude;
                        BoardingTwo = (T_Core.MyShip.NearestEnemyShip.BoardingArea2.transform.position - T_Core.MyShip.transform.position).sqrMagnitude;
                    }
                }

                // Within a squared distance of 0.3, about 0.55 units, the waiter appears with an
                // empty timer. When the fill reaches 1, the ships are linked and boarding starts
                // behind a black screen. Leaving range hides the waiter and resets it.
                if (BoardingOne < 0.3f || BoardingTwo < 0.3f)
                {
                    if (!PCBoardingWaiter.activeSelf && T_Core.MyShip.UnderAbordage == null)
                    {
                        PCBoardingWaiter.SetActive(true);
                        PCBoardingTimer.fillAmount = 0;
                    }
                    if (PCBoardingTimer.fillAmount >= 1f)
                    {
                        PCBoardingWaiter.SetActive(false);
                        PCBoardingTimer.fillAmount = 0;

                        // Links the two ships to each other, records the player as the last
                        // attacker and sets BoardedOnce before the black screen starts
                        // Explore.InitBoarding.
                        T_Core.MyShip.UnderAbordage = T_Core.MyShip.NearestEnemyShip;
                        T_Core.MyShip.NearestEnemyShip.UnderAbordage = T_Core.MyShip;
                        T_Core.MyShip.UnderAbordage.lastHitedBy = T_Core.MyShip;
                        T_Core.MyShip.NearestEnemyShip.BoardedOnce = true;

                        H_Core.H_delegate startBoarding = new H_Core.H_delegate(() =>
                        {

                            Explore.Singletone.InitBoarding();
                        });
                        H_blackScreen.CallBlackScreen(startBoarding);
                    }
                }
                else if (PCBoardingWaiter.activeSelf)
                {
                    PCBoardingWaiter.SetActive(false);
                    PCBoardingTimer.fillAmount = 0;
                }
            }
        }
        OncePerHalfSec -= Time.deltaTime;
        if (OncePerHalfSec < 0)
        {
            // Resetting to exactly 0.5 lets the spawn block below test OncePerHalfSec == 0.5f. That
            // is true only on reset frames, so at most one queued ship spawns per half second.
            OncePerHalfSec = 0.5f;
        }




        #region shipInit
        // shipCreate
        if (Events.init_count != -1 && OncePerHalfSec == 0.5f)
        {
            // Spawns the queued event ship at index init_count from the Events parallel arrays,
            // then counts down; -1 means the queue is empty. In tournament mode entries are used
            // up without spawning. The new ship records the event that queued it.
            if (!H_Network.TournamentMode)
            {
                T_Core.MySelf.InitShipAsPlayer(Events.Singletone.init_param[Events.init_count], 0, Events.Singletone.init_frac[Events.init_count],
                    Events.Singletone.init_coord[Events.init_count].x, Events.Singletone.init_coord[Events.init_count].y, Events.Singletone.init_angle[Events.init_count], false, true, 0.7f,
                    Events.Singletone.init_as_quest[Events.init_count], Events.Singletone.init_as_questChangeTeam[Events.init_count], Events.Singletone.init_initial_frac[Events.init_count], Events.Singletone.init_loot[Events.init_count]);
                T_Core.LastSpounedShip.InitedFromHere = Events.Singletone.initEventThis;
            }

            Events.init_count--;
        }
        #endregion

        if (!NewGlobalMap.MapShowed)
        {
            // Map coordinates are the world position plus OFFSET, divided by SCALE_COORD. When the
            // grid cell of those coordinates changes, OpenWorld(false, true) is called.
            int gridX = NewGlobalMap.WrldToGridX((T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) / NewGlobalMap.SCALE_COORD), gridY = NewGlobalMap.WrldToGridY((T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) / NewGlobalMap.SCALE_COORD);
            if (PrevOWcrdX == -7777)
                PrevOWcrdX = gridX;
            if (PrevOWcrdY == -7777)
                PrevOWcrdY = gridY;
            if ((PrevOWcrdX != gridX) || (PrevOWcrdY != gridY))
            {
                PrevOWcrdX = gridX;
                PrevOWcrdY = gridY;
                NewGlobalMap.singletone.OpenWorld(false, true);
            }
            // Day progress grows by 0.019 per scaled second during gameplay, with a flag for
            // whether no enemy is in sight.
            if (H_Core.Main_Gameplay)
                NewGlobalMap.DayProcAdd(0.019f * Time.deltaTime, (EnemyInVISION == null));
            // WriteFromOpenWorld cycles through 1 to Length - 1: at Length - 1 it wraps to 0 and
            // is raised to 1 straight away. It advances on every frame that reaches here, whether
            // or not a point is written.
            if (NewGlobalMap.WriteFromOpenWorld >= NewGlobalMap.singletone.WayPoints.Length - 1)
            {
                NewGlobalMap.WriteFromOpenWorld = 0;
            }
            if (NewGlobalMap.WriteFromOpenWorld < NewGlobalMap.singletone.WayPoints.Length - 1)
            {
                NewGlobalMap.WriteFromOpenWorld++;
                // A trail point is written only after the ship has moved more than √95 ≈ 9.75
                // units since the last one. The map ship marker moves, the waypoint at the write
                // index is shown with the passed-point sprite and the ship's heading, the distance
                // stat grows by one, and the fog of war is updated at the map position.
                if ((T_Core.MyShip.transform.position - NewGlobalMap.OpenWrldLastCrd).sqrMagnitude > 95f)
                {
                    Vector3 mapPos = ((T_Core.MyShip.transform.position + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD);
                    mapPos.y = 0;
                    NewGlobalMap.singletone.ShipPoint.position = mapPos;
                    NewGlobalMap.singletone.ShipPointVirtual = mapPos;
                    NewGlobalMap.singletone.WayPoints[NewGlobalMap.WriteFromOpenWorld].gameObject.SetActive(true);
                    NewGlobalMap.singletone.WayPoints[NewGlobalMap.WriteFromOpenWorld].sprite = NewGlobalMap.singletone.PassedPointWay;
                    NewGlobalMap.singletone.WayPoints[NewGlobalMap.WriteFromOpenWorld].transform.localRotation = Quaternion.Euler(0, 0, -T_Core.MyShip.Ship_RotationCurr360 + 90);
                    NewGlobalMap.singletone.WayPoints[NewGlobalMap.WriteFromOpenWorld].transform.position = new Vector3((T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) / NewGlobalMap.SCALE_COORD, 0f, (T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) / NewGlobalMap.SCALE_COORD);
                    Journal.Stat_Distance_Passed += 1;

                    SimpleFogOfWar.FogOfWarSystem.Instance.ExternalUpdate(((T_Core.MyShip.transform.position + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD));
                    NewGlobalMap.OpenWrldLastCrd = T_Core.MyShip.transform.position;
                }
            }
        }
    }
    #endregion

}
