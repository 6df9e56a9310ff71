using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the landing screen's pistol list: shows the pistol's icon and name, and a click
/// picks it for the landing.
/// </summary>
public class PistolSelect : MonoBehaviour
{
	public Image Icon;
	public Text Title;
	PistolData pistol;

	public void Init(PistolData data)
	{
		pistol = data;
		if (Icon != null) Icon.sprite = data.Icon;
		if (Title != null) Title.text = H_Localization.GetTextLang(data.Id, data.Id);
		Button button = GetComponent<Button>();
		if (button != null) button.onClick.AddListener(Select);
	}

	public void Select()
	{
		Explore.Singletone.SelectPistol(pistol);
	}
}
