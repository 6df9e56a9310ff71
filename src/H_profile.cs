using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's profile: the name field (saved with the settings) and the name sent to others.
/// </summary>
public class H_profile : MonoBehaviour
{
	public static H_profile singletone;

	public static string SENDPlayerName = string.Empty;

	public InputField PlayName;

	void Awake()
	{
		singletone = this;
	}

	/// <summary>UI: the profile's OK button. A name of three or more letters is taken and saved.</summary>
	public void ApplyName()
	{
		if (PlayName.text.Length < 3)
			return;
		SENDPlayerName = H_Localization.AntiBlackword(PlayName.text);
		H_Menu.singletone.Profile.SetActive(false);
		H_Menu.singletone.Menu.SetActive(true);
		H_Core.GLOBAL_SAVE(true, false, false, false);
	}
}
