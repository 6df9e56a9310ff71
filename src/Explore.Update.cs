/*
 * Runs the per-frame logic for landing and boarding play, switching on ExploreMode. While
 * ExploreMode is off, it waits for the ship to reach an active island landing or for
 * ExploreSignal, clears the sea scene and starts a load behind the black screen. While it is on,
 * it handles UI hotkeys, shadows, the death sequence and, unless paused or dead, camera and body
 * rotation, proximity-based equipping, artillery timers and reloads. After either branch, it
 * clears the one-frame UI button signals and checks exit, door, escape and totem areas. It then
 * evaluates the level's win rule every half second and, in free explore, undoes moves onto terrain
 * with too steep a height change.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public partial class Explore : MonoBehaviour
{
    /// <summary>
    /// Everything here works on fields of this partial class shared with the other Explore methods
    /// it calls. The order matters: the UI button signals read in the middle branch are cleared
    /// only after every reader has run.
    /// </summary>
    void Update()
    {
        // Steps that apply to landing and boarding alike, run before the per-mode split further
        // down.
        if (ExploreMode)
        {
            // Hotkeys react only while the global map and the listed UI panels are closed, so
            // presses made over those panels are ignored.
            if (!NewGlobalMap.MapShowed && !NEW_UI_aditional.singletone.UI_trum_storage_market.activeSelf && !NEW_UI_aditional.singletone.UI_conf_team.activeSelf && !NEW_UI_aditional.singletone.UI_conf_skill.activeSelf)
            {
                // Each action is bound to two KeysArray slots joined by OR, so either binding
                // works. GetKeyDown fires once per press, not while held.
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[38]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[39]))
                {
                    NEW_UI_aditional.ToggleUiDisplay();
                    // UI_Land copies the resulting active state of the NEW_UI_aditional object, so
                    // both show or hide together.
                    UI_Land.SetActive(NEW_UI_aditional.singletone.gameObject.activeSelf);
                }

                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[40]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[41]))
                {
                    H_Core.ToggleSlowMo();
                }
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[42]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[43]))
                {
                    H_camera.ToggleFreeCamera();
                }
            }
            // The setting is polled every frame outside boarding. Only the None/Soft pair is ever
            // switched here, so any other shadow type set elsewhere is left untouched.
            if (!AbordageMode)
            {
                if (H_Settings.singletone.ShadowsLanding.isOn && WeatherController.dirmain.shadows == LightShadows.None)
                {
                    WeatherController.dirmain.shadows = LightShadows.Soft;
                }
                if (!H_Settings.singletone.ShadowsLanding.isOn && WeatherController.dirmain.shadows == LightShadows.Soft)
                {
                    WeatherController.dirmain.shadows = LightShadows.None;
                }
            }

            // Death sequence. CameraSetTimer counts up only while below 5. The first frame it
            // passes 3.5, it is set to 5.5, which stops the counting and makes the block below run
            // once, about 3.5 s after PlayerDied became true, assuming the timer started at 0.
            if (PlayerDied && CameraSetTimer < 5)
            {
                CameraSetTimer += Time.deltaTime;
                if (CameraSetTimer > 3.5f)
                {
                    CameraSetTimer = 5.5f;
                    // The door trigger is removed so the door proximity check later in Update
                    // cannot open gates after death.
                    if (DoorOpenAreaInited != null)
                    {
                        DestroyImmediate(DoorOpenAreaInited);
                    }
                    Winner = false;
                    // In boarding, the view switches to the killed camera, placed at the own
                    // ship's position but at the height of its first crew spawn point. The cursor
                    // is then freed for menus.
                    if (AbordageMode)
                    {
                        UI_Target.gameObject.SetActive(false);
                        H_camera.ChangeCamera("H_Camera_Killed");
                        Vector3 KilledCamPos = T_Core.MyShip.transform.position;
                        KilledCamPos.y = T_Core.MyShip.CrewSpounPoints.GetChild(0).position.y;
                        Auto_camera.singletone.transform.position = KilledCamPos;
                        // With the lock-in-window option on, the cursor ends up confined to the
                        // window; otherwise it is fully unlocked. H_input.Show_Cursor runs in both
                        // cases.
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
                    else
                    {
                        // Outside boarding, the ship respawns and BoardingFinished is set.
                        // Together with PlayerDied, this flag also lets the exit-area checks
                        // further down fire without the player reaching the exit.
                        Ship.PlayerRespoun();
                        BoardingFinished = true;
                        if (FREE_EXPLORE)
                        {
                            sysExitDLCLanding();
                        }
                        // This delegate is handed to ShowMap and runs only when ShowMap invokes
                        // it. It leaves boarding, clears the open world, saves, and sets the map
                        // flags for port entry, map movement and loot spawning.
                        H_Core.H_delegate LeaveToMap = delegate
                        {
                            ExitBoarding(false, true);
                            NewGlobalMap.singletone.ClearOpenWorld();
                            H_Core.GLOBAL_SAVE(false, true, true);
                            AdvCnfg.RequirePortEnter = true;
                            NewGlobalMap.AnyMapMovement = true;
                            NewGlobalMap.AllowSpounLoot = true;
                        };
                        NewGlobalMap.singletone.ShowMap(true, LeaveToMap);
                    }

                }
            }
        }
        // Sea phase. There are two ways into land play: arriving at an island's landing point, or
        // ExploreSignal (plus cheat input).
        if (!ExploreMode)
        {
            // The scan runs only with no fight UI, on map number 3, with a MapController present
            // and no island chosen yet. Because currentIsland is set on a match, later frames skip
            // the scan.
            if(NEW_UI_aditional.singletone.UI_fight.activeSelf == false && NewGlobalMap.CurrentMapNumber == 3 && SingletonMonoBehaviour<MapController>.Instance != null && currentIsland == null)
            {
                int IslandCount = SingletonMonoBehaviour<MapController>.Instance.GetIslandsCount();
                for (int i = 0; i < IslandCount; i++)
                {
                    Island island = SingletonMonoBehaviour<MapController>.Instance.GetIsland(i);
                    if (island.terrainIniter != null && island.terrainIniter.NearestLanding != null && island.terrainIniter.NearestLanding.gameObject.activeSelf)
                    {
                        // The comparison uses squared distance, so 0.7 means a real distance below
                        // about 0.837 units (the square root of 0.7).
                        float landingDist = (T_Core.MyShip.transform.position - island.terrainIniter.NearestLanding.transform.position).sqrMagnitude;
                        if (landingDist < 0.7f)
                        {
                            currentIsland = island.terrainIniter;
                            // The sea scene is cleared before loading: speed goes back to 1, the
                            // speed-up button is hidden, all ships are destroyed and every
                            // reparentIt loot object is destroyed.
                            H_Core.SetSlowMo(1f);
                            NEW_UI_aditional.singletone.UI_fight_victory_speedUP.SetActive(false);
                            DestroyAllShips();
                            foreach(reparentIt loot in FindObjectsOfType(typeof(reparentIt)))
                            {
                                Destroy(loot.gameObject);
                            }
                            // ConnectedToTerrian is the terrain later used by SetZcoordTerra for
                            // shell placement and for the free-explore height guard at the end of
                            // Update.
                            ConnectedToTerrian = currentIsland.terrain;
                            H_Core.H_delegate LoadIsland = delegate {
                                LoadIslandScene();
                            };
                            SpounFX = false;
                            // LoadIslandScene runs only through this callback, once the black
                            // screen calls it. SpounFX is cleared before that.
                            H_blackScreen.CallBlackScreen(LoadIsland);
                        }
                    }
                }
            }

            // ExploreSignal is reset at once, so a single signal starts the landing load only
            // once. With cheats on, the X key or CheatSignal triggers the same path.
            if (ExploreSignal || (H_Core.CHEATS && (Input.GetKeyDown(KeyCode.X) || CheatSignal)))
            {
                ExploreSignal = false;
                H_Core.SetSlowMo(1f);
                NEW_UI_aditional.singletone.UI_fight_victory_speedUP.SetActive(false);
                DestroyAllShips();
                foreach (reparentIt loot in FindObjectsOfType(typeof(reparentIt)))
                {
                    Destroy(loot.gameObject);
                }
                SpounFX = false;
                H_Core.H_delegate LoadLanding = delegate 
                {
                    LandingLoad();
                };
                // The quest-win object is shown only for quest landings, not in free explore.
                if (!FREE_EXPLORE)
                {
                    LandQwestWin.SetActive(true); 
                }
                H_blackScreen.CallBlackScreen(LoadLanding);
            }
        }
        else
        {
            // While the pistol panel is open, the cursor is shown and unlocked once; later frames
            // skip this because the lock state is already None. All character steering below is
            // skipped.
            if (UI_PistolsPanel.gameObject.activeSelf)
            {
                if (Cursor.lockState != CursorLockMode.None)
                {
                    H_input.Show_Cursor();
                    Cursor.lockState = CursorLockMode.None;
                }
            }
            else if (!H_Core.Pause && !PlayerDied)
            {
                PimpaOffset.x = 0;
                PimpaOffset.y = 0;
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[18]])
                {
                    PimpaOffset.x = -50;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[19]])
                {
                    PimpaOffset.x = 50;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[16]])
                {
                    PimpaOffset.y = 50;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[17]])
                {
                    PimpaOffset.y = -50;
                }
                // Raw mouse deltas are scaled by DivMultiplier, with X weighted 20 and Y weighted
                // 10, before the sensitivity factor is applied below.
                float MouseXMov = Input.GetAxis("Mouse X") * H_input.DivMultiplier * 20f;
                float MouseYMov = Input.GetAxis("Mouse Y") * H_input.DivMultiplier * 10f;
                // Mouse look is zeroed while the reward, market, team or skill panel is open, or
                // the camera is free. The gamepad turn additions below still apply.
                if(NEW_UI_aditional.singletone.UI_evnt_revard.activeSelf || NEW_UI_aditional.singletone.UI_trum_storage_market.activeSelf || NEW_UI_aditional.singletone.UI_conf_team.activeSelf || NEW_UI_aditional.singletone.UI_conf_skill.activeSelf || H_camera.CameraFree)
                {
                    MouseXMov = 0;
                    MouseYMov = 0;
                }
                // Gamepad turning adds 0.2 per second while aiming and 0.9 per second otherwise,
                // giving finer control when aiming. Vertical turning below uses 0.3 per second in
                // both cases.
                if (AIM)
                {
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[20]])
                    {
                        MouseXMov += 0.2f * Time.deltaTime;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[21]])
                    {
                        MouseXMov -= 0.2f * Time.deltaTime;
                    }
                }
                else
                {
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[20]])
                    {
                        MouseXMov += 0.9f * Time.deltaTime;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[21]])
                    {
                        MouseXMov -= 0.9f * Time.deltaTime;
                    }
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[22]])
                {
                    MouseYMov -= 0.3f * Time.deltaTime;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[23]])
                {
                    MouseYMov += 0.3f * Time.deltaTime;
                }


                // Sensitivity is 120 × (0.7 + Cam.value), and the inversion toggles only flip the
                // sign. For example, with gamepad turning alone, not aiming, 1/60 s frames and
                // Cam.value 0.3: MouseXMov is 0.015 per frame, so Rot changes by 0.015 × 120 × 1.0
                // = 1.8 degrees per frame, or 108 per second.
                if (H_Settings.singletone.InvY.isOn)
                {
                    RotCZ += MouseYMov * 120 * (0.7f + H_Settings.singletone.Cam.value);
                }
                else
                {
                    RotCZ -= MouseYMov * 120 * (0.7f + H_Settings.singletone.Cam.value);
                }
                if (H_Settings.singletone.InvX.isOn)
                {
                    Rot -= MouseXMov * 120 * (0.7f + H_Settings.singletone.Cam.value);
                }
                else
                {
                    Rot += MouseXMov * 120 * (0.7f + H_Settings.singletone.Cam.value);
                }

                // Camera pitch is clamped to the range -28 to 9.5 before it is passed to
                // ExplorCamera.Rot_X.
                if (RotCZ > 9.5f)
                {
                    RotCZ = 9.5f;
                }
                if (RotCZ < -28)
                {
                    RotCZ = -28;
                }
                ExplorCamera.Rot_X = RotCZ;

                // SmoothRot is stepped toward Rot three times per frame, and the body yaw uses
                // SmoothRot, not Rot directly. Removing calls changes how quickly the body follows
                // the camera.
                H_math.AngularFlow_GRAD(ref SmoothRot, Rot, 1, 2, false);
                H_math.AngularFlow_GRAD(ref SmoothRot, Rot, 1, 2, false);
                H_math.AngularFlow_GRAD(ref SmoothRot, Rot, 1, 2, false);

                Personague.rotation = Quaternion.Euler(0, SmoothRot, 0);
                // SubRot is the body's turn relative to Personague. While aiming or holding a
                // weapon, it eases back to 0 so the body faces along the camera.
                if (AIM || Weapon)
                {
                    H_math.AngularFlow_GRAD(ref SubRot, 0, 1, 2, false);
                    H_math.AngularFlow_GRAD(ref SubRot, 0, 1, 2, false);
                }
                else
                {
                    // Without a weapon, SubRot eases toward an angle picked from held direction
                    // input. KeysArray 2/12 or pad x below -20 selects the negative side, and
                    // KeysArray 3/13 or pad x above 20 the positive side. Combined with KeysArray
                    // 0/10 (pad y above 20), the target is ±45; combined with KeysArray 1/11 (pad
                    // y below -20), ±135; alone, ±90. For example, KeysArray[3] with KeysArray[0]
                    // gives 45.
                    if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[2]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[12]) || PimpaOffset.x < -20)
                    {
                        if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[0]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[10]) || PimpaOffset.y > 20)
                        {
                            H_math.AngularFlow_GRAD(ref SubRot, -45, 1, 2, false);
                            H_math.AngularFlow_GRAD(ref SubRot, -45, 1, 2, false);
                        }
                        else
                        {
                            if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[1]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[11]) || PimpaOffset.y < -20)
                            {
                                H_math.AngularFlow_GRAD(ref SubRot, -135, 1, 2, false);
                                H_math.AngularFlow_GRAD(ref SubRot, -135, 1, 2, false);
                            }
                            else
                            {
                                H_math.AngularFlow_GRAD(ref SubRot, -90, 1, 2, false);
                                H_math.AngularFlow_GRAD(ref SubRot, -90, 1, 2, false);
                            }
                        }
                    }
                    else
                    {
                        if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[3]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[13]) || PimpaOffset.x > 20)
                        {
                            if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[0]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[10]) || PimpaOffset.y > 20)
                            {
                                H_math.AngularFlow_GRAD(ref SubRot, 45, 1, 2, false);
                                H_math.AngularFlow_GRAD(ref SubRot, 45, 1, 2, false);
                            }
                            else
                            {
                                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[1]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[11]) || PimpaOffset.y < -20)
                                {
                                    H_math.AngularFlow_GRAD(ref SubRot, 135, 1, 2, false);
                                    H_math.AngularFlow_GRAD(ref SubRot, 135, 1, 2, false);
                                }
                                else
                                {
                                    H_math.AngularFlow_GRAD(ref SubRot, 90, 1, 2, false);
                                    H_math.AngularFlow_GRAD(ref SubRot, 90, 1, 2, false);
                                }
                            }
                        }
                        else
                        {
                            // Backward-only input targets -180 or 180, whichever has the same sign
                            // as the current SubRot (0 counts as negative). The ease therefore
                            // runs to the numerically nearer of the two equal facings.
                            if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[1]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[11]) || PimpaOffset.y < -20)
                            {
                                if (SubRot <= 0)
                                {
                                    H_math.AngularFlow_GRAD(ref SubRot, -180, 1, 2, false);
                                    H_math.AngularFlow_GRAD(ref SubRot, -180, 1, 2, false);
                                }
                                else
                                {
                                    H_math.AngularFlow_GRAD(ref SubRot, 180, 1, 2, false);
                                    H_math.AngularFlow_GRAD(ref SubRot, 180, 1, 2, false);
                                }
                            }
                            else
                            {
                                // With no direction held, the body eases back to 0, facing the
                                // camera direction.
                                H_math.AngularFlow_GRAD(ref SubRot, 0, 1, 2, false);
                                H_math.AngularFlow_GRAD(ref SubRot, 0, 1, 2, false);
                            }
                        }
                    }
                }

                // During an attack, block or damage action, horizontal mouse movement also feeds
                // CameraOffset at 80 × sensitivity with the opposite sign to Rot. This partly
                // cancels the parent turn on the sub-rotated body.
                if (Attack != 0 || BlockAction != 0 || DamageAction != 0)
                {
                    if (H_Settings.singletone.InvX.isOn)
                    {
                        CameraOffset += MouseXMov * 80f * (0.7f + H_Settings.singletone.Cam.value);
                    }
                    else
                    {
                        CameraOffset -= MouseXMov * 80f * (0.7f + H_Settings.singletone.Cam.value);
                    }
                }
                else
                {
                    // When the action ends, the offset is folded into SubRot and cleared. SubRot +
                    // CameraOffset, and so the shown angle, stays the same on that frame.
                    if (CameraOffset != 0)
                    {
                        SubRot += CameraOffset;
                        CameraOffset = 0;
                    }
                }

                PersonagueSubRot.localRotation = Quaternion.Euler(0, SubRot + CameraOffset, 0);

                // EnemyNear is the wanted armed state, recomputed about once a second below.
                // EquipToggle is called on every frame that it disagrees with Weapon.
                if (EnemyNear != Weapon)
                {
                    EquipToggle();
                }

                CharacterControls();
                SetZcoord(Personague, 0, true);
                FoliageReactOnIt[1].transform.position = Vector3.zero;
                // Cheat key G opens the gates directly.
                if (H_Core.CHEATS)
                {
                    if (Input.GetKeyDown(KeyCode.G))
                    {
                        OpenGates();
                    }
                }
                // Proximity checks, artillery and reloads run only when not locked on a chest and
                // with the boarding result hidden. Otherwise, only the cannon refill in the
                // else-if below continues.
                if (!LockForChest && !NewControlling.singletone.BoardingResult.activeSelf)
                {
                    // EquipUnequipDecide times the proximity scan. When it passes 1 s, it resets
                    // to 0 and EnemyNear is rebuilt from false, so the armed state can lag input
                    // by up to about a second.
                    EquipUnequipDecide += Time.deltaTime;
                    if (EquipUnequipDecide > 1)
                    {
                        EquipUnequipDecide = 0;
                        EnemyNear = false;
                        // Any active, living hostile Skeleton within about 0.837 (squared 0.7)
                        // makes the player arm; the scan stops at the first match.
                        foreach (Skeleton fighter in AllEnemOrAllay){if (fighter != null && fighter.gameObject.activeSelf &&  !fighter.Allay && fighter.HP > 0) { float dist = (fighter.transform.position - Personague.position).sqrMagnitude; if (dist < 0.7f) { EnemyNear = true; break; } } }
                        bool ChestsCollision = false;
                        // Outside boarding, with no enemy near, an unopened chest within about
                        // 0.141 (squared 0.02) sets ChestsCollision. That skips the foliage and
                        // level-2 checks, so the player stays unarmed next to a chest.
                        if (!EnemyNear && !AbordageMode){foreach (ChestOpening chest in AllChests) { if (chest != null && !chest.Take1) { float dist = (chest.OpenArea.position - Personague.position).sqrMagnitude; if (dist < 0.02f) { ChestsCollision = true; break; } } }}
                        // Living, active foliage within about 0.173 (squared 0.03) also counts as
                        // a reason to arm. AllFoliageDestr may be null, and then this is skipped.
                        if (!ChestsCollision && !AbordageMode && AllFoliageDestr != null)
                        {
                            foreach (FoliageDestr foliage in AllFoliageDestr)
                            {
                                if (foliage != null && foliage.gameObject.activeSelf && foliage.HP > 0)
                                {
                                    float dist = (foliage.transform.position - Personague.position).sqrMagnitude;
                                    if (dist < 0.03f) { EnemyNear = true; break; }
                                }
                            }
                        }

                        // On level type 2 before the win, standing beyond z = 1.98 forces the
                        // armed state, unless a chest is close.
                        if (!ChestsCollision && Level_Type == 2 && !Winner)
                        {
                            if (Personague.position.z > 1.98f)
                            {
                                EnemyNear = true;
                            }
                        }
                    }

                    // Level type 8 fort barrage. The volley timer passes 8 s and is reset to a
                    // random -1 to 1, so volleys come about every 7 to 9 s. Each volley needs
                    // LandFortHP above 0.
                    if (Level_Type == 8)
                    {
                        // Follow-up fort shells run before the volley timer below, so a fresh
                        // volley's follow-ups start no earlier than the next frame. Each one lands
                        // within ±0.4 × Scaler of the player's current position, 0.15 to 0.6 s
                        // apart.
                        if(FortShootUsCount > 0)
                        {
                            FortShootUsSubTimer -= Time.deltaTime;
                            if(FortShootUsSubTimer < 0)
                            {
                                FortShootUsCount--;
                                FortShootUsSubTimer = UnityEngine.Random.Range(0.15f, 0.6f);
                                // The point starts slightly ahead of and 2 × Scaler above the
                                // player. Its y is then replaced by the ground height from
                                // SetZcoord plus 0.00119, so the marker sits just above the
                                // surface.
                                trace = Personague.position + Personague.forward * 0.02f + Vector3.up * 2 * Scaler;
                                trace.x += UnityEngine.Random.Range(-0.4f, 0.4f) * Scaler;
                                trace.z += UnityEngine.Random.Range(-0.4f, 0.4f) * Scaler;
                                trace.y = SetZcoord(trace) + 0.00119f;
                                GameObject shell = Instantiate(HitFromShipTelegraph, trace, H_math.ZeroAngle);
                                shell.GetComponent<LandShoot>().FromFort = true;
                            }
                        }


                        FortShootUsTimer += Time.deltaTime;
                        if(FortShootUsTimer > 8)
                        {
                            FortShootUsTimer = UnityEngine.Random.Range(-1f, 1f);
                            if(LandFortHP > 0)
                            {
                                trace = Personague.position + Personague.forward * 0.02f + Vector3.up * 2 * Scaler;
                                trace.x += UnityEngine.Random.Range(-0.02f, 0.02f) * Scaler;
                                trace.z += UnityEngine.Random.Range(-0.02f, 0.02f) * Scaler;
                                trace.y = SetZcoord(trace) + 0.00119f;
                                FortShootUsSubTimer = UnityEngine.Random.Range(0.15f, 0.6f);
                                // The integer Random.Range excludes its upper bound, so each
                                // volley queues 3 or 4 follow-ups after the first tight shell.
                                FortShootUsCount = UnityEngine.Random.Range(3,5);
                                GameObject shell = Instantiate(HitFromShipTelegraph, trace, H_math.ZeroAngle);
                                shell.GetComponent<LandShoot>().FromFort = true;
                            }
                        }
                    }

                    // Follow-up strikes from the player's own cannon shot. On a fort level with
                    // the fort alive, each one hits a random child of FortShootTo at double scale,
                    // turned 90 degrees on X. Otherwise, each one moves ±0.35 × Scaler from the
                    // previous trace, so the strikes walk outward from the first impact.
                    if (setSeveralCnt > 0)
                    {
                        setSeveral -= Time.deltaTime;
                        if (setSeveral < 0)
                        {
                            setSeveralCnt--;
                            if (Level_Type == 8 && LandFortHP > 0)
                            {
                                setSeveral = UnityEngine.Random.Range(0.15f, 0.6f);
                                trace = FortShootTo.transform.GetChild(UnityEngine.Random.Range(0, FortShootTo.transform.childCount)).position;
                                GameObject shell = Instantiate(HitFromShipTelegraph, trace, Quaternion.Euler(90,0,0));
                                shell.transform.localScale *= 2f;
                            }
                            else
                            {
                                setSeveral = UnityEngine.Random.Range(0.15f, 0.6f);
                                trace.x += UnityEngine.Random.Range(-0.35f, 0.35f) * Scaler;
                                trace.z += UnityEngine.Random.Range(-0.35f, 0.35f) * Scaler;
                                // In free explore, the height comes from the connected terrain via
                                // SetZcoordTerra; otherwise it comes from SetZcoord. Both add the
                                // same 0.00119 lift.
                                if (FREE_EXPLORE)
                                {
                                    trace = SetZcoordTerra(trace, ConnectedToTerrian, 0.00119f, false);
                                }
                                else
                                {
                                    trace.y = SetZcoord(trace) + 0.00119f;
                                }
                                Instantiate(HitFromShipTelegraph, trace, H_math.ZeroAngle);
                            }
                        }
                    }

                    // Cannons fire only outside boarding and with a full reload bar, by key, UI
                    // button signal or gamepad. Firing empties the bar and dims the icon to 0.7
                    // white.
                    if (!AbordageMode && CanonsReload.fillAmount >= 1)
                    {
                        if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[4]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[14]) || UIBTN_SignalCanons || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[12]])
                        {
                            if (Level_Type == 8 && LandFortHP > 0)
                            {
                                CanonsIcon.color = Color.white * 0.7f;
                                CanonsReload.fillAmount = 0;
                                trace = FortShootTo.transform.GetChild(UnityEngine.Random.Range(0,FortShootTo.transform.childCount)).position;
                                setSeveral = UnityEngine.Random.Range(0.15f, 0.6f);
                                // A fort shot is 1 shell plus 7 follow-ups, 8 in total, all on
                                // FortShootTo children.
                                setSeveralCnt = 7;
                                GameObject shell = Instantiate(HitFromShipTelegraph, trace, Quaternion.Euler(90, 0, 0));
                                shell.transform.localScale *= 2f;
                            }
                            else
                            {
                                // In free explore, the shot needs the own ship within about 23.98
                                // units (squared 575) of the player. Otherwise a "too far" notice
                                // is shown and the bar is not spent.
                                bool AimOk = true;
                                if (FREE_EXPLORE)
                                {
                                    float shipDist = (T_Core.MyShip.transform.position - Personague.position).sqrMagnitude;
                                    AimOk = shipDist < 575f;
                                }
                                if (AimOk)
                                {
                                    CanonsIcon.color = Color.white * 0.7f;
                                    CanonsReload.fillAmount = 0;
                                    trace = Personague.position + Personague.forward * 0.65f * Scaler + Vector3.up * 2 * Scaler;
                                    trace.x += UnityEngine.Random.Range(-0.07f, 0.07f) * Scaler;
                                    trace.z += UnityEngine.Random.Range(-0.07f, 0.07f) * Scaler;
                                    if (FREE_EXPLORE)
                                    {
                                        trace = SetZcoordTerra(trace, ConnectedToTerrian, 0.00119f, false);
                                    }
                                    else
                                    {
                                        trace.y = SetZcoord(trace) + 0.00119f;
                                    }
                                    setSeveral = UnityEngine.Random.Range(0.15f, 0.6f);
                                    // A normal shot lands about 0.65 × Scaler ahead with ±0.07 ×
                                    // Scaler scatter, followed by 4 walking follow-ups, 5 shells
                                    // in total.
                                    setSeveralCnt = 4;
                                    Instantiate(HitFromShipTelegraph, trace, H_math.ZeroAngle);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar");
                                }
                            }
                        }
                    }
                    else
                    {
                        // This runs whenever the firing condition fails, including during
                        // boarding. The bar gains 0.05 per second, so it takes 20 s from empty to
                        // full, and the icon returns to white when full.
                        CanonsReload.fillAmount += 0.05f * Time.deltaTime;
                        if (CanonsReload.fillAmount >= 1)
                        {
                            CanonsIcon.color = Color.white;
                        }
                    }

                    // Pistol reload rises by 1 / PistolSelected.Reload per second and is capped at
                    // 1. For example, a pistol with Reload 2 goes from 0 to full in 2 s, and at 1
                    // NeedReload clears and the shoot icon turns white.
                    if (PistolSelected != null)
                    {
                        H_math.Fade(ref MicroReload,0,1,false);
                        if (NeedReload)
                        {
                            Reload += (1f / PistolSelected.Reload) * Time.deltaTime;
                            if (Reload >= 1)
                            {
                                NeedReload = false;
                                Reload = 1;
                                UI_ShootIcon.color = Color.white;
                            }
                        }
                        UI_ShootReload.fillAmount = Reload;
                    }
                } // *** Fire Taymer and control;
                else if (!AbordageMode && CanonsReload.fillAmount < 1)
                {
                    // While a chest lock or the boarding result blocks the main branch, the cannon
                    // bar still refills outside boarding at the same 20 s rate.
                    CanonsReload.fillAmount += 0.05f * Time.deltaTime;
                    if (CanonsReload.fillAmount >= 1)
                    {
                        CanonsIcon.color = Color.white;
                    }
                }
            }
            else
            {
                // When paused or dead, CharacterControls still runs, but camera, rotation and
                // combat steps are skipped.
                CharacterControls();
            }
        }
        // UI button signals are one-frame pulses: they are cleared after all readers in this
        // Update. A button press is therefore seen only until the end of the next Update.
        UIBTN_SignalAttakc = false;
        UIBTN_SignalCanons = false;
        UIBTN_SignalW = false;
        UIBTN_SignalA = false;
        UIBTN_SignalS = false;
        UIBTN_SignalD = false;
        UIBTN_SignalSLOW_walk = false;
        // Exit to ship logic
        if (FREE_EXPLORE)
        {
            // In free explore, the exit prompt allows leaving by key or gamepad while
            // ExitToShipFromFreeLanding is shown.
            if (ExitToShipFromFreeLanding.activeSelf)
            {
                if (Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[9]) || Input.GetKeyDown((KeyCode)H_Settings.singletone.KeysArray[19]) || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[13]])
                {
                    ExitLandDLC();
                }
            }
            if (TerrianIniter.NearestExitLanding != null)
            {
                ExitTimer += Time.deltaTime;
                // The exit point is the third child of NearestExitLanding. Coming within about
                // 0.055 (squared 0.003) of it, or being dead after boarding has finished, leaves
                // the landing.
                float dist = (TerrianIniter.NearestExitLanding.GetChild(2).position - Personague.position).sqrMagnitude;
                if (dist < 0.003f || (PlayerDied && BoardingFinished))
                {
                    ExitLandDLC();
                }
            }
        }
        else
        {
            // Quest landings leave through ExitAreaInited under the same 0.055 radius or death
            // rule. The main camera is restored before ExitBoarding.
            if (ExitAreaInited != null)
            {
                ExitTimer += Time.deltaTime;
                float dist = (ExitAreaInited.transform.position - Personague.position).sqrMagnitude;
                if (dist < 0.003f || (PlayerDied && BoardingFinished))
                {
                    H_camera.ChangeCamera("H_Camera_Main");
                    ExitBoarding();
                }
            }
        }

        // Reaching the door trigger opens the gates. DestroyImmediate makes the reference compare
        // equal to null at once, so this fires only once per trigger.
        if (DoorOpenAreaInited != null)
        {
            float dist = (DoorOpenAreaInited.transform.position - Personague.position).sqrMagnitude;
            if (dist < 0.003f)
            {
                OpenGates();
                DestroyImmediate(DoorOpenAreaInited);
            }
        }

        // The escape point works only when unarmed and within 0.05 (squared 0.0025). It is
        // deactivated first, so the exit sequence runs once. The player leaves with
        // PlayerExitFromLocation set and event points refreshed.
        if (Escaper != null && Escaper.gameObject.activeSelf)
        {
            float dist = (Escaper.position - Personague.position).sqrMagnitude;
            if (dist < 0.0025f && !Weapon)
            {
                Escaper.gameObject.SetActive(false);
                if (dist < 0.003f || (PlayerDied && BoardingFinished))
                {
                    PlayerExitFromLocation = true;
                    H_camera.ChangeCamera("H_Camera_Main");
                    ExitBoarding(true, false);
                    Events.Singletone.NEW_DisablingEnablingEventsPoint();
                }
            }
        }

        // Totem channel for TotSpoun1/TotemL. While the player stands within about 0.0566 (squared
        // 0.0032), the link is processed, the camera shakes and TotemL rises 1.2 per second.
        if (TotSpoun1 != null && TotSpoun1.gameObject.activeSelf)
        {
            float dist = (TotSpoun1.position - Personague.position).sqrMagnitude;
            if (dist < 0.0032f)
            {
                MAINLAND.GetComponent<Childer>().TotLinkL.ProcIT = true;
                H_camera.ShakeRegular(3);
                TotemL.value += 1.2f * Time.deltaTime;
                // Stage windows are (7,8), (14,15) and (21,22). Each stage sets the value to the
                // window's top, so it fires once. From 0, the stages come after about 5.83 s,
                // 11.67 s and 17.5 s of standing. A window can only be hit if one frame adds less
                // than 1, meaning frames shorter than about 0.83 s.
                if (TotemL.value > 7 && TotemL.value < 8)
                {
                    TotemL.value = 8;
                    SpounSFX = true;
                    SpounFX = true;
                    // Each stage spawns three CrewPrefabSkel 0.1 units to the side, spaced 0.1
                    // apart on z. AllEnemOrAllay is then re-scanned so the win and proximity
                    // checks include them.
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f,-0.02f,0.1f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f,-0.02f,0.0f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f,-0.02f,-0.1f), H_math.ZeroAngle);
                    SpounFX = false;
                    AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                    MAINLAND.GetComponent<Childer>().TotFxL[0].SetActive(true);
                }
                if (TotemL.value > 14 && TotemL.value < 15)
                {
                    TotemL.value = 15;
                    SpounSFX = true;
                    SpounFX = true;
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f, -0.02f, 0.1f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f, -0.02f, 0.0f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f, -0.02f, -0.1f), H_math.ZeroAngle);
                    SpounFX = false;
                    AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                    MAINLAND.GetComponent<Childer>().TotFxL[1].SetActive(true);
                    // At stage two, if the other totem has not reached its first stage, the first
                    // 20 link pieces drop from their parent. Their rigidbodies become
                    // non-kinematic, they are destroyed after 60 s, and TotDestrStepL becomes 1.
                    if (TotemR.value < 8)
                    {
                        TotDestrStepL = 1;
                        H_Sound_Music.PlayClipAt(T_Core.MySelf.AllLandingFX[21], MAINLAND.GetComponent<Childer>().TotLinkL.transform.position, 1, 0.5f, 2);
                        H_camera.ShakeOnce(40);
                        for (int ii = 0; ii < 20; ii++)
                        {
                            MAINLAND.GetComponent<Childer>().TotLinkL.Childs[ii].parent = null;
                            Destroy(MAINLAND.GetComponent<Childer>().TotLinkL.Childs[ii].gameObject, 60);
                            MAINLAND.GetComponent<Childer>().TotLinkL.Childs[ii].GetComponent<Rigidbody>().isKinematic = false;
                        }
                    }
                }

                if (TotemL.value > 21 && TotemL.value < 22)
                {
                    TotSpoun1.gameObject.SetActive(false);
                    TotemL.value = 22;
                    SpounSFX = true;
                    SpounFX = true;
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f, -0.02f, 0.1f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f, -0.02f, 0.0f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun1.position + new Vector3(-0.1f, -0.02f, -0.1f), H_math.ZeroAngle);
                    AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                    MAINLAND.GetComponent<Childer>().TotFxL[2].SetActive(true);
                    MAINLAND.GetComponent<Childer>().TotFxL[3].SetActive(true);
                    // At stage three, if the other totem is below its second stage, the link
                    // breaks further. Pieces 0 to 19 drop if none have yet; otherwise pieces 20 to
                    // 35 drop, all four effects turn off and TotDestrStepL becomes 2.
                    if (TotemR.value < 14)
                    {
                        H_camera.ShakeOnce(40);
                        H_Sound_Music.PlayClipAt(T_Core.MySelf.AllLandingFX[21], MAINLAND.GetComponent<Childer>().TotLinkL.transform.position, 1, 0.5f, 2);
                        if (TotDestrStepL == 0)
                        {
                            for (int ii = 0; ii < 20; ii++)
                            {
                                TotDestrStepL = 1;
                                MAINLAND.GetComponent<Childer>().TotLinkL.Childs[ii].parent = null;
                                Destroy(MAINLAND.GetComponent<Childer>().TotLinkL.Childs[ii].gameObject, 60);
                                MAINLAND.GetComponent<Childer>().TotLinkL.Childs[ii].GetComponent<Rigidbody>().isKinematic = false;
                            }
                        }
                        else
                        {
                            for (int ii = 20; ii < 36; ii++)
                            {
                                TotDestrStepL = 2;
                                MAINLAND.GetComponent<Childer>().TotLinkL.Childs[ii].parent = null;
                                MAINLAND.GetComponent<Childer>().TotLinkL.Childs[ii].GetComponent<Rigidbody>().isKinematic = false;
                                MAINLAND.GetComponent<Childer>().TotFxL[0].SetActive(false);
                                MAINLAND.GetComponent<Childer>().TotFxL[1].SetActive(false);
                                MAINLAND.GetComponent<Childer>().TotFxL[2].SetActive(false);
                                MAINLAND.GetComponent<Childer>().TotFxL[3].SetActive(false);
                            }
                        }
                    }
                    // The light turns on once. If the other light is already on, EnaTotPow
                    // receives true only when neither side has reached break step 2.
                    if (!TotLightL.activeSelf)
                    {
                        TotLightL.SetActive(true);
                        if(TotLightR.activeSelf)
                        {
                            EnaTotPow(TotDestrStepL != 2 && TotDestrStepR != 2);
                        }
                    }
                }
            }
        }
        // The TotSpoun2/TotemR channel mirrors the one above, with spawns on the opposite x side
        // and the roles of TotemL and TotemR swapped in the break checks.
        if (TotSpoun2 != null && TotSpoun2.gameObject.activeSelf)
        {
            float dist = (TotSpoun2.position - Personague.position).sqrMagnitude;
            if (dist < 0.0032f)
            {
                MAINLAND.GetComponent<Childer>().TotLinkR.ProcIT = true;
                H_camera.ShakeRegular(3);
                TotemR.value += 1.2f * Time.deltaTime;
                if (TotemR.value > 7 && TotemR.value < 8)
                {
                    TotemR.value = 8;
                    SpounSFX = true;
                    SpounFX = true;
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, 0.1f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, 0.0f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, -0.1f), H_math.ZeroAngle);
                    SpounFX = false;
                    AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                    MAINLAND.GetComponent<Childer>().TotFxR[0].SetActive(true);
                }
                if (TotemR.value > 14 && TotemR.value < 15)
                {
                    TotemR.value = 15;
                    SpounSFX = true;
                    SpounFX = true;
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, 0.1f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, 0.0f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, -0.1f), H_math.ZeroAngle);
                    SpounFX = false;
                    AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                    MAINLAND.GetComponent<Childer>().TotFxR[1].SetActive(true);
                    if (TotemL.value < 8)
                    {
                        TotDestrStepR = 1;
                        H_camera.ShakeOnce(40);
                        H_Sound_Music.PlayClipAt(T_Core.MySelf.AllLandingFX[21], MAINLAND.GetComponent<Childer>().TotLinkR.transform.position, 1, 0.5f, 2);
                        for (int ii = 0; ii < 20; ii++)
                        {
                            MAINLAND.GetComponent<Childer>().TotLinkR.Childs[ii].parent = null;
                            Destroy(MAINLAND.GetComponent<Childer>().TotLinkR.Childs[ii].gameObject, 60);
                            MAINLAND.GetComponent<Childer>().TotLinkR.Childs[ii].GetComponent<Rigidbody>().isKinematic = false;
                        }
                    }
                }

                if (TotemR.value > 21 && TotemR.value < 22)
                {
                    TotSpoun2.gameObject.SetActive(false);
                    TotemR.value = 22;
                    SpounSFX = true;
                    SpounFX = true;
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, 0.1f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, 0.0f), H_math.ZeroAngle);
                    Instantiate(CrewPrefabSkel, TotSpoun2.position + new Vector3(0.1f, -0.02f, -0.1f), H_math.ZeroAngle);
                    SpounFX = false;
                    AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                    MAINLAND.GetComponent<Childer>().TotFxR[2].SetActive(true);
                    MAINLAND.GetComponent<Childer>().TotFxR[3].SetActive(true);
                    if (TotemL.value < 14)
                    {
                        H_camera.ShakeOnce(40);
                        H_Sound_Music.PlayClipAt(T_Core.MySelf.AllLandingFX[21], MAINLAND.GetComponent<Childer>().TotLinkR.transform.position, 1, 0.5f, 2);
                        if (TotDestrStepR == 0)
                        {
                            for (int ii = 0; ii < 20; ii++)
                            {
                                TotDestrStepR = 1;
                                MAINLAND.GetComponent<Childer>().TotLinkR.Childs[ii].parent = null;
                                Destroy(MAINLAND.GetComponent<Childer>().TotLinkR.Childs[ii].gameObject, 60);
                                MAINLAND.GetComponent<Childer>().TotLinkR.Childs[ii].GetComponent<Rigidbody>().isKinematic = false;
                            }
                        }
                        else
                        {
                            for (int ii = 20; ii < 36; ii++)
                            {
                                TotDestrStepR = 2;
                                MAINLAND.GetComponent<Childer>().TotLinkR.Childs[ii].parent = null;
                                MAINLAND.GetComponent<Childer>().TotLinkR.Childs[ii].GetComponent<Rigidbody>().isKinematic = false;
                                MAINLAND.GetComponent<Childer>().TotFxR[0].SetActive(false);
                                MAINLAND.GetComponent<Childer>().TotFxR[1].SetActive(false);
                                MAINLAND.GetComponent<Childer>().TotFxR[2].SetActive(false);
                                MAINLAND.GetComponent<Childer>().TotFxR[3].SetActive(false);
                            }
                        }
                    }
                    if (!TotLightR.activeSelf)
                    {
                        TotLightR.SetActive(true);
                        if (TotLightL.activeSelf)
                        {
                            EnaTotPow(TotDestrStepL != 2 && TotDestrStepR != 2);
                        }
                    }
                }
            }
        }

        
        // The win rule is checked every 0.5 s while MAINLAND exists, and skipped once Winner is
        // set. Each win spawns ExitAreaPrefLand as DoorOpenAreaInited at a fixed world position
        // under MAINLAND, and the door check above then opens the gates.
        timerCheckWin += Time.deltaTime;
        if(timerCheckWin > 0.5f && MAINLAND != null)
        {
            timerCheckWin = 0;
            if (!Winner)
            {
                // Level type 0: count living hostiles. The first enemiesLeft of 24 indicator
                // children stay active, so that object needs at least 24 children. The bar divides
                // by every entry in AllEnemOrAllay, allies included; for example, 6 hostiles out
                // of 20 entries gives 0.3.
                if (Level_Type == 0)
                {
                    int enemiesLeft = 0;
                    foreach (Skeleton fighter in AllEnemOrAllay) { if (fighter != null && !fighter.Allay && fighter.HP > 0) { enemiesLeft++; } }
                    if (MAINLAND.GetComponent<Childer>().LevelTYPE[0] != null)
                    {
                        for (int ii = 0; ii < 24; ii++) { MAINLAND.GetComponent<Childer>().LevelTYPE[0].transform.GetChild(0).GetChild(ii).gameObject.SetActive((ii < enemiesLeft)); }
                    }
                    CntBar.value = (float)enemiesLeft / AllEnemOrAllay.Length;
                    if (enemiesLeft == 0 && !Winner)
                    {
                        Winner = true;
                        LandQwestCounter.SetActive(false);
                        Destroy(MAINLAND.GetComponent<Childer>().LevelTYPE[0]);
                        DoorOpenAreaInited = Instantiate(ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.05f), H_math.ZeroAngle, MAINLAND.transform);
                        LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_End");
                    }
                }
                // Level types 1 and 6: the bar is LandQwestKeys out of 3, and the win needs
                // exactly 3 keys.
                if (Level_Type == 1)
                {
                    CntBar.value = LandQwestKeys / 3f;
                    if (LandQwestKeys == 3 && !Winner)
                    {
                        Winner = true;
                        LandQwestCounter.SetActive(false);
                        DoorOpenAreaInited = Instantiate(ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.05f), H_math.ZeroAngle, MAINLAND.transform);
                        LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_End");
                    }
                }
                if (Level_Type == 2)
                {
                    // FireTrail objects are looked up once and cached. Level 2 is won when exactly
                    // 5 trails are both final and burned.
                    if (FireTrails == null || FireTrails.Length == 0)
                    {
                        FireTrails = (FindObjectsOfType(typeof(FireTrail)) as FireTrail[]);
                    }
                    int fireSum = 0;
                    foreach (FireTrail trail in FireTrails) { if (trail.Final && trail.Burned) { fireSum++; } }
                    CntBar.value = fireSum / 5f;
                    if (fireSum == 5 && !Winner)
                    {
                        Winner = true;
                        LandQwestCounter.SetActive(false);
                        DoorOpenAreaInited = Instantiate(ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.05f), H_math.ZeroAngle, MAINLAND.transform);
                        LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_End");
                    }
                }
                // Level type 3 is won at the first check.
                if (Level_Type == 3 && !Winner)
                {
                    Winner = true;
                    DoorOpenAreaInited = Instantiate(ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.05f), H_math.ZeroAngle, MAINLAND.transform);
                }
                // Level type 5: the bar is the summed HP of living hostile crab fighters over 600,
                // and the level is won when that sum reaches 0.
                if (Level_Type == 5)
                {
                    float crabehp = 0;
                    foreach (Skeleton fighter in AllEnemOrAllay) { if (fighter != null && !fighter.Allay && fighter.HP > 0 && fighter.IsCrabe) { crabehp += fighter.HP; } }
                    CntBar.value = crabehp / 600f;
                    if (crabehp <= 0 && !Winner)
                    {
                        Winner = true;
                        LandQwestCounter.SetActive(false);
                        DoorOpenAreaInited = Instantiate(ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.05f), H_math.ZeroAngle, MAINLAND.transform);
                        LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_End");
                    }
                }
                if (Level_Type == 6)
                {
                    CntBar.value = LandQwestKeys / 3f;
                    if (LandQwestKeys == 3 && !Winner)
                    {
                        Winner = true;
                        LandQwestCounter.SetActive(false);
                        DoorOpenAreaInited = Instantiate(ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.05f), H_math.ZeroAngle, MAINLAND.transform);
                        LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_End");
                    }
                }
                // Level type 7 waves: the bar shows living allies out of 11. Each time no hostile
                // is alive, the wave count goes up. Waves 1 to 5 spawn 7, 8, 9, 10 and 11
                // skeletons at fixed spots with random spread, and the re-scan makes the next
                // check see them alive. The sixth clear wins.
                if (Level_Type == 7)
                {
                    int enemiesAlive = 0;
                    int alliesAlive = 0;
                    foreach (Skeleton fighter in AllEnemOrAllay) { if (fighter != null && fighter.HP > 0) { if (!fighter.Allay) { enemiesAlive++; } else { alliesAlive++; } } }
                    CntBar.value = alliesAlive / 11f;
                    if (enemiesAlive == 0 && !Winner)
                    {
                        LandQwestWaves++;
                        if (LandQwestWaves == 1)
                        {
                            for (int ti = 0; ti < 7; ti++) { Instantiate(CrewPrefabSkel, new Vector3(-0.47f, 0.127f, 2.35f) + new Vector3(UnityEngine.Random.Range(-0.14f, 0.14f), 0, UnityEngine.Random.Range(-0.07f, 0.07f)), H_math.ZeroAngle); }
                            AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                        }
                        if (LandQwestWaves == 2)
                        {
                            SpounSFX = true;
                            SpounFX = true;
                            for (int ti = 0; ti < 8; ti++) { Instantiate(CrewPrefabSkel, new Vector3(0.21f, 0.127f, 2.3f) + new Vector3(UnityEngine.Random.Range(-0.14f, 0.14f), 0, UnityEngine.Random.Range(-0.07f, 0.07f)), H_math.ZeroAngle); }
                            SpounFX = false;
                            AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                        }
                        if (LandQwestWaves == 3)
                        {
                            SpounSFX = true;
                            SpounFX = true;
                            for (int ti = 0; ti < 9; ti++) { Instantiate(CrewPrefabSkel, new Vector3(-0.8f, 0.266f, 3.67f) + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0, UnityEngine.Random.Range(-0.03f, 0.03f)), H_math.ZeroAngle); }
                            SpounFX = false;
                            AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                        }
                        if (LandQwestWaves == 4)
                        {
                            SpounSFX = true;
                            SpounFX = true;
                            for (int ti = 0; ti < 10; ti++) { Instantiate(CrewPrefabSkel, new Vector3(0.622f, 0.266f, 3.63f) + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0, UnityEngine.Random.Range(-0.03f, 0.03f)), H_math.ZeroAngle); }
                            SpounFX = false;
                            AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                        }
                        if (LandQwestWaves == 5)
                        {
                            SpounSFX = true;
                            SpounFX = true;
                            for (int ti = 0; ti < 11; ti++) { Instantiate(CrewPrefabSkel, new Vector3(-0.09f, 0.266f,3.55f) + new Vector3(UnityEngine.Random.Range(-0.35f, 0.35f), 0, UnityEngine.Random.Range(-0.05f, 0.05f)), H_math.ZeroAngle); }
                            SpounFX = false;
                            AllEnemOrAllay = (FindObjectsOfType(typeof(Skeleton)) as Skeleton[]);
                        }
                        if (LandQwestWaves == 6)
                        {
                            Winner = true;
                            LandQwestCounter.SetActive(false);
                            DoorOpenAreaInited = Instantiate(ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.05f), H_math.ZeroAngle, MAINLAND.transform);
                            LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_End");
                        }
                    }
                }

                // Level type 8: the bar is LandFortHP out of 100. At 0 or below, destroyed fort
                // pieces replace the intact ones and two explosions play at FortDestr[0] and [1],
                // so at least two entries are needed.
                if (Level_Type == 8)
                {
                    CntBar.value = LandFortHP / 100f;
                    if (LandFortHP <= 0 && !Winner)
                    {
                        for (int ti =0; ti < MAINLAND.GetComponent<Childer>().FortDestr.Length;ti++)
                        {
                            MAINLAND.GetComponent<Childer>().FortDestr[ti].SetActive(true);
                        }
                        for (int ti =0; ti < MAINLAND.GetComponent<Childer>().FortUnDestr.Length;ti++)
                        {
                            MAINLAND.GetComponent<Childer>().FortUnDestr[ti].SetActive(false);
                        }
                        T_Core.MySelf.PutEpicBoom(MAINLAND.GetComponent<Childer>().FortDestr[0].transform.position);
                        T_Core.MySelf.PutEpicBoom(MAINLAND.GetComponent<Childer>().FortDestr[1].transform.position);
                        Winner = true;
                        LandQwestCounter.SetActive(false);
                        DoorOpenAreaInited = Instantiate(ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.05f), H_math.ZeroAngle, MAINLAND.transform);
                        LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_End");
                    }
                }
            }
        }


        // Free-explore terrain guard. The terrain heights under the previous and current positions
        // are compared. A move is kept when the height change is under 0.025 and either both
        // heights are above -0.035 or the new one is higher. For example, going from -0.02 to
        // -0.04 is undone, while climbing from -0.05 to -0.04 is kept.
        if (FREE_EXPLORE && ConnectedToTerrian != null)
        {
            float MinHeight = -0.035f;
            Vector3 coordLast = SetZcoordTerra(WasPersCoord, ConnectedToTerrian, 0, true);
            Vector3 coordCurrent = SetZcoordTerra(Personague.position,ConnectedToTerrian, 0, true);
            if ((coordLast.y > MinHeight && coordCurrent.y > MinHeight || coordCurrent.y > coordLast.y) && Mathf.Abs(coordLast.y - coordCurrent.y) < 0.025f)
            {
                // Go on and then;
            }
            else
            {
                // Outside DEV_MODE, a rejected move zeroes the rigidbody velocity and puts the
                // player back at the last accepted position.
                if (!H_Core.DEV_MODE)
                {
                    PersonagueRig.velocity = Vector3.zero;
                    Personague.position = WasPersCoord;
                }
            }
            // The position is stored after any rollback, so the next frame compares against the
            // last accepted position.
            WasPersCoord = Personague.position;
        }
    }


}
