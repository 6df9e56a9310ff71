// Stands in for the Unity engine: PlayerPrefs, kept in a plain file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						var p = line.Split(new[] { '\t' }, 3);
						if (p.Length < 3) continue;
						var key = Unescape(p[1]);
						if (p[0] == "i") data[key] = int.Parse(p[2], Inv);
						else if (p[0] == "f") data[key] = float.Parse(p[2], Inv);
						else data[key] = Unescape(p[2]);
					}
				return data;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		internal static void ResetCache() { data = null; }

		/// <summary>
		/// SetInt writes the whole file at once in this stub, while Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Data[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue) { object v; return Data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Data)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", Inv) : kv.Value is int i ? i.ToString(Inv) : Escape((string)kv.Value);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(v).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}
	}
}
