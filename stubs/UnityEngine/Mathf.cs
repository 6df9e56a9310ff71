// Stands in for the Unity engine: Mathf and Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f, Rad2Deg = 180f / PI, Epsilon = float.Epsilon;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Min(params float[] v) { if (v.Length == 0) return 0; float m = v[0]; foreach (var x in v) if (x < m) m = x; return m; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static int Min(params int[] v) { if (v.Length == 0) return 0; int m = v[0]; foreach (var x in v) if (x < m) m = x; return m; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Max(params float[] v) { if (v.Length == 0) return 0; float m = v[0]; foreach (var x in v) if (x > m) m = x; return m; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static int Max(params int[] v) { if (v.Length == 0) return 0; int m = v[0]; foreach (var x in v) if (x > m) m = x; return m; }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Exp(float p) { return (float)Math.Exp(p); }
		public static float Log(float f) { return (float)Math.Log(f); }
		public static float Log(float f, float p) { return (float)Math.Log(f, p); }
		public static float Log10(float f) { return (float)Math.Log10(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
		public static float LerpAngle(float a, float b, float t) { float d = Repeat(b - a, 360f); if (d > 180f) d -= 360f; return a + d * Clamp01(t); }
		public static float InverseLerp(float a, float b, float v) { return a != b ? Clamp01((v - a) / (b - a)) : 0f; }
		public static float MoveTowards(float c, float t, float d) { return Math.Abs(t - c) <= d ? t : c + Sign(t - c) * d; }
		public static float MoveTowardsAngle(float c, float t, float d) { float da = DeltaAngle(c, t); if (-d < da && da < d) return t; return MoveTowards(c, c + da, d); }
		public static float SmoothStep(float from, float to, float t) { t = Clamp01(t); t = -2f * t * t * t + 3f * t * t; return to * t + from * (1f - t); }
		public static float SmoothDamp(float c, float t, ref float vel, float time) { return SmoothDamp(c, t, ref vel, time, Infinity, Time.deltaTime); }
		public static float SmoothDamp(float c, float t, ref float vel, float time, float maxSpeed) { return SmoothDamp(c, t, ref vel, time, maxSpeed, Time.deltaTime); }
		public static float SmoothDamp(float c, float target, ref float vel, float time, float maxSpeed, float dt)
		{
			time = Max(0.0001f, time);
			float o = 2f / time, x = o * dt, e = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float ch = c - target, orig = target, maxCh = maxSpeed * time;
			ch = Clamp(ch, -maxCh, maxCh); target = c - ch;
			float tmp = (vel + o * ch) * dt; vel = (vel - o * tmp) * e;
			float r = target + (ch + tmp) * e;
			if (orig - c > 0f == r > orig) { r = orig; vel = (r - orig) / dt; }
			return r;
		}
		public static float SmoothDampAngle(float c, float t, ref float vel, float time) { t = c + DeltaAngle(c, t); return SmoothDamp(c, t, ref vel, time); }
		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
		public static float PingPong(float t, float length) { t = Repeat(t, length * 2f); return length - Math.Abs(t - length); }
		public static float DeltaAngle(float c, float t) { float d = Repeat(t - c, 360f); if (d > 180f) d -= 360f; return d; }
		public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f); }
		public static bool IsPowerOfTwo(int v) { return v > 0 && (v & (v - 1)) == 0; }
		public static int ClosestPowerOfTwo(int v) { int p = 1; while (p * 2 <= v) p *= 2; return v - p < p * 2 - v ? p : p * 2; }
		public static float PerlinNoise(float x, float y)
		{
			int xi = FloorToInt(x), yi = FloorToInt(y); float xf = x - xi, yf = y - yi;
			Func<int, int, float> h = (a, b) => { uint n = (uint)(a * 374761393 + b * 668265263); n = (n ^ (n >> 13)) * 1274126177; return (n & 0xffff) / 65535f; };
			float u = xf * xf * (3 - 2 * xf), v = yf * yf * (3 - 2 * yf);
			return LerpUnclamped(LerpUnclamped(h(xi, yi), h(xi + 1, yi), u), LerpUnclamped(h(xi, yi + 1), h(xi + 1, yi + 1), u), v);
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random(12345);
		public static int seed { set { InitState(value); } }
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? rng.Next(min, max) : max + 1 + rng.Next(0, min - max);
		}
		public static Vector2 insideUnitCircle { get { double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble()); return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a))); } }
		public static Vector3 onUnitSphere
		{
			get { double z = rng.NextDouble() * 2 - 1, a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(1 - z * z); return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z); }
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(rng.NextDouble(), 1.0 / 3); } }
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
		public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
	}
}
