// Stand-in for Photon's PhotonNetwork: an in-process server with one other player; no network. State
// changes at once; the callbacks are queued and reach the scene's scripts by name on the next frame.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	public static bool autoJoinLobby
	{
		get { return PhotonServer.autoJoinLobby; }
		set { PhotonServer.autoJoinLobby = value; }
	}

	public static bool connected
	{
		get { return PhotonServer.connected; }
	}

	public static bool inRoom
	{
		get { return PhotonServer.ourRoom != null; }
	}

	public static bool insideLobby
	{
		get { return PhotonServer.insideLobby; }
	}

	// The room we are in, or null.
	public static Room room
	{
		get { return PhotonServer.room; }
	}

	public static string playerName
	{
		get { return PhotonServer.us.name; }
		set { PhotonServer.us.name = value; }
	}

	// Us.
	public static PhotonPlayer player
	{
		get { return PhotonServer.us; }
	}

	// The other player when they are in our room, else empty.
	public static PhotonPlayer[] otherPlayers
	{
		get
		{
			if (PhotonServer.ourRoom != null && PhotonServer.otherRoom == PhotonServer.ourRoom)
			{
				return new PhotonPlayer[] { PhotonServer.other };
			}
			return new PhotonPlayer[0];
		}
	}

	public static NetworkingPeer networkingPeer
	{
		get { return PhotonServer.peer; }
	}

	// Connects at once: OnConnectedToMaster, then with autoJoinLobby the lobby and OnJoinedLobby.
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (PhotonServer.connected)
		{
			Debug.LogWarning("ConnectUsingSettings: already connected.");
			return false;
		}
		PhotonServer.connected = true;
		PhotonServer.Send("OnConnectedToMaster");
		if (PhotonServer.autoJoinLobby)
		{
			PhotonServer.insideLobby = true;
			PhotonServer.Send("OnJoinedLobby");
		}
		return true;
	}

	// Makes the room (a generated name when none is given) and puts us in it: OnCreatedRoom, then
	// OnJoinedRoom. Not connected, already in a room or a name in use: OnPhotonCreateRoomFailed.
	// Returns whether the room was made.
	public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
	{
		if (!PhotonServer.connected || PhotonServer.ourRoom != null)
		{
			Debug.LogError("CreateRoom failed: " + (PhotonServer.connected ? "already in a room." : "not connected."));
			PhotonServer.Send("OnPhotonCreateRoomFailed");
			return false;
		}
		if (roomName != null && PhotonServer.FindRoom(roomName) != null)
		{
			Debug.LogError("CreateRoom failed: a room named '" + roomName + "' already exists.");
			PhotonServer.Send("OnPhotonCreateRoomFailed");
			return false;
		}
		if (options == null)
		{
			options = new RoomOptions();
		}
		PhotonServerRoom created = new PhotonServerRoom();
		created.name = roomName ?? PhotonServer.NewRoomName();
		created.properties = PhotonServerRoom.Copy(options.customRoomProperties);
		created.propertiesForLobby = options.customRoomPropertiesForLobby;
		created.maxPlayers = options.maxPlayers;
		created.open = options.isOpen;
		created.visible = options.isVisible;
		created.hasUs = true;
		created.weAreMaster = true;
		PhotonServer.rooms.Add(created);
		Enter(created);
		PhotonServer.Send("OnCreatedRoom");
		PhotonServer.Send("OnJoinedRoom");
		return true;
	}

	// Joins a room that exists, is open and visible and has space: OnJoinedRoom; else (or when not
	// connected or already in a room) OnPhotonJoinRoomFailed. Returns whether we joined.
	public static bool JoinRoom(string roomName)
	{
		PhotonServerRoom target = PhotonServer.FindRoom(roomName);
		if (!PhotonServer.connected || PhotonServer.ourRoom != null || target == null || !target.CanBeJoined)
		{
			Debug.LogError("JoinRoom '" + roomName + "' failed.");
			PhotonServer.Send("OnPhotonJoinRoomFailed");
			return false;
		}
		target.hasUs = true;
		Enter(target);
		PhotonServer.Send("OnJoinedRoom");
		return true;
	}

	static void Enter(PhotonServerRoom target)
	{
		PhotonServer.ourRoom = target;
		PhotonServer.room = new Room(target);
		PhotonServer.insideLobby = false;
	}

	// Enters the lobby with OnJoinedLobby; nothing happens when we are in it already.
	public static bool JoinLobby()
	{
		if (!PhotonServer.connected || PhotonServer.ourRoom != null)
		{
			Debug.LogError("JoinLobby failed: " + (PhotonServer.connected ? "in a room." : "not connected."));
			return false;
		}
		if (!PhotonServer.insideLobby)
		{
			PhotonServer.insideLobby = true;
			PhotonServer.Send("OnJoinedLobby");
		}
		return true;
	}

	// Leaves the room (a room with nobody left is gone): OnLeftRoom, then with autoJoinLobby back in
	// the lobby with OnJoinedLobby.
	public static bool LeaveRoom()
	{
		PhotonServerRoom left = PhotonServer.ourRoom;
		if (left == null)
		{
			Debug.LogWarning("LeaveRoom: not in a room.");
			return false;
		}
		left.hasUs = false;
		PhotonServer.RemoveIfEmpty(left);
		PhotonServer.ourRoom = null;
		PhotonServer.room = null;
		PhotonServer.Send("OnLeftRoom");
		if (PhotonServer.autoJoinLobby)
		{
			PhotonServer.insideLobby = true;
			PhotonServer.Send("OnJoinedLobby");
		}
		return true;
	}

	// The visible rooms, as the lobby lists them; empty when not connected.
	public static RoomInfo[] GetRoomList()
	{
		if (!PhotonServer.connected)
		{
			return new RoomInfo[0];
		}
		List<RoomInfo> listed = new List<RoomInfo>();
		foreach (PhotonServerRoom r in PhotonServer.rooms)
		{
			if (r.visible)
			{
				listed.Add(new RoomInfo(r));
			}
		}
		return listed.ToArray();
	}

	// Loads the prefab through Resources and places a copy whose PhotonView is ours, with a fresh
	// viewID; null with a log line when there is no such prefab. The group is not used.
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return PhotonServer.Spawn(prefabName, position, rotation, false);
	}

	public static void Destroy(PhotonView view)
	{
		if (view == null)
		{
			Debug.LogError("PhotonNetwork.Destroy: the PhotonView is null.");
			return;
		}
		Object.Destroy(view.gameObject);
	}

	public static void Destroy(GameObject go)
	{
		if (go == null)
		{
			Debug.LogError("PhotonNetwork.Destroy: the GameObject is null.");
			return;
		}
		Object.Destroy(go);
	}
}
