// Stands in for the Unity engine: UnityEngine.Networking. There is no network: every request fails.
using System;

namespace UnityEngine.Networking
{
	public class DownloadHandler { public string text { get { return ""; } } public byte[] data { get { return new byte[0]; } } }

	public class UnityWebRequest : IDisposable
	{
		public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
		public string url, method = "GET";
		public int timeout;
		public DownloadHandler downloadHandler = new DownloadHandler();
		public UnityWebRequest(string url) { this.url = url; }
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
		public bool isDone { get; private set; }
		public Result result { get { return isDone ? Result.ConnectionError : Result.InProgress; } }
		public bool isNetworkError { get { return isDone; } }
		public bool isHttpError { get { return false; } }
		public string error { get { return isDone ? "Cannot resolve destination host" : null; } }
		public long responseCode { get { return 0; } }
		public string GetResponseHeader(string name) { return null; }
		public void SetRequestHeader(string name, string value) { }
		public UnityWebRequest SendWebRequest() { isDone = true; return this; }
		public void Abort() { isDone = true; }
		public void Dispose() { }
	}
}
