using UnityEngine;

/// <summary>
/// A waterspout circling its centre: globalRootation (degrees) turns the arm it stands on; the
/// room's master sends it to the others (H_Network Torn1/Torn2), so only the master turns it.
/// </summary>
public class Tornado : MonoBehaviour
{
	public float globalRootation;
	public float Speed = 6f;

	void Update()
	{
		if (!PhotonNetwork.inRoom || PhotonNetwork.isMasterClient)
			globalRootation = Mathf.Repeat(globalRootation + Speed * Time.deltaTime, 360f);
		transform.localRotation = Quaternion.Euler(0f, globalRootation, 0f);
	}
}
