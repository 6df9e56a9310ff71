using UnityEngine;

/// <summary>
/// The point the main camera follows at sea: while enabled it eases to the player's ship. SetRakurs
/// starts a cinematic shot for some seconds (the camera pans to the anchor and turns to the target)
/// and OffRakurs ends it. FirstPerson is set while the camera is in the first person view.
/// </summary>
public class Auto_camera : MonoBehaviour
{
	public static Auto_camera singletone;
	public static bool FirstPerson;
	public static Vector3 MidPointSmooth;
	public static float TargRot, CurRot;
	public float Rot_wasZ;
	public Camera MainCamera;
	public float Smooth = 5f;

	static Transform savedPan, savedRot;
	static bool inRakurs;

	void Awake()
	{
		singletone = this;
	}

	void LateUpdate()
	{
		if (T_Core.MyShip == null) return;
		MidPointSmooth = Vector3.Lerp(MidPointSmooth, T_Core.MyShip.transform.position, Mathf.Clamp01(Smooth * Time.deltaTime));
		transform.position = MidPointSmooth;
		CurRot = Mathf.LerpAngle(CurRot, TargRot, Mathf.Clamp01(Smooth * Time.deltaTime));
	}

	public static void SetRakurs(Transform anchor, float seconds, Transform target)
	{
		H_camera cam = H_camera.CurCamera;
		if (cam == null || anchor == null) return;
		if (!inRakurs)
		{
			savedPan = cam.Pan_As_Align_To_Object;
			savedRot = cam.Rot_As_Fallow_object;
		}
		inRakurs = true;
		cam.Pan_As_Align_To_Object = anchor;
		cam.Rot_As_Fallow_object = target;
		NewControlling.cinematic = seconds;
	}

	public static void OffRakurs()
	{
		if (!inRakurs) return;
		inRakurs = false;
		H_camera cam = H_camera.CurCamera;
		if (cam == null) return;
		cam.Pan_As_Align_To_Object = savedPan;
		cam.Rot_As_Fallow_object = savedRot;
		cam.Rot_As_Fallow_Active = false;
		NewControlling.cinematic = 0f;
	}
}
