using UnityEngine;

/// <summary>Holds the interface parts that the game switches as a whole: the save loader icon, the
/// tutorial panel and the player's starting UI.</summary>
public class H_InterfacePresetup : MonoBehaviour
{
	public static H_InterfacePresetup singletone;
	public GameObject Loader, NewTutorial, StarterUserUI;

	void Awake()
	{
		singletone = this;
	}
}
