using UnityEngine;

/// <summary>Bool values in PlayerPrefs, kept as ints 0/1.</summary>
public static class PlayerPrefsExtra
{
	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
