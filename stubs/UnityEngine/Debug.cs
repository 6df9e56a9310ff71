// Stands in for the Unity engine: Debug (log to the player's output), Gizmos (nothing drawn).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { UnityPlayer.Output(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogWarningFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogError(object message) { Log(message); }
		public static void LogError(object message, Object context) { Log(message); }
		public static void LogErrorFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogException(Exception exception) { UnityPlayer.LogException(exception); }
		public static void LogException(Exception exception, Object context) { UnityPlayer.LogException(exception); }
		public static void Assert(bool condition) { if (!condition) Log("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Log(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
