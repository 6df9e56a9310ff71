using UnityEngine;

/// <summary>The wind arrow: turned to where the wind blows (WeatherController.WindAngle).</summary>
public class WindDirection : MonoBehaviour
{
	void Update()
	{
		transform.rotation = Quaternion.Euler(0f, WeatherController.WindAngle, 0f);
	}
}
