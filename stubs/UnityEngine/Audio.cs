// Stands in for the Unity engine: audio sources, clips, listener and filters as plain state (nothing is heard).
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioReverbPreset { Off, Generic, PaddedCell, Room, Bathroom, Livingroom, Stoneroom, Auditorium, Concerthall, Cave, Arena, Hangar, CarpetedHallway, Hallway, StoneCorridor, Alley, Forest, City, Mountains, Quarry, Plain, ParkingLot, SewerPipe, Underwater, Drugged, Dizzy, Psychotic, User }

	public class AudioClip : Object
	{
		public int samples, frequency = 44100, channels = 1;
		public bool preloadAudioData = true;
		// Unknown length (0) when the clip holds no samples.
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f, panStereo, spread, dopplerLevel = 1f, reverbZoneMix = 1f;
		public bool loop, mute, playOnAwake = true, bypassEffects, bypassListenerEffects, bypassReverbZones, ignoreListenerPause, ignoreListenerVolume, spatialize;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		bool playing, paused;
		float startAt, pausedPos;
		// Playback is taken in unscaled time times pitch; a clip of unknown length plays until stopped.
		public float time
		{
			get { return paused ? pausedPos : playing ? (Time.unscaledTime - startAt) * Mathf.Abs(pitch) : 0f; }
			set { if (paused) pausedPos = value; else startAt = Time.unscaledTime - value / Mathf.Max(0.0001f, Mathf.Abs(pitch)); }
		}
		public bool isPlaying
		{
			get
			{
				if (!playing || paused) return false;
				if (clip == null || loop || clip.length <= 0f) return true;
				if (time < clip.length) return true;
				playing = false;
				return false;
			}
		}
		public void Play() { playing = true; paused = false; startAt = Time.unscaledTime; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); startAt += delay; }
		public void PlayScheduled(double time) { Play(); }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { if (playing && !paused) { pausedPos = time; paused = true; } }
		public void UnPause() { if (paused) { paused = false; time = pausedPos; } }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class AudioReverbFilter : Behaviour
	{
		public AudioReverbPreset reverbPreset = AudioReverbPreset.User;
		public float dryLevel, room, roomHF, roomLF, decayTime = 1f, reverbLevel, reverbDelay = 0.04f, diffusion = 100f, density = 100f;
	}

	public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000f, lowpassResonanceQ = 1f; }
	public class AudioHighPassFilter : Behaviour { public float cutoffFrequency = 5000f, highpassResonanceQ = 1f; }
	public class AudioEchoFilter : Behaviour { public float delay = 500f, decayRatio = 0.5f, wetMix = 1f, dryMix = 1f; }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
		public bool ClearFloat(string name) { return values.Remove(name); }
		public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new AudioMixerGroup[0]; }
	}
	public class AudioMixerGroup : Object { public AudioMixer audioMixer; }
}
