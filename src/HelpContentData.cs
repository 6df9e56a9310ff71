using System;

/// <summary>A help page: its title and the text keys of its paragraphs.</summary>
[Serializable]
public class HelpContentData
{
	public string Title;
	public string[] Keys = new string[0];
}
