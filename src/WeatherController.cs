using UnityEngine;

/// <summary>
/// Weather at sea: the sun (dirmain) follows the hour of the day, the wind turns slowly (faster in
/// a storm, Events.WIND), fog eases toward Events.FogPowerTarg, and rain worsens aim
/// (WEA_PrecissinOffset, a factor on hit chance, 0.85 in rain) and shortens fires (WEA_FireTime,
/// seconds, 3 in rain); both ease back once the rain stops.
/// </summary>
public class WeatherController : MonoBehaviour
{
	public static Light dirmain;
	public static float WEA_PrecissinOffset = 1f;
	public static float WEA_FireTime = 10f;
	// Where the wind blows to, degrees of yaw.
	public static float WindAngle = 45f;
	public Light Sun;

	void Awake()
	{
		dirmain = Sun != null ? Sun : GetComponent<Light>();
	}

	void Update()
	{
		float dt = Time.deltaTime;
		WindAngle = Mathf.Repeat(WindAngle + (Events.WIND ? 3f : 0.5f) * dt, 360f);
		WEA_PrecissinOffset = Mathf.MoveTowards(WEA_PrecissinOffset, Events.RAIN ? 0.85f : 1f, 0.01f * dt);
		WEA_FireTime = Mathf.MoveTowards(WEA_FireTime, Events.RAIN ? 3f : 10f, (Events.RAIN ? 1f : 0.1f) * dt);
		RenderSettings.fogDensity = Mathf.MoveTowards(RenderSettings.fogDensity, Events.FogPowerTarg, 0.01f * dt);
		if (dirmain != null)
		{
			dirmain.transform.rotation = Quaternion.Euler((NewGlobalMap.DayProc - 6f) * 15f, 30f, 0f);
			dirmain.intensity = NewGlobalMap.DayProc > 6f && NewGlobalMap.DayProc < 20f ? 1f : 0.3f;
		}
	}
}
