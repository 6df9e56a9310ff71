using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, for the language in LANG (-1 unset, 0 default, 1 ru/uk, 2 de, 3 fr,
/// 4 zh, 5 es). Texts/lang{N} holds "key&lt;TAB&gt;text" lines; a language without a file, or a
/// key missing from it, falls back to language 0, then to the caller's fallback. Language 0 also
/// takes the quest texts (Texts/quests) and the landing texts (Texts/landing), in the same lines.
/// </summary>
public class H_Localization : MonoBehaviour
{
	public static int LANG = -1;
	public static event Action LanguageChanged;

	static Dictionary<string, string> texts, baseTexts;
	static int loadedLang = -2;

	public void SetLang(int lang)
	{
		LANG = lang;
		Load();
		if (LanguageChanged != null) LanguageChanged();
	}

	static Dictionary<string, string> Read(int lang)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		Read(d, "Texts/lang" + lang);
		if (lang == 0)
		{
			Read(d, "Texts/quests");
			Read(d, "Texts/landing");
		}
		return d;
	}

	static void Read(Dictionary<string, string> d, string path)
	{
		TextAsset ta = Resources.Load(path) as TextAsset;
		if (ta == null) return;
		foreach (string line in ta.text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			if (tab > 0) d[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r');
		}
	}

	static void Load()
	{
		if (baseTexts == null) baseTexts = Read(0);
		texts = LANG > 0 ? Read(LANG) : baseTexts;
		loadedLang = LANG;
	}

	public static string GetTextLang(string key)
	{
		return GetTextLang(key, key);
	}

	public static string GetTextLang(string key, string fallback)
	{
		if (loadedLang != LANG || texts == null) Load();
		string s;
		if (key != null && (texts.TryGetValue(key, out s) || baseTexts.TryGetValue(key, out s))) return s;
		return fallback;
	}

	static readonly string[] blackwords = { "fuck", "shit", "bitch", "cunt", "asshole", "dick" };

	/// <summary>Masks each listed rude word (any case) with '*'.</summary>
	public static string AntiBlackword(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		char[] chars = text.ToCharArray();
		string low = text.ToLowerInvariant();
		foreach (string w in blackwords)
			for (int i = low.IndexOf(w, StringComparison.Ordinal); i >= 0; i = low.IndexOf(w, i + 1, StringComparison.Ordinal))
				for (int j = 0; j < w.Length; j++) chars[i + j] = '*';
		return new string(chars);
	}
}
