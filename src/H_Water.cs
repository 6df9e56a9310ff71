using UnityEngine;

/// <summary>
/// The sea surface around the ship (T_Core.SingletonePC, or SingletoneMobile for the plain
/// quality): it follows the player's ship, raises its waves for high water, plays the wind, and
/// takes back its own scale and wind once a landing or boarding (which shrink it) is over.
/// </summary>
public class H_Water : MonoBehaviour
{
	public AudioSource MyWind;
	public bool HighWater;
	public float WaveHeight = 1f;
	Vector3 scale;

	void Awake()
	{
		scale = transform.localScale;
	}

	public void SetHighWater(bool high)
	{
		HighWater = high;
		WaveHeight = high ? 2.5f : 1f;
	}

	/// <summary>Quality 0 shows the mobile water, 1..3 the PC water (3 adds WaterUltra).</summary>
	public void ChangeQuality(int quality)
	{
		T_Core core = T_Core.MySelf;
		if (core.SingletoneMobile != null)
		{
			core.SingletoneMobile.gameObject.SetActive(quality == 0);
			core.SingletonePC.gameObject.SetActive(quality != 0);
		}
		if (WaterUltra.singletone != null)
			WaterUltra.singletone.gameObject.SetActive(quality == 3);
	}

	void Update()
	{
		if (T_Core.MyShip != null)
			transform.position = new Vector3(T_Core.MyShip.transform.position.x, transform.position.y, T_Core.MyShip.transform.position.z);
		if (!Explore.ExploreMode)
		{
			if (transform.localScale != scale)
				transform.localScale = scale;
			if (MyWind != null && !MyWind.isPlaying)
				MyWind.UnPause();
		}
	}
}
