/*
 * Lobby tests drive the game through Game.Run script commands: "frames" advances time, "call"
 * invokes a component method on a scene object, "set" writes a UI field and "key" presses a key.
 * After each step they assert on H_Network panels, PhotonNetwork state and the chat text. Each
 * test begins with Game.Start and NewGame, so no lobby state carries over between tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NetworkTests
{
	/// <summary>
	/// Net is the scene object holding H_Network for "call" commands, and Ui is the path prefix of
	/// the lobby panels used in "set" commands.
	/// </summary>
	const string Net = "Network", Ui = "Canvas/UI/Network";

	// J25: connect, create a named room, chat and a quick phrase, ship state sent, leave, tournament on and off.
	[Fact]
	public void LobbyConnectsCreatesARoomChatsLeavesAndTogglesTheTournament()
	{
		Game.Start();
		Game.NewGame(2);
		H_Network net = Game.Find<H_Network>();
		// Three hundred frames give the lobby time to connect before the connection and the hidden
		// offline panel are asserted.
		Game.Run("frames 300");
		Assert.True(PhotonNetwork.connected);
		Assert.False(net.Offline.activeSelf);

		// The order matters: the list and join menu are shown first, so the room-name field exists
		// when the name is typed, and only then is JoinOrCreate called.
		Game.Run("call " + Net + " H_Network Toggle_LIST_ref", "call " + Net + " H_Network ShowJoinMenu",
			"set " + Ui + "/List/Private/RoomName InputField text Pirates", "call " + Net + " H_Network JoinOrCreate", "frames 40");
		Assert.True(H_Network.InRoom);
		Assert.Equal("Pirates", PhotonNetwork.room.name);
		Assert.True(net.ANYGAME.activeSelf);
		Assert.Contains("Pirates", net.JoinedTo.text);

		// Return is pressed once before the text is typed and once after it; the message is then
		// expected as the last line of the chat.
		Game.Run("key Return", "frames 1", "set " + Ui + "/Chat/Input InputField text \"Ahoy all\"", "key Return", "frames 1");
		Assert.EndsWith("\nAhoy all", net.NewChatText.text);
		Game.Run("call " + Net + " H_Network ToggleChatList", "call " + Net + " H_Network Say 1");
		// The expected phrase is read from the second entry of the quick-phrase list, the one Say
		// 1 picks, and it must follow the closing colour tag of the sender prefix.
		string phrase = NEW_UI_aditional.singletone.UI_chat_list.GetChild(1).GetChild(0).GetComponent<Text>().text;
		Assert.EndsWith("]</color> " + phrase, net.NewChatText.text);
		// SentRpcs counts sent calls keyed by RPC name and target, so both ship-state messages
		// must have gone to the other players.
		Assert.True(PhotonNetwork.SentRpcs["Shp Others"] > 0 && PhotonNetwork.SentRpcs["ShpHPcrd Others"] > 0);

		Game.Run("call " + Net + " H_Network LeaveRoom", "frames 40");
		Assert.False(H_Network.InRoom);
		Assert.False(net.ANYGAME.activeSelf);
		Assert.True(net.FIRST_PANEL.activeSelf);

		// Seven hundred frames leave time to reconnect; tournament mode runs under game version
		// "1.0t" and returns to "1.0" when it is turned off.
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

	// A full room of another player: joining it fails, creating it again fails, and the lobby returns to
	// the room-name panel with both failures told in the chat.
	[Fact]
	public void JoiningAFullRoomFallsBackToTheNamePanel()
	{
		Game.Start();
		Game.NewGame(2);
		Game.Run("frames 200");
		// The room is full from the start: one seat, already taken by player 99. Its version and
		// region match the client's, so it shows up as a room the client can join.
		var full = new Room { Name = "Crew", MaxPlayers = 1, appVersion = PhotonNetwork.gameVersion, region = PhotonNetwork.serverRegion };
		full.players.Add(new PhotonPlayer { ID = 99 });
		PhotonNetwork.Rooms.Add(full);
		Game.Run("call " + Net + " H_Network ShowJoinMenu", "set " + Ui + "/List/Private/RoomName InputField text Crew",
			"call " + Net + " H_Network JoinOrCreate", "frames 40");
		// The room is taken out again right after the attempt, so it is listed only while the join
		// and the create are tried.
		PhotonNetwork.Rooms.Remove(full);
		H_Network net = Game.Find<H_Network>();
		Assert.False(PhotonNetwork.inRoom);
		Assert.True(net.PRIVATE.activeSelf);
		Assert.False(net.LOADING.activeSelf);
		// Both failures must appear, join first and create second, with the room name in quotes.
		Assert.EndsWith("network_fail_join_game".GetTextLang().Replace("<room_name>", "'Crew'") + "\n"
			+ "network_fail_create_game".GetTextLang().Replace("<room_name>", "'Crew'"), net.NewChatText.text);
	}
}
