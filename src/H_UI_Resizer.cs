using UnityEngine;

/// <summary>
/// The UI root. CallFixedUpdate lays the UI out again: Content is scaled by the settings' UI size
/// (0-10, 5 = normal). CameraUI draws the UI; CameraUI_3D draws it for the second eye in stereo 3D,
/// where DefaultCamAction tells which eye camera takes the pointer ray (true: the first).
/// </summary>
public class H_UI_Resizer : MonoBehaviour
{
	public static H_UI_Resizer singletone;
	public static bool DefaultCamAction = true;
	public Camera CameraUI, CameraUI_3D;
	public Transform Content;

	void Awake()
	{
		singletone = this;
	}

	public void CallFixedUpdate()
	{
		float size = H_Settings.singletone != null ? H_Settings.singletone.UIsize.value : 5f;
		float s = 0.75f + 0.05f * size;
		if (Content != null) Content.localScale = new Vector3(s, s, 1f);
	}
}
