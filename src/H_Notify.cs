using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short notices (an icon and a text) stacked in the notice area Notify[0] for some seconds. The
/// text is localized when it is a known key. Notify holds the notice areas, shown and hidden with
/// the UI. A notice asked for once only is not added while the same text already shows.
/// </summary>
public class H_Notify : MonoBehaviour
{
	public static H_Notify singletone;
	public Sprite Gold_Icon, Piastr_Icon, No_targ, Overload;
	public GameObject[] Notify;
	static readonly Color NormalColor = Color.white, NegativeColor = new Color(0.97f, 0.42f, 0.26f), PositiveColor = new Color(0.6f, 1f, 0.4f);
	const float LineHeight = 40f;
	const int MaxShown = 6;

	class Item { public GameObject go; public Text text; public float time; }
	readonly List<Item> shown = new List<Item>();

	void Awake()
	{
		singletone = this;
	}

	public static void AddNotify(Sprite icon, float seconds, bool once, string text, bool b5 = false, bool negative = false, bool positive = false, int index = -1, bool w = false)
	{
		H_Notify n = singletone;
		if (n == null || n.Notify.Length == 0) return;
		string shownText = H_Localization.GetTextLang(text, text);
		if (once)
			foreach (Item it in n.shown)
				if (it.text.text == shownText) { it.time = Mathf.Max(it.time, seconds); return; }
		if (n.shown.Count >= MaxShown) n.Remove(0);

		GameObject go = new GameObject("notice");
		go.transform.SetParent(n.Notify[0].transform, false);
		Image img = go.AddComponent<Image>();
		img.sprite = icon;
		img.enabled = icon != null;
		GameObject label = new GameObject("text");
		label.transform.SetParent(go.transform, false);
		Text t = label.AddComponent<Text>();
		t.text = shownText;
		t.color = negative ? NegativeColor : positive ? PositiveColor : NormalColor;
		n.shown.Add(new Item { go = go, text = t, time = seconds });
		n.Layout();
	}

	void Remove(int i)
	{
		if (shown[i].go != null) Destroy(shown[i].go);
		shown.RemoveAt(i);
	}

	void Layout()
	{
		for (int i = 0; i < shown.Count; i++)
			if (shown[i].go != null) shown[i].go.transform.localPosition = new Vector3(0f, -LineHeight * (shown.Count - 1 - i), 0f);
	}

	void Update()
	{
		bool removed = false;
		for (int i = shown.Count - 1; i >= 0; i--)
		{
			shown[i].time -= Time.unscaledDeltaTime;
			if (shown[i].time <= 0f || shown[i].go == null) { Remove(i); removed = true; }
		}
		if (removed) Layout();
	}
}
