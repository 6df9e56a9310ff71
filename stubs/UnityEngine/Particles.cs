// Stands in for the Unity engine: ParticleSystem and its modules as plain state (no particles are simulated or drawn).
using System;

namespace UnityEngine
{
	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
	public enum ParticleSystemSimulationSpace { Local, World, Custom }
	public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
	public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
	public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }
	public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, Edge = 12 }
	public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }

	public class ParticleSystem : Component
	{
		[Serializable]
		public struct MinMaxCurve
		{
			public ParticleSystemCurveMode mode;
			public float constantMin, constantMax, curveMultiplier;
			public MinMaxCurve(float constant) { this = default(MinMaxCurve); constantMin = constantMax = constant; curveMultiplier = 1f; }
			public MinMaxCurve(float min, float max) { this = default(MinMaxCurve); mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
			public float constant { get { return constantMax; } set { constantMin = constantMax = value; } }
			public float Evaluate(float time) { return Evaluate(time, 0.5f); }
			public float Evaluate(float time, float lerpFactor)
			{
				return mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerpFactor) : constantMax;
			}
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		[Serializable]
		public struct MinMaxGradient
		{
			public ParticleSystemGradientMode mode;
			public Color colorMin, colorMax;
			public Gradient gradient, gradientMin, gradientMax;
			public MinMaxGradient(Color color) { this = default(MinMaxGradient); colorMin = colorMax = color; }
			public MinMaxGradient(Color min, Color max) { this = default(MinMaxGradient); mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
			public MinMaxGradient(Gradient gradient) { this = default(MinMaxGradient); mode = ParticleSystemGradientMode.Gradient; this.gradient = gradient; }
			public Color color { get { return colorMax; } set { colorMin = colorMax = value; } }
			public Color Evaluate(float time) { return mode == ParticleSystemGradientMode.Gradient && gradient != null ? gradient.Evaluate(time) : colorMax; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
			public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
		}

		public struct Particle
		{
			public Vector3 position, velocity, rotation3D, angularVelocity3D, startSize3D;
			public float remainingLifetime, startLifetime, rotation, angularVelocity, startSize;
			public Color32 startColor;
			public uint randomSeed;
		}

		[Serializable]
		public class MainModule
		{
			public float duration = 5f, simulationSpeed = 1f, gravityModifierMultiplier = 1f, startDelayMultiplier = 1f;
			public bool loop = true, playOnAwake = true, prewarm, startSize3D, startRotation3D;
			public MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation = 0f, startDelay = 0f, gravityModifier = 0f;
			public MinMaxGradient startColor = Color.white;
			public ParticleSystemSimulationSpace simulationSpace;
			public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
			public int maxParticles = 1000;
			public Transform customSimulationSpace;
		}
		[Serializable]
		public class EmissionModule
		{
			public bool enabled = true;
			public MinMaxCurve rateOverTime = 10f, rateOverDistance = 0f;
			public float rateOverTimeMultiplier { get { return rateOverTime.constantMax; } set { rateOverTime = value; } }
			public int burstCount;
		}
		[Serializable]
		public class ShapeModule
		{
			public bool enabled = true;
			public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
			public float radius = 1f, angle = 25f, arc = 360f, length = 5f;
			public Vector3 position, rotation, scale = Vector3.one;
			public Mesh mesh;
			public MeshRenderer meshRenderer;
		}
		[Serializable]
		public class Module
		{
			public bool enabled;
			public MinMaxCurve x, y, z, size, speedModifier = 1f, strength = 1f;
			public MinMaxGradient color = Color.white;
		}

		bool playing, paused, emitting;
		float startAt;
		int count;
		MainModule mainM = new MainModule();
		EmissionModule emissionM = new EmissionModule();
		ShapeModule shapeM = new ShapeModule();
		Module colorM = new Module(), sizeM = new Module(), velocityM = new Module(), rotationM = new Module(), noiseM = new Module(), trailsM = new Module(), sheetM = new Module();
		public MainModule main { get { return mainM; } }
		public EmissionModule emission { get { return emissionM; } }
		public ShapeModule shape { get { return shapeM; } }
		public Module colorOverLifetime { get { return colorM; } }
		public Module sizeOverLifetime { get { return sizeM; } }
		public Module velocityOverLifetime { get { return velocityM; } }
		public Module rotationOverLifetime { get { return rotationM; } }
		public Module noise { get { return noiseM; } }
		public Module trails { get { return trailsM; } }
		public Module textureSheetAnimation { get { return sheetM; } }

		[Obsolete] public bool enableEmission { get { return emission.enabled; } set { emission.enabled = value; } }
		[Obsolete] public float emissionRate { get { return emission.rateOverTime.constantMax; } set { emission.rateOverTime = value; } }
		[Obsolete] public Color startColor { get { return main.startColor.color; } set { main.startColor = value; } }
		[Obsolete] public float startSize { get { return main.startSize.constantMax; } set { main.startSize = value; } }
		[Obsolete] public float startSpeed { get { return main.startSpeed.constantMax; } set { main.startSpeed = value; } }
		[Obsolete] public float startLifetime { get { return main.startLifetime.constantMax; } set { main.startLifetime = value; } }
		[Obsolete] public float playbackSpeed { get { return main.simulationSpeed; } set { main.simulationSpeed = value; } }
		[Obsolete] public bool loop { get { return main.loop; } set { main.loop = value; } }
		public float duration { get { return main.duration; } }

		// A non-looping system runs for its duration, then its particles' lifetime (scaled time).
		float Elapsed { get { return (Time.time - startAt) * main.simulationSpeed; } }
		void Tick()
		{
			if (!playing || paused || main.loop) return;
			if (emitting && Elapsed >= main.duration) emitting = false;
			if (Elapsed >= main.duration + main.startLifetime.constantMax) { playing = false; count = 0; }
		}
		public bool isPlaying { get { Tick(); return playing && !paused; } }
		public bool isEmitting { get { Tick(); return playing && !paused && emitting; } }
		public bool isStopped { get { Tick(); return !playing; } }
		public bool isPaused { get { return paused; } }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { Tick(); return playing || count > 0; }
		public int particleCount { get { Tick(); return count; } }
		public float time { get { return playing ? Elapsed : 0f; } set { startAt = Time.time - value / Mathf.Max(0.0001f, main.simulationSpeed); } }

		ParticleSystem[] Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (var p in Family(withChildren)) p.Begin(); }
		void Begin() { if (paused) { paused = false; return; } if (!isPlaying) startAt = Time.time; playing = true; emitting = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			foreach (var p in Family(withChildren)) { p.playing = false; p.emitting = false; p.paused = false; if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.count = 0; }
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (var p in Family(withChildren)) if (p.playing) p.paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (var p in Family(withChildren)) p.count = 0; }
		public void Emit(int count) { this.count = Mathf.Min(main.maxParticles, this.count + Mathf.Max(0, count)); }
		public void Emit(EmitParams emitParams, int count) { Emit(count); }
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren, bool restart = true, bool fixedTimeStep = true)
		{
			foreach (var p in Family(withChildren)) { p.playing = true; p.paused = true; p.emitting = true; p.startAt = restart ? Time.time - t : p.startAt - t; }
		}
		public int GetParticles(Particle[] particles) { int n = Mathf.Min(count, particles.Length); for (int i = 0; i < n; i++) particles[i] = default(Particle); return n; }
		public void SetParticles(Particle[] particles, int size) { count = Mathf.Clamp(size, 0, particles.Length); }

		public struct EmitParams
		{
			public Vector3 position, velocity;
			public float startSize, startLifetime;
			public Color32 startColor;
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
		public ParticleSystemRenderMode renderMode;
		public Material trailMaterial;
		public Mesh mesh;
		public float lengthScale = 2f, velocityScale, cameraVelocityScale, maxParticleSize = 0.5f, minParticleSize, sortingFudge;
	}
}
