/*
 * Runs the player character's per-frame control in the exploration and boarding scenes. Keyboard,
 * gamepad, virtual-stick and UI-button input drives footstep sounds, sword attacks, blocking, and
 * a pistol that aims while held and fires on release. The shot uses a stored auto-hit or a camera
 * raycast and damages skeletons or sets off objects whose name starts with "BOC". A priority chain
 * then picks one animator state, and ImStandWalkRun remembers the current state so each trigger
 * fires only when it changes. Attack, DamageAction, BlockAction and showRapire each start at 1 and
 * count up in seconds, so the value 1 marks a reaction's first frame. SplashDamage applies area
 * damage to enemies, fire trails, rigidbodies and the player, and can chain through "BOC" objects.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Explore : MonoBehaviour {

    /// <summary>
    /// Called each frame. Order matters: footsteps first, then combat input sets Attack, Block and
    /// AIM, then the animation chain reads those values, then equip timing and sword collider
    /// activation use the results of the same frame.
    /// </summary>
    private void CharacterControls()
    {
        // footstepFreq is only drained by the movement branches below, at 0.3 per second for
        // walking or aiming and 0.5 for running. After each reset to 0.2, a step plays about every
        // 0.67 s when walking and every 0.4 s when running, and no step plays while standing
        // still.
        if (footstepFreq < 0)
        {
            footstepFreq = 0.2f;
            if (AbordageMode)
            {

                // Boarding mode always uses the boarding clip set and ignores position; the third
                // argument here is randomized between 0.4 and 0.6.
                H_Sound_Music.PlayClipAt(FootstepBoarding[Random.Range(0, FootstepBoarding.Length)], Personague.position, Random.Range(0.4f, 0.6f), 0.2f, 0.4f);
            }
            else
            {
                // The surface is chosen from the character's z position: exactly sandZ gives sand,
                // exactly one of three listed values gives stone, and 12.492 to 14.509 inclusive
                // gives bridge. Any other value falls back to the default Footstep set.
                // FREE_EXPLORE overrides all of these with stone.
                float sandZ = 0.1f;
                if (FREE_EXPLORE)
                {
                    H_Sound_Music.PlayClipAt(FootstepStone[Random.Range(0, FootstepStone.Length)], Personague.position, Random.Range(0.35f, 0.6f), 0.2f, 0.4f);
                }
                else if (Personague.position.z == sandZ)
                {
                    H_Sound_Music.PlayClipAt(FootstepSand[Random.Range(0, FootstepSand.Length)], Personague.position, 1f, 0.2f, 0.4f);
                }
                else if (Personague.position.z == 1.121f || Personague.position.z == 0.5304f || Personague.position.z == 0.3061f)
                {
                    H_Sound_Music.PlayClipAt(FootstepStone[Random.Range(0, FootstepStone.Length)], Personague.position, 1f, 0.2f, 0.4f);
                }
                else if (Personague.position.z >= 12.492f && Personague.position.z <= 14.509f)
                {
                    H_Sound_Music.PlayClipAt(FootstepBridge[Random.Range(0, FootstepBridge.Length)], Personague.position, Random.Range(0.35f, 0.6f), 0.2f, 0.4f);
                }
                else
                {
                    H_Sound_Music.PlayClipAt(Footstep[Random.Range(0, Footstep.Length)], Personague.position, 1f, 0.25f, 0.4f);
                }
            }
        }

        if (!PlayerDied)
        {
            // A swing can start only when all of these hold: a weapon is out, the aiming hand IK
            // weight is at or below 0.1, no swing, block, damage or block reaction is running, no
            // equip animation is playing (showRapire is 0), the boarding result panel is hidden,
            // ExitTimer is past 0.2, and the player is not aiming.
            if ((H_input.Down[0] || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[3]] || H_input.Gamepad_Down[H_input.singletone.Gamepad_Map[15]] || UIBTN_SignalAttakc) && Weapon && IK_hand.WeightIK <= 0.1f && Attack == 0 && !Block && DamageAction == 0 && BlockAction == 0 && showRapire == 0.0f && !NewControlling.singletone.BoardingResult.activeSelf && ExitTimer > 0.2f && !AIM)
            {
                // Setting exactly 1 lets the Attack branch below detect its first frame, pick a
                // clip and then advance the timer.
                Attack = 1f;
                H_Sound_Music.PlayClipAt(SwordWhoos[Random.Range(0, SwordWhoos.Length)], Personague.position, 0.5f, 0.2f, 0.4f);
                // Integer Random.Range gives 0 to 99, so values 51 to 99 pass and the shout plays
                // on 49 of 100 swings.
                if (Random.Range(0, 100) > 50)
                {
                    if (WOMAN_PERS)
                        H_Sound_Music.PlayClipAt(MightWoman[Random.Range(0, MightWoman.Length)], Personague.position, 0.95f, 0.1f, 0.4f);
                    else
                        H_Sound_Music.PlayClipAt(Might[Random.Range(0, Might.Length)], Personague.position, 0.8f, 0.1f, 0.4f);
                }
            }


            // Block is recomputed every frame from held inputs, or stays true while a BlockAction
            // reaction runs. It is only possible with a weapon out and no aiming.
            Block = (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[20]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[21]) || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[5]] || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[14]] || UIBTN_SignalBlock || BlockAction != 0) && (AIM == false && Weapon == true);
            // Blocking zeroes Attack, so a block cancels a swing that started this same frame or
            // earlier.
            if (Block)
            { Attack = 0; }


            // The pistol logic runs only while a weapon is out and a pistol is selected.
            if (Weapon == true && PistolSelected != null)
            {
                // MinShootTimer is set to 1 when aiming begins and is faded toward 0 here. While
                // it is nonzero, the hold branch stays active even after the button is released,
                // so a quick tap still goes through an aiming phase before the shot.
                H_math.Fade(ref MinShootTimer, 0, 1.5f);
                // This is the hold branch and keeps aiming while it stays true. When it fails, the
                // else branch runs, and if AIM was still set, the shot is fired there. Reloading,
                // MicroReload, a broken aim or any melee state keep this branch closed.
                if ((H_input.Downed[1] || H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[13]] || MinShootTimer != 0 || UIBTN_SignalShoot) && NeedReload == false && MicroReload <= 0 && !AIM_breaked && Attack == 0 && Block == false && BlockAction == 0 && DamageAction == 0 && showRapire == 0.0f)
                {

                    // The aim sound and MinShootTimer are set only on the frame aiming starts.
                    if (!AIM)
                    {
                        H_Sound_Music.PlayClipAt(AIMing, Singletone.Personague.position, 0.3f, 0.119f, 5.95f);
                        MinShootTimer = 1;
                    }
                    if (!AIM)
                    {
                        AIM = true;
                        // The trigger is sent once per aim, because AIM is set on the same frame.
                        Pers.SetTrigger("AIM");
                    }

                    H_math.Fade(ref showAimWeight, 1, 6f);
                    // The field of view is read from the current camera, moved toward 32 and
                    // written back each frame, which narrows the view while aiming.
                    float fov = H_camera.CurCamera.GetComponent<Camera>().fieldOfView;




                    // AngularFlow_GRAD runs on SubRot twice in a row each frame, with target 0,
                    // before the result is applied to the body's local yaw.
                    H_math.AngularFlow_GRAD(ref SubRot, 0f, 1, 2);


                    H_math.AngularFlow_GRAD(ref SubRot, 0f, 1, 2);

                    PersonagueSubRot.localRotation = Quaternion.Euler(0, SubRot, 0);
                    // Raising the hand IK weight toward 1 also blocks new swings, since a swing
                    // needs WeightIK at or below 0.1.
                    H_math.Fade(ref IK_hand.WeightIK, 1, 3);
                    H_math.Fade(ref fov, 32f, 70f);
                    H_camera.CurCamera.GetComponent<Camera>().fieldOfView = fov;

                    // In stereo mode both eye cameras copy the same field of view, so they stay
                    // matched with the main camera.
                    if (H_camera.Stereo3D)
                    {
                        H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().fieldOfView = fov;
                        H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera>().fieldOfView = fov;
                    }
                }
                else
                {
                    // Clearing AIM_breaked here means it keeps the hold branch closed only until
                    // this else branch next runs.
                    AIM_breaked = false;
                    float fov = H_camera.CurCamera.GetComponent<Camera>().fieldOfView;
                    // The shot fires only on the first frame after the hold branch ends while AIM
                    // is still set. Setting AIM false below makes it happen once.
                    if (AIM == true)
                    {
                        MinShootTimer = 0;
                        ShootPFX.Play();
                        // Random.Range(0, 3) picks index 0, 1 or 2, so BoardingShoot needs at
                        // least three clips.
                        H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingShoot[Random.Range(0, 3)], ShootPFX.transform.position, 1f, 0.5f, 3f);
                        H_light.PutLight(ShootPFX.transform.position, 0.595f, 5f, (Color.white + Color.red + Color.yellow) * 0.333f);
                        AIM = false;
                        // While MicroReload is above 0, the hold branch cannot reopen. This gives
                        // a short pause between shots.
                        MicroReload = 0.5f;

                        // Each shot uses 1/Shoots of Reload. Starting from 1 with Shoots = 4, the
                        // values are 0.75, 0.5, 0.25 and 0, so the fourth shot sets NeedReload.
                        // The 0.1 threshold absorbs float rounding, so with Shoots = 3 the third
                        // shot still counts even if a tiny remainder is left.
                        Reload -= 1f / PistolSelected.Shoots;
                        if (Reload < 0.1f)
                        {
                            // NeedReload keeps the hold branch closed until it is cleared. The
                            // shoot icon is dimmed to 70% white, and Reload is clamped to 0 so it
                            // never stays negative.
                            NeedReload = true;
                            UI_ShootIcon.color = Color.white * 0.7f;
                            Reload = 0;
                        }

                        // The trail starts at whichever pistol model is active, Pistol or
                        // WOM_Pistol, and points along the camera's forward. If neither is active,
                        // no trail plays.
                        if (Pistol.activeInHierarchy)
                        {
                            BulletTrail.transform.position = Pistol.transform.position;

                            BulletTrail.transform.rotation = Quaternion.LookRotation(ExplorCamera.transform.forward);
                            // The trail is pushed 0.6 * Scaler ahead along its own forward, so it
                            // starts in front of the gun rather than inside it.
                            BulletTrail.transform.Translate(BulletTrail.transform.forward * 0.6f * Scaler, Space.World);
                            BulletTrail.Play();
                        }
                        else
                            if (WOM_Pistol.activeInHierarchy)
                            {
                                BulletTrail.transform.position = WOM_Pistol.transform.position;

                                BulletTrail.transform.rotation = Quaternion.LookRotation(ExplorCamera.transform.forward);
                                BulletTrail.transform.Translate(BulletTrail.transform.forward * 0.6f * Scaler, Space.World);
                                BulletTrail.Play();
                            }
                        RaycastHit hit;
                        bool hitted = false;
                        // autoHit is a nullable hit. When set, it is used for exactly one shot and
                        // then cleared, and the raycast is skipped.
                        if (autoHit != null)
                        {
                            hitted = true;
                            hit = (RaycastHit)autoHit;
                            autoHit = null;
                        }
                        else
                        {
                            // The ray runs along the camera's forward from a point level with the
                            // character (see GetShootOrigin) and reaches at most 10 units.
                            hitted = Physics.Raycast(GetShootOrigin(), ExplorCamera.CameraComponent.transform.forward, out hit, 10f);
                        }

                        if (hitted)
                        {
                            // The impact effect is lifted 0.01 along the surface normal so it sits
                            // just off the surface.
                            BulletHit.transform.position = hit.point + hit.normal * (0.01f);
                            BulletHit.Play();
                            H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingHit[Random.Range(0, T_Core.MySelf.BoardingHit.Length)], hit.point, 1, 0.119f, 0.714f);
                            if (hit.collider)
                            {

                                Skeleton sk = hit.collider.GetComponent<Skeleton>();
                                // Only skeletons that are not allies take pistol damage. Hitting
                                // an ally skeleton does nothing beyond the impact effect.
                                if (sk && !sk.Allay)
                                {
                                    // Damage applies only while no exit area is set up and
                                    // boarding is not finished.
                                    if (ExitAreaInited == null && !BoardingFinished)
                                    {

                                        // Example: Damage 20 with buff slot 6 active gives 27.
                                        // Against a crab, integer division halves that to 13.
                                        int dmg = PistolSelected.Damage;

                                        if (ConfigPanel.TotBufs[6].Get() > 0)
                                        {
                                            dmg += 7;
                                        }
                                        if(sk.IsCrabe){
                                            dmg /= 2;
                                        }

                                        sk.DamageIt(dmg, true, false, Personague, true);
                                    }
                                }
                                else
                                {
                                    // Non-skeleton colliders whose name starts with "BOC" explode.
                                    // The object is deactivated, then a splash of radius 0.15 and
                                    // damage 70 with burning is applied at its position, and that
                                    // splash can in turn set off nearby "BOC" objects.
                                    if (hit.collider.gameObject.name[0] == 'B' && hit.collider.gameObject.name[1] == 'O' && hit.collider.gameObject.name[2] == 'C')
                                    {
                                        GameObject.Instantiate(ExplosionPrefab, hit.collider.transform.position, H_math.ZeroAngle);
                                        hit.collider.gameObject.SetActive(false);
                                        H_light.PutLight(hit.collider.transform.position + Vector3.up * (0.01f), 0.595f, 5f, (Color.red + Color.yellow) * 0.5f);
                                        if (ExitAreaInited == null && !BoardingFinished)
                                        {
                                            Singletone.SplashDamage(hit.collider.transform.position, 0.15f, 70, true);
                                        }
                                        if (ExitAreaInited == null && !BoardingFinished && !AbordageMode)
                                        {
                                            // FoliageReactOnIt[1] is moved to the blast point only
                                            // outside boarding mode.
                                            Singletone.FoliageReactOnIt[1].transform.position = hit.collider.transform.position;
                                        }
                                        H_camera.ShakeOnce(20f);
                                        H_Sound_Music.PlayClipAt(Explosions[Random.Range(0, Explosions.Length)], hit.collider.transform.position, 1, 0.3f, 1.8f);
                                    }
                                }
                            }

                        }
                    }
                    // This release path runs every frame the hold branch is closed, shot or not.
                    // It fades the aim layer and hand IK toward 0 and the field of view back
                    // toward 57.
                    H_math.Fade(ref showAimWeight, 0, 6f);
                    H_math.Fade(ref IK_hand.WeightIK, 0, 2);
                    H_math.Fade(ref fov, 57f, 70f);
                    H_camera.CurCamera.GetComponent<Camera>().fieldOfView = fov;
                    if (H_camera.Stereo3D)
                    {
                        H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().fieldOfView = fov;
                        H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera>().fieldOfView = fov;
                    }
                }
            }
        }
        // Animation priority, highest first: death, chest lock, damage reaction, block reaction,
        // held block, attack, then movement or idle. Only one branch runs per frame.
        if (PlayerDied)
        {
            if (!PlayedDieAnim)
            {
                PlayedDieAnim = true;
                // Integer Random.Range gives Death0 to Death4. PlayedDieAnim is only cleared in
                // the alive movement branch.
                Pers.Play("Death" + Random.Range(0, 5).ToString());
            }
        }
        else

            if (LockForChest)
        {
            // State code 104 marks the chest pose, so the clip is started once and not restarted
            // every frame.
            if (ImStandWalkRun != 104)
            {
                ImStandWalkRun = 104;
                Singletone.Pers.Play("Chest", 0);
            }
        }
        else

            if (DamageAction > 0)
        {
            // DamageAction is 1 only on the frame the reaction starts. The hurt sound and one of
            // the clips "Hited (0)" to "Hited (11)" are chosen once.
            if (DamageAction == 1)
            {
                if (WOMAN_PERS)
                    H_Sound_Music.PlayClipAt(HurtWoman[Random.Range(0, HurtWoman.Length)], Personague.position, 1f, 0.08f, 0.25f);
                else
                    H_Sound_Music.PlayClipAt(Hurt[Random.Range(0, Hurt.Length)], Personague.position, 0.9f, 0.08f, 0.25f);

                Z = Random.Range(0, 12);
                Pers.Play("Hited (" + Z.ToString() + ")");
                ImStandWalkRun = 103;
            }
            DamageAction += Time.deltaTime;
            // The character is pushed backward only during the first half of the hit clip.
            if (Pers.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f)
            {
                PersonagueRig.velocity = (-PersonagueSubRot.forward * 1.8f * Time.deltaTime);
            }
            // DamageAction starts at 1, so passing 1.6 means at least 0.6 s have passed. The
            // reaction also waits for the clip to pass 90% before clearing.
            if (DamageAction > 1.6f)
            {
                if (Pers.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                {
                    DamageAction = 0;
                }
            }
        }
        else

            if (BlockAction > 0)
        {
            // This runs on the first frame of a blocked hit: shout, block impact sound, sparks and
            // light on the visible sword (Rapire if active, otherwise the WOM_ set), and one of
            // "Block (0)" to "Block (15)".
            if (BlockAction == 1)
            {
                if (WOMAN_PERS)
                    H_Sound_Music.PlayClipAt(MightWoman[Random.Range(0, MightWoman.Length)], Personague.position, 0.92f, 0.1f, 0.7f);
                else
                    H_Sound_Music.PlayClipAt(Might[Random.Range(0, Might.Length)], Personague.position, 0.8f, 0.1f, 0.7f);

                H_Sound_Music.PlayClipAt(Singletone.BlockHit[Random.Range(0, Singletone.BlockHit.Length)], Personague.position, 0.9f, 0.2f, 1.2f);


                if (Rapire.activeInHierarchy)
                {
                    BlockSparks.Play();
                    H_light.PutLight(BlockSparks.transform.position, 0.476f, 3f, (Color.white * 2f + Color.blue) * (0.333f));
                }
                else
                {
                    WOM_BlockSparks.Play();
                    H_light.PutLight(WOM_BlockSparks.transform.position, 0.476f, 3f, (Color.white * 2f + Color.blue) * (0.333f));
                }

                Z = Random.Range(0, 16);
                Pers.Play("Block (" + Z.ToString() + ")");
                ImStandWalkRun = 101;
            }
            BlockAction += Time.deltaTime;
            // Unlike the damage reaction, the backward push lasts for the whole block reaction.
            PersonagueRig.velocity = (-PersonagueSubRot.forward * 1.8f * Time.deltaTime);
            // The reaction ends after at least 0.6 s (counting from 1) and once the clip is past
            // half.
            if (BlockAction > 1.6f)
            {
                if (Pers.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
                {
                    BlockAction = 0;
                }
            }


        }

        else
            if (Block)
            {
                // Code 102 holds the block pose, and its trigger is sent only on entry.
                if (ImStandWalkRun != 102)
                {
                    ImStandWalkRun = 102;
                    Pers.SetTrigger("Block");
                }

            }
            else
                if (Attack > 0)
                {
                    // On the first frame, one of 36 clips "HQ_A (0)" to "HQ_A (35)" is chosen. Z
                    // is kept so the drift speed below matches that clip.
                    if (Attack == 1)
                    {
                        Z = Random.Range(0, 36);
                        Pers.Play("HQ_A (" + Z.ToString() + ")");
                        ImStandWalkRun = 100;
                    }
                    Attack += Time.deltaTime;
                    float driftSpeed = 0;
                    // Drift speed depends on the chosen clip; clips not listed stay in place.
                    // Example: Z = 4 gives 1.5 * 1.4 = 2.1, scaled by deltaTime.
                    if (Z == 2 || Z == 3 || Z == 5 || Z == 8 || Z == 12 || Z == 13 || Z == 14 || Z == 16 || Z == 17 || Z == 18 || Z == 19 || Z == 23 || Z == 24 || Z == 25 || Z == 26)
                    { driftSpeed = 0.5f; }
                    if (Z == 11 || Z == 21 || Z == 22 || Z == 27 || Z == 28)
                    {
                        driftSpeed = 0.8f;
                    }
                    if (Z == 1 || Z == 4)
                    {
                        driftSpeed = 1.5f;
                    }
                    PersonagueRig.velocity = (PersonagueSubRot.forward * driftSpeed * 1.4f * Time.deltaTime);
                    if (Attack > 1.6f)
                    {
                        // The swing ends after at least 0.6 s (Attack counts from 1) and once the
                        // clip is past 65%. A new swing cannot start before then, because starting
                        // one needs Attack to be 0.
                        if (Pers.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.65f)
                        {
                            Attack = 0;
                        }
                    }
                }
                else
                    if (!PlayerDied)
                    {
                        // Reaching the alive movement branch resets the death flag, so a later
                        // death plays a new death clip.
                        PlayedDieAnim = false;

                        // Each direction comes from either of two bound keys, or from the
                        // on-screen stick offset passing 20 on that axis. An offset of 20 or less
                        // counts as no input.
                        bool moveForward = Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[0]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[10]) || PimpaOffset.y > 20f;
                        bool moveBack = Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[1]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[11]) || PimpaOffset.y < -20f;
                        bool moveLeft = Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[2]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[12]) || PimpaOffset.x < -20f;
                        bool moveRight = Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[3]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[13]) || PimpaOffset.x > 20f;

                        // The character runs by default. Holding Shift walks, and so does a stick
                        // offset strictly between 20 and 44 on either axis. Example: x = 30 walks,
                        // x = 50 runs.
                        bool run = !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift) && !(Mathf.Abs(PimpaOffset.x) > 20f && Mathf.Abs(PimpaOffset.x) < 44f || Mathf.Abs(PimpaOffset.y) > 20f && Mathf.Abs(PimpaOffset.y) < 44f);


                        // Forward wins over back and left wins over right. For a diagonal, the sum
                        // of two unit axes (length about 1.414) is scaled by 0.7 to a length of
                        // about 0.99, so diagonals are not faster.
                        Vector3 moveDir = Vector3.zero;
                        if (moveForward) moveDir = PersonagueSubRot.forward;
                        else
                            if (moveBack) moveDir = -PersonagueSubRot.forward;
                        if (moveLeft)
                        {
                            if (moveDir == Vector3.zero)
                                moveDir = -PersonagueSubRot.right;
                            else
                            {
                                moveDir += -PersonagueSubRot.right;
                                moveDir *= 0.7f;
                            }
                        }
                        else
                            if (moveRight)
                            {
                                if (moveDir == Vector3.zero)
                                    moveDir = PersonagueSubRot.right;
                                else
                                {
                                    moveDir += PersonagueSubRot.right;
                                    moveDir *= 0.7f;
                                }
                            }

                        // C# % keeps the sign, so results are wrapped into -180..180 here. Example:
                        // -200 becomes 160, and 200 becomes -160.
                        RotDelta = Rot - SmoothRot;
                        RotDelta = RotDelta % 360.0f;
                        if (RotDelta < -180.0f)
                            RotDelta += 360.0f;
                        else if (RotDelta > 180.0f)
                            RotDelta -= 360.0f;
                        // When busy, RotDelta is forced to 0. This stops turn animations and gives
                        // RotSpeed 0.
                        if (Block || AIM || Attack != 0 || showRapire != 0.0f || LockForChest || DamageAction != 0)
                            RotDelta = 0;
                        // Example: a 90 degree gap gives RotSpeed 8.1.
                        Pers.SetFloat("RotSpeed", Mathf.Abs(RotDelta) * 0.09f);



                        // This test repeats the inputs behind the four direction flags, so it is
                        // true exactly when at least one of them is set.
                        if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[0]) ||
                            Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[10]) ||
                            Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[1]) ||
                            Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[11]) ||
                            Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[2]) ||
                            Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[12]) ||
                            Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[3]) ||
                            Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[13]) ||
                            PimpaOffset.y > 20f || PimpaOffset.y < -20f || PimpaOffset.x < -20f || PimpaOffset.x > 20f)
                        {

                            // Any movement input closes these three panels.
                            if (NEW_UI_aditional.singletone.UI_trum_storage_market.activeSelf || NEW_UI_aditional.singletone.UI_conf_team.activeSelf || NEW_UI_aditional.singletone.UI_conf_skill.activeSelf)
                            {
                                NEW_UI_aditional.singletone.UI_trum_storage_market.SetActive(false);
                                NEW_UI_aditional.singletone.UI_conf_skill.SetActive(false);
                                NEW_UI_aditional.singletone.UI_conf_team.SetActive(false);
                            }
                            // While aiming, the character walks along moveDir at 0.567 * Scaler
                            // (0.63 * 0.9) and footsteps drain at the walk rate.
                            if (AIM)
                            {
                                PersonagueRig.velocity = (moveDir * 0.63f * 0.9f * Scaler);//личность перемещается вперед;
                                footstepFreq -= 0.3f * Time.deltaTime;
                                if (ImStandWalkRun != 200)
                                {
                                    ImStandWalkRun = 200;
                                    Pers.SetTrigger("AIMwalk");
                                }

                            }
                            else
                                if (run)
                                {
                                    // With a weapon, running follows moveDir at 1.071 * Scaler
                                    // (1.19 * 0.9). Codes 12 to 19 map to the eight direction
                                    // triggers. A combination matching none of them, such as
                                    // forward with both left and right, keeps the current
                                    // animation.
                                    if (Weapon)
                                    {
                                        PersonagueRig.velocity = (moveDir * 1.19f * 0.9f * Scaler);//личность перемещается вперед;
                                                                                                //run
                                        if (moveForward && !moveLeft && !moveRight && ImStandWalkRun != 12)
                                        {
                                            ImStandWalkRun = 12;
                                            Pers.SetTrigger("EQrunW");
                                        }
                                        else

                                            if (moveBack && !moveLeft && !moveRight && ImStandWalkRun != 13)
                                        {
                                            ImStandWalkRun = 13;
                                            Pers.SetTrigger("EQrunS");
                                        }
                                        else

                                            if (moveLeft && !moveBack && !moveForward && ImStandWalkRun != 14)
                                        {
                                            ImStandWalkRun = 14;
                                            Pers.SetTrigger("EQrunA");
                                        }
                                        else

                                            if (moveRight && !moveBack && !moveForward && ImStandWalkRun != 15)
                                        {
                                            ImStandWalkRun = 15;
                                            Pers.SetTrigger("EQrunD");
                                        }
                                        else

                                            if (moveForward && moveLeft && !moveRight && ImStandWalkRun != 16)
                                        {
                                            ImStandWalkRun = 16;
                                            Pers.SetTrigger("EQrunWA");
                                        }
                                        else

                                            if (moveForward && !moveLeft && moveRight && ImStandWalkRun != 17)
                                        {
                                            ImStandWalkRun = 17;
                                            Pers.SetTrigger("EQrunWD");
                                        }
                                        else

                                            if (moveBack && moveLeft && !moveRight && ImStandWalkRun != 18)
                                        {
                                            ImStandWalkRun = 18;
                                            Pers.SetTrigger("EQrunSA");
                                        }
                                        else

                                            if (moveBack && !moveLeft && moveRight && ImStandWalkRun != 19)
                                        {
                                            ImStandWalkRun = 19;
                                            Pers.SetTrigger("EQrunSD");
                                        }

                                    }
                                    else
                                    {
                                        // Without a weapon the character always moves along its
                                        // facing direction, ignoring moveDir.
                                        PersonagueRig.velocity = (PersonagueSubRot.forward * 1.19f * 0.9f * Scaler);//личность перемещается вперед;
                                        if (ImStandWalkRun != 3)
                                        {
                                            ImStandWalkRun = 3;
                                            Pers.SetTrigger("Run");
                                        }
                                    }
                                    // Running drains the footstep timer faster, so steps come
                                    // closer together.
                                    footstepFreq -= 0.5f * Time.deltaTime;



                                }
                                else
                                {
                                    //Walk
                                    if (Weapon)
                                    {
                                        // Walking with a weapon follows moveDir at 0.567 * Scaler.
                                        // Codes 4 to 11 mirror the running set, with the same rule
                                        // for unmatched combinations.
                                        PersonagueRig.velocity = (moveDir * 0.63f * 0.9f * Scaler);//личность перемещается вперед;
                                        if (moveForward && !moveLeft && !moveRight && ImStandWalkRun != 4)
                                        {
                                            ImStandWalkRun = 4;
                                            Pers.SetTrigger("EQwalkW");
                                        }
                                        else

                                            if (moveBack && !moveLeft && !moveRight && ImStandWalkRun != 5)
                                        {
                                            ImStandWalkRun = 5;
                                            Pers.SetTrigger("EQwalkS");
                                        }
                                        else

                                            if (moveLeft && !moveBack && !moveForward && ImStandWalkRun != 6)
                                        {
                                            ImStandWalkRun = 6;
                                            Pers.SetTrigger("EQwalkA");
                                        }
                                        else

                                            if (moveRight && !moveBack && !moveForward && ImStandWalkRun != 7)
                                        {
                                            ImStandWalkRun = 7;
                                            Pers.SetTrigger("EQwalkD");
                                        }
                                        else

                                            if (moveForward && moveLeft && !moveRight && ImStandWalkRun != 8)
                                        {
                                            ImStandWalkRun = 8;
                                            Pers.SetTrigger("EQwalkWA");
                                        }
                                        else

                                            if (moveForward && !moveLeft && moveRight && ImStandWalkRun != 9)
                                        {
                                            ImStandWalkRun = 9;
                                            Pers.SetTrigger("EQwalkWD");
                                        }
                                        else

                                            if (moveBack && moveLeft && !moveRight && ImStandWalkRun != 10)
                                        {
                                            ImStandWalkRun = 10;
                                            Pers.SetTrigger("EQwalkSA");
                                        }
                                        else

                                            if (moveBack && !moveLeft && moveRight && ImStandWalkRun != 11)
                                        {
                                            ImStandWalkRun = 11;
                                            Pers.SetTrigger("EQwalkSD");
                                        }
                                    }
                                    else
                                    {
                                        // Without a weapon, the walk also ignores moveDir and
                                        // moves along the facing direction.
                                        PersonagueRig.velocity = (PersonagueSubRot.forward * 0.63f * 0.9f * Scaler);//личность перемещается вперед;
                                        if (ImStandWalkRun != 2)
                                        {
                                            ImStandWalkRun = 2;
                                            Pers.SetTrigger("Walk");
                                        }
                                    }
                                    footstepFreq -= 0.3f * Time.deltaTime;

                                }
                        }
                        else//Idle
                        {
                            if (AIM)
                            {
                                if (ImStandWalkRun != 201)
                                {
                                    ImStandWalkRun = 201;
                                    Pers.SetTrigger("AIMidle");
                                }

                            }
                            else
                                if (Weapon)
                                {
                                    // Turning on the spot uses a dead zone of 1 degree. A negative
                                    // delta gives the CW trigger and a positive delta gives the
                                    // CCW trigger, and only one can be true at a time.
                                    if (RotDelta < -1.0f && ImStandWalkRun != 22)
                                    {
                                        ImStandWalkRun = 22;
                                        Pers.SetTrigger("EQRotCW");
                                    }
                                    if (RotDelta > 1.0f && ImStandWalkRun != 23)
                                    {
                                        ImStandWalkRun = 23;
                                        Pers.SetTrigger("EQRotCCW");
                                    }

                                }
                                else
                                {
                                    if (RotDelta < -1.0f && ImStandWalkRun != 20)
                                    {
                                        ImStandWalkRun = 20;
                                        Pers.SetTrigger("RotCW");
                                    }
                                    if (RotDelta > 1.0f && ImStandWalkRun != 21)
                                    {
                                        ImStandWalkRun = 21;
                                        Pers.SetTrigger("RotCCW");
                                    }
                                }

                            // Idle is entered only when the turn gap is within 0.1 degree. Between
                            // 0.1 and 1 degree, the last rotation state stays in place.
                            if (AIM == false && RotDelta >= -0.1f && RotDelta <= 0.1f)
                            {
                                if (Weapon)
                                {
                                    if (ImStandWalkRun != 1)
                                    {
                                        ImStandWalkRun = 1;
                                        Pers.SetTrigger("EQidle");
                                    }
                                }
                                else
                                    if (ImStandWalkRun != 0)
                                    {
                                        ImStandWalkRun = 0;
                                        Pers.SetTrigger("Idle");
                                    }
                            }
                        }
                    }

        // showRapire is the equip timer and starts at 1. The layer weight fades in until 1.3,
        // holds until 1.7, then fades out. The animation trigger is sent only on the first frame,
        // when the value is exactly 1.
        if (showRapire > 0)
        {
            if (showRapire < 1.3f)
            {
                H_math.Fade(ref showRapireWeight, 1f, 6f);
            }
            else
            {
                if (showRapire > 1.7f)
                    H_math.Fade(ref showRapireWeight, 0f, 6f);
            }


            if (showRapire == 1)
            {
                if (Weapon)
                    Pers.SetTrigger("Equip");
                if (!Weapon)
                    Pers.SetTrigger("Unequip");
            }
            showRapire += Time.deltaTime;
            if (Weapon)
            {
                // When equipping, sword and pistol models appear 0.24 s in (past 1.24). The
                // pistols appear only if a pistol is selected.
                if (showRapire > 1.24f)
                {
                    Rapire.SetActive(true);
                    WOM_Rapire.SetActive(true);

                    Pistol.SetActive(PistolSelected == null ? false : true);
                    WOM_Pistol.SetActive(PistolSelected == null ? false : true);
                }

            }
            else
            {
                // When unequipping, all weapon models hide 0.6 s in (past 1.6).
                if (showRapire > 1.6f)
                {
                    Rapire.SetActive(false);
                    Pistol.SetActive(false);

                    WOM_Rapire.SetActive(false);
                    WOM_Pistol.SetActive(false);
                }
            }

            // The equip sequence ends after 1 s (past 2). Resetting to 0 allows attacks and aiming
            // again.
            if (showRapire > 2)
            {
                showRapire = 0;
                Pers.SetLayerWeight(1, showAimWeight);
            }
        }

        // Layer 1 mixes the aiming and equip weights, set every frame from both faded values.
        Pers.SetLayerWeight(1, showAimWeight + showRapireWeight);

        // Sword hit colliders are live only from 0.15 s into a swing (Attack past 1.15) until the
        // clip reaches 65%. Both model sets are switched together.
        bool swordActive = Attack > 1.15f && Weapon && Pers.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.65f;
        MySwordDamageGroupLeg.SetActive(swordActive);
        MySwordDamageGroup.SetActive(swordActive);

        WOM_MySwordDamageGroupLeg.SetActive(swordActive);
        WOM_MySwordDamageGroup.SetActive(swordActive);

    }

    /// <summary>
    /// Switches the three Tot lights on or off. On success, it fills one buff slot and enables the
    /// matching success or failure event. AwaitTotEnergy is drawn once, 0 to 8, if still -1, and
    /// then reused by later calls. Slot 140 is written only when Get is true. If the slot is 6, the
    /// pistol damage bonus above becomes active. For both events, EXE and debug_EXE are reset to 0,
    /// and ENABLE is 1 only for the event matching Get.
    /// </summary>
    public void EnaTotPow(bool Get = true)
    {
        TotLightBOTH.SetActive(Get);
        TotLightL.SetActive(Get);
        TotLightR.SetActive(Get);

        if (AwaitTotEnergy == -1)
        {
            AwaitTotEnergy = Random.Range(0, 9);
        }

        if (Get)
        {
            ConfigPanel.TotBufs[AwaitTotEnergy].Set(140);
            ConfigPanel.Singleton.RefreshBufs();
        }

        foreach (NewEvent evt in Events.Singletone.NewEventsList)
        {
            if (evt.ID == "DLC_TotPowerGET" || evt.ID == "DLC_TotPowerFAIL")
            {
                if ((Get && evt.ID == "DLC_TotPowerGET") || (evt.ID == "DLC_TotPowerFAIL" && !Get))
                    evt.ENABLE.Set(1);
                else
                    evt.ENABLE.Set(0);
                evt.EXE.Set(0);
                evt.debug_EXE = 0;
            }
        }
    }

    /// <summary>
    /// Finds the front of the character's collider (bounds center plus forward times radius) and
    /// its distance from the camera, then returns the point that far along the camera's forward.
    /// The shot ray therefore follows the camera's line of sight but begins level with the
    /// character, so objects between the camera and the character are not hit.
    /// </summary>
    private Vector3 GetShootOrigin()
    {
        Vector3 shootOrigin = PersonagueCol.bounds.center + Personague.transform.forward * PersonagueCol.radius;
        float originDist = (shootOrigin - ExplorCamera.transform.position).magnitude;
        return ExplorCamera.transform.position + ExplorCamera.transform.forward * (originDist);
    }

    /// <summary>
    /// Sets the UI button flags read by CharacterControls. Block and shoot have release codes (-1
    /// and 4), attack and cannons have none here, and any other value changes nothing.
    /// </summary>
    public void SetUISignal(int signal)
    {
        if (signal == 0)//attack
            UIBTN_SignalAttakc = true;
        if (signal == 1)//block
            UIBTN_SignalBlock = true;

        if (signal == -1)//Отмена блока
            UIBTN_SignalBlock = false;
        if (signal == 2)//canon
            UIBTN_SignalCanons = true;
        if (signal == 3)//Shoot
            UIBTN_SignalShoot = true;
        if (signal == 4)//Shoot cancel
            UIBTN_SignalShoot = false;
    }

    /// <summary>
    /// Affects enemies, fire trails, loose rigidbodies and the player around coord. Skeletons are
    /// not filtered by Allay, so allies in range take the same Damage, with no attacker passed.
    /// </summary>
    public void SplashDamage(Vector3 coord, float radius, float Damage, bool Burn = false)
    {
        foreach (Skeleton sk in AllEnemOrAllay)
        {
            if (sk != null && sk.transform != null && sk.gameObject.activeSelf && sk.HP>0)
            {

                // The skeleton reach is scaled. Example: radius 0.15 with Scaler 1 gives 0.345.
                if ((sk.transform.position - coord).magnitude < radius * Scaler * (2.3f))
                {
                    sk.DamageIt(Damage, false, false, null, true);
                }
            }
        }

        // Fire trails are only checked when Level_Type is 2. They burn when Burn is set, or
        // otherwise on about 2% of calls (Random.value above 0.98). Their reach is radius * 2.2 *
        // Scaler, which is 0.33 for radius 0.15.
        if (Level_Type == 2)
        {
            if (Burn || Random.value > 0.98f)
            {
                foreach (FireTrail ft in FindObjectsOfType(typeof(FireTrail)))
                {
                    if (ft != null && ft.gameObject.activeSelf && !ft.Trail)
                    {

                        if ((ft.transform.position - coord).magnitude < radius * (1.1f) * Scaler * (2f))
                        {
                            ft.BurnIt();
                        }
                    }
                }
            }
        }

        // The physics sphere uses radius * 0.8 with no Scaler, which is 0.12 for radius 0.15. Only
        // colliders that have a Rigidbody are pushed.
        Collider[] hits = Physics.OverlapSphere(coord, radius * 0.8f);
        if (hits.Length > 0)
        {
            foreach (Collider col in hits)
            {
                if (col != null && col.GetComponent<Rigidbody>() != null)
                {
                    col.GetComponent<Rigidbody>().AddExplosionForce(0.4f, coord, radius * 1.2f, 0.02f, ForceMode.Impulse);
                    if (col.gameObject.name[0] == 'B' && col.gameObject.name[1] == 'O' && col.gameObject.name[2] == 'C')
                    {
                        // A "BOC" object caught in the blast explodes on about half of calls. Its
                        // own 0.15 radius, 70 damage splash can chain into further explosions.
                        if (Random.value > 0.5f)
                        {
                            GameObject.Instantiate(ExplosionPrefab, col.transform.position, H_math.ZeroAngle);
                            col.gameObject.SetActive(false);
                            H_light.PutLight(col.transform.position + Vector3.up * (0.01f), 0.595f, 5f, (Color.red + Color.yellow) * 0.5f);
                            if (ExitAreaInited == null && !BoardingFinished)
                            {
                                Singletone.SplashDamage(col.transform.position, 0.15f, 70, true);
                            }
                            if (ExitAreaInited == null && !BoardingFinished && !AbordageMode)
                            {
                                Singletone.FoliageReactOnIt[1].transform.position = col.transform.position;
                            }
                            H_camera.ShakeOnce(20f);
                            H_Sound_Music.PlayClipAt(Explosions[Random.Range(0, Explosions.Length)], col.transform.position, 1, 0.3f, 1.8f);
                        }
                    }
                }
            }
        }

        // The player uses the same scaled reach as skeletons but always takes a fixed 30, whatever
        // Damage is.
        if ((Personague.position - coord).magnitude < radius * Scaler * (2.3f))
        {
            DamagePlayer(30, true, true);
        }


    }

}
