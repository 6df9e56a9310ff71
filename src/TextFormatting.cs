/// <summary>Turns a stored game text into display text: "\n" escapes become line breaks and
/// {highlighted} parts get the highlight colour.</summary>
public static class TextFormatting
{
	public static string FormatGameText(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		return text.Replace("\\n", "\n").Replace("{", "<color=#FF4400FF>").Replace("}", "</color>");
	}
}
