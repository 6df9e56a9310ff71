using System.Collections.Generic;

/// <summary>
/// What a ship drops when sunk: money and goods with their counts (Tovars and Counts of equal
/// length). Quest data names a loot by ID.
/// </summary>
[System.Serializable]
public class Loot
{
	public string ID;
	public int Money;
	public List<Tovar> Tovars = new List<Tovar>();
	public List<int> Counts = new List<int>();
}
