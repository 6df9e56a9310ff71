using UnityEngine;

/// <summary>
/// Marks loot dropped at sea. It leaves its ship for the scene root, so it stays when the ship
/// goes down; every scene change destroys all of them.
/// </summary>
public class reparentIt : MonoBehaviour
{
	void Start()
	{
		transform.SetParent(null, true);
	}
}
