using UnityEngine;

/// <summary>
/// Floating loot (tag "PickUp"): Type -1 piastres, -2 gold, otherwise a goods index; Count of it.
/// </summary>
public class PickUp : MonoBehaviour
{
	public int Count;
	public int Type;
}
