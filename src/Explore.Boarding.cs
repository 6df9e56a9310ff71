/*
 * Runs the boarding fight and tears down the shore-landing modes of the Explore controller.
 * InitBoarding freezes both ships, places them side by side and builds a shared deck wall
 * collider. It then spawns allied and enemy Skeleton units, collects them into AllEnemOrAllay and
 * hands control to the explore camera. RefreshForcesBar reads that array to update the balance bar
 * and decides defeat or victory once, guarded by BoardingFinished. ExitBoarding and
 * sysExitDLCLanding undo the freezes, UI hiding, shadow settings and controller disabling that
 * entry applied; ExitLandDLC runs the latter behind a black screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public partial class Explore : MonoBehaviour
{
    /// <summary>
    /// Registers this instance as the shared Singletone before anything else. It hides every weapon
    /// and minimap object until a mode turns them on, and pins the two combat widgets to screen
    /// corners.
    /// </summary>
    void Awake()
    {
        Singletone = this;

        MiniMapDLC.SetActive(false);
        Rapire.SetActive(false);
        Pistol.SetActive(false);
        WOM_Rapire.SetActive(false);
        WOM_Pistol.SetActive(false);
        // Pivot and both anchors at (1,0) lock UI_Shoot to the bottom-right corner, and the (-3,3)
        // offset pulls it 3 units inward on each axis. UI_CanonZalp is anchored at (0,0), so it
        // sits exactly in the bottom-left corner.
        UI_Shoot.pivot = UI_Shoot.anchorMax = UI_Shoot.anchorMin = new Vector2(1, 0);
        UI_Shoot.anchoredPosition = new Vector2(-3, 3);
        UI_CanonZalp.pivot = UI_CanonZalp.anchorMax = UI_CanonZalp.anchorMin = new Vector2(0, 0);
        UI_CanonZalp.anchoredPosition = Vector2.zero;

    }
    /// <summary>
    /// Recomputes the share of total living HP held by the player's side and, while
    /// BoardingFinished is false, checks for defeat or victory. It is called once at the end of
    /// InitBoarding, after AllEnemOrAllay is filled.
    /// </summary>
    public void RefreshForcesBar()
    {
        if (AbordageMode)
        {
            // The player's own health bar value is counted as ally HP, clamped at zero so a
            // negative bar cannot lower the allies' total.
            float allyHP = UI_HP.value;
            if (allyHP < 0) allyHP = 0;
            float enemyHP = 0;
            foreach (Skeleton unit in AllEnemOrAllay)
            {
                // Dead units are skipped, so only positive HP counts toward either side.
                if (unit.HP <= 0) continue;
                if (unit.Allay) allyHP += unit.HP;
                else enemyHP += unit.HP;
            }
            // Ratio of allied HP to all living HP. Example: player 50 plus allies 200 is 250,
            // against 250 enemy HP, giving 0.5.
            ForcesSlider.value = allyHP / (allyHP + enemyHP);




            // BoardingFinished makes each outcome run only once; later calls still update the bar.
            if (!BoardingFinished)
            {
                // Defeat needs living enemies and no ally HP left at all, player included.
                if (enemyHP > 0 && allyHP <= 0)
                {
                    BoardingFinished = true;
                    // Crew HP is zeroed and the failure stat counted only if the crew still had
                    // HP, so a second path cannot count the loss twice.
                    if (T_Core.MyShip.team_HP.Get() > 0)
                    {
                        T_Core.MyShip.team_HP.Set(0);
                        Journal.Stat_Abordaged_fail += 1;
                    }

                    H_camera.ChangeCamera("H_Camera_Main");
                    // Defeat goes through the normal exit with camera change; the units are
                    // destroyed there.
                    ExitBoarding(true, true);
                }
                else if (enemyHP == 0)
                {
                    // Victory is any state with no living enemy HP, which is reached here even if
                    // allies are also down, because the defeat branch needs enemyHP > 0.
                    H_Sound_Music.PlayClipAt(VictoryCrowd, Personague.position, 0.9f, 0.7f, 5);

                    foreach (Skeleton unit in AllEnemOrAllay)
                    {
                        // Null entries are skipped because the array was built earlier and units
                        // may have been destroyed since.
                        if (unit == null || unit.HP <= 0) continue;
                        unit.Victory = 1;
                    }

                    BoardingFinished = true;
                    NewControlling.singletone.WasUnderBoarding = T_Core.MyShip.UnderAbordage;
                    // The repair button's blocker shows only when both sails and hull are at their
                    // maximum HP.
                    NewControlling.singletone.BRcannotRepair.SetActive((T_Core.MyShip.parus_HP.Get() == T_Core.MyShip.Max_HP_parus.Get() && T_Core.MyShip.case_HP.Get() == T_Core.MyShip.Max_HP_case.Get()));
                    // Crew across the four team slot types is summed; at or above __TeamMAX, the
                    // recruit button's blocker is shown.
                    int crewCount = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage);
                    crewCount += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon);
                    crewCount += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus);
                    crewCount += ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded);
                    NewControlling.singletone.BRcannotDobor.SetActive(crewCount >= ConfigPanel.__TeamMAX);
                    int trophyShipIndex = -1;
                    // The scan starts at index 30 of the goods list and stops at the first SHIP
                    // entry whose system index equals the captured ship's CaseIndex. That entry
                    // supplies the trophy icon.
                    for (int i = 30; i < ConfigPanel.Singleton.TowarListLoad.Tovars.Count; i++)
                    {
                        Tovar tovar = ConfigPanel.Singleton.TowarListLoad.Tovars[i];
                        if (tovar._Type == AWE_global.SlotType.SHIP && tovar._UnvrsalSysIndex == T_Core.MyShip.UnderAbordage.ParamsLink.CaseIndex)
                        {
                            trophyShipIndex = tovar._UnvrsalSysIndex + 1;
                            NewControlling.singletone.TrophyShipIcon.sprite = ConfigPanel.GetIconTovar(tovar);
                            break;
                        }
                    }
                    NewControlling.singletone.BoardingResult.SetActive(true);

                    // The cursor is freed for the result window, and confined to the game window
                    // only when the lock-cursor setting is on.
                    if (H_Settings.singletone.LockCursorInWindow.isOn)
                    {
                        Cursor.lockState = CursorLockMode.None;
                        Cursor.lockState = CursorLockMode.Confined;

                    }
                    else Cursor.lockState = CursorLockMode.None;

                    H_input.Show_Cursor();

                    Journal.Stat_Abordaged += 1;
                    // Credits the defeated ship's quest progress; it runs after the result window
                    // is shown and the stat is counted.
                    T_Core.MyShip.UnderAbordage.COuntItQuest(true, true, true);

                    // NoDeaths starts true in InitBoarding. While it is still true at victory,
                    // achievement counter 7 rises by one, up to 10, and the achievement unlocks on
                    // the step that reaches exactly 10.
                    if (NoDeaths)
                    {
                        if (H_Achieves.AchValue[7].Get() < 10)
                        {
                            H_Achieves.AchValue[7] += 1;
                            if (H_Achieves.AchValue[7].Get() == 10) H_Achieves.UnlockAchieve(7);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the land quest texts from localization keys built from Level_Type. ExitBoarding
    /// removes it from LanguageChanged when MAINLAND is set.
    /// </summary>
    void OnLanguageChanged()
    {
        LandQwestTitle.text = H_Localization.GetTextLang("Land_Title_" + Level_Type, string.Empty);
        LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_" + Level_Type, string.Empty);
        LandQwestCounterTitle.text = H_Localization.GetTextLang("Land_Cnt_" + Level_Type, string.Empty);
    }

    /// <summary>
    /// Switches from sailing into the on-deck boarding fight against T_Core.MyShip.UnderAbordage,
    /// which must be set before the call. The ship setup has to come before the unit spawning,
    /// which relies on the placed spawn points.
    /// </summary>
    public void InitBoarding()
    {
        FREE_EXPLORE = false;
        Totems.SetActive(false);
        // Level_Type -1 marks that no land quest is active, and the quest window is hidden.
        Level_Type = -1;
        LandQwestWin.SetActive(false);
        if (NewControlling.zoom) NewControlling.SetZoom(false);


        // Picks one of two boarding music tracks at random, each with about even odds.
        if (UnityEngine.Random.value > 0.5f) H_Sound_Music.playTrack(15);
        else H_Sound_Music.playTrack(16);

        CameraSetTimer = 0;


        // Resets all player combat state: weapon, attack, block, aim and the rapier animation
        // layer weight. It also sets the aggro radius, so nothing carries over from a previous
        // fight.
        Weapon = false;
        NoDeaths = true;
        Attack = 0;
        DamageAction = 0;
        showRapire = 0;
        Block = false;
        AIM = false;
        MinShootTimer = 0;
        AIM_breaked = false;
        showAimWeight = 0;
        showRapireWeight = 0;
        Pers.SetLayerWeight(1, 0);
        AgrRadius = 2.42f;
        BoardingFinished = false;

        ForcesBar.SetActive(true);
        Personague.gameObject.SetActive(true);



        JungleSound.Stop();
        BoardingSound.Play();

        SeaAmbient.volume = 0.22f;

        AbordageMode = true;
        PlayerDied = false;

        SeaReflector.enabled = false;

        // The lantern is shown at night, when DayProc is above 20 or below 8. At DayProc 22 or 5
        // it is on, at 12 it is off.
        Fonar.SetActive(NewGlobalMap.DayProc > 20 || NewGlobalMap.DayProc < 8);
        WOM_Fonar.SetActive(NewGlobalMap.DayProc > 20 || NewGlobalMap.DayProc < 8);


        // Own ship is stopped, made kinematic with its capsule collider and script disabled, and
        // squared to a zero rotation. This way the physics and ship logic cannot move the deck
        // while units fight on it.
        Ship Self = T_Core.MyShip;
        Self.Telegraph_LEFT.SetVisible(false);
        Self.Telegraph_RIGHT.SetVisible(false);
        Self.BoardingArea1.SetActive(false);
        Self.BoardingArea2.SetActive(false);
        Self.Ship_CurrentSpeed = 0;
        Self.Ship_TargetSpeed = 0;
        Self.JunkParusRefresh();
        Self.MinimizeSailsView();
        Self.GetComponent<Rigidbody>().isKinematic = true;
        Self.GetComponent<CapsuleCollider>().enabled = false;
        Self.enabled = false;
        Self.MyNewVisualTransform.localRotation = Quaternion.Euler(0, 0, 0);
        Self.MyVisualTransform.localRotation = Quaternion.Euler(90, 0, 0);
        Self.SetShipView(2);
        Self.transform.rotation = H_math.ZeroAngle;
        Self.MyFireSound.Pause();



        // The opponent is frozen the same way but rotated 180 degrees around Y, so the two ships
        // face opposite ways alongside each other.
        Ship Opponent = T_Core.MyShip.UnderAbordage;
        Opponent.Telegraph_LEFT.SetVisible(false);
        Opponent.Telegraph_RIGHT.SetVisible(false);
        Opponent.BoardingArea1.SetActive(false);
        Opponent.BoardingArea2.SetActive(false);
        Opponent.Ship_CurrentSpeed = 0;
        Opponent.Ship_TargetSpeed = 0;
        Opponent.GetComponent<Rigidbody>().isKinematic = true;
        Opponent.GetComponent<CapsuleCollider>().enabled = false;
        Opponent.enabled = false;
        Opponent.MyNewVisualTransform.localRotation = Quaternion.Euler(0, 0, 0);
        Opponent.MyVisualTransform.localRotation = Quaternion.Euler(90, 0, 0);
        Opponent.SetShipView(2);
        Opponent.transform.rotation = Quaternion.Euler(0, 180, 0);
        Opponent.MyFireSound.Pause();







        // Each ship's height comes from GetShipHeight for its hull index. The opponent's position
        // is own position plus both BoardingSizer local offsets, so the hulls meet at their
        // boarding sides.
        Vector3 pos = Self.transform.position;
        pos.y = GetShipHeight(Self.CaseIndex);
        Self.transform.position = pos;

        pos = Self.transform.position + Self.BoardingSizer.localPosition + Opponent.BoardingSizer.localPosition;

        pos.y = GetShipHeight(Opponent.CaseIndex);
        Opponent.transform.position = pos;
        PolygonCollider selfCollider = Self.boardingCollider;

        PolygonCollider opponentCollider = Opponent.boardingCollider;

        Vector3[] boardingArea;

        // Equal hulls use the own collider's boarding area. Different hulls use the smallest area
        // that fits against the opponent's collider.
        if (Self.CaseIndex == Opponent.CaseIndex) boardingArea = selfCollider.GetBoardingAreaAsPolygon();
        else boardingArea = selfCollider.GetSmallestBoardingAreaAsPolygon(opponentCollider);




        // The deck outline is saved so it can be restored after the temporary merging below.
        Vector3[] originalPoints = selfCollider.GetPoints();




        // The boarding area is joined to the own deck first, then the opponent's polygon,
        // transformed into this collider's space, is joined too. The wall collider is built from
        // that combined outline, so units can walk across both decks and the gap between them.
        List<Vector3> Path = selfCollider.FindPolygonUnion(boardingArea);
        selfCollider.SetPoints(Path.ToArray());
        Path = selfCollider.FindPolygonUnion(opponentCollider.GetPolygonTransformed(selfCollider));
        selfCollider.SetPoints(Path.ToArray());
        selfCollider.BuildWallCollider(Path.ToArray());

        // Restores the original deck points; only the built wall collider keeps the merged shape.
        selfCollider.SetPoints(originalPoints);


        // The player starts at the ship's first-person camera point, on Z 0, turned 180 degrees
        // with the smoothed rotation matched so the view doesn't swing in.
        Personague.position = T_Core.MyShip.FirstPersonCampos.position;
        pos = Personague.position;
        Personague.position = pos;
        SetZcoord(Personague, 0);

        ExplorCamera.Rot_X = 0;

        SmoothRot = Rot = 180;
        Personague.rotation = Quaternion.Euler(0, SmoothRot, 0);


        // Crew counts per rank, A1 to A5, come from the cargo and decide which prefab each ally
        // spawn point gets.
        int crewA1 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex);
        int crewA2 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex);
        int crewA3 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex);
        int crewA4 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex);
        int crewA5 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex);



        var useAllay = T_Core.MyShip;

        int teamHP = useAllay.team_HP.Get();
        int teamMax = useAllay.Max_HP_team.Get();

        // Ally unit HP starts at 120 and drops at each crew-health threshold. At 70% of max, the
        // 0.80 and 0.75 checks apply, giving 80; below 25% it bottoms out at 30.
        int unitHP = 120;
        if (teamHP < teamMax * 0.80f) unitHP -= 20;
        if (teamHP < teamMax * 0.75f) unitHP -= 20;
        if (teamHP < teamMax * 0.50f) unitHP -= 20;
        if (teamHP < teamMax * 0.40f) unitHP -= 15;
        if (teamHP < teamMax * 0.25f) unitHP -= 15;

        // Spawn points are filled from the highest rank down: the first crewA5 points get prefab 8
        // or 9, then A4 gets 6 or 7, and so on to A1 with prefab 1. Points past the total crew
        // stay empty, and crew beyond the point count are not spawned. The upper bound of
        // Random.Range on integers is excluded.
        for (int i = 0; i < T_Core.MyShip.CrewSpounPoints.childCount; i++)
        {
            GameObject unit = null;
            if (i < crewA5) unit = Instantiate(Singletone.CrewPrefab[UnityEngine.Random.Range(8, 10)], T_Core.MyShip.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
            else if (i < crewA5 + crewA4) unit = Instantiate(Singletone.CrewPrefab[UnityEngine.Random.Range(6, 8)], T_Core.MyShip.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
            else if (i < crewA5 + crewA4 + crewA3) unit = Instantiate(Singletone.CrewPrefab[UnityEngine.Random.Range(4, 6)], T_Core.MyShip.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
            else if (i < crewA5 + crewA4 + crewA3 + crewA2) unit = Instantiate(Singletone.CrewPrefab[UnityEngine.Random.Range(2, 4)], T_Core.MyShip.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
            else if (i < crewA5 + crewA4 + crewA3 + crewA2 + crewA1) unit = Instantiate(Singletone.CrewPrefab[1], T_Core.MyShip.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);

            if (unit != null)
            {
                unit.GetComponent<Skeleton>().Allay = true;
                unit.GetComponent<Skeleton>().HP = unitHP;
            }
        }






        //EnemyGenerate



        int enemyPerRank = T_Core.MyShip.UnderAbordage.CrewSpounPoints.childCount / 5;

        // Enemy ranks split the opponent's spawn points evenly, and A5 takes the remainder. With
        // 12 points each of A1 to A4 gets 2 and A5 gets 4, so indices 0 to 3 are the top rank.
        crewA1 = enemyPerRank;
        crewA2 = enemyPerRank;
        crewA3 = enemyPerRank;
        crewA4 = enemyPerRank;
        crewA5 = T_Core.MyShip.UnderAbordage.CrewSpounPoints.childCount - crewA1 - crewA2 - crewA3 - crewA4;


        


        var useEnemy = T_Core.MyShip.UnderAbordage;

        teamHP = useEnemy.team_HP.Get();
        teamMax = useEnemy.Max_HP_team.Get();

        // Enemy unit HP starts at 130 and every threshold takes 20, so a crew below 25% of max
        // gives 30.
        unitHP = 130;
        if (teamHP < teamMax * 0.80f) unitHP -= 20;
        if (teamHP < teamMax * 0.75f) unitHP -= 20;
        if (teamHP < teamMax * 0.50f) unitHP -= 20;
        if (teamHP < teamMax * 0.40f) unitHP -= 20;
        if (teamHP < teamMax * 0.25f) unitHP -= 20;






        if (T_Core.MyShip.UnderAbordage.CrewSpounPoints != null)
        {
            // The loop runs one index past the last spawn point. That extra index places an enemy
            // with prefab 10 just in front of the wheel. When FracIndex modulo 100 equals 1, every
            // spawn point gets CrewPrefabSkel instead and no wheel unit is made.
            for (int i = 0; i <= T_Core.MyShip.UnderAbordage.CrewSpounPoints.childCount; i++)
            {
                bool atWheel = false;
                GameObject unit = null;
                
                if (T_Core.MyShip.UnderAbordage.FracIndex % 100 != 1)
                {
                    if (i == T_Core.MyShip.UnderAbordage.CrewSpounPoints.childCount)
                    {
                        atWheel = true;
                        unit = Instantiate(Singletone.CrewPrefab[10], T_Core.MyShip.UnderAbordage.Wheel.transform.position - Vector3.forward * 0.1f, H_math.ZeroAngle);
                    }
                    else
                    {
                        if (i < crewA5) unit = Instantiate(Singletone.CrewPrefab[UnityEngine.Random.Range(8, 10)], T_Core.MyShip.UnderAbordage.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
                        else if (i < crewA5 + crewA4) unit = Instantiate(Singletone.CrewPrefab[UnityEngine.Random.Range(6, 8)], T_Core.MyShip.UnderAbordage.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
                        else if (i < crewA5 + crewA4 + crewA3) unit = Instantiate(Singletone.CrewPrefab[UnityEngine.Random.Range(4, 6)], T_Core.MyShip.UnderAbordage.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
                        else if (i < crewA5 + crewA4 + crewA3 + crewA2) unit = Instantiate(Singletone.CrewPrefab[UnityEngine.Random.Range(2, 4)], T_Core.MyShip.UnderAbordage.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
                        else if (i < crewA5 + crewA4 + crewA3 + crewA2 + crewA1) unit = Instantiate(Singletone.CrewPrefab[1], T_Core.MyShip.UnderAbordage.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
                    }
                }
                else
                {
                    if (i < T_Core.MyShip.UnderAbordage.CrewSpounPoints.childCount)
                    {
                        unit = Instantiate(Singletone.CrewPrefabSkel, T_Core.MyShip.UnderAbordage.CrewSpounPoints.GetChild(i).position + Vector3.up * 0.01f, H_math.ZeroAngle);
                    }
                }


                // Units whose Skeleton has no UnityHighlight are left with their prefab defaults
                // and are not set up as enemies.
                if (unit != null && unit.GetComponent<Skeleton>().UnityHighlight != null)
                {
                    unit.GetComponent<Skeleton>().Allay = false;

                    if (atWheel)
                        unit.GetComponent<Skeleton>().HP = (140 + unitHP) / 2f;
                    else unit.GetComponent<Skeleton>().HP = unitHP;


                    unit.GetComponent<Skeleton>().UnityHighlight.color = Color.red;

                    // Highlights are recoloured only when the highlight has a child. Units not in
                    // HumanMode get the green set and the rest get the red set; the loop assumes
                    // that child has at least 7 children.
                    if (unit.GetComponent<Skeleton>().UnityHighlight.transform.childCount > 0)
                    {
                        if (!unit.GetComponent<Skeleton>().HumanMode)
                        {
                            unit.GetComponent<Skeleton>().UnityHighlight.color = new Color32(68, 118, 0, 255);
                            unit.GetComponent<Skeleton>().UnityHighlight.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(83, 144, 0, 109);
                            for (int ii = 0; ii < 7; ii++) unit.GetComponent<Skeleton>().UnityHighlight.transform.GetChild(0).GetChild(ii).GetComponent<SpriteRenderer>().color = new Color32(75, 167, 0, 144);
                        }
                        else
                        {
                            unit.GetComponent<Skeleton>().UnityHighlight.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 109);
                            for (int ii = 0; ii < 7; ii++) unit.GetComponent<Skeleton>().UnityHighlight.transform.GetChild(0).GetChild(ii).GetComponent<SpriteRenderer>().color = new Color32(255, 16, 0, 144);
                        }
                    }
                }
            }
        }




        // Every Skeleton in the scene, allies and enemies, is gathered after spawning ends.
        // RefreshForcesBar and both exit paths depend on this array.
        AllEnemOrAllay = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];
        RefreshForcesBar();


        T_Core.MyShip.SetShipView(2);
        ExploreMode = true;
        H_camera.ChangeCamera("CameraEXPLORE");
        H_camera.CurCamera.Zoom = 0;
        H_input.Show_Cursor();
        Cursor.lockState = CursorLockMode.None;
        T_Core.MyShip.Ship_CurrentSpeed = 0;
        T_Core.MyShip.Ship_TargetSpeed = 0;
        T_Core.MyShip.JunkParusRefresh();
        Events.Singletone.enabled = false;

        // A short shadow distance and finer bias are set for the close deck view; both exit
        // methods put back 27 and 0.05.
        QualitySettings.shadowDistance = 1.5f;
        WeatherController.dirmain.shadowBias = 0.005f;

        // Whichever of the PC or mobile objects is active is scaled to (10,3,10) for this mode.
        if (T_Core.MySelf.SingletonePC.gameObject.activeSelf) T_Core.MySelf.SingletonePC.transform.localScale = new Vector3(10, 3, 10);
        else T_Core.MySelf.SingletoneMobile.transform.localScale = new Vector3(10, 3, 10);

        if (H_input.WaterQuality == 3)
        {
            if (AbordageMode) WaterUltra.singletone.SetWaterTo(1);
            else WaterUltra.singletone.SetWaterTo();
        }

        // Map, sailing control and sea UI scripts are disabled and their panels hidden, so their
        // input and updates stay off during the fight.
        NewGlobalMap.singletone.enabled = false;
        NewControlling.singletone.enabled = false;

        NEW_UI_aditional.singletone.enabled = false;
        NEW_UI_aditional.singletone.UI_town.SetActive(false);
        NEW_UI_aditional.singletone.UI_fight_controll.SetActive(false);
        NEW_UI_aditional.singletone.UI_fight.SetActive(false);
        NEW_UI_aditional.singletone.UI_morale.SetActive(false);
        NEW_UI_aditional.singletone.UI_artefact_btns.SetActive(false);
        NEW_UI_aditional.singletone.UI_conf.SetActive(false);
        NEW_UI_aditional.singletone.UI_journBtn.SetActive(false);
        NEW_UI_aditional.singletone.UI_SwitchToMap.SetActive(false);

        if (TUT.TUT_enabled) TUT.singletone.gameObject.SetActive(true);

        ShowExploreSelectScreen();
        UI_Target.gameObject.SetActive(false);
    }
    /// <summary>
    /// Leaves boarding or a mainland landing and restores sailing. ChangeCamera chooses whether to
    /// leave first person and reopen the world. Victory, together with ChangeCamera, decides
    /// whether a pending explore event is resolved as won.
    /// </summary>
    public void ExitBoarding(bool ChangeCamera = true, bool Victory = true)
    {
        SeaAmbient.volume = 0.22f;
        H_Sound_Music.playTrack(-1);
        // The exit-area object, if one was created, is destroyed immediately.
        if (ExitAreaInited) DestroyImmediate(ExitAreaInited);
        JungleSound.Stop();
        LandQwestWin.SetActive(false);
        // The language handler was only subscribed for a mainland landing, so it is unsubscribed
        // under the same condition.
        if (MAINLAND != null)
        {
            H_Localization.LanguageChanged -= new Action(OnLanguageChanged);
        }

        Winner = false;

        ExitTimer = 1;
        PistolSelected = null;
        if (AllEnemOrAllay != null)
            foreach (Skeleton u in AllEnemOrAllay) if (u != null) DestroyImmediate(u.gameObject);
        Personague.gameObject.SetActive(false);

        AbordageMode = false;

        ExploreMode = false;
        Auto_camera.singletone.enabled = true;

        T_Core.MyShip.BoardingArea1.SetActive(false);
        T_Core.MyShip.BoardingArea2.SetActive(false);
        // Every access to the opponent is null-checked, because this exit also serves landings
        // where no ship is boarded.
        if (T_Core.MyShip.UnderAbordage != null)
        {
            T_Core.MyShip.UnderAbordage.BoardingArea1.SetActive(false);
            T_Core.MyShip.UnderAbordage.BoardingArea2.SetActive(false);
        }

        if (ChangeCamera) H_camera.CurCamera.Exit_firstPerson();
        T_Core.MyShip.GetComponent<CapsuleCollider>().enabled = true;
        T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = false;
        T_Core.MyShip.enabled = true;
        if (T_Core.MyShip.UnderAbordage != null)
        {
            T_Core.MyShip.UnderAbordage.GetComponent<CapsuleCollider>().enabled = true;
            T_Core.MyShip.UnderAbordage.GetComponent<Rigidbody>().isKinematic = false;
            T_Core.MyShip.UnderAbordage.enabled = true;
            // The link is cleared in both directions: first the opponent's own UnderAbordage, then
            // MyShip's reference. The opponent must be used before MyShip.UnderAbordage is nulled.
            T_Core.MyShip.UnderAbordage.UnderAbordage = null;
            T_Core.MyShip.UnderAbordage.SetShipView(0);
            T_Core.MyShip.UnderAbordage = null;
        }

        T_Core.MyShip.SetShipView(0);
        // The boarding wall collider built in InitBoarding is cleared.
        T_Core.MyShip.boardingCollider.Clean();

        ForcesBar.SetActive(false);

        QualitySettings.shadowDistance = 27;
        WeatherController.dirmain.shadowBias = 0.05f;
        Events.Singletone.enabled = true;
        NewGlobalMap.singletone.enabled = true;
        NewControlling.singletone.enabled = true;
        NEW_UI_aditional.singletone.enabled = true;

        UI_Land.SetActive(false);
        // Health bar, animation layers, aim and reload state are reset to idle so the next fight
        // or landing starts fresh.
        UI_HP.value = 100;
        PlayerDied = false;
        Pers.SetTrigger("idle");
        showAimWeight = 0;
        showRapireWeight = 0;
        Pers.SetLayerWeight(1, 0);
        ImStandWalkRun = 0;
        MinShootTimer = 0;
        AIM_breaked = true;
        IK_hand.WeightIK = 0;
        AIM = false;
        MicroReload = 0;

        if (Auto_camera.FirstPerson && ChangeCamera) H_camera.CurCamera.Exit_firstPerson();

        // For a mainland landing, the extra scene is unloaded and the main scene made active
        // again. The ship is returned to its saved position and yaw, and the world is reopened or
        // cleared depending on ChangeCamera.
        if (MAINLAND != null)
        {
            MAINLAND = null;
            additionalData = null;
            SceneManager.UnloadSceneAsync(mainlandScene);
            SceneManager.SetActiveScene(mainScene);
            sceneLoaded = false;
            T_Core.MyShip.transform.position = ShipWasCoord;
            T_Core.MyShip.transform.rotation = Quaternion.Euler(0, ShipWasRot, 0);
            if (ChangeCamera) NewGlobalMap.singletone.OpenWorld(false, false);
            else NewGlobalMap.singletone.ClearOpenWorld();
        }

        // The pending explore answer is cleared in every case. It is marked as moved forward, with
        // the land quest's win and title keys, only when both ChangeCamera and Victory are true.
        if (ExploreAnsver != null)
        {
            if (ChangeCamera && Victory)
            {
                ExploreAnsver.Answer_FORVARD = true;
                Events.Singletone.NEW_DisablingEnablingEventsPoint(ExploreAnsver, false, false, "Land_Win_" + Level_Type, "Land_Title_" + Level_Type);
            }

            ExploreAnsver = null;

        }
    }



    /// <summary>
    /// Ends a free DLC landing without a black screen; ExitLandDLC calls it from its black-screen
    /// callback. currentIsland must be set, because it is used and then cleared at the end.
    /// </summary>
    public void sysExitDLCLanding()
    {
        JungleSound.Stop();
        H_Sound_Music.playTrack(-1);

        ExitTimer = 1;
        PistolSelected = null;
        if (AllEnemOrAllay != null)
            foreach (Skeleton u in AllEnemOrAllay) if (u != null) DestroyImmediate(u.gameObject);
        Personague.gameObject.SetActive(false);

        AbordageMode = false;
        ExploreMode = false;

        MiniMapDLC.SetActive(false);



        // DeltaCoordWrld is added to every island terrain, to the ship's position and its three
        // target positions, and to the player. Moving all of them by the same offset keeps their
        // positions relative to each other.
        int cnt = SingletonMonoBehaviour<MapController>.Instance.GetIslandsCount();

        for (int i = 0; i < cnt; i++)
        {
            Island wrldIsland = SingletonMonoBehaviour<MapController>.Instance.GetIsland(i);
            if (wrldIsland.terrainIniter != null)
            {
                wrldIsland.terrainIniter.transform.position += DeltaCoordWrld;
            }
        }


        T_Core.MyShip.PrevMustBeHere += DeltaCoordWrld;
        T_Core.MyShip.MustBeHereSmooth += DeltaCoordWrld;
        T_Core.MyShip.MustBeHere += DeltaCoordWrld;
        T_Core.MyShip.transform.position += DeltaCoordWrld;

        Personague.position += DeltaCoordWrld;

        var mpCtrl = SingletonMonoBehaviour<MapController>.Instance;
        // Chunk streaming is turned back on and the islands are refreshed around the map
        // controller's position.
        mpCtrl.SetChunksControllerActive(true);
        mpCtrl.UpdateIslands(mpCtrl.transform.position);


        Auto_camera.singletone.enabled = true;
        T_Core.MyShip.BoardingArea1.SetActive(false);
        T_Core.MyShip.BoardingArea2.SetActive(false);
        if (T_Core.MyShip.UnderAbordage != null)
        {
            T_Core.MyShip.UnderAbordage.BoardingArea1.SetActive(false);
            T_Core.MyShip.UnderAbordage.BoardingArea2.SetActive(false);
        }

        // First person is left only while the global map is not showing.
        if (!NewGlobalMap.MapShowed) H_camera.CurCamera.Exit_firstPerson();
        T_Core.MyShip.GetComponent<CapsuleCollider>().enabled = true;
        T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = false;
        T_Core.MyShip.enabled = true;
        T_Core.MyShip.SetShipView(0);

        QualitySettings.shadowDistance = 27;
        WeatherController.dirmain.shadowBias = 0.05f;
        Events.Singletone.enabled = true;
        NewGlobalMap.singletone.enabled = true;
        NewControlling.singletone.enabled = true;
        NEW_UI_aditional.singletone.enabled = true;

        UI_Land.SetActive(false);
        UI_HP.value = 100;
        PlayerDied = false;
        Pers.SetTrigger("idle");
        showAimWeight = 0;
        showRapireWeight = 0;
        Pers.SetLayerWeight(1, 0);
        ImStandWalkRun = 0;
        MinShootTimer = 0;
        AIM_breaked = true;
        IK_hand.WeightIK = 0;
        AIM = false;
        MicroReload = 0;


        if (!NewGlobalMap.MapShowed && Auto_camera.FirstPerson) H_camera.CurCamera.Exit_firstPerson();

        FREE_EXPLORE = false;

        currentIsland.ExitLandingAditionalSetup();
        currentIsland = null;
    }
    /// <summary>
    /// Leaves a free DLC landing behind a black screen; nothing happens while LockForChest is set.
    /// </summary>
    public void ExitLandDLC(bool ChangeCamera = true)
    {
        if (!LockForChest)
        {
            // The inited island detail's chunk controller is switched off, if the island and its
            // detail exist.
            if (currentIsland != null && currentIsland.GetInitedDetail != null)
            {
                currentIsland.GetInitedDetail.GetComponent<TerrianIniterDet>().GetChunksController.active = false;
            }

            // BoardingFinished is set so RefreshForcesBar's outcome checks stay off from this
            // point on.
            BoardingFinished = true;
            ExitToShipFromFreeLanding.SetActive(false);

            // The camera switch and the teardown in sysExitDLCLanding are passed as the callback
            // to the black screen.
            H_Core.H_delegate afterBlackScreen = delegate ()
                                    {
                                        H_camera.ChangeCamera("H_Camera_Main");
                                        sysExitDLCLanding();
                                        return;
                                    };
            H_blackScreen.CallBlackScreen(afterBlackScreen);
            Resources.UnloadUnusedAssets();

        }
    }
}
