/*
 * A floating label. Show reparents it without keeping its world position, places it, colours it
 * and activates it. Update then lifts it RiseSpeed units per second on unscaled time, so it still
 * moves and expires when Time.timeScale is 0, and destroys the object after LifeSeconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>A text that pops up at a place, rises and disappears after LifeSeconds.</summary>
public class H_UI_popup_text : MonoBehaviour
{
	public Text Label;
	public float LifeSeconds = 1.5f, RiseSpeed = 40f;
	float life;

	public void Show(string text, Color color, Transform parent, Vector3 localPosition)
	{
		transform.SetParent(parent, false);
		transform.localPosition = localPosition;
		if (Label == null) Label = GetComponent<Text>();
		if (Label != null)
		{
			Label.text = text;
			Label.color = color;
		}
		life = LifeSeconds;
		gameObject.SetActive(true);
	}

	void Update()
	{
		transform.localPosition += Vector3.up * RiseSpeed * Time.unscaledDeltaTime;
		life -= Time.unscaledDeltaTime;
		if (life <= 0f) Destroy(gameObject);
	}
}
