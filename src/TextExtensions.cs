using System;

/// <summary>Extension forms of the localization helpers, and int to enum.</summary>
public static class TextExtensions
{
	public static string GetTextLang(this string key)
	{
		return H_Localization.GetTextLang(key);
	}

	public static string AntiBlackword(this string text)
	{
		return H_Localization.AntiBlackword(text);
	}

	public static T ToEnum<T>(this int value) where T : struct
	{
		return (T)Enum.ToObject(typeof(T), value);
	}
}
