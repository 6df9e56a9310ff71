/*
 * Drives a Unity camera that sits inside a generated holder object. The holder is the pivot that
 * gets panned and rotated, and the camera is pushed back along the holder's local z by the zoom
 * distance, with hand sway and shake added on top. Awake builds the holder and reads its pose into
 * goal fields (PaningX, Rot_X, Zoom). LateUpdate moves those goals from mouse, touch, keyboard and
 * gamepad input, clamps them, eases applied copies (PaningX_targ, Targ_Rot_X, Zoom_targ) toward
 * them and writes those copies to the transforms. The static CurCamera marks the active instance,
 * which the ChangeCamera overloads swap, while ResetStereo3D builds or removes two cloned eye
 * cameras.
 */
using System;
using UnityEngine;

public class H_camera : MonoBehaviour
{
    //static Cache
    public static AudioReverbFilter HQwaterReverb;
    Quaternion rotFix = new Quaternion(0, 0, 0.7071f, 0);
    Vector3 initial = new Vector3(90, 180, 0);

    //Camera Component
    public Camera CameraComponent { get; private set; }

    //Free Mode
    static bool FreeCameraMode = false;
    /// <summary>
    /// Static, so the flag is shared by every instance. ToggleFreeCamera flips it. While it is set,
    /// LateUpdate stops writing pan, rotation, zoom and shake to the transforms, and the mouse
    /// rotates the holder directly.
    /// </summary>
    public static bool CameraFree { get { return FreeCameraMode; } set { FreeCameraMode = value; } }

    //Sterio(3D) Settings
    public static bool Stereo3D = false;
    /// <summary>
    /// Offset of each eye from the centre on local x: the first eye sits at minus this value and
    /// the second at plus it. Set3Dsettings scales it down in some modes.
    /// </summary>
    public static float Stereo3D_eyeDst = 0.001f;
    /// <summary>
    /// Yaw in degrees given to the eyes in opposite directions: the first eye gets +depth and the
    /// second −depth.
    /// </summary>
    public static float Stereo3D_depth = 0.1f;
    public static bool Stereo3D_splitVertical = false;
    /// <summary>
    /// When set together with Stereo3D, LateUpdate flips the eye cameras every frame so that only
    /// one of them renders per frame.
    /// </summary>
    public static bool Stereo3D_optimized = false; //draw one cam by frame;

    //Sterio(3D) Privates
    bool Rotation_as_VR = false;
    bool Accelerometr_movement = false;
    float Accelerometr_movement_speed = 1;

    /// <summary>
    /// Clones made by ResetStereo3D and parented under this camera; null while stereo is off.
    /// ChangeCamera and LateUpdate assume that whenever FirstEyeCamera exists, SecondEyeCamera does
    /// too.
    /// </summary>
    public GameObject FirstEyeCamera, SecondEyeCamera;  //First & Second Eye Copied Cameras

    //Initialy Settings
    public bool InitialCamera = false;  //Camera Start On Scene
    /// <summary>
    /// When set, LateUpdate skips all pan, rotation and zoom input but still applies the limits,
    /// smoothing, shake and stored goals.
    /// </summary>
    public bool LockCameraControl = false; //Lock Camera Settings;

    /// <summary>
    /// The single active instance. Awake sets it for the first InitialCamera and the ChangeCamera
    /// overloads replace it. The static shake helpers act on it, so it must be non-null before
    /// ShakeOnce or ShakeRegular is called.
    /// </summary>
    public static H_camera CurCamera; //Current Camera;
    /// <summary>
    /// Created in Awake and made this camera's parent. It is the pivot that panning and rotation
    /// move, while the camera itself only moves along the holder's local axes.
    /// </summary>
    public GameObject CamHolder;    //Parent Container Camera Has;

    //Common Settings
    public bool Smooth_Camera_Paning;
    public bool Smooth_Camera_Rotation;
    /// <summary>
    /// Passed to H_math.Flow and AngularFlow_GRAD together with the same value plus one. Pan and
    /// zoom easing use the Pan value; rotation easing uses the Rot value.
    /// </summary>
    public int SmoothPowerPanMin0 = 1;
    public int SmoothPowerRotMin0 = 1;
    /// <summary>
    /// Hand sway: LateUpdate picks a random offset within ±InHand_Amplituda every 0.2–0.7 s and
    /// eases the camera's local position toward it.
    /// </summary>
    public bool InHand_Mode = false;
    public float InHand_Amplituda = .25f;

    //Pan Settings
    public bool Pan_2D = false;
    public float Pan_Speed = 15;
    public Transform Pan_As_Align_To_Object = null;
    public bool Pan_As_Align_Active = true;
    public Vector3 Pan_align_offset;
    public bool Pan_By_LMB_or_Finger = false;
    public bool Pan_By_RMB_or_TwoFingers = false;
    public bool Pan_By_Moving = false;
    public bool Pan_By_Gamepad_Arrows = false;
    public bool Pan_By_Gamepad_LStick = false;
    public bool Pan_By_Gamepad_RStick = false;
    public bool Pan_By_Keyboard = false;

    //Pan Limit
    public bool Pan_Limit = false;
    /// <summary>
    /// Used only when Pan_Limit is set. Each vector holds the minimum in x and the maximum in y for
    /// the matching pan goal.
    /// </summary>
    public Vector2 Pan_Limit_X_min_max = new Vector2();  //x min-max limiting
    public Vector2 Pan_Limit_Y_min_max = new Vector2();  //y min-max limiting
    public Vector2 Pan_Limit_Z_min_max = new Vector2();  //z min-max limiting

    //Rotation Settings
    public Transform Rot_As_Fallow_object = null;
    public bool Rot_As_Fallow_Active = true;
    public float Rot_Speed = 200;

    //Rot Limits
    public bool Rot_Limited_X = false;
    /// <summary>
    /// The X limit window is centred on this direction in degrees, with Rot_Limit_X_value as its
    /// half-width. The Z pair below works the same way for yaw.
    /// </summary>
    public float Rot_Limit_X_direction = 0;
    public float Rot_Limit_X_value = 0;
    public bool Rot_Limited_Z = false;
    public float Rot_Limit_Z_direction = 0;
    public float Rot_Limit_Z_value = 0;

    //Rot Controls
    public bool Rot_By_MouseMove = false;
    public bool Rot_By_MouseMove_lock_cursor = false; //lock inside screen
    public bool Rot_By_LMB_or_Finger = false;
    public bool Rot_By_RMB_or_TwoFingers = false;
    public bool Rot_By_Gamepad_Arrows = false;
    public bool Rot_By_Gamepad_LStick = false;
    public bool Rot_By_Gamepad_RStick = false;
    public bool Rot_By_Keyboard = false;

    //Zoom Settings
    public bool Zoom_By_Keyboard = false;
        public bool Zoom_By_Doubletap_or_Click = false;
        public KeyCode ZoomIn_key;
        public KeyCode ZoomOut_key;
    public bool Zoom_Gamepad_Arrows = false;
    public bool Zoom_Gamepad_Left_Stick = false;
    public bool Zoom_Gamepad_Right_Stick = false;
    public float Zoom_speed = 2;
    /// <summary>
    /// Goal distance between holder and camera. Input changes it, LateUpdate clamps it to
    /// Zoom_min..Zoom_max, and Zoom_targ eases toward it and is what gets applied.
    /// </summary>
    public float Zoom = 0;
    public float Zoom_min = 0;
    public float Zoom_max = 10;

    //Camera Shaking
    public float MaximalShakingAccumulation = 80;
    public float ShakingFalloffSpeed = 50;
    public float ShakingAmplitude = 5;
    public float ShakingFrequencyMin = 0.025f;
    public float ShakingFrequencyMax = 0.3f;
    [SerializeField]
    float impactValue = 3;
    [SerializeField]
    bool enableRotXImpact = true;
    /// <summary>
    /// A floor for shake strength that never decays: each frame LateUpdate uses the larger of this
    /// and CamShk.
    /// </summary>
    public float RegularCameraShakingPower = 0;

    //CalculatedValues
    //Rotation
    public float PaningX, PaningY, PaningZ;
    /// <summary>
    /// Goal angles: Rot_X is pitch, Rot_Z holds the yaw (the holder's Euler y) and Rot_Y the roll
    /// (Euler z). Targ_Rot_X and Targ_Rot_Z ease toward them and are what reach the holder.
    /// </summary>
    public float Rot_X, Rot_Z, Rot_Y;
    /// <summary>
    /// Set by ChangeCamera(Camera) the first time it switches to this camera. After that, wasRot,
    /// RotX_was and RotZ_was are restored on each later switch instead of being captured again.
    /// </summary>
    public bool CapturetAngle = false;
    public Quaternion wasRot;
    public float RotX_was, RotZ_was;

    //Zoom
    public float Zoom_targ;
    /// <summary>
    /// Eased copies of the pan goals; these, not PaningX/Y/Z, are written to the holder position.
    /// </summary>
    public float PaningX_targ, PaningY_targ, PaningZ_targ;


    //Calculation Values
    float InHandTimer;
    /// <summary>
    /// Random hand-sway goal for posOfsX/Y/Z, redrawn each time InHandTimer runs out.
    /// </summary>
    public float TARGposOfsX;
    public float TARGposOfsY;
    public float TARGposOfsZ;

    /// <summary>
    /// Current hand-sway offset. LateUpdate adds only its per-frame change to the camera's local
    /// position, and the zoom step adds posOfsZ to the camera's z.
    /// </summary>
    public float posOfsX;
    public float posOfsY;
    public float posOfsZ;

    /// <summary>
    /// Accumulated one-off shake strength, raised by ShakeOnce and ShakeRegular and decayed in
    /// LateUpdate.
    /// </summary>
    float CamShk = 0;
    /// <summary>
    /// Countdown to the next random shake rate; it falls by 8 per second.
    /// </summary>
    float CamShkCnt = 0;

    /// <summary>
    /// Shake rates, in degrees per second, added to the rotation offsets until the next redraw.
    /// </summary>
    public float randYkeep;
    public float randXkeep;
    public float randZkeep;

    /// <summary>
    /// Shake rotation offsets. They flow back toward zero each frame, and only their per-frame
    /// change is applied to the camera.
    /// </summary>
    public float YrotOfs;
    public float XrotOfs;
    public float ZrotOfs;
    /// <summary>
    /// Eased pitch and yaw written to the holder; roll is taken from Rot_Y directly.
    /// </summary>
    public float Targ_Rot_X;
    public float Targ_Rot_Z;
    public float Targ_Rot_Y;

    //Sterio(3D) Settings Additional
    #region SterioSettings
    public void Set3Dsettings()
    {
        //First Eye Settings
        if (FirstEyeCamera != null)
        {
            // Each eye's x offset is Stereo3D_eyeDst times a mode factor: 0.1 when the current
            // camera is named CameraNPC, 0.25 while T_Core.MyShip.UnderAbordage is set, 0.06 in
            // first person, and 1 otherwise. For example, eye distance 0.001 in first person puts
            // the eyes at ±0.00006. The test reads CurCamera's name rather than this instance's,
            // and a null eye is skipped.
            Vector3 eyePos = FirstEyeCamera.transform.localPosition;
            if (CurCamera.gameObject.name == "CameraNPC")
            {
                eyePos.x = -Stereo3D_eyeDst * 0.1f; //Normalized Planet Shaking;
            }
            else
            {
                if (T_Core.MyShip != null && T_Core.MyShip.UnderAbordage != null)
                {
                    eyePos.x = -Stereo3D_eyeDst * 0.25f; //not so much as other world normalize
                }
                else
                {
                    if (Auto_camera.FirstPerson)
                    {
                        eyePos.x = -Stereo3D_eyeDst * 0.06f; //need to be small distance in 1st person other way - detonation in eyes!
                    }
                    else
                    {
                        eyePos.x = -Stereo3D_eyeDst;
                    }
                }
            }
            // Only x and y are reset; the eye keeps whatever local z it had.
            eyePos.y = 0;

            FirstEyeCamera.transform.localPosition = eyePos;
            // The first eye is yawed by +Stereo3D_depth and the second by −Stereo3D_depth, so they
            // turn in mirror directions.
            FirstEyeCamera.transform.localRotation = Quaternion.Euler(0, Stereo3D_depth, 0);

        }

        //Second Eye Settings
        if (SecondEyeCamera != null)
        {
            Vector3 eyePos = SecondEyeCamera.transform.localPosition;
            if (CurCamera.gameObject.name == "CameraNPC")
            {
                eyePos.x = Stereo3D_eyeDst  * 0.1f; //Normalized Planet Shaking;
            }
            else
            {
                if (T_Core.MyShip != null && T_Core.MyShip.UnderAbordage != null)
                {
                    eyePos.x = Stereo3D_eyeDst * 0.25f; //not so much as other world normalize
                }
                else
                {
                    if (Auto_camera.FirstPerson)
                    {
                        eyePos.x = Stereo3D_eyeDst * 0.06f; //need to be small distance in 1st person other way - detonation in eyes!
                    }
                    else
                    {
                        eyePos.x = Stereo3D_eyeDst;
                    }
                }
            }
            eyePos.y = 0;
            SecondEyeCamera.transform.localPosition = eyePos;
            SecondEyeCamera.transform.localRotation = Quaternion.Euler(0, -Stereo3D_depth, 0);
        }
    }

    #endregion

    //Sterio(3D) Settings Primary

    #region StereoSettings

    public void ResetStereo3D()
    {
        // Applies the static stereo flags to the current camera. Turning on swaps in the scaled
        // cursor, shows both UI cameras, halves the UI height for a vertical split and builds the
        // eye clones once. Turning off restores cursor and UI, gives the main camera back its
        // culling mask and deletes the eyes. Both branches ask H_UI_Resizer to recompute, then
        // Set3Dsettings refreshes the eye offsets.
        if (Stereo3D)
        {
            Cursor.SetCursor(H_input.singletone.CursorTexScaled, Vector2.zero, CursorMode.Auto);

            H_UI_Resizer.singletone.transform.position = Vector3.zero;

            H_UI_Resizer.singletone.CameraUI.gameObject.SetActive(true);
            H_UI_Resizer.singletone.CameraUI_3D.gameObject.SetActive(true);
            if (Stereo3D_splitVertical)
            {
                H_UI_Resizer.singletone.transform.localScale = new Vector3(1, 0.5f, 1);
            }
            else
            {
                H_UI_Resizer.singletone.transform.localScale = new Vector3(1, 1, 1);
            }

            // Gyro input follows the VR rotation flag. If the gyro does not report enabled
            // afterwards, the flag is cleared.
            Input.gyro.enabled = Rotation_as_VR;

            if (!Input.gyro.enabled && Rotation_as_VR)
            {
                Rotation_as_VR = false;
            }

            // Accelerometer movement turns off pan smoothing. VR rotation turns off hand sway and
            // rotation smoothing on the current camera.
            if (Accelerometr_movement)
            {
                Smooth_Camera_Paning = false;
            }

            if (Rotation_as_VR)
            {
                CurCamera.InHand_Mode = false;
                CurCamera.Smooth_Camera_Rotation = false;
            }


            //Second Eye Camera;
            if (SecondEyeCamera == null)
            {
                // Eyes are built only when none exist, so repeated calls with stereo on reuse the
                // current pair. Instantiate runs the clone's own Awake, which wraps the clone in a
                // fresh holder and disables its Camera. That is why the camera is re-enabled below
                // and that holder is destroyed.
                SecondEyeCamera = Instantiate(CurCamera.gameObject);

                // The clone's children, such as weather particle systems, are removed. Destroy is
                // deferred to the end of the frame, so indexing by i still reaches every child
                // while the loop runs.
                for (int i = 0; i < SecondEyeCamera.transform.childCount; i++)
                {
                    Destroy(SecondEyeCamera.transform.GetChild(i).gameObject);
                }

                //Destorying Holder;

                GameObject SecondCamHolder = SecondEyeCamera.transform.parent.gameObject;

                // The eye is moved under the real camera so it follows pan, rotation, zoom and
                // shake. This leaves the clone's own holder empty and ready for deletion.
                SecondEyeCamera.transform.parent = CurCamera.transform;
                SecondEyeCamera.GetComponent<Camera>().enabled = true;

                // With a vertical split, the second eye takes the bottom half of the screen and
                // the first eye the top half. Otherwise the first eye takes the left half and the
                // second starts at the horizontal midpoint.
                if (Stereo3D_splitVertical)
                {
                    SecondEyeCamera.GetComponent<Camera>().aspect = SecondEyeCamera.GetComponent<Camera>().aspect;
                    SecondEyeCamera.GetComponent<Camera>().rect = new Rect(0, 0, 1, 0.5f);
                }
                else
                {
                    SecondEyeCamera.GetComponent<Camera>().rect = new Rect(0.5f, 0, 1, 1);
                    SecondEyeCamera.GetComponent<Camera>().ResetAspect();
                }

                //Transform.Position;
                Vector3 eyePos = SecondEyeCamera.transform.localPosition;
                // The eye starts at +Stereo3D_eyeDst on local x with no y or z offset.
                // Set3Dsettings, called at the end of this method, rescales it for the current
                // mode.
                eyePos.x = Stereo3D_eyeDst;
                eyePos.y = 0;
                eyePos.z = 0;
                SecondEyeCamera.transform.localPosition = eyePos;
                SecondEyeCamera.transform.localRotation = Quaternion.Euler(0, -Stereo3D_depth, 0);
                SecondEyeCamera.transform.localScale = CurCamera.transform.localScale;
                //Transform.Position;

                //Killing H_camera script
                DestroyImmediate(SecondEyeCamera.GetComponent<H_camera>());

                //Killing duplicate audio listener;
                DestroyImmediate(SecondEyeCamera.GetComponent<AudioListener>());

                //Destorying Holder Container Copy;
                DestroyImmediate(SecondCamHolder);

                //First Eye Camera;
                FirstEyeCamera = Instantiate(CurCamera.gameObject);

                // The first eye repeats the same steps, and additionally loses its
                // AudioReverbFilter.
                for (int i = 0; i < FirstEyeCamera.transform.childCount; i++)
                {
                    Destroy(FirstEyeCamera.transform.GetChild(i).gameObject);
                }

                //Destorying Holder;

                GameObject FirstCamHolder = FirstEyeCamera.transform.parent.gameObject;

                FirstEyeCamera.transform.parent = CurCamera.transform;
                FirstEyeCamera.GetComponent<Camera>().enabled = true;
                if (Stereo3D_splitVertical)
                {
                    FirstEyeCamera.GetComponent<Camera>().aspect = FirstEyeCamera.GetComponent<Camera>().aspect;
                    FirstEyeCamera.GetComponent<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
                }
                else
                {
                    FirstEyeCamera.GetComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
                    FirstEyeCamera.GetComponent<Camera>().ResetAspect();
                }

                //Transform.Position;
                eyePos = FirstEyeCamera.transform.localPosition;
                eyePos.x = -Stereo3D_eyeDst;
                eyePos.y = 0;
                eyePos.z = 0;
                FirstEyeCamera.transform.localPosition = eyePos;
                FirstEyeCamera.transform.localRotation = Quaternion.Euler(0, Stereo3D_depth, 0);
                FirstEyeCamera.transform.localScale = CurCamera.transform.localScale;
                //Transform.Position;

                //Killing H_camera script
                DestroyImmediate(FirstEyeCamera.GetComponent<H_camera>());

                //Killing duplicate audio listener;
                DestroyImmediate(FirstEyeCamera.GetComponent<AudioListener>());

                //Destroying ReverbFilter
                DestroyImmediate(FirstEyeCamera.GetComponent<AudioReverbFilter>());

                //Destorying Holder Container Copy;
                DestroyImmediate(FirstCamHolder);

                // The eyes take over the main camera's culling mask, and the main camera is zeroed
                // and disabled so only the two eyes render. The mask now lives only on the eyes,
                // which is why turning stereo off copies it back from the second eye.
                SecondEyeCamera.GetComponent<Camera>().cullingMask = FirstEyeCamera.GetComponent<Camera>().cullingMask = CurCamera.GetComponent<Camera>().cullingMask;
                CurCamera.GetComponent<Camera>().cullingMask = 0;
                CurCamera.GetComponent<Camera>().enabled = false;
                FirstEyeCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
                SecondEyeCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;

            }

            //Calling H_UI_Resizer;

            H_UI_Resizer.singletone.GetComponent<H_UI_Resizer>().CallFixedUpdate();
        }
        else
        {
            // Off branch: restores the normal cursor and UI scale and hides the stereo UI camera.
            Cursor.SetCursor(H_input.singletone.CursorTex, Vector2.zero, CursorMode.Auto);

            H_UI_Resizer.singletone.transform.position = Vector3.zero;
            H_UI_Resizer.singletone.transform.localScale = new Vector3(1, 1, 1);

            H_UI_Resizer.singletone.CameraUI.gameObject.SetActive(true);
            H_UI_Resizer.singletone.CameraUI_3D.gameObject.SetActive(false);

            if (SecondEyeCamera != null)
            {
                // The mask is copied back before the eyes are destroyed. Without this, the main
                // camera would keep the zero mask it received when stereo was turned on.
                CurCamera.GetComponent<Camera>().cullingMask = SecondEyeCamera.GetComponent<Camera>().cullingMask;
            }
            CurCamera.GetComponent<Camera>().enabled = true;

            if (SecondEyeCamera != null)
            {
                // DestroyImmediate removes the eyes at once, so the eye fields compare equal to
                // null straight away and the Set3Dsettings call below skips them.
                DestroyImmediate(SecondEyeCamera);
            }

            if (FirstEyeCamera != null)
            {
                DestroyImmediate(FirstEyeCamera);
            }

            //Calling H_UI_Resizer;

            H_UI_Resizer.singletone.GetComponent<H_UI_Resizer>().CallFixedUpdate();
        }

        // Runs in both branches, after the eyes have been built or removed.
        Set3Dsettings();
    }

    #endregion

    //Set Third Person Behavior Preset To First Person
    public void Exit_firstPerson()
    {
        //Not Available In All Cases

        if (Explore.AbordageMode || Explore.ExploreMode || Explore.Singletone.FREE_EXPLORE)
        {
            // Nothing is changed while Explore.AbordageMode, ExploreMode or
            // Singletone.FREE_EXPLORE is set.
            return;
        }

        //Set 1st Persond Variables
        Auto_camera.FirstPerson = false;
        // Restores the third-person preset: ship view 0, a zoom range of 1.3–5.5 with speed 6, a
        // 35 degree field of view, cleared sway offsets and the wider pitch limits. LateUpdate
        // calls this when the zoom goal passes Zoom_max while in first person.
        T_Core.MyShip.SetShipView(0);

        //Set Camera Settings
        if (T_Core.MyShip.UnderAbordage == null)
        {
            // The zoom is reset only when not being boarded. The goal 1.3 sits at the new minimum
            // while the applied value starts at 2, so the view eases in from 2 to 1.3.
            Zoom = 1.3f;
            Zoom_targ = 2;
        }
        Zoom_min = 1.3f;
        Zoom_max = 5.5f;
        Zoom_speed = 6;

        GetComponent<Camera>().fieldOfView = 35;
        transform.localPosition = Vector3.zero;

        posOfsX = posOfsY = posOfsZ = 0;

        ShakingAmplitude = 5;
        TARGposOfsX = TARGposOfsY = TARGposOfsZ = 0;

        //Rotation
        Rot_Limit_X_direction = 22;
        Rot_Limit_X_value = 25;

        if (H_input.WaterQuality == 3)
        {
            Rot_Limit_X_direction = 12f;
            Rot_Limit_X_value = 35;
        }
        // Pitch 372 is 12 degrees plus a full turn, which falls inside the window LateUpdate
        // builds. Direction 22 is raised to 382 and, with half-width 25, gives 357..407. With
        // water quality 3, direction 12 is raised to 372 and, with half-width 35, gives 337..407.
        Rot_X = 372;
        Targ_Rot_X = 372;

        //Setting Rot
        if (transform.parent.parent == null)
        {
            // The holder rotation is set at once from the new values, in world space when the
            // holder has no parent and in local space otherwise, matching LateUpdate.
            transform.parent.rotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
        }
        else
        {
            transform.parent.localRotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
        }

        // Panning now follows the Auto_camera object, eased and 0.35 above it, with smaller hand
        // sway.
        Smooth_Camera_Paning = true;
        PaningY_targ = PaningY = 0;
        Pan_align_offset = new Vector3(0f, 0.35f, 0);
        InHand_Amplituda = 0.1f;
        Pan_As_Align_To_Object = Auto_camera.singletone.transform;
    }


    //Switching Camera
    public static void ChangeCamera(string CameraName)
    {
        // The first call only caches whatever AudioReverbFilter FindObjectOfType returns. Later
        // calls enable it only when switching to H_Camera_Main with water quality 3; otherwise
        // they disable it.
        if (HQwaterReverb == null)
        {
            HQwaterReverb = FindObjectOfType<AudioReverbFilter>();
        }
        else
        {
            HQwaterReverb.enabled = (CameraName == "H_Camera_Main") && (H_input.WaterQuality == 3);
        }

        //Disabling Current Camera;
        if (CurCamera != null && CurCamera.name != CameraName)
        {
            // The old camera's script, Camera, listener (if present) and both eyes (if built) are
            // disabled, so only one camera renders and listens. Passing the current camera's own
            // name skips this and the switch below, leaving only the reverb and rotation-limit
            // updates.
            CurCamera.enabled = false;
            CurCamera.GetComponent<Camera>().enabled = false;
            if (CurCamera.GetComponent<AudioListener>() != null)
            {
                CurCamera.GetComponent<AudioListener>().enabled = false;
            }
            if (CurCamera.FirstEyeCamera != null)
            {
                CurCamera.FirstEyeCamera.GetComponent<Camera>().enabled = false;
                CurCamera.SecondEyeCamera.GetComponent<Camera>().enabled = false;
            }
            // Child 0 is treated as rain, child 1 as wind and child 2, when present, as a start
            // particle system, as the inline comments mark. Only a ParticleSystem on child 1 gates
            // the rain and wind lines.
            if (CurCamera.transform.childCount != 0 && CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
            {
                CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = false;//Rain
                CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = false;//Wind
                if (CurCamera.transform.childCount >= 3 && CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
                {
                    CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission = false;//Start Particle
                }
            }
        }

        // If GameObject.Find cannot resolve the name, or the object has no Camera, CurCamera stays
        // unchanged even though it may already have been disabled above.
        if (CurCamera == null || CurCamera.name != CameraName)
        {

            //Finding New Camera;
            GameObject SelectedCamera = GameObject.Find(CameraName);

            //Set New Current Camera
            if (SelectedCamera != null && SelectedCamera.GetComponent<Camera>() != null)
            {
                // The found object is expected to carry an H_camera too. When that camera has
                // stereo eyes, they render instead of its own Camera.
                CurCamera = SelectedCamera.GetComponent<H_camera>();
                CurCamera.enabled = true;

                if (CurCamera.FirstEyeCamera != null)
                {
                    CurCamera.GetComponent<Camera>().enabled = false;
                    CurCamera.FirstEyeCamera.GetComponent<Camera>().enabled = true;
                    CurCamera.SecondEyeCamera.GetComponent<Camera>().enabled = true;
                }
                else
                {
                    CurCamera.GetComponent<Camera>().enabled = true;
                }
                if (CurCamera.GetComponent<AudioListener>() != null)
                {
                    CurCamera.GetComponent<AudioListener>().enabled = true;
                }

                //rot_by_moving camera;
                if (CurCamera.Rot_By_MouseMove_lock_cursor)
                {
                    // The cursor is locked and hidden for mouse-look cameras. Otherwise it is
                    // shown and either confined to the window or left free, following the
                    // LockCursorInWindow toggle.
                    Cursor.lockState = CursorLockMode.Locked;
                    H_input.Hide_Cursor();
                }
                else
                {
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

                //special order for mainrender;
                SelectedCamera.GetComponent<Camera>().transparencySortMode = TransparencySortMode.CustomAxis;
                // Camera.SetupCurrent makes the new camera the current rendering camera at once,
                // after its transparency sort is set to the custom axis.
                Camera.SetupCurrent(SelectedCamera.GetComponent<Camera>());

                //Optimizing Weather Particals;
                if (CurCamera.transform.childCount != 0 && CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
                {
                    // Rain and wind emission follow the global Events.RAIN and Events.WIND flags,
                    // and the start particle is switched on.
                    CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = Events.RAIN;//Rain
                    CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = Events.WIND;//Wind

                    if (CurCamera.transform.childCount >= 3 && CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
                    {
                        CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission = true;//Start Particle
                    }
                }

                //Seterio(3D) Reseting Camera;
                SelectedCamera.GetComponent<H_camera>().ResetStereo3D();
            }
        }

        // Runs on every call naming the main camera, even when no switch happened, so the pitch
        // window tracks the current water quality: 12 ± 35 for quality 3, 22 ± 25 otherwise.
        if (CameraName == "H_Camera_Main")
        {
            if(H_input.WaterQuality == 3) //uderwater controls for main camera;
            {
                CurCamera.Rot_Limit_X_direction = 12f;
                CurCamera.Rot_Limit_X_value = 35;
            }
            else
            {
                CurCamera.Rot_Limit_X_direction = 22;
                CurCamera.Rot_Limit_X_value = 25;
            }
        }
    }

    //Switching Camera
    public static void ChangeCamera(Camera CameraLink)
    {
        // Same switch as the string overload, keyed by a Camera reference. It also saves or
        // restores the target's angle and clears its follow rotation. It calls ResetStereo3D
        // before setting weather particles, and leaves the start particle off.
        if (HQwaterReverb == null)
        {
            HQwaterReverb = FindObjectOfType<AudioReverbFilter>();
        }
        else
        {
            HQwaterReverb.enabled = (CameraLink.gameObject.name == "H_Camera_Main") && (H_input.WaterQuality == 3);
        }

        if (CurCamera == null || CurCamera.GetComponent<Camera>() != CameraLink)
        {
            //Saving Rot Of Camera;
            H_camera nextCamera = CameraLink.GetComponent<H_camera>();
            // The first switch to a camera records its local rotation and its pitch and yaw goals.
            // Each later switch puts them back, so returning to a camera shows the angle it had at
            // that first switch. Rot_As_Fallow_Active is then cleared so a follow target does not
            // override the restored angle.
            if (!nextCamera.CapturetAngle)
            {
                nextCamera.wasRot = CameraLink.transform.localRotation;
                nextCamera.RotX_was = nextCamera.Rot_X;
                nextCamera.RotZ_was = nextCamera.Rot_Z;
                nextCamera.CapturetAngle = true;
            }
            else
            {
                // Restoring sets both the goals and the eased angles, so there is no smoothing
                // sweep back.
                CameraLink.transform.localRotation = nextCamera.wasRot;
                nextCamera.Targ_Rot_X = nextCamera.Rot_X = nextCamera.RotX_was;
                nextCamera.Targ_Rot_Z = nextCamera.Rot_Z = nextCamera.RotZ_was;
            }

            //Disabling Current Camera;
            nextCamera.Rot_As_Fallow_Active = false;
            if (CurCamera != null)
            {
                CurCamera.enabled = false;

                if (CurCamera.FirstEyeCamera != null)
                {
                    CurCamera.FirstEyeCamera.GetComponent<Camera>().enabled = false;
                    CurCamera.SecondEyeCamera.GetComponent<Camera>().enabled = false;
                }
                CurCamera.GetComponent<Camera>().enabled = false;

                if (CurCamera.GetComponent<AudioListener>() != null)
                {
                    CurCamera.GetComponent<AudioListener>().enabled = false;
                }
                //Weather Particals;
                if (CurCamera.transform.childCount != 0 && CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
                {
                    CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = false;//Rain
                    CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = false;//Wind
                    if (CurCamera.transform.childCount >= 3 && CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
                    {
                        CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission = false;//Start Particle
                    }
                }

            }

            //Set New Current Camera
            if (CameraLink != null)
            {
                // The new camera is enabled the same way as in the string overload, including
                // cursor handling and SetupCurrent.
                CurCamera = CameraLink.GetComponent<H_camera>();
                CurCamera.enabled = true;

                if (CurCamera.FirstEyeCamera != null)
                {
                    CurCamera.GetComponent<Camera>().enabled = false;
                    CurCamera.FirstEyeCamera.GetComponent<Camera>().enabled = true;
                    CurCamera.SecondEyeCamera.GetComponent<Camera>().enabled = true;
                }
                else
                {
                    CurCamera.GetComponent<Camera>().enabled = true;
                }
                if (CurCamera.GetComponent<AudioListener>() != null)
                {
                    CurCamera.GetComponent<AudioListener>().enabled = true;
                }

                //rot_by_moving camera;
                if (CurCamera.Rot_By_MouseMove_lock_cursor)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    H_input.Hide_Cursor();
                }
                else
                {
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

                //special order for mainrender
                CameraLink.transparencySortMode = TransparencySortMode.CustomAxis;
                Camera.SetupCurrent(CameraLink.GetComponent<Camera>());

                //Seterio(3D) Reseting Camera;
                CameraLink.GetComponent<H_camera>().ResetStereo3D();

                //Optimizing Weather Particals;
                if (CurCamera.transform.childCount != 0 && CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
                {
                    // Rain and wind follow Events again, but here the start particle is switched
                    // off.
                    CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = Events.RAIN;//Rain
                    CurCamera.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = Events.WIND;//Wind

                    if (CurCamera.transform.childCount >= 3 && CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>() != null)
                    {
                        CurCamera.transform.GetChild(2).GetComponent<ParticleSystem>().enableEmission = false;//Start Particle
                    }
                }
            }
        }

        // Same pitch window update as the string overload.
        if (CameraLink.gameObject.name == "H_Camera_Main")
        {
            if (H_input.WaterQuality == 3) //uderwater controls for main camera;
            {
                CurCamera.Rot_Limit_X_direction = 12f;
                CurCamera.Rot_Limit_X_value = 35;
            }
            else
            {
                CurCamera.Rot_Limit_X_direction = 22;
                CurCamera.Rot_Limit_X_value = 25;
            }
        }

    }

    //Shake Camera
    public static void ShakeOnce(float powerDefault30)
    {
        // Adds to the accumulation, so repeated hits stack. With the defaults, 30 three times
        // gives 90, which LateUpdate clamps to 80 and drains at 50 per second, reaching 0 after
        // 1.6 s.
        CurCamera.CamShk += powerDefault30; // regular camera shaking
    }

    //Shake Camera Regular
    public static void ShakeRegular(float powerDefault20)
    {
        // Raises the accumulation to at least the given power but never adds to it. At 40,
        // ShakeRegular(20) changes nothing; at 5 it sets 20. Called every frame, it holds a steady
        // minimum.
        if (CurCamera.CamShk < powerDefault20)
        {
            CurCamera.CamShk = powerDefault20; // long time camera shaking
        }
    }

    //Turn On Camera Control
    public static void ToggleFreeCamera()
    {
        //Free Camera To Mode
        if (!FreeCameraMode)
        {
            // Entering free mode is refused while the global map is open. This early return also
            // leaves FreeCameraMode unchanged.
            if (NewGlobalMap.MapShowed)
                return;   //Cannot on game map
            if (!Explore.ExploreMode)
            {
                // Outside explore mode, NewControlling's zoom is turned off before the switch.
                NewControlling.SetZoom(false);
            }

            // The old camera is kept so its pan goals, zoom and world pose can be copied into
            // FreeCamera. The free holder is placed at the old camera's own world position and
            // rotation, not at its holder.
            H_camera oldCamera = H_camera.CurCamera;
            H_camera.ChangeCamera("FreeCamera");

            H_camera.CurCamera.PaningX = oldCamera.PaningX;
            H_camera.CurCamera.PaningY = oldCamera.PaningY;
            H_camera.CurCamera.PaningZ = oldCamera.PaningZ;

            H_camera.CurCamera.Zoom = oldCamera.Zoom;
            H_camera.CurCamera.InHand_Mode = false;

            H_camera.CurCamera.transform.parent.transform.position = oldCamera.transform.position;
            H_camera.CurCamera.transform.parent.transform.rotation = oldCamera.transform.rotation;

            // In explore mode, the pan goals are taken from the character's position instead.
            if (Explore.ExploreMode)
            {
                Transform Model = Explore.Singletone.Personague.transform;

                H_camera.CurCamera.PaningX = Model.position.x;
                H_camera.CurCamera.PaningY = Model.position.y;
                H_camera.CurCamera.PaningZ = Model.position.z;
            }

            H_camera.CurCamera.Smooth_Camera_Paning = false;

            // This overrides the Y from both the old camera and the explore position.
            CurCamera.PaningY = 0.22f;

            // First person is cleared and the eye offsets are recomputed for the new current
            // camera.
            Auto_camera.FirstPerson = false;
            CurCamera.Set3Dsettings();
        }
        else
        {
            // Leaving free mode returns to CameraEXPLORE with a zoom goal of 0 in explore mode,
            // and to H_Camera_Main otherwise. ChangeCamera reapplies stereo, cursor and weather
            // state.
            if (Explore.ExploreMode)
            {
                ChangeCamera("CameraEXPLORE");
                CurCamera.Zoom = 0;
            }
            else
            {
                H_camera.ChangeCamera("H_Camera_Main");
            }
        }

        //Switch Mode
        FreeCameraMode = !FreeCameraMode;
    }

    //At Start
    #region RegularGeneric

    void Awake()
    {
        CameraComponent = GetComponent<Camera>();

        // The ContrastEnhance and AmplifyColorEffect components are removed when present; Destroy
        // takes effect at the end of the frame.
        if (GetComponent<ContrastEnhance>() != null)
        {
            GameObject.Destroy(GetComponent<ContrastEnhance>());
        }
        if (GetComponent<AmplifyColorEffect>() != null)
        {
            GameObject.Destroy(GetComponent<AmplifyColorEffect>());
        }

        //Creating A Holder
        if (InitialCamera)
        {
            // Each instance gets its own holder, and initial cameras get a distinct name. This
            // also runs for eye clones made by ResetStereo3D, whose holders are destroyed there.
            CamHolder = new GameObject("H_camera_holder_INITIAL");
        }
        else
        {
            CamHolder = new GameObject("H_camera_holder");
        }
        //Placing A container;
        CamHolder.transform.position = transform.position + (transform.forward * Zoom);
        // The holder is placed Zoom units in front of the camera with the same rotation, and the
        // camera is reset to the holder's origin. LateUpdate then pushes the camera back to z =
        // −Zoom, so it returns to where it started. With Zoom 3, the holder sits 3 units ahead and
        // the camera ends up 3 units behind it.
        CamHolder.transform.rotation = transform.rotation;
        //Reset Is Another Parent
        if (transform.parent != null)
        {
            // The holder takes over the camera's former parent, so a nested camera keeps that
            // relation and its holder is driven in local space.
            CamHolder.transform.parent = transform.parent;
        }
        //Set Parent
        transform.parent = CamHolder.transform;
        //Camera Holidng;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        //Get Data About Manupulation
        if (CamHolder.transform.parent == null)
        {
            // Goals and eased values start equal. They come from the holder's world pose when it
            // has no parent and from its local pose otherwise, the same choice LateUpdate makes
            // when writing them back. Euler x becomes Rot_X, y becomes Rot_Z and z becomes Rot_Y.
            Targ_Rot_X = Rot_X = CamHolder.transform.rotation.eulerAngles.x;
            Targ_Rot_Z = Rot_Z = CamHolder.transform.rotation.eulerAngles.y;

            Rot_Y = CamHolder.transform.rotation.eulerAngles.z;

            PaningY_targ = PaningY = CamHolder.transform.position.y;
            PaningX_targ = PaningX = CamHolder.transform.position.x;
            PaningZ_targ = PaningZ = CamHolder.transform.position.z;
        }
        else
        {
            Targ_Rot_X = Rot_X = CamHolder.transform.localRotation.eulerAngles.x;
            Targ_Rot_Z = Rot_Z = CamHolder.transform.localRotation.eulerAngles.y;

            Rot_Y = CamHolder.transform.localRotation.eulerAngles.z;

            PaningY_targ = PaningY = CamHolder.transform.localPosition.y;
            PaningX_targ = PaningX = CamHolder.transform.localPosition.x;
            PaningZ_targ = PaningZ = CamHolder.transform.localPosition.z;
        }
        Zoom_targ = Zoom;

        //Is Camera No Start Camera
        if (!InitialCamera)
        {
            // Non-initial cameras start disabled and wait for ChangeCamera. Their AudioListener is
            // disabled here without a null check, so such cameras are expected to have one.
            enabled = false;
            GetComponent<AudioListener>().enabled = false;
            GetComponent<Camera>().enabled = false;

        }
        else
        {
            // Only the first initial camera to wake becomes CurCamera and is set up here. Any
            // later initial camera is disabled like a non-initial one.
            if (CurCamera == null)
            {
                CurCamera = this;
                GetComponent<Camera>().transparencySortMode = TransparencySortMode.CustomAxis;

                //Cursor Lock Inside window or show
                if (CurCamera.Rot_By_MouseMove_lock_cursor)
                {
                    H_input.Hide_Cursor();
                    // Screen.lockCursor locks the cursor for mouse-look cameras and releases it
                    // otherwise.
                    Screen.lockCursor = true;
                }
                else
                {
                    H_input.Show_Cursor();
                    Screen.lockCursor = false;
                }

                Camera.SetupCurrent(GetComponent<Camera>());
                // ResetStereo3D runs after CurCamera is assigned, because it works on CurCamera.
                ResetStereo3D();
            }
            else
            {

                enabled = false;
                if (GetComponent<AudioListener>() != null)
                {
                    GetComponent<AudioListener>().enabled = false;
                }
                GetComponent<Camera>().enabled = false;
            }
        }
    }

    // Use this for initialization
    public void Start()
    {

        //ASSIGNING DIRECTED LIGHT FOR SUNSHAFTS
        if(this.GetComponent<SunShafts>() != null)
        {
        // When a SunShafts effect is present, its sun is pointed at WeatherController.dirmain.
        this.GetComponent<SunShafts>().sunTransform = WeatherController.dirmain.transform;
        }
    }

    #endregion

    //Camera Logic Do In LateUpdate
    void LateUpdate()
    {
        // Per-frame order: stereo eye alternation, hand sway, shake, pan input and easing, follow
        // and rotation input, rotation limits and easing, zoom input, the first-person switch,
        // then zoom applied. Running in LateUpdate places the camera after Update has moved other
        // objects. Nothing happens while main gameplay sits under the main menu.
        if (H_Core.Main_Gameplay && H_Menu.UnderMainMenu)
        {
            return;
        }

        //CHANGING ZOOMOUT IN TOURNAMENT
        if (H_Network.TournamentSpectator && !NewGlobalMap.MapShowed)
        {
            // Tournament spectators get 5 extra units of zoom range for this frame only. The
            // matching subtraction at the end of the method restores Zoom_max, so the stored value
            // is the same between frames.
            Zoom_max += 5;
        }


        //Steriographic 3D Logic
        if (Stereo3D && Stereo3D_optimized)
        {
            // The second eye's Camera is toggled and the first is set to the opposite, so the eyes
            // render on alternate frames. The plain UI camera follows the first eye and the 3D UI
            // camera follows the second. Both eyes must exist, which means ResetStereo3D has run
            // with Stereo3D on.
            SecondEyeCamera.GetComponent<Camera>().enabled = !SecondEyeCamera.GetComponent<Camera>().enabled;
            FirstEyeCamera.GetComponent<Camera>().enabled = !SecondEyeCamera.GetComponent<Camera>().enabled;

            H_UI_Resizer.singletone.CameraUI.enabled = !SecondEyeCamera.GetComponent<Camera>().enabled;
            H_UI_Resizer.singletone.CameraUI_3D.enabled = SecondEyeCamera.GetComponent<Camera>().enabled;
        }

        //In Hand Mode
        if (InHand_Mode)
        {
            InHandTimer -= Time.deltaTime;

            if (InHandTimer < 0)
            {
                // A new sway goal is drawn every 0.2–0.7 s, each axis within ±InHand_Amplituda.
                // With the default 0.25, the camera drifts up to a quarter unit.
                InHandTimer = UnityEngine.Random.Range(0.2f, 0.7f);
                TARGposOfsX = UnityEngine.Random.Range(-InHand_Amplituda, InHand_Amplituda);
                TARGposOfsY = UnityEngine.Random.Range(-InHand_Amplituda, InHand_Amplituda);
                TARGposOfsZ = UnityEngine.Random.Range(-InHand_Amplituda, InHand_Amplituda);
            }


            // Only the change is added: the offset before the flow minus the offset after it.
            // Summed over frames, this leaves the camera displaced by the negative of the current
            // offset, so it returns to rest without a stored base position.
            float dposOfsX = posOfsX;
            float dposOfsY = posOfsY;
            float dposOfsZ = posOfsZ;


            H_math.Flow(ref posOfsX, TARGposOfsX, 99, 100, false);
            H_math.Flow(ref posOfsY, TARGposOfsY, 99, 100, false);
            H_math.Flow(ref posOfsZ, TARGposOfsZ, 99, 100, false);

            dposOfsX -= posOfsX;
            dposOfsY -= posOfsY;
            dposOfsZ -= posOfsZ;

            transform.localPosition += new Vector3(dposOfsX, dposOfsY, dposOfsZ);

        }

        //Rot Shaking;
        float dXrotOfs = XrotOfs;
        float dYrotOfs = YrotOfs;
        float dZrotOfs = ZrotOfs;

        //Shaking the Camera
        float selfShake = CamShk;
        // The effective strength is the larger of the decaying CamShk and the constant
        // RegularCameraShakingPower, and shaking runs only while that is above 0.
        if (RegularCameraShakingPower > selfShake)
            selfShake = RegularCameraShakingPower;

        if (selfShake > 0)
        {
            // Clamping and decay touch only CamShk, never RegularCameraShakingPower.
            if (CamShk > MaximalShakingAccumulation)
            {
                CamShk = MaximalShakingAccumulation;
            }

            if (CamShk > 0)
            {
                CamShk -= ShakingFalloffSpeed * Time.deltaTime;
                if (CamShk < 0)
                {
                    CamShk = 0;
                }
            }

            //Sending Coordinates;
            CamShkCnt -= 8f * Time.deltaTime;
            // The countdown falls by 8 per second and restarts at a random 0.025–0.3 by default,
            // so new rates are drawn every 3 to 37.5 ms. Each rate is ±ShakingAmplitude × strength
            // × 0.3; with amplitude 5 and strength 40, that is up to ±60 degrees per second.
            if (CamShkCnt < 0)
            {
                CamShkCnt = UnityEngine.Random.Range(ShakingFrequencyMin, ShakingFrequencyMax);
                randYkeep = UnityEngine.Random.Range(-ShakingAmplitude, ShakingAmplitude) * selfShake * 0.3f;
                randXkeep = UnityEngine.Random.Range(-ShakingAmplitude, ShakingAmplitude) * selfShake * 0.3f;
                randZkeep = UnityEngine.Random.Range(-ShakingAmplitude, ShakingAmplitude) * selfShake * 0.3f;
            }

            //Assigning To local Rot - When you Change In LocalRot you also Change Other
            XrotOfs += randXkeep * Time.deltaTime;
            YrotOfs += randYkeep * Time.deltaTime;
            ZrotOfs += randZkeep * Time.deltaTime;

        }
        //rot shaking;
        H_math.Flow(ref XrotOfs, 0, 4, 5, false);
        H_math.Flow(ref YrotOfs, 0, 4, 5, false);
        H_math.Flow(ref ZrotOfs, 0, 4, 5, false);

        // The offsets always flow back toward 0, even with no shake active. As with hand sway,
        // only the per-frame change (before minus after) is applied below.
        dXrotOfs -= XrotOfs;
        dYrotOfs -= YrotOfs;
        dZrotOfs -= ZrotOfs;

        // In free mode the offsets still evolve but are not applied. The positional shake uses the
        // yaw change for x and the pitch change for y, each degree becoming 0.01 units.
        if (!FreeCameraMode)
        {
            //Pos Shaking:
            transform.localPosition += new Vector3((dYrotOfs) * 0.01f, (dXrotOfs) * 0.01f, (dZrotOfs) * 0.01f);
            //rot shaking;
            Vector3 euler = transform.localRotation.eulerAngles;
            // Adding the per-frame change to the current Euler angles layers the shake on top of
            // whatever local rotation the camera already has.
            transform.localRotation = Quaternion.Euler(euler.x + dXrotOfs, euler.y + dYrotOfs, euler.z + dZrotOfs);
            // rot shaking done;
        }

        //Gamepad or Other Controller input

        if (!LockCameraControl)
        {
            //Sin Cos;

            // Sin = -cos(X+90)
            // Cos = sin(X + 90)

            float sin = -H_math.GRADsin(Rot_Z);
            // The negated sine and cosine of the yaw Rot_Z turn a 2D drag into world x/z movement
            // relative to the camera's facing.
            float cos = -H_math.GRADcos(Rot_Z);



            // While aligned to an object, the pan goals are reset to its position plus the offset
            // every frame, so pan input below moves them only for that frame.
            if (Pan_As_Align_To_Object != null && Pan_As_Align_Active)
            {
                PaningX = Pan_As_Align_To_Object.position.x + Pan_align_offset.x;
                PaningY = Pan_As_Align_To_Object.position.y + Pan_align_offset.y;
                PaningZ = Pan_As_Align_To_Object.position.z + Pan_align_offset.z;
            }

            // Panning with the first pointer requires it to be moving without the second, and not
            // on or over GUI. In 2D mode the drag moves x and y against the pointer; otherwise it
            // is rotated by yaw and moves x and z.
            if (Pan_By_LMB_or_Finger &&        //When pan by lmb or finger
            H_input.Moving[0] && !H_input.Moving[1] &&   //Only LMB is down, RMB is not
            !H_input.OnGui && !H_input.OverGui //not in the black zone
            )
            {
                if (Pan_2D)
                {
                    PaningX -= H_input.Frame_delta[0].x * Pan_Speed;
                    PaningY -= H_input.Frame_delta[0].y * Pan_Speed;
                }
                else
                {
                    PaningX += (H_input.Frame_delta[0].y * Pan_Speed * sin) + (H_input.Frame_delta[0].x * Pan_Speed * cos);
                    PaningZ -= (H_input.Frame_delta[0].x * Pan_Speed * sin) - (H_input.Frame_delta[0].y * Pan_Speed * cos);
                }
            }

            // Panning with the second pointer has no GUI check.
            if (Pan_By_RMB_or_TwoFingers && //When pan by rmb or two fingers
                H_input.Moving[1]   //RMB is down
                )
            {
                if (Pan_2D)
                {
                    PaningX -= H_input.Frame_delta[1].x * Pan_Speed;
                    PaningY -= H_input.Frame_delta[1].y * Pan_Speed;
                }
                else
                {
                    PaningX += (H_input.Frame_delta[1].y * Pan_Speed * sin) + (H_input.Frame_delta[1].x * Pan_Speed * cos);
                    PaningZ -= (H_input.Frame_delta[1].x * Pan_Speed * sin) - (H_input.Frame_delta[1].y * Pan_Speed * cos);
                }
            }

            // Plain mouse movement pans whenever the first pointer is not down, scaled by
            // H_input.DivMultiplier and 20.
            if (Pan_By_Moving && !H_input.Down[0]) //Mouse 2d Moving
            {
                float MouseDeltaX = Input.GetAxis("Mouse X") * H_input.DivMultiplier * 20;
                float MouseDeltaY = Input.GetAxis("Mouse Y") * H_input.DivMultiplier * 20;

                if (Pan_2D)
                {
                    PaningX -= MouseDeltaX * Pan_Speed;
                    PaningY -= MouseDeltaY * Pan_Speed;
                }
                else
                {
                    PaningX += (MouseDeltaY * Pan_Speed * sin) + (MouseDeltaX * Pan_Speed * cos);
                    PaningZ -= (MouseDeltaX * Pan_Speed * sin) - (MouseDeltaY * Pan_Speed * cos);
                }
            }

            // Keyboard panning moves the current camera's holder directly each frame: 0.1 sideways
            // or forward, and 0.05 up or down from the scroll wheel, a tenth of that in explore
            // mode. Outside free mode, the holder position is overwritten from the pan values
            // later this frame, so this movement only lasts in free mode.
            if (Pan_By_Keyboard)    //Keyboard WASD controls
            {
                float KeyboardX = 0;
                float KeyboardY = 0;
                float KeyboardZ = 0;

                // Each direction accepts either of two key slots from H_Settings.KeysArray. When
                // opposite keys are held, the later check wins.
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[26]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[27]))
                {
                    KeyboardX = -0.1f;
                }
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[28]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[29]))
                {
                    KeyboardX = 0.1f;
                }
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[22]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[23]))
                {
                    KeyboardY = 0.1f;
                }
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[24]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[25]))
                {
                    KeyboardY = -0.1f;
                }
                if (Input.GetAxis("Mouse ScrollWheel") > 0)
                {
                    KeyboardZ = 0.05f;
                }
                if (Input.GetAxis("Mouse ScrollWheel") < 0)
                {
                    KeyboardZ = -0.05f;
                }

                if (Explore.ExploreMode)
                {
                    KeyboardX *= 0.1f;
                    KeyboardY *= 0.1f;
                    KeyboardZ *= 0.1f;
                }


                CurCamera.transform.parent.transform.position += CurCamera.transform.parent.transform.right * KeyboardX;
                CurCamera.transform.parent.transform.position += CurCamera.transform.parent.transform.forward * KeyboardY;
                CurCamera.transform.parent.transform.position += CurCamera.transform.parent.transform.up * KeyboardZ;
            }

            //Gamepad ArrowsControlling
            float GamepadX = 0;
            // The left stick is read first, and the right stick only when the left gave nothing.
            // With arrows enabled, the arrows are read last and override per axis. Any diagonal
            // result is then scaled by 0.75, so 0.005 becomes 0.00375.
            float GamepadY = 0;


            if (Pan_By_Gamepad_LStick)
            {
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[18]])
                {
                    GamepadY = 0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[19]])
                {
                    GamepadY = -0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[16]])
                {
                    GamepadX = -0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[17]])
                {
                    GamepadX = 0.005f;
                }
            }

            if (Pan_By_Gamepad_RStick && GamepadX == 0 && GamepadY == 0)
            {
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[22]])
                {
                    GamepadY = -0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[23]])
                {
                    GamepadY = 0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[20]])
                {
                    GamepadX = 0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[21]])
                {
                    GamepadX = -0.005f;
                }
            }

            if (Pan_By_Gamepad_Arrows)
            {
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[6]])
                {
                    GamepadY = 0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[7]])
                {
                    GamepadY = -0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[8]])
                {
                    GamepadX = -0.005f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[9]])
                {
                    GamepadX = 0.005f;
                }

                if (GamepadX != 0 && GamepadY != 0)
                {
                    GamepadY *= 0.75f;
                    GamepadX *= 0.75f;
                }
            }

            if (Pan_2D)
            {
                PaningX += GamepadX * Pan_Speed;
                PaningY += GamepadY * Pan_Speed;
            }
            else
            {
                // Gamepad pan uses the opposite signs to the drag pan in the same yaw-rotated
                // mapping.
                PaningX -= (GamepadY * Pan_Speed * sin) + (GamepadX * Pan_Speed * cos);
                PaningZ += (GamepadX * Pan_Speed * sin) - (GamepadY * Pan_Speed * cos);
            }
        }



        //Pan Limitations;
        if (Pan_Limit)
        {
            // H_math.Limit keeps each goal inside its min–max pair before easing, so the eased
            // values never chase a point outside the box.
            H_math.Limit(ref PaningX, Pan_Limit_X_min_max.x, Pan_Limit_X_min_max.y);
            H_math.Limit(ref PaningY, Pan_Limit_Y_min_max.x, Pan_Limit_Y_min_max.y);
            H_math.Limit(ref PaningZ, Pan_Limit_Z_min_max.x, Pan_Limit_Z_min_max.y);
        }

        if (Smooth_Camera_Paning)
        {
            H_math.Flow(ref PaningX_targ, PaningX, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1, true);
            H_math.Flow(ref PaningY_targ, PaningY, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1, true);
            H_math.Flow(ref PaningZ_targ, PaningZ, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1, true);

            // The easing step runs a second time, applying the smoothing twice per frame. With
            // Smooth_Camera_Paning off, the eased values jump straight to the goals.
            H_math.Flow(ref PaningX_targ, PaningX, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1, true);
            H_math.Flow(ref PaningY_targ, PaningY, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1, true);
            H_math.Flow(ref PaningZ_targ, PaningZ, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1, true);
        }
        else
        {
            PaningX_targ = PaningX;
            PaningY_targ = PaningY;
            PaningZ_targ = PaningZ;
        }
        //Runtime done no inspector controls;

        if (!FreeCameraMode)
        {
            // World position is written when the holder has no parent and local position
            // otherwise, the same space Awake read from. In free mode the holder stays where
            // free-camera input put it.
            if (transform.parent.parent == null)
            {
                Vector3 holderPos = transform.parent.position;
                holderPos.x = PaningX_targ;
                holderPos.y = PaningY_targ;
                holderPos.z = PaningZ_targ;
                transform.parent.position = holderPos;
            }
            else
            {
                Vector3 holderPos = transform.parent.localPosition;
                holderPos.x = PaningX_targ;
                holderPos.y = PaningY_targ;
                holderPos.z = PaningZ_targ;
                transform.parent.localPosition = holderPos;
            }
        }

        //Camera Rotation
        if (Rot_As_Fallow_object != null && Rot_As_Fallow_Active)
        {
            // Follow mode overwrites the goals with the look direction from the holder to the
            // target. Pitch comes from the look rotation, and yaw is made relative to the holder
            // parent's yaw, so the holder must have a parent while following.
            Vector3 diffPos = Rot_As_Fallow_object.position - transform.parent.position;

            Quaternion lookRot = Quaternion.LookRotation(diffPos);
            Rot_X = lookRot.eulerAngles.x;
            Rot_Z = lookRot.eulerAngles.y - transform.parent.parent.rotation.eulerAngles.y;
        }

        //Camera rotation
        if (!LockCameraControl)
        {
            if (Rot_By_MouseMove && !H_input.Down[0]) //Camera rotaiton by mouse
            {
                float MouseDeltaX = Input.GetAxis("Mouse X") * H_input.DivMultiplier * 20;
                float MouseDeltaY = Input.GetAxis("Mouse Y") * H_input.DivMultiplier * 20;

                // In free mode the mouse rotates the holder directly, scaled by the Cam setting,
                // and the roll of the camera's resulting rotation is dropped. Otherwise it changes
                // the pitch and yaw goals; InvY and InvX flip the sign, and 0.7 plus the Cam
                // setting is the multiplier.
                if (FreeCameraMode)
                {

                    transform.parent.transform.Rotate((-MouseDeltaY) * Rot_Speed * H_Settings.singletone.Cam.value, (MouseDeltaX) * Rot_Speed * H_Settings.singletone.Cam.value, 0);
                    Quaternion noRollRot = transform.rotation;
                    noRollRot.eulerAngles = new Vector3(noRollRot.eulerAngles.x, noRollRot.eulerAngles.y, 0);
                    transform.parent.transform.rotation = noRollRot;//Setting No Roll;

                }
                else
                {
                    //X
                    if (H_Settings.singletone.InvY.isOn)
                    {
                        Rot_X += MouseDeltaY * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                    }
                    else
                    {
                        Rot_X -= MouseDeltaY * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                    }

                    //Y
                    if (H_Settings.singletone.InvX.isOn)
                    {
                        Rot_Z -= MouseDeltaX * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                    }
                    else
                    {
                        Rot_Z += MouseDeltaX * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                    }
                }
            }

            // Rotation with the first pointer is blocked for tournament spectators, while the
            // config back button or the journal UI is active, when the second pointer also moves,
            // and when the first pointer is over a GUI image.
            if (Rot_By_LMB_or_Finger &&                                 //Rot by LMB or Finger
                !H_Network.TournamentSpectator &&
                !(ConfigPanel.Singleton.BackBtn.activeSelf) &&          //not when escape menus are opened
            !(NEW_UI_aditional.singletone.UI_Journal.activeSelf) &&
            H_input.Moving[0] && !H_input.Moving[1] &&                  //Only LMB is Down Not RMB
            !H_input.OverGuiByIndex(0) //if Our Mouse(Touch) not is On Gui Image
            )
            {
                if (H_Settings.singletone.InvY.isOn)
                {
                    Rot_X += H_input.Frame_delta[0].y * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                }
                else
                {
                    Rot_X -= H_input.Frame_delta[0].y * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                }
                if (H_Settings.singletone.InvX.isOn)
                {
                    Rot_Z -= H_input.Frame_delta[0].x * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                }
                else
                {
                    Rot_Z += H_input.Frame_delta[0].x * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                }
            }

            // Rotation with the second pointer ignores the first pointer's state and checks only
            // its own GUI overlap.
            if (Rot_By_RMB_or_TwoFingers &&             //Rot by RMB or two Fingers
                H_input.Moving[1] &&     //RMB is Down
            !H_input.OverGuiByIndex(1)  //if Our Mouse is not On GUI Image
            )
            {
                if (H_Settings.singletone.InvY.isOn)
                {
                    Rot_X += H_input.Frame_delta[1].y * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                }
                else
                {
                    Rot_X -= H_input.Frame_delta[1].y * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                }
                if (H_Settings.singletone.InvX.isOn)
                {
                    Rot_Z -= H_input.Frame_delta[1].x * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                }
                else
                {
                    Rot_Z += H_input.Frame_delta[1].x * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
                }
            }

            // Keyboard, left stick, right stick and arrows write to the same two values, with
            // later sources overriding per axis. The right stick is read only when nothing earlier
            // set a value. Per-frame steps: keyboard and arrows 0.015, sticks 0.01, and the right
            // stick 0.005 under NewControlling.zoom or first person.
            float GamepadX = 0;
            float GamepadY = 0;

            if (Rot_By_Keyboard)    //Keyboard WASD controls
            {
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[22]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[23]))
                {
                    GamepadY = 0.015f;
                }
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[24]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[25]))
                {
                    GamepadY = -0.015f;
                }
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[26]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[27]))
                {
                    GamepadX = -0.015f;
                }
                if (Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[28]) || Input.GetKey((KeyCode)H_Settings.singletone.KeysArray[29]))
                {
                    GamepadX = 0.015f;
                }

                // Keyboard diagonals are scaled by 0.75, so 0.015 becomes 0.01125.
                if (GamepadX != 0 && GamepadY != 0)
                {
                    GamepadY *= 0.75f;
                    GamepadX *= 0.75f;
                }
            }

            //Gamepad ArrowsControlling
            if (Rot_By_Gamepad_LStick)
            {
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[18]])
                {
                    GamepadY = -0.01f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[19]])
                {
                    GamepadY = 0.01f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[16]])
                {
                    GamepadX = 0.01f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[17]])
                {
                    GamepadX = -0.01f;
                }
            }

            if (Rot_By_Gamepad_RStick && GamepadX == 0 && GamepadY == 0)
            {
                if (NewControlling.zoom || Auto_camera.FirstPerson)
                {
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[22]])
                    {
                        GamepadY = -0.005f;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[23]])
                    {
                        GamepadY = 0.005f;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[20]])
                    {
                        GamepadX = 0.005f;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[21]])
                    {
                        GamepadX = -0.005f;
                    }

                }
                else
                {
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[22]])
                    {
                        GamepadY = -0.01f;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[23]])
                    {
                        GamepadY = 0.01f;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[20]])
                    {
                        GamepadX = 0.01f;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[21]])
                    {
                        GamepadX = -0.01f;
                    }
                }

            }

            if (Rot_By_Gamepad_Arrows)
            {
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[6]])
                {
                    GamepadY = -0.015f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[7]])
                {
                    GamepadY = 0.015f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[8]])
                {
                    GamepadX = 0.015f;
                }
                if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[9]])
                {
                    GamepadX = -0.015f;
                }

                if (GamepadX != 0 && GamepadY != 0)
                {
                    GamepadY *= 0.75f;
                    GamepadX *= 0.75f;
                }
            }

            // The combined value uses the same sensitivity and inversion as mouse input. With
            // Rot_Speed 200 and Cam at 0.3, a 0.015 step turns 0.015 × 200 × 1.0 = 3 degrees per
            // frame.
            if (H_Settings.singletone.InvY.isOn)
            {
                Rot_X += GamepadY * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
            }
            else
            {
                Rot_X -= GamepadY * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
            }
            if (H_Settings.singletone.InvX.isOn)
            {
                Rot_Z -= GamepadX * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
            }
            else
            {
                Rot_Z += GamepadX * Rot_Speed * (0.7f + H_Settings.singletone.Cam.value);
            }
        }

        //Applying Rot
        if (Rot_Limited_X)
        {
            //Fixed 360 Bug;
            // The X limit window is built around x, the limit direction raised by whole turns
            // until it is at least 360. Direction 22 gives 382; direction -3 gives 357 and then
            // 717.
            float x = Rot_Limit_X_direction;
            for (; x < 360; x += 360)
            {

            }

            // The goal is first brought to at most 360, then lifted by whole turns until it is no
            // more than 180 below the window centre x. With x = 382 and Rot_X = 10, 382 − 10 = 372
            // exceeds 180, so Rot_X becomes 370; then 382 − 370 = 12 and the loop stops.
            while (Rot_X > 360)
            {
                Rot_X -= 360;
            }
            while (x - Rot_X > 180)
            {
                Rot_X += 360;
            }


            // Both the goal and the eased value are clamped to x ± value. In the window 357..407,
            // 370 is unchanged, while 340 (only 42 below x, so not lifted) becomes 357.
            H_math.Limit(ref Rot_X, x - Rot_Limit_X_value, x + Rot_Limit_X_value);
            H_math.Limit(ref Targ_Rot_X, x - Rot_Limit_X_value, x + Rot_Limit_X_value);
        }

        if (Rot_Limited_Z)
        {
            //Fixed 360 Bug;
            float x = Rot_Limit_Z_direction;
            // The Z limit uses the same unwrapping with Rot_Limit_Z_direction and
            // Rot_Limit_Z_value.
            for (; x < 360; x += 360)
            {

            }
            while (Rot_Z > 360)
            {
                Rot_Z -= 360;
            }
            while (x - Rot_Z > 180)
            {
                Rot_Z += 360;
            }

            H_math.Limit(ref Rot_Z, x - Rot_Limit_Z_value, x + Rot_Limit_Z_value);
            H_math.Limit(ref Targ_Rot_Z, x - Rot_Limit_Z_value, x + Rot_Limit_Z_value);
        }
        else
        {
            // Without a Z limit, the yaw is shifted by at most one turn toward 0..360.
            if (Rot_Z > 360)
            {
                Rot_Z -= 360;
            }
            if (Rot_Z < 0)
            {
                Rot_Z += 360;
            }
        }

        // Limited axes live in an unwrapped window around x, so plain Flow eases them; unlimited
        // axes use H_math.AngularFlow_GRAD. As with panning, the easing pair runs twice per frame.
        if (Smooth_Camera_Rotation)
        {
            if (Rot_Limited_Z)
            {
                H_math.Flow(ref Targ_Rot_Z, Rot_Z, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1, true);
            }
            else
            {
                H_math.AngularFlow_GRAD(ref Targ_Rot_Z, Rot_Z, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1, true);
            }

            if (Rot_Limited_X)
            {
                H_math.Flow(ref Targ_Rot_X, Rot_X, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1, true);
            }
            else
            {
                H_math.AngularFlow_GRAD(ref Targ_Rot_X, Rot_X, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1, true);
            }

            if (Rot_Limited_Z)
            {
                H_math.Flow(ref Targ_Rot_Z, Rot_Z, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1, true);
            }
            else
            {
                H_math.AngularFlow_GRAD(ref Targ_Rot_Z, Rot_Z, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1, true);
            }

            if (Rot_Limited_X)
            {
                H_math.Flow(ref Targ_Rot_X, Rot_X, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1, true);
            }
            else
            {
                H_math.AngularFlow_GRAD(ref Targ_Rot_X, Rot_X, SmoothPowerRotMin0, SmoothPowerRotMin0 + 1, true);
            }
        }
        else
        {
            // Without rotation smoothing, the eased angles equal the goals at once.
            Targ_Rot_Z = Rot_Z;
            Targ_Rot_X = Rot_X;
        }

        //Runtime done no inspector controls;
        if (!FreeCameraMode)
        {
            // Roll comes straight from Rot_Y, which this class sets only in Awake. In free mode,
            // the holder keeps the rotation given by mouse input.
            if (transform.parent.parent == null)
            {
                transform.parent.rotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
            }
            else
            {
                transform.parent.localRotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
            }
        }
        //Camera Zoom In-Out

        if (!LockCameraControl)
        {
            // Zoom keys change the goal by 0.03 × Zoom_speed per frame, which is 0.06 at the
            // default speed of 2. InvZoom swaps the two directions.
            if (Zoom_By_Keyboard)
            {
                if (H_Settings.singletone.InvZoom.isOn)
                {
                    if (Input.GetKey(ZoomIn_key))
                    {
                        Zoom += 0.03f * Zoom_speed;
                    }
                    if (Input.GetKey(ZoomOut_key))
                    {
                        Zoom -= 0.03f * Zoom_speed;
                    }
                }
                else
                {
                    if (Input.GetKey(ZoomIn_key))
                    {
                        Zoom -= 0.03f * Zoom_speed;
                    }
                    if (Input.GetKey(ZoomOut_key))
                    {
                        Zoom += 0.03f * Zoom_speed;
                    }
                }
            }

            // Arrow zoom applies only when H_input.singletone.Link is null, or when
            // GamepadAddon.CurrLinkList is 8 and the button under the cursor is one of
            // LinkCentralPanel entries 0 to 6. Each step is 0.015 × Zoom_speed per frame.
            if (Zoom_Gamepad_Arrows)
            {
                //If No Gamepad Is Detected - Allow Pan_by arrows!
                if (H_input.singletone.Link == null || (GamepadAddon.CurrLinkList == 8 && H_input.singletone.UnderCursorBtn != null && (H_input.singletone.UnderCursorBtn.transform == H_input.singletone.LinkCentralPanel[0] || H_input.singletone.UnderCursorBtn.transform == H_input.singletone.LinkCentralPanel[1] || H_input.singletone.UnderCursorBtn.transform == H_input.singletone.LinkCentralPanel[2] || H_input.singletone.UnderCursorBtn.transform == H_input.singletone.LinkCentralPanel[3] || H_input.singletone.UnderCursorBtn.transform == H_input.singletone.LinkCentralPanel[4] || H_input.singletone.UnderCursorBtn.transform == H_input.singletone.LinkCentralPanel[5] || H_input.singletone.UnderCursorBtn.transform == H_input.singletone.LinkCentralPanel[6])))
                {
                    if (H_Settings.singletone.InvZoom.isOn)
                    {
                        if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[6]])
                        {
                            Zoom += 0.015f * Zoom_speed;
                        }
                        if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[7]])
                        {
                            Zoom -= 0.015f * Zoom_speed;
                        }
                    }
                    else
                    {
                        if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[6]])
                        {
                            Zoom -= 0.015f * Zoom_speed;
                        }
                        if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[7]])
                        {
                            Zoom += 0.015f * Zoom_speed;
                        }
                    }
                }

            }

            // Left-stick zoom is blocked by TUT.Lock_zoom and for tournament spectators;
            // right-stick zoom is blocked only by TUT.Lock_zoom.
            if (Zoom_Gamepad_Left_Stick && !TUT.Lock_zoom && !H_Network.TournamentSpectator) //DISABLING ZOOM IN TOURNAMENT;
            {
                if (H_Settings.singletone.InvZoom.isOn)
                {
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[16]])
                    {
                        Zoom += 0.015f * Zoom_speed;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[17]])
                    {
                        Zoom -= 0.015f * Zoom_speed;
                    }
                }
                else
                {
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[16]])
                    {
                        Zoom -= 0.015f * Zoom_speed;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[17]])
                    {
                        Zoom += 0.015f * Zoom_speed;
                    }
                }
            }

            if (Zoom_Gamepad_Right_Stick && !TUT.Lock_zoom)
            {
                if (H_Settings.singletone.InvZoom.isOn)
                {
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[22]])
                    {
                        Zoom += 0.015f * Zoom_speed;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[23]])
                    {
                        Zoom -= 0.015f * Zoom_speed;
                    }
                }
                else
                {
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[22]])
                    {
                        Zoom -= 0.015f * Zoom_speed;
                    }
                    if (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[23]])
                    {
                        Zoom += 0.015f * Zoom_speed;
                    }
                }
            }

            if (
            Zoom_By_Doubletap_or_Click &&
            H_input.DoubleClickTap &&
             !H_input.OverGui && !TUT.Lock_zoom)           //not in some zone
            {
                // A double click or tap jumps the goal to whichever limit is farther. With Zoom 2,
                // min 1.3 and max 5.5, it is 3.5 from max and 0.7 from min, so the goal becomes
                // 5.5. A tie goes to Zoom_min.
                float toMax = Mathf.Abs(Zoom - Zoom_max);
                float toMin = Mathf.Abs(Zoom - Zoom_min);
                if (toMax > toMin)
                {
                    Zoom = Zoom_max;
                }
                else
                {
                    Zoom = Zoom_min;
                }
            }
        }

        //SECRET FIRST PERSON MODE
        if (!NewGlobalMap.MapShowed)
        {
            //New Serious Mode
            if (!H_Network.TournamentSpectator && !TUT.Lock_firstPerson && Zoom < Zoom_min && T_Core.MyShip.UnderAbordage == null && !Auto_camera.FirstPerson && !T_Core.MyShip.DEFEATED && Auto_camera.singletone.MainCamera.enabled)
            {
                // First person starts when the goal is pushed below Zoom_min. This check comes
                // before the clamp below, so zoom input from this frame can still be under the
                // minimum here. It is skipped for tournament spectators, under
                // TUT.Lock_firstPerson, while boarding or defeated, when already in first person,
                // or when Auto_camera's main camera is disabled.
                Auto_camera.FirstPerson = true;
                T_Core.MyShip.SetShipView(1);

                Zoom = 0;
                Zoom_targ = 0;

                // The zoom range collapses to 0..0. The field of view goes to 42, sway and shake
                // state is cleared, and the shake amplitude drops to 1.
                Zoom_max = 0;
                Zoom_min = 0;

                GetComponent<Camera>().fieldOfView = 42;
                transform.localPosition = Vector3.zero;

                posOfsX = posOfsY = posOfsZ = 0;

                ShakingAmplitude = 1;

                TARGposOfsX = TARGposOfsY = TARGposOfsZ = 0;

                randYkeep = randXkeep = randZkeep = 0;
                YrotOfs = XrotOfs = ZrotOfs = 0;

                //Rotation
                Rot_Limit_X_direction = -3;
                Rot_Limit_X_value = 22;

                // Pitch 716 lies inside the first-person window. Direction −3 is raised to 717,
                // and with half-width 22 the window is 695..739, so the camera starts 1 degree
                // from the window centre.
                Rot_X = 716;
                Targ_Rot_X = 716;

                //Setting Rot
                if (transform.parent.parent == null)
                {
                    transform.parent.rotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
                }
                else
                {
                    transform.parent.localRotation = Quaternion.Euler(Targ_Rot_X, Targ_Rot_Z, Rot_Y);
                }

                // The holder then tracks the ship's FirstPersonCampos directly, with no pan
                // easing, no offset and sway of only 0.007.
                Smooth_Camera_Paning = false;
                PaningY_targ = PaningY = 0f;
                Pan_align_offset = Vector3.zero;
                InHand_Amplituda = 0.007f;
                Pan_As_Align_To_Object = T_Core.MyShip.FirstPersonCampos;
            }
            else
            {
                // With Zoom_max at 0 in first person, any positive zoom goal leaves first person
                // through Exit_firstPerson.
                if (Zoom > Zoom_max && Auto_camera.FirstPerson)
                {
                    Exit_firstPerson();
                }
            }
        }
        //regular zoom
        H_math.Limit(ref Zoom, Zoom_min, Zoom_max);
        // The goal is clamped first, then the applied zoom eases toward it, twice per frame like
        // panning.
        H_math.Flow(ref Zoom_targ, Zoom, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1, true);
        H_math.Flow(ref Zoom_targ, Zoom, SmoothPowerPanMin0, SmoothPowerPanMin0 + 1, true);

        // The camera sits Zoom_targ units behind the holder along local z, shifted by the sway
        // offset; with Zoom_targ 2 and posOfsZ 0.1, it ends at z = −1.9. Local x and y keep the
        // sway and shake changes added earlier in the frame.
        Vector3 camPos = transform.localPosition;
        camPos.z = -Zoom_targ + posOfsZ;

        if (!FreeCameraMode)
        {
            transform.localPosition = camPos;
        }      // applying the zoom

        //SETTING BACK FOR TOURNAMENT - 2X TEST;
        if (H_Network.TournamentSpectator && !NewGlobalMap.MapShowed)
        {
            // Undoes the tournament widening made at the top of the frame.
            Zoom_max -= 5;
        }
    }
}
