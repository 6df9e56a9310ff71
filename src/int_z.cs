using System.IO;

/// <summary>
/// The game's protected int: money, HP, stats, skills and event state go through it. The value is
/// kept plain. Operators return a new int_z, so a field assigned with += gets its own value.
/// </summary>
[System.Serializable]
public class int_z
{
	int value;

	public int_z()
	{
	}

	public int_z(int v)
	{
		value = v;
	}

	public int Get()
	{
		return value;
	}

	public void Set(int v)
	{
		value = v;
	}

	// A null operand counts as 0 (CMD.param_int_save is null when unused).
	public static int_z operator +(int_z a, int b)
	{
		return new int_z((a == null ? 0 : a.value) + b);
	}

	public static int_z operator -(int_z a, int b)
	{
		return new int_z((a == null ? 0 : a.value) - b);
	}

	public static implicit operator int(int_z a)
	{
		return a == null ? 0 : a.value;
	}

	public override string ToString()
	{
		return value.ToString();
	}

	/// <summary>Writes the value as one line.</summary>
	public void Save(StreamWriter sw)
	{
		sw.WriteLine(value);
	}

	/// <summary>Reads one line; a bad line throws like the other parses of the save files.</summary>
	public void Load(StreamReader sr)
	{
		value = int.Parse(sr.ReadLine());
	}

	/// <summary>Reads one line; true if it held a value. At the end of the file or on a bad line
	/// the value is kept and false returned.</summary>
	public bool QwestLoad(StreamReader sr)
	{
		int v;
		if (!int.TryParse(sr.ReadLine(), out v))
			return false;
		value = v;
		return true;
	}
}
