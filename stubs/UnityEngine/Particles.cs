// Stands in for the Unity engine: ParticleSystem as plain state (no particles are simulated or drawn).
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		public int particleCount;
		[Obsolete] public bool enableEmission = true;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { particleCount = 0; }
	}
}
