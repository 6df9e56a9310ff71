using UnityEngine;

/// <summary>
/// The parts of the mainland landing scene that Explore switches (on its root object): one group per
/// level type, the central backgrounds (their last child is the opened gate), the totem effects and
/// links, and the whole and ruined fort.
/// </summary>
public class Childer : MonoBehaviour
{
	public GameObject[] LevelTYPE, CentralBG, TotFxL, TotFxR, FortDestr, FortUnDestr;
	public Transform[] HousesCheckAsAztectNoFoliage;
	public TotLink TotLinkL, TotLinkR;
}
