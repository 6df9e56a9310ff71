using UnityEngine;

/// <summary>
/// A spot of the burning-village landing (level type 2) that catches fire from explosions. Trail
/// pieces are lit only through the spot they hang under; the five Final spots are the level's goal.
/// BurnIt lights the spot once: its children (the flames and the trail pieces under it) come on.
/// </summary>
public class FireTrail : MonoBehaviour
{
	public bool Trail, Final, Burned;

	public void BurnIt()
	{
		if (Burned) return;
		Burned = true;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			child.gameObject.SetActive(true);
			FireTrail part = child.GetComponent<FireTrail>();
			if (part != null) part.BurnIt();
		}
	}
}
