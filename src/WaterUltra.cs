using UnityEngine;

/// <summary>
/// The best-quality water: its level is set for the open sea (0), a boarding (1, lowered round the
/// decks) or a landing (-1, raised to the island's shore), easing there or at once.
/// </summary>
public class WaterUltra : MonoBehaviour
{
	public static WaterUltra singletone;
	public int Mode;
	public float[] Levels = new float[] { 0.02f, 0f, -0.03f };

	void Awake()
	{
		singletone = this;
	}

	public void SetWaterTo(int mode = 0, bool instant = false)
	{
		Mode = Mathf.Clamp(mode, -1, 1);
		if (instant)
			transform.position = new Vector3(transform.position.x, Levels[Mode + 1], transform.position.z);
	}

	void Update()
	{
		Vector3 p = transform.position;
		p.y = Mathf.MoveTowards(p.y, Levels[Mode + 1], 0.05f * Time.deltaTime);
		transform.position = p;
	}
}
