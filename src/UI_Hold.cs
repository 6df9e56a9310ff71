using UnityEngine;
using UnityEngine.UI;

/// <summary>The info window opened by tapping a HUD part: WindowType says which part; the window
/// shows the text "hold_"+WindowType.</summary>
public class UI_Hold : MonoBehaviour
{
	public static int WindowType;
	public Text Info;

	void OnEnable()
	{
		if (Info != null) Info.text = H_Localization.GetTextLang("hold_" + WindowType, string.Empty);
	}
}
