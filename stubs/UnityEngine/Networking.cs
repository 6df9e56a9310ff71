// Stands in for the Unity engine: UnityEngine.Networking. There is no network: a request always fails.
namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
		public string url, error;
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }
		public UnityWebRequest SendWebRequest() { error = "Cannot resolve destination host"; return this; }
	}
}
