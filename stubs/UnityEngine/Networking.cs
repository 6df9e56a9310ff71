// Stands in for the Unity engine: UnityEngine.Networking, the namespace the scripts import (no request is made).
namespace UnityEngine.Networking
{
	public class UnityWebRequest { }
}
