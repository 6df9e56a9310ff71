// Stands in for the network library (its views, players, rooms and options), in process, for one client.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	// The library's property table (rooms are matched on none here).
	public class Hashtable : Dictionary<object, object> { }
}

namespace Photon
{
	// The library's MonoBehaviour base with its view; the namespace holds no type named MonoBehaviour.
	public class PunBehaviour : UnityEngine.MonoBehaviour
	{
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }
public enum ClientState { PeerCreated, ConnectingToNameServer, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }
public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, au = 5 }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class TypedLobby { }

public class RoomOptions
{
	public bool IsVisible = true, IsOpen = true;
	public byte MaxPlayers;
}

public class PhotonPlayer
{
	public int ID = -1;
}

public class Room
{
	public string Name;
	public bool IsVisible = true, IsOpen = true;
	public byte MaxPlayers;
	// The server keeps which version and region a room belongs to; clients of another never meet it.
	public string appVersion, region;
	public int masterClientId;
	public readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	public string name { get { return Name; } }
	public int PlayerCount { get { return players.Count; } }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	static int lastId;
	public int viewID = ++lastId;

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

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
		Debug.LogError("RPC " + methodName + ": no [PunRPC] method of that name takes these arguments on view " + viewID + ".");
	}

	static bool Fits(ParameterInfo[] ps, object[] args)
	{
		if (ps.Length != args.Length) return false;
		for (int i = 0; i < ps.Length; i++)
			if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
		return true;
	}
}
