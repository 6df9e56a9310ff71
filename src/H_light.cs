using UnityEngine;

/// <summary>A short flash of light (shots, hits, explosions): a point light put at a place that
/// fades out and removes itself.</summary>
public class H_light : MonoBehaviour
{
	public float FadeSeconds = 0.25f;
	Light lit;
	float start;

	public static Light PutLight(Vector3 pos, float range, float intensity, Color color)
	{
		GameObject go = new GameObject("H_light");
		go.transform.position = pos;
		Light l = go.AddComponent<Light>();
		l.type = LightType.Point;
		l.range = range;
		l.intensity = intensity;
		l.color = color;
		H_light h = go.AddComponent<H_light>();
		h.lit = l;
		h.start = intensity;
		return l;
	}

	void Update()
	{
		lit.intensity -= start * Time.deltaTime / FadeSeconds;
		if (lit.intensity <= 0f) Destroy(gameObject);
	}
}
