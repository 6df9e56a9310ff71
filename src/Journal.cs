using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The captain's journal: statistics (saved by H_Core) and its pages - quests (Task), legends,
/// goods on board, faction status and statistics - each written into its page's text.
/// </summary>
public class Journal : MonoBehaviour
{
	public static Journal singletone;

	public static int_z Stat_Distance_Passed = new int_z(0), Stat_Done_Qwests = new int_z(0), Stat_Done_Legends = new int_z(0);
	public static int_z Stat_SummarGold = new int_z(0), Stat_SummarTrade = new int_z(0);
	public static int_z Stat_Canonballs = new int_z(0), Stat_CanonballsMiss = new int_z(0);
	public static int_z Stat_Kills = new int_z(0), Stat_Lose = new int_z(0), Stat_Abordaged = new int_z(0), Stat_Abordaged_fail = new int_z(0);
	public static int_z Stat_Escape = new int_z(0), Stat_Kills_Towers = new int_z(0), Stat_Kills_Monstr = new int_z(0);
	public static int_z HAWK_far_shoot = new int_z(0), RAM_hits = new int_z(0), SPIDER_knipp_canonb = new int_z(0), SNAKE_pois_canonb = new int_z(0);

	public static int Reputation = 0;

	// Page of the quest list (LinesPerPage quests a page).
	public static int Task_Page = 0;
	public int LinesPerPage = 8;

	public GameObject Task, Legend, Goods, Status, Statistic, Task_describe;
	public Text TaskText, LegendText, GoodsText, StatisticText;
	// One text and one flag per faction.
	public Text[] Status_Texts;
	public Image[] Status_Flags;

	public Color Col_WARS = Color.red, Col_ENEM = new Color(1f, 0.5f, 0f), Col_NEUT = Color.white, Col_FRND = Color.green, Col_ALAY = Color.cyan;

	void Awake()
	{
		singletone = this;
	}

	public void Close_Journal()
	{
		NEW_UI_aditional.singletone.UI_Journal.SetActive(false);
	}

	// UI: the page buttons.
	public void Show_Task() { ShowPage(Task); Task_refresh(); }
	public void Show_Legend() { ShowPage(Legend); Legend_refresh(); }
	public void Show_Goods() { ShowPage(Goods); Goods_refresh(); }
	public void Show_Status() { ShowPage(Status); Status_Refresh(); }
	public void Show_Statistic() { ShowPage(Statistic); Statistic_Refresh(); }

	void ShowPage(GameObject page)
	{
		GameObject[] pages = { Task, Legend, Goods, Status, Statistic, Task_describe };
		foreach (GameObject p in pages)
			p.SetActive(p == page);
	}

	/// <summary>The quests under way (enabled, started, not legends), a page at a time.</summary>
	public void Task_refresh()
	{
		TaskText.text = ListEvents(false, Task_Page);
	}

	public void Legend_refresh()
	{
		LegendText.text = ListEvents(true, 0);
	}

	string ListEvents(bool legends, int page)
	{
		StringBuilder sb = new StringBuilder();
		int n = 0;
		foreach (NewEvent e in Events.Singletone.NewEventsList)
		{
			if (e.IS_LEGEND != legends || e.ENABLE.Get() != 1 || (!e.HAVE_QWEST && !legends) || (legends && e.EXE.Get() == 0))
				continue;
			if (n >= page * LinesPerPage && n < (page + 1) * LinesPerPage)
				sb.AppendLine(H_Localization.GetTextLang(e.NAME, e.NAME));
			n++;
		}
		return sb.ToString();
	}

	/// <summary>The goods on board with their counts.</summary>
	public void Goods_refresh()
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
		{
			if (ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0)
			{
				string id = ConfigPanel.Singleton.TowarListLoad.Tovars[ConfigPanel.Unvrs_item_Towar[i].Get()]._ID;
				sb.AppendLine(H_Localization.GetTextLang(id, id) + " " + ConfigPanel.Unvrs_item_Count[i].Get());
			}
		}
		GoodsText.text = sb.ToString();
	}

	/// <summary>Each faction's standing, coloured in the five bands the quest board uses.</summary>
	public void Status_Refresh()
	{
		for (int f = 0; f < Status_Texts.Length && f < Fractions.Frac2Player.Length; f++)
		{
			int rep = Fractions.Frac2Player[f].Get();
			Status_Texts[f].text = H_Localization.GetTextLang("fracName" + f, "fracName" + f) + " " + rep;
			Status_Texts[f].color = rep < -750 ? Col_WARS : rep < -250 ? Col_ENEM : rep < 0 ? Col_NEUT : rep < 500 ? Col_FRND : Col_ALAY;
		}
	}

	public void Statistic_Refresh()
	{
		int[] v = { Stat_Distance_Passed, Stat_Done_Qwests, Stat_Done_Legends, Stat_SummarGold, Stat_SummarTrade, Stat_Canonballs, Stat_CanonballsMiss,
			Stat_Kills, Stat_Lose, Stat_Abordaged, Stat_Abordaged_fail, Stat_Escape, Stat_Kills_Towers, Stat_Kills_Monstr };
		StringBuilder sb = new StringBuilder();
		sb.AppendLine(H_Localization.GetTextLang("reputation", "reputation") + ": " + Reputation);
		for (int i = 0; i < v.Length; i++)
			sb.AppendLine(H_Localization.GetTextLang("stat_" + i, "stat_" + i) + ": " + v[i]);
		StatisticText.text = sb.ToString();
	}

	/// <summary>The captain's renown, from the statistics (GLOBAL_LOAD calls it once they are read).</summary>
	public void Recalc_Reputation()
	{
		Reputation = Stat_Done_Qwests * 10 + Stat_Done_Legends * 50 + (Stat_Kills + Stat_Abordaged) * 5 + (Stat_Kills_Monstr + Stat_Kills_Towers) * 10
			- Stat_Lose * 5 - Stat_Escape * 2;
	}
}
