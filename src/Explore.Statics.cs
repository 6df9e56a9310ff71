/*
 * Static state on the partial Explore class, shared by every instance and by other components for
 * as long as the program runs. LandShoot, AditionalCanons and IK_hand read and write these fields
 * directly. Nothing in this file resets them between scenes.
 */
using UnityEngine;

public partial class Explore : MonoBehaviour
{
    public static int LandQwestWaves = 0;
    public static int LandQwestKeys = 0;
    /// <summary>
    /// LandShoot lowers this by 2 or 3 for each explosion above its height threshold.
    /// </summary>
    public static int LandFortHP = 100;
    /// <summary>
    /// LandShoot picks a random child of this object as the fort's muzzle position.
    /// </summary>
    public static GameObject FortShootFrom = null;
    public static bool LockForChest = false;
    public static float ExitTimer = 1f;
    public static int_z[] TrophyCounter = new int_z[10];
    public static bool SpounFX = false;
    public static bool SpounSFX = false;
    public static float CameraSetTimer = 0f;
    public static float AgrRadius = 0.42f;
    /// <summary>
    /// Only while this is true, and the target ship has UnderAbordage set, does AditionalCanons aim
    /// at crew spawn points.
    /// </summary>
    public static bool AbordageMode = false;
    public static bool PlayerExitFromLocation = false;
    private static float Reload = 1f;
    public static float MicroReload = 0f;
    private static bool NeedReload = false;
    public static float showRapireWeight = 0f;
    public static float showAimWeight = 0f;
    public static float Attack = 0f;
    /// <summary>
    /// Any non-zero value makes IK_hand raise the left hand to its aiming pose.
    /// </summary>
    public static float MinShootTimer = 0f;
    public static int Level_Type = -1;
    private static int LocationBG_Type = 0;
    public static bool ExploreMode = false;
    /// <summary>
    /// IK_hand lowers the aiming hand by 0.035 for each unit above 5.
    /// </summary>
    public static float RotCZ = 0f;
    public static bool CheatSignal = false;
    public static bool BoardingFinished = false;
    public static bool ExploreSignal = false;
    public static NewEvent ExploreAnsver = null;
}
