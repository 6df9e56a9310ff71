using UnityEngine;
using UnityEngine.UI;

// The multiplayer lobby: H_Network and its PhotonView on "Network" (outside the HUD, so hiding the HUD
// keeps the connection running), and under "Canvas/UI/Network" the lobby buttons (each wired to its
// H_Network handler), the panels it switches, the chat line and input, the quick phrases
// (NEW_UI_aditional.UI_chat_list) and the other-ship map marker it clones (notes, network section 5).
public static partial class SceneBuilder
{
	public const string NetPath = "Network", NetUiPath = HudPath + "/Network";

	static partial void BuildNetwork()
	{
		string p = NetUiPath, l = p + "/List";
		Comp<PhotonView>(NetPath);
		H_Network net = Comp<H_Network>(NetPath);
		net.GameVersion = "1.0";
		net.Room_Players_Max = 11;
		net.Room_Players_MaxTournament = 11;
		net.ReconectrFrequencySec = 5f;
		net.SendDataFrequency1 = 1f;
		net.SendDataFrequency2 = 0.5f;

		net.MAIN_button = UIButton(p + "/Lobby", "network", net.Toggle_LIST_ref).gameObject;
		net.MAIN_button_region = UIButton(p + "/Region", "", net.ToggleRegionList).gameObject;
		net.RegionText = Comp<Text>(p + "/Region/Text");
		net.RegionList = Hidden(p + "/Region/List");
		string[] regions = { "network_auto", "EU", "US", "AU", "Asia", "JP" };
		for (int i = 0; i < regions.Length; i++)
		{
			int id = i;
			UIButton(p + "/Region/List/" + regions[i], regions[i], () => net.ChangeRegion(id));
		}
		net.StatusText = UIText(p + "/Status", "");
		net.Offline = Obj(p + "/Offline");
		UIText(p + "/Offline/Text", "Offline");

		net.MAIN_List = Obj(l);
		net.FIRST_PANEL = Obj(l + "/First");
		UIButton(l + "/First/Random", "Random game", net.BTN_JoinRandomGme);
		UIButton(l + "/First/Join", "Join by name", net.ShowJoinMenu);
		UIButton(l + "/First/AutoFind", "autofind", net.Toggle_AutoFind);
		net.AutoFindON = Obj(l + "/First/AutoFind/On");
		UIButton(l + "/First/Public", "public", net.Toggle_openToPublic);
		net.ON_openpublic = Obj(l + "/First/Public/On");
		net.ON_alliesBTN = UIButton(l + "/First/Allies", "allies", net.Toggle_allay).gameObject;
		net.ON_allies = Obj(l + "/First/Allies/On");
		UIButton(l + "/First/Tournament", "tournament", net.ToggleTournament);
		UIButton(l + "/First/TournamentInfo", "?", net.TournInfoMsg);
		net.Tournament_V = Hidden(l + "/First/Tournament/On");
		net.ON_SpactatorBTN = UIButton(l + "/First/Spectator", "spectator", net.Toggle_Spectat).gameObject;
		net.ON_Spactator = Obj(l + "/First/Spectator/On");

		net.LOADING = Obj(l + "/Loading");
		UIText(l + "/Loading/Text", "...");
		net.PRIVATE = Obj(l + "/Private");
		net.RoomName = Comp<InputField>(l + "/Private/RoomName");
		net.RoomName.textComponent = Comp<Text>(l + "/Private/RoomName/Text");
		net.RoomName.onValueChanged.AddListener(s => net.OnChangeRoomName());
		net.joinOrCreate = UIButton(l + "/Private/JoinOrCreate", "ok", net.JoinOrCreate);
		net.joinOrCreate.interactable = false;
		net.ANYGAME = Obj(l + "/AnyGame");
		net.JoinedTo = UIText(l + "/AnyGame/JoinedTo", "");
		net.players_name = UIText(l + "/AnyGame/Players", "");
		net.OpenPublicBtn = UIButton(l + "/AnyGame/Public", "public", net.Toggle_openToPublic).gameObject;
		UIButton(l + "/AnyGame/Leave", "leave", net.LeaveRoom);
		UIButton(l + "/AnyGame/Phrases", "chat", net.ToggleChatList);

		// The chat keeps four lines: each new line drops the first.
		net.NewChatBG = Hidden(p + "/Chat");
		net.NewChatText = UIText(p + "/Chat/Text", "\n\n\n");
		net.NewChatText.gameObject.SetActive(false);
		net.NewChatInput = Comp<InputField>(p + "/Chat/Input");
		net.NewChatInput.textComponent = Comp<Text>(p + "/Chat/Input/Text");
		net.NewChatInput.gameObject.SetActive(false);

		// The other players' map marker: MapShip with its name; child 0 holds five parts, 3 and 4 flags.
		GameObject marker = Hidden(p + "/Prefabs/OtherShipOnMap");
		MapShip ms = marker.AddComponent<MapShip>();
		ms.PlayerName = UIText(p + "/Prefabs/OtherShipOnMap/Name", "");
		for (int i = 0; i < 5; i++) Obj(p + "/Prefabs/OtherShipOnMap/Body/" + i);
		Comp<H_Flag>(p + "/Prefabs/OtherShipOnMap/Body/3");
		Comp<H_Flag>(p + "/Prefabs/OtherShipOnMap/Body/4");
		net.OtherShipOnMap_Prefab = marker;
	}

	static partial void LinkNetwork()
	{
		// Quick phrases: each entry's child 0 holds its text; Say(i) sends entry i.
		NEW_UI_aditional ui = Object.FindObjectOfType<NEW_UI_aditional>();
		if (ui == null) return;
		H_Network net = Comp<H_Network>(NetPath);
		string c = NetUiPath + "/Phrases";
		ui.UI_chat_list = Comp<RectTransform>(c);
		string[] phrases = { "Hello!", "Follow me!", "Help!", "Thanks!", "Attack!", "Bye!" };
		for (int i = 0; i < phrases.Length; i++)
		{
			int id = i;
			UIButton(c + "/" + i, phrases[i], () => net.Say(id));
		}
		ui.UI_chat_list.gameObject.SetActive(false);
	}
}
