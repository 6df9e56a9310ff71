using UnityEngine;

/// <summary>
/// Stands for the store's record of purchases. No store is connected: nothing is ever bought, so
/// every purchase stays unpaid, and gold (H_Core.ENABLED_GOLD) stays off.
/// </summary>
public class Monetiz_Bought : MonoBehaviour
{
	public static Monetiz_Bought singletone;
}
