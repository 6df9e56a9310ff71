/*
 * Fields and the pre-landing selection flow of a Unity land-exploration controller.
 * ShowExploreSelectScreen hides every object in UI_HideShow and shows UI_Land. It then either
 * offers the character switch or goes straight to the pistol list. Each switch method sets
 * WOMAN_PERS, points Pers at the matching Animator, clears the aim and rapier blend, swaps the
 * active model, hides the switch and calls ShowPistols. ShowPistols rebuilds the pistol panel from
 * the PistolsData entries whose matching goods count is above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UIExtentions;

public partial class Explore : MonoBehaviour
{
    [SerializeField]float CameraOffset;
    [SerializeField]GameObject SwitchPers;
    /// <summary>
    /// Nullable, so a missing value stands for no stored raycast hit rather than a default
    /// RaycastHit.
    /// </summary>
    RaycastHit? autoHit;

    /// <summary>
    /// Static, so the value is shared by all Explore instances and outlives any single one of them.
    /// </summary>
    public static Vector3 DeltaCoordWrld;

    public GameObject MiniMapDLC;
    public GameObject[] MiniMapView;
    public GameObject ExitToShipFromFreeLanding;

    public Transform MMap_ship, MMap_exit, MMap_player, MMap_quest;
    public Transform[] MMap_loca;
    public Transform[] MMap_vis;

    /// <summary>
    /// WOMAN_PERS is set to true by SwithPlayerToWoman and to false by SwithPlayerToMan.
    /// </summary>
    public bool FREE_EXPLORE, WOMAN_PERS;
    public Terrain ConnectedToTerrian;

    bool EnemyNear;
    [SerializeField] int ImStandWalkRun, Z;
    bool PlayedDieAnim;
    TerrianIniter currentIsland;
    float RotDelta;

    public GameObject TotLightL, TotLightR, TotLightBOTH;
    public Image TotPower;
    public Sprite[] TotPowIcons;

    FireTrail[] FireTrails;
    public Sprite KeyIcon;

    float FortShootUsTimer;
    float FortShootUsSubTimer;
    int FortShootUsCount;
    Vector3 traceFort;
    GameObject FortShootTo;

    public GameObject SupportPrefab;
    public GameObject SupportPrefabWillage;

    public GameObject LandQwestWin;
    public Text LandQwestTitle, LandQwestDescribe;

    public GameObject LandQwestCounter;
    public Slider CntBar;
    public Text LandQwestCounterTitle;

    public GameObject ExitAreaPref, ExitAreaPrefLand, ExitAreaInited, DoorOpenAreaInited;

    float timerCheckWin;

    public GameObject SkelSpounPref;

    public AudioSource JungleSound, BoardingSound, SeaAmbient;

    public GameObject ForcesBar;
    public Slider ForcesSlider;

    public GameObject Totems;
    public Slider TotemL, TotemR;

    int TotDestrStepL, TotDestrStepR;

    public GameObject[] CrewPrefab;
    public GameObject CrewPrefabSkel;
    public GameObject CradPrefab;

    public bool UIBTN_SignalAttakc, UIBTN_SignalBlock, UIBTN_SignalShoot, UIBTN_SignalCanons, UIBTN_SignalW, UIBTN_SignalA, UIBTN_SignalS, UIBTN_SignalD, UIBTN_SignalSLOW_walk;
    const float Scaler = 0.238f;
    public int AwaitTotEnergy = -1;
    bool PlayerDied;

    public RectTransform Pimpa;
    public Vector2 PimpaOffset;
    public Transform FireCamp, TotSpoun1, TotSpoun2, Escaper;

    public ReflectionProbe SeaReflector;
    float EquipUnequipDecide;
    
    public RectTransform UI_CanonZalp, UI_Shoot;
  
    public GameObject UI_HPbar, UI_block, UI_hit, UI_hitL, UI_HPbarShadow;
    public RectTransform UI_Target;
    
    public AudioClip[] Footstep, FootstepStone, FootstepSand, FootstepBridge, FootstepBoarding,
        SwordHit, SwordWhoos, Leaves, BlockHit, Hurt, Might, Explosions,
        SkelIdle, SkelHrrr, SkelDestroy, SkelStep, HurtWoman, MightWoman;
    public AudioClip Equip, UnEquip, AIMing;
    public AudioClip VictoryCrowd;
    float footstepFreq;

    public GameObject UI_Land;
    public Transform UI_PistolsPanel;
    public PistolSelect UI_PistolSelectPrefab;
    public PistolData[] PistolsData;
    public GameObject[] UI_HideShow;
    public Image CanonsReload, CanonsIcon;
    public GameObject ExplosionPrefab, ExplosionPrefabHuge;
    public GameObject HitFromShipTelegraph, HitFromShip;

    Vector3 trace;
    float setSeveral; int setSeveralCnt;

    public Image UI_ShootIcon, UI_ShootReload;
    public Slider UI_HP;
    /// <summary>
    /// Static, so the chosen pistol data is shared by all instances rather than held per component.
    /// </summary>
    static PistolData PistolSelected;

    void ShowExploreSelectScreen()
    {
        // Every object in UI_HideShow is turned off before the landing UI appears, so none of them
        // stays visible over it.
        for (int i = 0; i < UI_HideShow.Length; i++)
            UI_HideShow[i].SetActive(false);

        UI_Land.SetActive(true);

        // The character switch is offered only when ConfigPanel reports a count of at least one
        // for index 356. Otherwise the pistol list opens at once and Pers keeps its current
        // Animator.
        if (ConfigPanel.GetTowarCountUNIVERSAL(356, 0) >= 1)
            SwitchPers.SetActive(true);
        else
        {
            SwitchPers.SetActive(false);
            ShowPistols();
        }
    }

    public void SwithPlayerToWoman()
    {
        WOMAN_PERS = true;
        Pers = PersWoman;

        // Zeroing both weights and animator layer 1 starts the newly chosen Animator with no blend
        // carried over from the other character.
        showAimWeight = 0;
        showRapireWeight = 0;
        Pers.SetLayerWeight(1, 0);

        // Activating one model and deactivating the other keeps exactly one of PersWoman and
        // PersMen visible.
        PersWoman.gameObject.SetActive(true);
        PersMen.gameObject.SetActive(false);
        SwitchPers.SetActive(false);
        ShowPistols();
    }

    public void SwithPlayerToMan()
    {
        WOMAN_PERS = false;
        Pers = PersMen;

        showAimWeight = 0;
        showRapireWeight = 0;
        Pers.SetLayerWeight(1, 0);

        PersWoman.gameObject.SetActive(false);
        PersMen.gameObject.SetActive(true);
        SwitchPers.SetActive(false);
        ShowPistols();
    }

    void ShowPistols()
    {
        // The old entries are cleared first, so repeated calls do not stack duplicate pistol
        // buttons in the panel.
        UI_PistolsPanel.DestroyChildren();
        UI_PistolsPanel.gameObject.SetActive(true);

        foreach (var item in PistolsData)
        {
            // The Tovar whose _ID equals the pistol's Id supplies a _SysIndex, and that index is
            // used to query the owned count. An entry is built only when the count is above zero.
            if (ConfigPanel.GetTowarCountUNIVERSAL(ConfigPanel.Singleton.TowarListLoad.Tovars.Find(t => t._ID == item.Id)._SysIndex, 0) > 0)
            {
                var pistolEntry = Instantiate(UI_PistolSelectPrefab);
                // Passing false to SetParent keeps the prefab's local layout instead of preserving
                // its world position under the panel.
                pistolEntry.transform.SetParent(UI_PistolsPanel, false);
                pistolEntry.Init(item);
            }
        }

        // With no owned pistol, no entry is built and the choice is resolved at once by calling
        // SelectPistol with null.
        if(UI_PistolsPanel.childCount == 0) SelectPistol(null);
    }

    public GameObject Fonar, Rapire;
    public ParticleSystem BulletTrail, BulletHit;
    public GameObject Pistol;
    public GameObject WOM_Fonar,WOM_Rapire,WOM_Pistol;
    public ParticleSystem ShootPFX;
    [SerializeField] float showRapire;
    public bool Block;
    public ParticleSystem BlockSparks,WOM_BlockSparks;
    public bool AIM;
    public bool AIM_breaked;
    public GameObject MySwordDamageGroup, MySwordDamageGroupLeg, WOM_MySwordDamageGroup, WOM_MySwordDamageGroupLeg;
    public bool Weapon;
    float DamageAction, BlockAction;

    /// <summary>
    /// Pers is the active Animator. The switch methods set it to either PersWoman or PersMen.
    /// </summary>
    public Animator Pers, PersWoman, PersMen;
    public Gates MainGate;

    public bool Winner;

    [SerializeField]
    LayerMask PirsTown;

    /// <summary>
    /// Static reference to an Explore instance, reachable without a scene lookup.
    /// </summary>
    public static Explore Singletone;

    public string mainlandScene;
    Scene mainScene;
    GameObject MAINLAND;
    bool sceneLoaded;
    ExploreAdditionalData additionalData;
    Vector3 ShipWasCoord;
    float ShipWasRot;

    public H_camera ExplorCamera;
    public Transform Personague;
    public Rigidbody PersonagueRig;
    public CapsuleCollider PersonagueCol;
    public Transform PersonagueSubRot;
    float SubRot, Rot, SmoothRot;

    public Transform[] FoliageReactOnIt;
    public GameObject Barrel;
    public GameObject BushCircle, BushLine;
    public GameObject[] Fol_Low, Fol_Mid, Fol_Big, Fol_Larg, Fol_Huge;

    public static Skeleton[] AllEnemOrAllay;
    public static FoliageDestr[] AllFoliageDestr;
    public static ChestOpening[] AllChests;
    Vector3 WasPersCoord;

    [SerializeField]
    GameObject mainHero, fraction;

    /// <summary>
    /// Eight slots, all null until they are assigned.
    /// </summary>
    GameObject[] NewAzt = new GameObject[8];
    public bool NoDeaths = true;
}
