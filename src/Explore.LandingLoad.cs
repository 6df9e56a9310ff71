/*
 * Loads the island exploration scene on top of the current scene and sets up one randomly chosen
 * land level for it. LandingLoad starts the GoLandingNotChina coroutine. That coroutine waits one
 * frame for the additive load, makes the new scene active and uses its first root object as
 * MAINLAND. It then picks Level_Type and a background, uses per-level numbers to scatter bushes,
 * traps and skeletons, parks and freezes the player's ship at the origin, and switches camera,
 * input, UI and sound to explore mode. All of this shared state lives in fields of the partial
 * Explore class. GetShipHeight is a fixed lookup table, and LoadIslandScene is a second entry
 * point that runs GoLanding instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class Explore : MonoBehaviour {
  /// <summary>
  /// Returns a fixed height for each listed case index. Any other index, including 0 and 9, logs an
  /// error and returns 0, so a caller gets 0 rather than an exception for an unlisted ship.
  /// </summary>
  float GetShipHeight(int caseIndex) {
    switch (caseIndex) {
      case 1:
        return 0.1905f;
      case 2:
        return 0.19f;
      case 3:
        return 0.1855f;
      case 4:
        return 0.1491f;
      case 5:
        return 0.1514f;
      case 6:
        return 0.0908f;
      case 7:
        return 0.088f;
      case 8:
        return 0.0196f;
      case 10:
        return 0.1168f;
      case 11:
        return 0.1939f;
      case 12:
        return 0.1918f;
    }

    Debug.LogError("Please add ship height for caseIndex " + caseIndex);
    return 0;
  }

  /// <summary>
  /// Only starts the coroutine. All landing setup happens over frames inside GoLandingNotChina, not
  /// in this call.
  /// </summary>
  void LandingLoad() {
    StartCoroutine(GoLandingNotChina());
  }

  /// <summary>
  /// Builds the whole landing in one pass after a single frame's wait. Later steps depend on
  /// earlier ones: MAINLAND and additionalData must be set before any spawning, and the ship's old
  /// position must be read before the ship is moved to the origin.
  /// </summary>
  IEnumerator GoLandingNotChina() {
    // Render settings are saved before the additive scene is loaded and made active.
    SingletonMonoBehaviour<RenderSettingsSaver>.Instance.SaveSettings();
    // The current scene is recorded here, while it is still the active one, before SetActiveScene
    // switches to the mainland scene.
    mainScene = SceneManager.GetActiveScene();
    SceneManager.LoadScene(mainlandScene, LoadSceneMode.Additive);
    // An additive LoadScene completes on the next frame, so this wait is needed before
    // GetSceneByName and SetActiveScene can see the scene as loaded.
    yield return null;

    BoardingFinished = false;
    PlayerDied = false;
    // Ships and every object carrying a reparentIt component are destroyed before the island is
    // populated.
    DestroyAllShips();
    foreach (reparentIt reparent in FindObjectsOfType(typeof(reparentIt))) {
      Destroy(reparent.gameObject);
    }

    Attack = 0;
    DamageAction = 0;
    Events.HighWATER = false;
    T_Core.MySelf.SingletonePC.SetHighWater(false);
    if (T_Core.MySelf.SingletoneMobile != null) T_Core.MySelf.SingletoneMobile.SetHighWater(false);
    // On water quality 3 the ultra water is set with -1 here, and the same call is made again
    // further down once the ship has been moved.
    if (H_input.WaterQuality == 3)
      WaterUltra.singletone.SetWaterTo(-1, true);

    // Picks one of eight levels with equal odds. The integer Range excludes its maximum, so the
    // first branch gives 0 to 3 and the second gives 5 to 8. Level_Type 4 is never produced here.
    if (Random.value > 0.5f)
      Level_Type = Random.Range(0, 4);
    else
      Level_Type = Random.Range(5, 9);


    H_Sound_Music.playTrack(-1);

    Scene exploreScene = SceneManager.GetSceneByName(mainlandScene);
    // A failed load is only logged. Execution continues into SetActiveScene and GetRootGameObjects
    // regardless.
    if (!exploreScene.isLoaded)
      Debug.LogError("exploreSceneNotLoaded");
    SceneManager.SetActiveScene(exploreScene);
    // MAINLAND is the first root object of the loaded scene. All later island spawns are parented
    // to it, and its Childer component is indexed below.
    MAINLAND = exploreScene.GetRootGameObjects()[0];
    additionalData = MAINLAND.GetComponent<ExploreAdditionalData>();

    H_Core.SetSlowMo(1f);

    // Each landmark is looked up by name only when not already cached, so a repeat landing reuses
    // the earlier references.
    if (FireCamp == null) FireCamp = GameObject.Find("FireCamp").transform;
    if (TotSpoun1 == null) TotSpoun1 = GameObject.Find("Totem1").transform;
    if (TotSpoun2 == null) TotSpoun2 = GameObject.Find("Totem2").transform;
    if (Escaper == null) Escaper = GameObject.Find("EscapeLand").transform;

    // Resets the land quest and fort counters for the new visit: fort HP starts at 100 and
    // FortShootUsTimer at 3.
    FireTrails = null;
    LandQwestKeys = 0;
    LandQwestWaves = 0;
    LandFortHP = 100;
    FortShootUsTimer = 3;
    FortShootUsSubTimer = 0;
    FortShootUsCount = 0;

    // Localization keys are built from the level number; for example, Level_Type 5 reads
    // "Land_Title_5", "Land_Desc_5" and "Land_Cnt_5".
    LandQwestTitle.text = H_Localization.GetTextLang("Land_Title_" + Level_Type, string.Empty);
    LandQwestDescribe.text = H_Localization.GetTextLang("Land_Desc_" + Level_Type, string.Empty);
    LandQwestCounterTitle.text = H_Localization.GetTextLang("Land_Cnt_" + Level_Type, string.Empty);
    LandQwestWin.SetActive(true);

    // The language handler is subscribed only after the three quest texts have been filled in for
    // the current language.
    H_Localization.LanguageChanged += OnLanguageChanged;

    // The counter panel is shown only when the counter title is longer than two characters. An
    // empty title hides it.
    if (LandQwestCounterTitle.text.Length > 2)
      LandQwestCounter.SetActive(true);
    else
      LandQwestCounter.SetActive(false);

    // Levels 0 to 6 get a random background from 0 to 2, level 7 gets 3, and level 8 gets 4. The
    // background index therefore stays in the range 0 to 4.
    if (Level_Type <= 6)
      LocationBG_Type = Random.Range(0, 3);
    else if (Level_Type == 7)
      LocationBG_Type = 3;

    if (Level_Type == 8)
      LocationBG_Type = 4;


    // Childer.LevelTYPE must have at least 9 entries and CentralBG at least 5, since they are
    // indexed up to 8 and 4.
    MAINLAND.GetComponent<Childer>().LevelTYPE[Level_Type].SetActive(true);
    MAINLAND.GetComponent<Childer>().CentralBG[LocationBG_Type].SetActive(true);


    FortShootFrom = GameObject.Find("FORT_SHOOT_POINT");
    FortShootTo = GameObject.Find("FORT_HIT_HERE");

    // These defaults apply to any level without a block below. Each block sets the skeleton count,
    // the chance for each trap spot and bush spot, the trap and barrel ranges for GenerateFoliage,
    // and whether allies spawn.
    int InitRandSkeletons = 0;
    int MinTrap = 0;
    int MaxTrap = 0;
    int MinBarel = 1;
    int MaxBarel = 3;
    float InitRandTraps = 0;
    float InitRandBush = 0;
    bool SpounAllyes = false;

    if (Level_Type == 0) {
      InitRandSkeletons = Random.Range(14, 24);
      InitRandTraps = 0.2f;
      InitRandBush = 0.3f;
      MinTrap = 1;
      MaxTrap = 3;
      MinBarel = 1;
      MaxBarel = 3;
      SpounAllyes = false;
    }

    if (Level_Type == 1) {
      InitRandSkeletons = 0;
      InitRandTraps = 0;
      InitRandBush = 0.6f;
      MinTrap = 0;
      MaxTrap = 2;
      MinBarel = 0;
      MaxBarel = 2;
      SpounAllyes = true;
    }

    if (Level_Type == 2) {
      InitRandSkeletons = Random.Range(8, 13);
      InitRandTraps = 0.75f;
      InitRandBush = 0.35f;
      MinTrap = 2;
      MaxTrap = 3;
      MinBarel = 4;
      MaxBarel = 6;
      SpounAllyes = false;
    }

    // Level 3 uses trap chance 1, so nearly every one of the fixed trap spots below is filled. It
    // also asks GenerateFoliage for 8 to 11 traps.
    if (Level_Type == 3) {
      InitRandSkeletons = Random.Range(3, 6);
      InitRandTraps = 1;
      InitRandBush = 0.7f;
      MinTrap = 8;
      MaxTrap = 11;
      MinBarel = 1;
      MaxBarel = 2;
      SpounAllyes = false;
    }

    if (Level_Type == 5) {
      InitRandSkeletons = Random.Range(6, 14);
      InitRandTraps = 0.1f;
      InitRandBush = 0.7f;
      MinTrap = 1;
      MaxTrap = 3;
      MinBarel = 0;
      MaxBarel = 0;
      SpounAllyes = false;

      // Only level 5 gets these three CradPrefab objects, each placed at a fixed point and yaw
      // under MAINLAND.
      Instantiate(CradPrefab, new Vector3(-0.53f, 0.1418f, 2.452f),
        Quaternion.Euler(0f, 86.17f, 0f), MAINLAND.transform);
      Instantiate(CradPrefab, new Vector3(0.38f, 0.1418f, 2.393f), Quaternion.Euler(0f, 86.82f, 0f),
        MAINLAND.transform);
      Instantiate(CradPrefab, new Vector3(0.063f, 0.284f, 4.057f),
        Quaternion.Euler(0f, 110.72f, 0f), MAINLAND.transform);
    }

    if (Level_Type == 6) {
      InitRandSkeletons = Random.Range(14, 20);
      InitRandTraps = 0;
      InitRandBush = 0.6f;
      MinTrap = 0;
      MaxTrap = 0;
      MinBarel = 0;
      MaxBarel = 3;
      SpounAllyes = false;
    }

    if (Level_Type == 7) {
      InitRandSkeletons = 0;
      InitRandTraps = 0;
      InitRandBush = 0;
      MinTrap = 0;
      MaxTrap = 0;
      MinBarel = 1;
      MaxBarel = 3;
      SpounAllyes = true;
    }

    if (Level_Type == 8) {
      InitRandSkeletons = 0;
      InitRandTraps = 0.3f;
      InitRandBush = 0.2f;
      MinTrap = 0;
      MaxTrap = 2;
      MinBarel = 1;
      MaxBarel = 3;
      SpounAllyes = true;
    }


    // The two bush circles ignore the level and appear independently, each with a 40% chance.
    if (Random.value < 0.4f)
      Instantiate(BushCircle, new Vector3(-0.876f, 0.1483f, 2.491f), H_math.ZeroAngle, MAINLAND.transform);
    if (Random.value < 0.4f)
      Instantiate(BushCircle, new Vector3(0.603f, 0.1506f, 2.492f), H_math.ZeroAngle, MAINLAND.transform);

    // Each of the six bush lines is rolled separately against InitRandBush. With level 7's value
    // of 0 none appear, because Random.value < 0 is never true.
    if (Random.value < InitRandBush)
      Instantiate(BushLine, new Vector3(-0.47f, 0.1521f, 2.9613f), H_math.ZeroAngle, MAINLAND.transform);
    if (Random.value < InitRandBush)
      Instantiate(BushLine, new Vector3(-0.256f, 0.1521f, 2.9648f), Quaternion.Euler(0f, 6.23f, 0f),
        MAINLAND.transform);
    if (Random.value < InitRandBush)
      Instantiate(BushLine, new Vector3(-0.075f, 0.1521f, 2.9718f), Quaternion.Euler(0f, -8.987f, 0f),
        MAINLAND.transform);

    if (Random.value < InitRandBush)
      Instantiate(BushLine, new Vector3(-0.529f, 0.291f, 3.609f), Quaternion.Euler(0f, 88.432f, 0f),
        MAINLAND.transform);
    if (Random.value < InitRandBush)
      Instantiate(BushLine, new Vector3(-1.14f, 0.291f, 3.5207f), Quaternion.Euler(0f, 142.186f, 0f),
        MAINLAND.transform);
    if (Random.value < InitRandBush)
      Instantiate(BushLine, new Vector3(0.93f, 0.291f, 3.479f), Quaternion.Euler(0f, 177.19f, 0f), MAINLAND.transform);

    // FoliageDestr objects are collected after the bushes above are instantiated, so those bushes
    // are included in the array.
    AllFoliageDestr = FindObjectsOfType(typeof(FoliageDestr)) as FoliageDestr[];

    // Level 1
    GameObject trap = additionalData.TrapCircMud;
    // The fixed trap spots fall into three height tiers: 5 mud traps, then 12 plain traps, then 13
    // mud traps. Each spot is rolled independently against InitRandTraps. For example, level 2's
    // 0.75 fills about 22 of the 30 spots on average.
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.1629f, 0.076f, 1.404f), Quaternion.Euler(-90, 0, 90f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.2488f, 0.076f, 1.442f), Quaternion.Euler(-89.9f, 0, 97.65f),
        MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.346f, 0.076f, 1.772f), Quaternion.Euler(-90, 0, -1.957f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.154f, 0.076f, 1.774f), Quaternion.Euler(-90, 0, 88.01f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.289f, 0.076f, 1.608f), Quaternion.Euler(-90, 0, 43.01f), MAINLAND.transform);

    // Level 2
    trap = additionalData.TrapCirc;
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.279f, 0.127f, 2.151f), Quaternion.Euler(-90, 0, 137.15f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.044f, 0.127f, 2.178f), Quaternion.Euler(-90, 0, 48.72f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.834f, 0.127f, 2.76f), Quaternion.Euler(-90, 0, 3.754f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.625f, 0.127f, 2.699f), Quaternion.Euler(-90, 0, -172.64f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.334f, 0.127f, 2.864f), Quaternion.Euler(-90, 0, -89.1f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.143f, 0.127f, 2.72f), Quaternion.Euler(-90, 0, -269.03f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.073f, 0.127f, 2.873f), Quaternion.Euler(-90, 0, -91.359f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.521f, 0.127f, 2.123f), Quaternion.Euler(-90, 0, 0.897f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.284f, 0.127f, 2.14f), Quaternion.Euler(-90, 0, -180.23f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.705f, 0.127f, 2.158f), Quaternion.Euler(-90, 0, -180.23f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-1.13f, 0.127f, 2.697f), Quaternion.Euler(-90, 0, -270.23f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.78f, 0.127f, 2.364f), Quaternion.Euler(-90, 0, 0.8f), MAINLAND.transform);


    // Level 3
    trap = additionalData.TrapCircMud;
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.128f, 0.2661f, 3.928f), Quaternion.Euler(-90, 0, 92.75f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.044f, 0.2661f, 3.989f), Quaternion.Euler(-90, 0, 80.7f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.205f, 0.2661f, 3.985f), Quaternion.Euler(-90, 0, 99.8f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.469f, 0.2661f, 3.773f), Quaternion.Euler(-90, 0, 68.47f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.458f, 0.2661f, 3.653f), Quaternion.Euler(-90, 0, -58.73f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-0.374f, 0.2661f, 3.719f), Quaternion.Euler(-90, 0, -180.93f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.22f, 0.2661f, 3.749f), Quaternion.Euler(-90, 0, 120.01f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.196f, 0.2661f, 3.661f), Quaternion.Euler(-90, 0, 236.817f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.107f, 0.2661f, 3.71f), Quaternion.Euler(-90, 0, 364.73f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(0.875f, 0.2661f, 3.638f), Quaternion.Euler(-90, 0, 92.06f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(1.054f, 0.2661f, 3.519f), Quaternion.Euler(-90, 0, -177.92f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-1.126f, 0.2661f, 3.604f), Quaternion.Euler(-90, 0, 92.06f), MAINLAND.transform);
    if (Random.value < InitRandTraps)
      Instantiate(trap, new Vector3(-1.249f, 0.2661f, 3.498f), Quaternion.Euler(-90, 0, 2.07f), MAINLAND.transform);


    // The totems are shown only when a Totem1 transform is cached. The two totem values, their
    // lights and their destruction steps all start from zero.
    Totems.SetActive(TotSpoun1 != null);
    TotemL.value = 0;
    TotemR.value = 0;
    TotLightL.SetActive(false);
    TotLightR.SetActive(false);
    TotLightBOTH.SetActive(false);
    TotDestrStepL = TotDestrStepR = 0;
    AgrRadius = 0.42f;

    SeaReflector.enabled = false;

    CameraSetTimer = 0;
    AbordageMode = false;
    ForcesBar.SetActive(false);
    CheatSignal = false;

    // The two lanterns share one condition: they are active when DayProc is above 20 or below 8.
    Fonar.SetActive(NewGlobalMap.DayProc > 20f || NewGlobalMap.DayProc < 8f);
    WOM_Fonar.SetActive(NewGlobalMap.DayProc > 20f || NewGlobalMap.DayProc < 8f);

    ExploreMode = true;
    T_Core.MyShip.SetShipView(0); // After Boarding must be Viwe=0, Cam rot=0;
    NewGlobalMap.singletone.ClearOpenWorld();
    Singletone.Personague.gameObject.SetActive(true);
    // The character is enabled and placed at a fixed start point, facing -45 degrees, with both
    // Rot and SmoothRot set so no turn is animated at the start.
    Singletone.Personague.transform.position = new Vector3(0.209f, 0.023011f, 0.9085f);

    ExplorCamera.Rot_X = 0;
    SmoothRot = Rot = -45f;
    Personague.rotation = Quaternion.Euler(0f, SmoothRot, 0f);

    // The else belongs to the inner if. When allies are enabled, level 7 gets the village support
    // prefab, while levels 1 and 8 get SupportPrefab.
    if (SpounAllyes)
      if (Level_Type == 7)
        Instantiate(SupportPrefabWillage, MAINLAND.transform);
      else
        Instantiate(SupportPrefab, MAINLAND.transform);

    H_camera.ChangeCamera("CameraEXPLORE");
    H_input.Show_Cursor();
    Cursor.lockState = CursorLockMode.None;

    // The ship's position and yaw are read here, before the ship is moved to the origin below,
    // because the original values are lost after that.
    ShipWasCoord = T_Core.MyShip.transform.position;
    ShipWasRot = T_Core.MyShip.transform.rotation.eulerAngles.y;

    // The chained assignment sets the ship position and all three target positions to zero, so
    // nothing pulls the ship back toward its old spot.
    T_Core.MyShip.transform.position = T_Core.MyShip.MustBeHere = T_Core.MyShip.MustBeHereSmooth =
      T_Core.MyShip.PrevMustBeHere = Vector3.zero;
    T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
    T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
    T_Core.MyShip.BoardingArea1.SetActive(false);
    T_Core.MyShip.BoardingArea2.SetActive(false);

    T_Core.MyShip.Ship_CurrentSpeed = 0;
    T_Core.MyShip.Ship_TargetSpeed = 0;
    T_Core.MyShip.JunkParusRefresh();
    // Both sail textures are offset to -0.85 + 0.085 = -0.765 on V. The cloth model is used when
    // present, otherwise ParusesModel; if both are null, nothing changes.
    float visualTexTrans = 0.085f;
    if (T_Core.MyShip.ParusesModelCloth != null) {
      T_Core.MyShip.ParusesModelCloth.material.SetTextureOffset("_MainTex",
        new Vector2(0, -0.85f + visualTexTrans));
      T_Core.MyShip.ParusesModelCloth.material.SetTextureOffset("_DetailAlbedoMap",
        new Vector2(0, -0.85f + visualTexTrans));
    }
    else if (T_Core.MyShip.ParusesModel != null) {
      T_Core.MyShip.ParusesModel.material.SetTextureOffset("_MainTex", new Vector2(0, -0.85f + visualTexTrans));
      T_Core.MyShip.ParusesModel.material.SetTextureOffset("_DetailAlbedoMap",
        new Vector2(0, -0.85f + visualTexTrans));
    }

    // The ship is frozen: kinematic physics, no capsule collider and a disabled ship script. The
    // two visual transforms and the root rotation are then set to fixed values.
    T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = true;
    T_Core.MyShip.GetComponent<CapsuleCollider>().enabled = false;
    T_Core.MyShip.enabled = false;
    T_Core.MyShip.MyNewVisualTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
    T_Core.MyShip.MyVisualTransform.localRotation = Quaternion.Euler(90f, 0f, 0f);
    T_Core.MyShip.transform.rotation = Quaternion.Euler(0f, -95.5f, 0f);

    Events.Singletone.enabled = false;

    // Shadow distance and sun shadow bias are set to fixed values for the island view.
    QualitySettings.shadowDistance = 1.5f;
    WeatherController.dirmain.shadowBias = 0.005f;

    // Only whichever of the PC and Mobile objects is active gets the 10, 3, 10 scale.
    if (T_Core.MySelf.SingletonePC.gameObject.activeSelf)
      T_Core.MySelf.SingletonePC.transform.localScale = new Vector3(10f, 3f, 10f);
    else
      T_Core.MySelf.SingletoneMobile.transform.localScale = new Vector3(10f, 3f, 10f);

    if (H_input.WaterQuality == 3) {
      if (AbordageMode)
        WaterUltra.singletone.SetWaterTo(1, true);
      else
        WaterUltra.singletone.SetWaterTo(-1, true);
    }

    // Wind is paused, and the global map and ship controls are disabled, while the player is on
    // the island.
    T_Core.MySelf.SingletonePC.MyWind.Pause();

    NewGlobalMap.singletone.enabled = false;
    NewControlling.singletone.enabled = false;

    // The sea and town UI panels are hidden one by one, and the UI script itself is disabled.
    NEW_UI_aditional.singletone.enabled = false;
    NEW_UI_aditional.singletone.UI_town.SetActive(false);
    NEW_UI_aditional.singletone.UI_fight_controll.SetActive(false);
    NEW_UI_aditional.singletone.UI_fight.SetActive(false);
    NEW_UI_aditional.singletone.UI_morale.SetActive(false);
    NEW_UI_aditional.singletone.UI_artefact_btns.SetActive(false);
    NEW_UI_aditional.singletone.UI_conf.SetActive(false);
    NEW_UI_aditional.singletone.UI_journBtn.SetActive(false);
    NEW_UI_aditional.singletone.UI_SwitchToMap.SetActive(false);
    NEW_UI_aditional.singletone.UI_fight_victory_speedUP.SetActive(false);

    ShowExploreSelectScreen();
    // The trap and barrel ranges chosen for the level are passed on for generation. The select
    // screen is shown first.
    GenerateFoliage(MinTrap, MaxTrap, MinBarel, MaxBarel);

    // Each pass picks one of five zones and draws a random point inside it; the zone heights match
    // the three trap tiers. A point is used only if CheckInAztec accepts it, otherwise it is
    // retried, so the loop ends only after the full count has been placed.
    while (InitRandSkeletons > 0) {
      Vector3 spawnPoint = new Vector3();
      switch (Random.Range(0, 5)) {
        case 0:
          spawnPoint = new Vector3(Random.Range(-0.508f, 0.518f), 0.076f, Random.Range(1.633f, 1.91f));
          break;
        case 1:
          spawnPoint = new Vector3(Random.Range(-1.092f, 0.893f), 0.1276f, Random.Range(2.33f, 2.902f));
          break;
        case 2:
          spawnPoint = new Vector3(Random.Range(-0.547f, 0.312f), 0.2661f, Random.Range(3.53f, 4.188f));
          break;
        case 3:
          spawnPoint = new Vector3(Random.Range(-1.475f, -1.11f), 0.2661f, Random.Range(3.52f, 3.86f));
          break;
        case 4:
          spawnPoint = new Vector3(Random.Range(0.889f, 1.248f), 0.2661f, Random.Range(3.518f, 3.883f));
          break;
      }

      if (CheckInAztec(spawnPoint)) {
        // Skeletons get a random yaw and are created at the scene root, not under MAINLAND.
        Instantiate(CrewPrefabSkel, spawnPoint, Quaternion.Euler(0, Random.Range(0, 360f), 0));
        InitRandSkeletons--;
      }
    }

    JungleSound.Play();
    SeaAmbient.volume = 0.11f;
    BoardingSound.Stop();

    // This array is collected after the skeletons and any support prefab have been instantiated,
    // so Skeleton components on those objects are included.
    AllEnemOrAllay = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];

    NEW_UI_aditional.singletone.UI_Compass.SetActive(false);
    NEW_UI_aditional.singletone.UI_top_title_parent.gameObject.SetActive(false);

    // The default totem energy is 0 to 8, matching the indices of TotPowIcons, which must
    // therefore have at least 9 entries. A DLC_Land_1 to DLC_Land_12 answer replaces the default
    // with a fixed value; for example, "DLC_Land_4" gives 0.
    AwaitTotEnergy = Random.Range(0, 9);

    if (ExploreAnsver != null) {
      if (ExploreAnsver.ID == "DLC_Land_1")
        AwaitTotEnergy = 3;
      if (ExploreAnsver.ID == "DLC_Land_2")
        AwaitTotEnergy = 4;
      if (ExploreAnsver.ID == "DLC_Land_3")
        AwaitTotEnergy = 5;
      if (ExploreAnsver.ID == "DLC_Land_4")
        AwaitTotEnergy = 0;
      if (ExploreAnsver.ID == "DLC_Land_5")
        AwaitTotEnergy = 1;
      if (ExploreAnsver.ID == "DLC_Land_6")
        AwaitTotEnergy = 2;
      if (ExploreAnsver.ID == "DLC_Land_7")
        AwaitTotEnergy = 6;
      if (ExploreAnsver.ID == "DLC_Land_8")
        AwaitTotEnergy = 7;
      if (ExploreAnsver.ID == "DLC_Land_9")
        AwaitTotEnergy = 8;
      if (ExploreAnsver.ID == "DLC_Land_10")
        AwaitTotEnergy = 1;
      if (ExploreAnsver.ID == "DLC_Land_11")
        AwaitTotEnergy = 4;
      if (ExploreAnsver.ID == "DLC_Land_12")
        AwaitTotEnergy = 8;
    }

    TotPower.sprite = TotPowIcons[AwaitTotEnergy];

    showAimWeight = 0;
    showRapireWeight = 0;
    // Aim and rapier weights start at zero, and animator layer 1 is switched off with them.
    Pers.SetLayerWeight(1, 0);

    NEW_UI_aditional.singletone.UI_fight_pickup.SetActive(false);

    // Respawn parameters are saved last, after the island, ship and UI setup is complete.
    NewGlobalMap.singletone.SaveRespawnParameters();
  }

  /// <summary>
  /// Unlike LandingLoad, this entry sets ExploreMode before its coroutine starts and runs GoLanding
  /// instead of GoLandingNotChina.
  /// </summary>
  void LoadIslandScene() {
    ExploreMode = true;
    StartCoroutine(GoLanding());
  }
}
