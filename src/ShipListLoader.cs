using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship list read from Resources/&lt;ListName&gt; (one ship per line: id;hull;hullHP;sailHP;crew;
/// speed;maneuver;reload;range;canons;capacity;artefacts;ammoHull;ammoSail, the last two goods ids).
/// The player's list is Singletone, the enemies' SingletoneEnemy.
/// </summary>
public class ShipListLoader : MonoBehaviour
{
	public static ShipListLoader Singletone;
	public static ShipListLoader SingletoneEnemy;

	public bool IsEnemyList;
	public string ListName = "Ships";

	public List<ShipParams> ShipParams = new List<ShipParams>();

	void Awake()
	{
		if (IsEnemyList)
			SingletoneEnemy = this;
		else
			Singletone = this;
		Load();
	}

	public void Load()
	{
		ShipParams.Clear();
		List<Tovar> goods = ConfigPanel.Singleton.TowarListLoad.Tovars;
		TextAsset data = Resources.Load(ListName) as TextAsset;
		System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
		foreach (string raw in data.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line[0] == '#')
				continue;
			string[] p = line.Split(';');
			ShipParams s = new ShipParams();
			s.ID = p[0];
			// Enemy ships travel over the network as -(index)-1.
			s.MyArrayNumber = IsEnemyList ? -ShipParams.Count - 1 : ShipParams.Count;
			s.CaseIndex = int.Parse(p[1]);
			s.HP_case = int.Parse(p[2]);
			s.HP_parus = int.Parse(p[3]);
			s.HP_team = int.Parse(p[4]);
			s.Speed = float.Parse(p[5], inv);
			s.Maneur = float.Parse(p[6], inv);
			s.ReloadSpeed = float.Parse(p[7], inv);
			s.Distance = float.Parse(p[8], inv);
			s.Canons = int.Parse(p[9]);
			s.Capacity = float.Parse(p[10], inv);
			s.ArtefactsLimit = int.Parse(p[11]);
			s.Amunition_case = goods.Find(t => t._ID == p[12]);
			s.Amunition_paru = goods.Find(t => t._ID == p[13]);
			ShipParams.Add(s);
		}
	}
}
