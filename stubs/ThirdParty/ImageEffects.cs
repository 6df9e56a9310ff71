// Stands in for the third-party camera image effects: empty components that draw nothing.
using UnityEngine;

public class ContrastEnhance : MonoBehaviour { }

public class AmplifyColorEffect : MonoBehaviour { }

public class SunShafts : MonoBehaviour
{
	public Transform sunTransform;
}
