// Stands in for the Unity engine: UnityEngine.Networking. There is no network: a request always fails.
namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
		public string url, error;
	}
}
