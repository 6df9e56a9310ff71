using UnityEngine;

/// <summary>The faction's NPC shown in a town while its quest board is used.</summary>
public class PirateAnimation : MonoBehaviour
{
	public static PirateAnimation singletone;

	void Awake()
	{
		singletone = this;
	}

	void OnDestroy()
	{
		if (singletone == this) singletone = null;
	}
}
