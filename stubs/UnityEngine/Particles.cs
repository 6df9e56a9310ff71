// Stands in for the Unity engine: ParticleSystem as plain state (no particles are simulated or drawn).
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		public int particleCount;
		[Obsolete] public bool enableEmission = true;
		public void Play() { playing = true; }
		public void Clear() { particleCount = 0; }
	}
}
