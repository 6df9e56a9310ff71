using UnityEngine;

/// <summary>
/// A gate of a landing: once Opened its door (first child) sinks into the ground, and in a room the
/// other players' copies open too (H_Network.SetOpenDoor by the rounded position).
/// </summary>
public class Gates : MonoBehaviour
{
	public bool Opened;
	public float Depth = 0.3f;
	bool told;

	void Update()
	{
		if (!Opened)
			return;
		if (!told)
		{
			told = true;
			if (PhotonNetwork.inRoom)
				H_Network.SetOpenDoor(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.z));
		}
		if (transform.childCount > 0)
		{
			Transform door = transform.GetChild(0);
			door.localPosition = Vector3.MoveTowards(door.localPosition, new Vector3(door.localPosition.x, -Depth, door.localPosition.z), 0.2f * Time.deltaTime);
		}
	}
}
