// Stands in for the Unity engine: Debug (log to the player's output).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { UnityPlayer.Output(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

}
