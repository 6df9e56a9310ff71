// Stands in for the network library (its views, players, rooms and options), in process, for one client.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	// The library's property table: a missing key reads as null.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	// The library's MonoBehaviour base with its view; the namespace holds no type named MonoBehaviour.
	public class PunBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }
public enum ClientState { Uninitialized, PeerCreated, Queued, Authenticated, JoinedLobby, DisconnectingFromMasterserver, ConnectingToGameserver, ConnectedToGameserver, Joining, Joined, Leaving, DisconnectingFromGameserver, ConnectingToMasterserver, QueuedComingFromGameserver, Disconnecting, Disconnected, ConnectedToMaster, ConnectingToNameServer, ConnectedToNameServer, DisconnectingFromNameServer, Authenticating }
public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, au = 5, usw = 6, sa = 7, cae = 8, kr = 9, @in = 10, ru = 11, rue = 12, none = 4 }
public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class TypedLobby
{
	public string Name = "";
	public LobbyType Type;
	public static readonly TypedLobby Default = new TypedLobby();
	public TypedLobby() { }
	public TypedLobby(string name, LobbyType type) { Name = name ?? ""; Type = type; }
}

public class RoomOptions
{
	public bool IsVisible = true, IsOpen = true, CleanupCacheOnLeave = true, PublishUserId;
	public byte MaxPlayers;
	public int PlayerTtl, EmptyRoomTtl;
	public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
	public bool isVisible { get { return IsVisible; } set { IsVisible = value; } }
	public bool isOpen { get { return IsOpen; } set { IsOpen = value; } }
	public byte maxPlayers { get { return MaxPlayers; } set { MaxPlayers = value; } }
}

public class PhotonPlayer
{
	public int ID;
	public readonly bool isLocal;
	public string NickName = "";
	public string UserId;
	public ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();
	public PhotonPlayer(bool isLocal, int actorID, string name) { this.isLocal = isLocal; ID = actorID; NickName = name ?? ""; }
	public string name { get { return NickName; } set { NickName = value; } }
	public ExitGames.Client.Photon.Hashtable customProperties { get { return CustomProperties; } }
	public bool IsMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID; } }
	public bool isMasterClient { get { return IsMasterClient; } }
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet) { foreach (var kv in propertiesToSet) CustomProperties[kv.Key] = kv.Value; }
	public override string ToString() { return "#" + ID.ToString("00") + " '" + NickName + "'"; }
}

public class RoomInfo
{
	public string Name;
	public bool IsVisible = true, IsOpen = true, removedFromList;
	public byte MaxPlayers;
	public ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();
	public readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	public string name { get { return Name; } }
	public bool visible { get { return IsVisible; } set { IsVisible = value; } }
	public bool open { get { return IsOpen; } set { IsOpen = value; } }
	public byte maxPlayers { get { return MaxPlayers; } set { MaxPlayers = value; } }
	public int PlayerCount { get { return players.Count; } }
	public int playerCount { get { return PlayerCount; } }
	public ExitGames.Client.Photon.Hashtable customProperties { get { return CustomProperties; } }
	public override string ToString() { return "Room: '" + Name + "' " + (IsVisible ? "visible" : "hidden") + "," + (IsOpen ? "open" : "closed") + " " + PlayerCount + "/" + MaxPlayers + " players."; }
}

public class Room : RoomInfo
{
	// The server keeps which version and region a room belongs to; clients of another never meet it.
	public string appVersion, region;
	public int masterClientId;
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet) { foreach (var kv in propertiesToSet) CustomProperties[kv.Key] = kv.Value; }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	static int lastId;
	public int viewID = ++lastId;
	public int ownerId;
	public int group;
	public bool isMine { get { return ownerId == 0 || ownerId == PhotonNetwork.player.ID; } }
	public PhotonPlayer owner { get { return PhotonNetwork.player; } }

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
	public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }

	// Outside a room nothing is sent. To All runs here at once, via the server on the next frame;
	// to Others reaches nobody (this client is alone); to MasterClient runs here when master.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom) return;
		PhotonNetwork.CountRpc(methodName, target);
		switch (target)
		{
			case PhotonTargets.All: case PhotonTargets.AllBuffered: Execute(methodName, parameters); break;
			case PhotonTargets.AllViaServer: case PhotonTargets.AllBufferedViaServer: PhotonNetwork.Later(() => Execute(methodName, parameters)); break;
			case PhotonTargets.MasterClient: if (PhotonNetwork.isMasterClient) Execute(methodName, parameters); break;
		}
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom) return;
		PhotonNetwork.CountRpc(methodName, PhotonTargets.Others);
		if (targetPlayer != null && targetPlayer.isLocal) Execute(methodName, parameters);
	}

	void Execute(string methodName, object[] parameters)
	{
		if (this == null) return;
		parameters = parameters ?? new object[0];
		foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
			for (var t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.IsDefined(typeof(PunRPC), true) && Fits(m.GetParameters(), parameters))
					{
						PhotonNetwork.Invoke(mb, m, parameters);
						return;
					}
		Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes these arguments.");
	}

	static bool Fits(ParameterInfo[] ps, object[] args)
	{
		if (ps.Length != args.Length) return false;
		for (int i = 0; i < ps.Length; i++)
			if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
		return true;
	}
}
