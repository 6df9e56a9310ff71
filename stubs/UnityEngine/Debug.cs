// Stands in for the Unity engine: Debug (log to the player's output).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { UnityPlayer.Output(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogError(object message, Object context) { Log(message); }
		public static void LogException(Exception exception) { UnityPlayer.LogException(exception); }
		public static void LogException(Exception exception, Object context) { UnityPlayer.LogException(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

}
