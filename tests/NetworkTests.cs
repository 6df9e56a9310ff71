using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NetworkTests
{
	const string Net = "Canvas/UI/Network";

	// J25: connect, create a named room, chat and a quick phrase, ship state sent, leave, tournament on and off.
	[Fact]
	public void LobbyConnectsCreatesARoomChatsLeavesAndTogglesTheTournament()
	{
		Game.Start();
		Game.Run("call H_core H_Menu MM_Play", "frames 5", "call Canvas/Message H_Message Act_Btn_2", "frames 5",
			"call Canvas/Message H_Message Act_Btn_2", "frames 120");
		H_Network net = Game.Find<H_Network>();
		Game.Run("frames 300");
		Assert.True(PhotonNetwork.connected);
		Assert.False(net.Offline.activeSelf);

		Game.Run("call " + Net + " H_Network Toggle_LIST_ref", "call " + Net + " H_Network ShowJoinMenu",
			"set " + Net + "/List/Private/RoomName InputField text Pirates", "call " + Net + " H_Network JoinOrCreate", "frames 40");
		Assert.True(H_Network.InRoom);
		Assert.Equal("Pirates", PhotonNetwork.room.name);
		Assert.True(net.ANYGAME.activeSelf);
		Assert.Contains("Pirates", net.JoinedTo.text);

		Game.Run("key Return", "frames 1", "set " + Net + "/Chat/Input InputField text \"Ahoy all\"", "key Return", "frames 1");
		Assert.EndsWith("\nAhoy all", net.NewChatText.text);
		Game.Run("call " + Net + " H_Network ToggleChatList", "call " + Net + " H_Network Say 1");
		string phrase = NEW_UI_aditional.singletne.UI_chat_list.GetChild(1).GetChild(0).GetComponent<Text>().text;
		Assert.EndsWith("]</color> " + phrase, net.NewChatText.text);
		Assert.True(PhotonNetwork.SentRpcs["Shp Others"] > 0 && PhotonNetwork.SentRpcs["ShpHPcrd Others"] > 0);

		Game.Run("call " + Net + " H_Network LeaveRoom", "frames 40");
		Assert.False(H_Network.InRoom);
		Assert.False(net.ANYGAME.activeSelf);
		Assert.True(net.FIRST_PANEL.activeSelf);

		Game.Run("call " + Net + " H_Network ToggleTournament", "frames 700");
		Assert.True(H_Network.TournamentMode);
		Assert.True(net.Tournament_V.activeSelf);
		Assert.True(PhotonNetwork.connected);
		Assert.Equal("1.0t", PhotonNetwork.gameVersion);
		Game.Run("call " + Net + " H_Network ToggleTournament", "frames 700");
		Assert.False(H_Network.TournamentMode);
		Assert.False(net.Tournament_V.activeSelf);
		Assert.Equal("1.0", PhotonNetwork.gameVersion);
	}
}
