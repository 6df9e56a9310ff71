using UnityEngine;

/// <summary>A flag: shows the child of the faction (index modulo 100, as ships add 100 for foes).</summary>
public class H_Flag : MonoBehaviour
{
	public int Current = -1;

	public void SetFlag(int rawFrac)
	{
		Current = ((rawFrac % 100) + 100) % 100;
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(i == Current);
	}
}
