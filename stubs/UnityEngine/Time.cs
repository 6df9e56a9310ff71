// Stands in for the Unity engine: Time, driven by the player's game clock (not the wall clock).
namespace UnityEngine
{
	public static class Time
	{
		static float dt, udt, fixedDt = 0.02f, scale = 1f;
		static double t, ut, ft;
		static bool inFixed;
		static int frames;
		public static float deltaTime { get { return inFixed ? fixedDt : dt; } }
		public static float unscaledDeltaTime { get { return udt; } }
		public static float fixedDeltaTime { get { return fixedDt; } }
		public static float maximumDeltaTime = 0.3333333f;
		public static float time { get { return (float)(inFixed ? ft : t); } }
		public static float fixedTime { get { return (float)ft; } }
		public static float unscaledTime { get { return (float)ut; } }
		/// <summary>
		/// Unlike Unity, which reads the real clock, this returns the sum of frame times, the same
		/// as unscaledTime.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)ut; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static int frameCount { get { return frames; } }

		internal static void ResetClock() { dt = udt = 0f; t = ut = ft = 0; fixedDt = 0.02f; scale = 1f; frames = 0; inFixed = false; }
		internal static void BeginFrame()
		{
			frames++;
			udt = UnityPlayer.FrameTime;
			dt = System.Math.Min(udt, maximumDeltaTime) * scale;
			t += (double)(decimal)dt; ut += (double)(decimal)udt;
		}
		internal static void BeginFixed() { ft += (double)(decimal)fixedDt; inFixed = true; }
		internal static void EndFixed() { inFixed = false; }
	}
}
