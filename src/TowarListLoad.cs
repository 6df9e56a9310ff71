using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The goods list, read from Resources/Goods (one good per line: index;id;type;hull;range;energy;
/// price;mass, and for cannonballs damage to hull;sails;crew). A good's index is its _SysIndex; an index the file skips is an ordinary cargo good
/// "goods_N". A good whose id names one of the static fields below is published there.
/// </summary>
public class TowarListLoad : MonoBehaviour
{
	public static Tovar Rum, FreeAmmoKnippel, Free_ammo_pirates, Free_ammo_dominion;
	public static Tovar TEAM_rank_A1, TEAM_rank_A2, TEAM_rank_A3, TEAM_rank_A4, TEAM_rank_A5;
	public static Tovar TEAM_rank_C1, TEAM_rank_C2, TEAM_rank_C3, TEAM_rank_C4, TEAM_rank_C5;
	public static Tovar TEAM_rank_P1, TEAM_rank_P2, TEAM_rank_P3, TEAM_rank_P4, TEAM_rank_P5;
	public static Tovar TEAM_rank_Wund1, TEAM_rank_Wund2, TEAM_rank_Wund3, TEAM_rank_Wund4, TEAM_rank_Wund5;
	public static Tovar XP_pointTowar, Skill_pointTowar, I_was_Here;

	public List<Tovar> Tovars = new List<Tovar>();

	void Awake()
	{
		Load();
	}

	public void Load()
	{
		Tovars.Clear();
		TextAsset data = Resources.Load("Goods") as TextAsset;
		foreach (string raw in data.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line[0] == '#')
				continue;
			string[] p = line.Split(';');
			int index = int.Parse(p[0]);
			while (Tovars.Count <= index)
				Tovars.Add(new Tovar { _SysIndex = Tovars.Count, _ID = "goods_" + Tovars.Count, _Type = AWE_global.SlotType.Cargo, _Price = 10, _Mass = 1f });
			Tovar t = Tovars[index];
			t._ID = p[1];
			t._Type = (AWE_global.SlotType)System.Enum.Parse(typeof(AWE_global.SlotType), p[2]);
			t._UnvrsalSysIndex = int.Parse(p[3]);
			t._distance = float.Parse(p[4], System.Globalization.CultureInfo.InvariantCulture);
			t._ArtefEnergyCost = int.Parse(p[5]);
			t._Price = int.Parse(p[6]);
			t._Mass = float.Parse(p[7], System.Globalization.CultureInfo.InvariantCulture);
			if (p.Length > 10)
			{
				t._DmgCase = float.Parse(p[8], System.Globalization.CultureInfo.InvariantCulture);
				t._DmgParus = float.Parse(p[9], System.Globalization.CultureInfo.InvariantCulture);
				t._DmgTeam = float.Parse(p[10], System.Globalization.CultureInfo.InvariantCulture);
			}
			FieldInfo named = typeof(TowarListLoad).GetField(t._ID, BindingFlags.Public | BindingFlags.Static);
			if (named != null)
				named.SetValue(null, t);
		}
		// Every good has its icon (blank art here).
		foreach (Tovar t in Tovars)
			t.spriteIcon = Resources.Load<Sprite>("Icons/" + t._ID);
	}
}
