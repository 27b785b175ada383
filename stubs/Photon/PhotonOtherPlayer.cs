// Part of the stand-in for Photon: the other player of the in-process server, played by tests (or by
// hand when trying the game out). The game itself never calls it.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonOtherPlayer
{
	// Their player name, as otherPlayers and OnPhotonPlayerConnected show it.
	public static string Name
	{
		get { return PhotonServer.other.name; }
		set { PhotonServer.other.name = value; }
	}

	// The RPCs we sent to Others (and All, and MasterClient when they are master), in order, with
	// their arguments: every one sent while we were in a room.
	public static IList<KeyValuePair<string, object[]>> Received
	{
		get { return PhotonServer.received; }
	}

	// Hosts a new open, visible room for two with them as its one player, under a generated name; it
	// leaves the room they were in. propertiesForLobby, when given, limits what the lobby lists.
	public static RoomInfo HostRoom(ExitGames.Client.Photon.Hashtable properties, string[] propertiesForLobby)
	{
		Leave();
		PhotonServerRoom hosted = new PhotonServerRoom();
		hosted.name = PhotonServer.NewRoomName();
		hosted.properties = PhotonServerRoom.Copy(properties);
		hosted.propertiesForLobby = propertiesForLobby;
		hosted.maxPlayers = 2;
		hosted.hasOther = true;
		PhotonServer.rooms.Add(hosted);
		PhotonServer.otherRoom = hosted;
		return new RoomInfo(hosted);
	}

	// Joins the room we are in when it is open, visible and has space: playerCount goes up at once,
	// and OnPhotonPlayerConnected comes on the next frame. Returns whether they joined.
	public static bool JoinOurRoom()
	{
		PhotonServerRoom ours = PhotonServer.ourRoom;
		if (ours == null || PhotonServer.otherRoom == ours || !ours.CanBeJoined)
		{
			return false;
		}
		Leave();
		ours.hasOther = true;
		PhotonServer.otherRoom = ours;
		PhotonServer.Send("OnPhotonPlayerConnected", PhotonServer.other);
		return true;
	}

	// Leaves the room they are in (a room with nobody left is gone). When it is ours, the GameObjects of
	// the PhotonViews they own are destroyed at once, as Photon cleans up a leaving player's objects,
	// and OnPhotonPlayerDisconnected comes on the next frame.
	public static void Leave()
	{
		PhotonServerRoom left = PhotonServer.otherRoom;
		if (left == null)
		{
			return;
		}
		left.hasOther = false;
		PhotonServer.otherRoom = null;
		PhotonServer.RemoveIfEmpty(left);
		if (left == PhotonServer.ourRoom)
		{
			foreach (Object found in Object.FindObjectsOfType(typeof(PhotonView)))
			{
				if (!((PhotonView)found).isMine)
				{
					Object.Destroy(((PhotonView)found).gameObject);
				}
			}
			PhotonServer.Send("OnPhotonPlayerDisconnected", PhotonServer.other);
		}
	}

	// Places their bike in our scene, as PhotonNetwork.Instantiate does, but with a PhotonView that is
	// not ours; null with a log line when there is no such prefab.
	public static GameObject SpawnBike(string prefabName, Vector3 position)
	{
		return PhotonServer.Spawn(prefabName, position, Quaternion.identity, true);
	}

	// Calls our [RPC] method of that name at once, on each script that has one on every live
	// PhotonView's GameObject in the scene.
	public static void Call(string methodName, params object[] args)
	{
		if (args == null)
		{
			args = new object[0];
		}
		List<GameObject> targets = new List<GameObject>();
		foreach (Object found in Object.FindObjectsOfType(typeof(PhotonView)))
		{
			GameObject go = ((PhotonView)found).gameObject;
			if (!targets.Contains(go))
			{
				targets.Add(go);
			}
		}
		int called = 0;
		foreach (GameObject go in targets)
		{
			called += PhotonServer.InvokeRpc(go, methodName, args);
		}
		if (called == 0)
		{
			Debug.LogWarning("PhotonOtherPlayer.Call: no [RPC] method " + methodName + " with " + args.Length + " arguments on a PhotonView's GameObject.");
		}
	}

	// Sends their bike's position and rotation: each script of the bike with OnPhotonSerializeView
	// reads them from a PhotonStream, at once.
	public static void Move(GameObject bike, Vector3 localPosition, Quaternion rotation)
	{
		if (bike == null)
		{
			Debug.LogError("PhotonOtherPlayer.Move: the bike is null.");
			return;
		}
		foreach (UnityEngine.MonoBehaviour script in bike.GetComponents<UnityEngine.MonoBehaviour>())
		{
			List<object> values = new List<object>();
			values.Add(localPosition);
			values.Add(rotation);
			Engine.Call(script, "OnPhotonSerializeView", new PhotonStream(false, values), new PhotonMessageInfo());
		}
	}
}
