using UnityEngine;

/// <summary>
/// The game's small math helpers. "timed" steps scale by Time.deltaTime (game time); untimed Fade
/// steps scale by H_Core.TF (real time, so they run in slow motion and pause too).
/// </summary>
public static class H_math
{
	public const float PI = Mathf.PI;
	public const float PI2 = Mathf.PI * 2f;

	public static Quaternion ZeroAngle
	{
		get { return Quaternion.identity; }
	}

	/// <summary>Moves v linearly toward target by speed per second and lands exactly on it.</summary>
	public static void Fade(ref float v, float target, float speed, bool timed = true)
	{
		float step = speed * (timed ? Time.deltaTime : H_Core.TF);
		if (Mathf.Abs(target - v) <= step)
			v = target;
		else
			v += (target > v) ? step : -step;
	}

	/// <summary>Fade in real time (H_Core.TF), used while the game time scale changes.</summary>
	public static void FadeTF(ref float v, float target, float speed)
	{
		Fade(ref v, target, speed, false);
	}

	/// <summary>Eases v toward target: v = (v*p + target)/p1 per 1/60 s when timed, per call otherwise.</summary>
	public static void Flow(ref float v, float target, float p, float p1, bool timed)
	{
		v = target + (v - target) * FlowKeep(p, p1, timed);
	}

	/// <summary>Flow for an angle in degrees, along the shorter way round.</summary>
	public static void AngularFlow_GRAD(ref float deg, float target, float p, float p1, bool timed = true)
	{
		deg += Mathf.DeltaAngle(deg, target) * (1f - FlowKeep(p, p1, timed));
	}

	static float FlowKeep(float p, float p1, bool timed)
	{
		if (p1 == 0f)
			return 0f;
		float keep = p / p1;
		return timed ? Mathf.Pow(keep, Time.deltaTime * 60f) : keep;
	}

	/// <summary>The shorter signed turn from cur to target (radians), times k.</summary>
	public static float AngularInterpol_RAD_noTimeFactor(float cur, float target, float k)
	{
		float d = Mathf.Repeat(target - cur + PI, PI2) - PI;
		return d * k;
	}

	/// <summary>atan2(x1 - x2, y1 - y2) in radians: the direction from point 2 to point 1.</summary>
	public static float GetAngle2D(float x1, float y1, float x2, float y2)
	{
		return Mathf.Atan2(x1 - x2, y1 - y2);
	}

	public static float GRADsin(float deg) { return Mathf.Sin(deg * Mathf.Deg2Rad); }
	public static float GRADcos(float deg) { return Mathf.Cos(deg * Mathf.Deg2Rad); }
	public static float RADsin(float rad) { return Mathf.Sin(rad); }
	public static float RADcos(float rad) { return Mathf.Cos(rad); }

	public static float FindDistance2D(Vector2 a, Vector2 b) { return (a - b).magnitude; }
	public static float FindDistance3D(Vector3 a, Vector3 b) { return (a - b).magnitude; }

	/// <summary>Squared distance.</summary>
	public static float FindDistance2D_opt(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude; }

	/// <summary>Squared distance.</summary>
	public static float FindDistance3D_opt(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude; }

	public static void Limit(ref float v, float min, float max)
	{
		if (v < min) v = min;
		if (v > max) v = max;
	}
}
