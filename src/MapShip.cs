using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Another player's ship on the world map (Ship.MapShipsArray): it glides over 0.5 s
/// (OSM_SyncTime) from where it was to where the network last put it, turning likewise; its name
/// turns red when its faction (Fraction) is hostile to the player's.
/// </summary>
public class MapShip : MonoBehaviour
{
	public int UniquieID, Fraction, WasFraction;
	public bool OwnerOnMap;
	public Text PlayerName;
	public Vector3 OSM_PrevMustBeHere, OSM_MustBeHere;
	public float OSM_SyncTime, OSM_PrevMustBeRotation, OSM_MustBeRotation;

	void Update()
	{
		OSM_SyncTime -= Time.deltaTime;
		float k = Mathf.Clamp01(1f - OSM_SyncTime / 0.5f);
		if (OSM_MustBeHere != Vector3.zero)
			transform.position = Vector3.Lerp(OSM_PrevMustBeHere, OSM_MustBeHere, k);
		transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.LerpAngle(OSM_PrevMustBeRotation, OSM_MustBeRotation, k));
		if (WasFraction != Fraction && PlayerName != null && T_Core.MyShip != null)
		{
			WasFraction = Fraction;
			PlayerName.color = Mathf.Abs(Fraction - T_Core.MyShip.FracIndex) >= 50 ? Color.red : Color.white;
		}
	}
}
