/*
 * Fills a help page: the localized title, then each key's localized and formatted text on its own
 * line in Body. Null data or a missing Body stops it early.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The view of a help page inside the message dialog.</summary>
public class HelpContentMobile : MonoBehaviour
{
	public Text Title, Body;

	public void SetData(HelpContentData data)
	{
		if (data == null) return;
		if (Title != null) Title.text = H_Localization.GetTextLang(data.Title, data.Title);
		if (Body == null) return;
		string s = string.Empty;
		foreach (string k in data.Keys) s += (s.Length > 0 ? "\n" : string.Empty) + TextFormatting.FormatGameText(H_Localization.GetTextLang(k, k));
		Body.text = s;
	}
}
