using UnityEngine;

/// <summary>
/// The sea HUD compass: points at the nearest map marker of a running quest step (checked hourly at sea).
/// </summary>
public class Compass : SingletonMonoBehaviour<Compass>
{
	public Transform Arrow;
	public bool HasTarget;
	// Map position of the nearest quest point.
	public Vector3 NearestPoint;

	public void CheckNearestPoints()
	{
		Vector3 ship = (T_Core.MyShip.transform.position + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD;
		ship.y = 0f;
		float best = float.MaxValue;
		HasTarget = false;
		foreach (NewEvent E in Events.Singletone.NewEventsList)
		{
			if (E.ENABLE.Get() != 1) continue;
			int i = E.EXE.Get();
			if (i >= E.SCR.Count || E.SCR[i].visualComponent == null || !E.SCR[i].visualComponent.activeSelf) continue;
			Vector3 p = E.SCR[i].visualComponent.transform.position;
			p.y = 0f;
			if ((p - ship).sqrMagnitude < best)
			{
				best = (p - ship).sqrMagnitude;
				NearestPoint = p;
				HasTarget = true;
			}
		}
		if (Arrow != null)
		{
			Arrow.gameObject.SetActive(HasTarget);
			if (HasTarget) Arrow.localRotation = Quaternion.Euler(0f, 0f, -Mathf.Atan2(NearestPoint.x - ship.x, NearestPoint.z - ship.z) * Mathf.Rad2Deg);
		}
	}
}
