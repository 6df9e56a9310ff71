using UnityEngine;

/// <summary>
/// Music and one-shot sounds. PlayIt is the index of the track playing, -1 for none; playTrack(-1)
/// stops the music. One-shot sounds get their own short-lived object at the given place.
/// </summary>
public class H_Sound_Music : MonoBehaviour
{
	public static H_Sound_Music singletone;
	public AudioSource Music;
	public AudioClip[] Tracks;
	public int PlayIt = -1;

	void Awake()
	{
		singletone = this;
	}

	public static void playTrack(int track)
	{
		if (singletone == null || singletone.PlayIt == track) return;
		singletone.PlayIt = track;
		AudioSource m = singletone.Music;
		if (m == null) return;
		if (track < 0 || track >= singletone.Tracks.Length)
		{
			m.Stop();
			return;
		}
		m.clip = singletone.Tracks[track];
		m.volume = H_Settings.VolumeMus;
		m.loop = true;
		m.Play();
	}

	public static AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float volume, float minDistance, float maxDistance)
	{
		if (clip == null) return null;
		GameObject go = new GameObject("OneShotAudio");
		go.transform.position = pos;
		AudioSource s = go.AddComponent<AudioSource>();
		s.clip = clip;
		s.volume = volume * H_Settings.VolumeSnd;
		s.minDistance = minDistance;
		s.maxDistance = maxDistance;
		s.Play();
		Destroy(go, clip.length + 0.1f);
		return s;
	}
}
