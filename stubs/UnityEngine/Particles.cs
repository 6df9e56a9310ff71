// Stands in for the Unity engine: ParticleSystem as plain state (no particles are simulated or drawn).
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[Obsolete] public bool enableEmission = true;
		public void Play() { }
		public void Clear() { }
	}
}
