using UnityEngine;

/// <summary>
/// Keeps the sea scene's render settings (fog and ambient light) as they were before a landing
/// scene is loaded over it.
/// </summary>
public class RenderSettingsSaver : SingletonMonoBehaviour<RenderSettingsSaver>
{
	bool fog;
	Color fogColor, ambientLight;
	float fogDensity;

	public void SaveSettings()
	{
		fog = RenderSettings.fog;
		fogColor = RenderSettings.fogColor;
		fogDensity = RenderSettings.fogDensity;
		ambientLight = RenderSettings.ambientLight;
	}
}
