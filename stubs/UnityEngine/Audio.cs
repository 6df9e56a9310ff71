// Stands in for the Unity engine: audio sources, clips, listener and reverb as plain state (nothing is heard).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples, frequency = 44100;
		// 0 (unknown) when the clip holds no samples.
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	// Plays in unscaled time times pitch: isPlaying ends after the clip's length when it is known and
	// the source does not loop; otherwise it plays until stopped.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
		public bool loop;
		bool playing, paused;
		float startAt, pausedAt;
		float Pos { get { return (Time.unscaledTime - startAt) * Mathf.Abs(pitch); } }
		public bool isPlaying
		{
			get
			{
				if (!playing || paused) return false;
				if (clip == null || loop || clip.length <= 0f || Pos < clip.length) return true;
				return playing = false;
			}
		}
		public void Play() { playing = true; paused = false; startAt = Time.unscaledTime; }
		public void Stop() { playing = paused = false; }
		public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
		public void UnPause() { if (paused) { paused = false; startAt += Time.unscaledTime - pausedAt; } }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class AudioReverbFilter : Behaviour { }
}
