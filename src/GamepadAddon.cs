using UnityEngine;

/// <summary>
/// Points the gamepad cursor's list of controls (H_input.Link) at the window in front. CurrLinkList
/// numbers the lists in H_input's order: 1 menu, 2 network, 3 journal, 4 town, 5 system message,
/// 6 quest message, 7 map battles, 8 central panel, 9 boarding; 0 none (Link null).
/// </summary>
public class GamepadAddon : MonoBehaviour
{
	public static int CurrLinkList;

	static bool Shown(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	void LateUpdate()
	{
		H_input inp = H_input.singletone;
		if (inp == null) return;
		NEW_UI_aditional ui = NEW_UI_aditional.singletone;
		int n = 0;
		if (H_Message.singletone != null && Shown(H_Message.singletone.MsgWin)) n = 5;
		else if (M_Event_ResultWin.singletone != null && Shown(M_Event_ResultWin.singletone.MySelf)) n = 6;
		else if (H_Menu.singletone != null && Shown(H_Menu.singletone.Menu)) n = 1;
		else if (H_Network.singletone != null && Shown(H_Network.singletone.MAIN_List)) n = 2;
		else if (ui != null && Shown(ui.UI_Journal)) n = 3;
		else if (NewControlling.singletone != null && Shown(NewControlling.singletone.BoardingResult)) n = 9;
		else if (ConfigPanel.Singleton != null && Shown(ConfigPanel.Singleton.BackBtn)) n = 8;
		else if (ui != null && Shown(ui.UI_town)) n = 4;
		else if (NewGlobalMap.MapShowed) n = 7;
		CurrLinkList = n;
		switch (n)
		{
			case 1: inp.Link = inp.LinkMenu; break;
			case 2: inp.Link = inp.LinkNetwork; break;
			case 3: inp.Link = inp.LinkJournal; break;
			case 4: inp.Link = inp.LinkTowDescribe; break;
			case 5: inp.Link = inp.LinkSysMegssage; break;
			case 6: inp.Link = inp.LinkQwestMessage; break;
			case 7: inp.Link = inp.LinkMapBattles; break;
			case 8: inp.Link = inp.LinkCentralPanel; break;
			case 9: inp.Link = inp.LinkBoarding; break;
			default: inp.Link = null; break;
		}
	}
}
