using UnityEngine;

/// <summary>
/// Set dressing of the mainland landing scene (on its root, beside Childer): the tent complexes and
/// the trap prefabs that Explore scatters at random when a scripted landing starts.
/// </summary>
public class ExploreAdditionalData : MonoBehaviour
{
	public GameObject[] Azt_complx;
	public GameObject Trap, TrapMud, TrapCirc, TrapCircMud;
}
