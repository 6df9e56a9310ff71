using UnityEngine;

/// <summary>
/// Achievement progress (AchValue, saved by H_Core; [28] holds morale inverted and [29] the selected
/// ammunition) and the achievement buttons, whose child 1 marks one as unlocked.
/// </summary>
public class H_Achieves : MonoBehaviour
{
	public static H_Achieves singletone;

	public static int_z[] AchValue = new int_z[30];

	// Names of the players met online; " " marks a free place.
	public static string[] reciverNames = new string[] { " ", " ", " ", " ", " ", " ", " ", " ", " ", " " };

	public GameObject[] AchievesAsBtn;

	public Sprite AchieveIcon;

	void Awake()
	{
		singletone = this;
	}

	/// <summary>Shows the unlocked mark of achievement index and, if notify, a notice.</summary>
	public static void UnlockAchieve(int index, bool notify = true, bool markOnly = false)
	{
		if (singletone != null && index < singletone.AchievesAsBtn.Length && singletone.AchievesAsBtn[index] != null && singletone.AchievesAsBtn[index].transform.childCount > 1)
			singletone.AchievesAsBtn[index].transform.GetChild(1).gameObject.SetActive(true);
		// The copy a reset restores from takes the unlock at once, not a frame later.
		if (index < H_Settings.saveAchieves.Length) H_Settings.saveAchieves[index].Set(AchValue[index].Get());
		if (notify && !markOnly)
			H_Notify.AddNotify(singletone != null ? singletone.AchieveIcon : null, 5f, true, "ach_" + index);
		Debug.Log("Achievement " + index + " unlocked");
	}
}
