// Part of the stand-in for Photon's server: one room as the in-process server keeps it, with who is
// in it. RoomInfo and Room are views of it.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class PhotonServerRoom
{
	public string name;
	public Hashtable properties = new Hashtable();
	public string[] propertiesForLobby;
	public bool open = true;
	public bool visible = true;
	public int maxPlayers;

	public bool hasUs;
	public bool hasOther;

	// The master client: the player who has been in the room longest.
	public bool weAreMaster;

	public int playerCount
	{
		get { return (hasUs ? 1 : 0) + (hasOther ? 1 : 0); }
	}

	// A closed or hidden room can't be joined, nor a full one (a maxPlayers of 0 has no limit).
	public bool CanBeJoined
	{
		get { return open && visible && (maxPlayers <= 0 || playerCount < maxPlayers); }
	}

	// The properties as the lobby lists them: only the keys named for the lobby, when they were named.
	public Hashtable LobbyProperties()
	{
		Hashtable listed = new Hashtable();
		foreach (KeyValuePair<object, object> pair in properties)
		{
			if (propertiesForLobby == null || Array.IndexOf(propertiesForLobby, pair.Key as string) >= 0)
			{
				listed.Add(pair.Key, pair.Value);
			}
		}
		return listed;
	}

	public static Hashtable Copy(Hashtable source)
	{
		Hashtable copy = new Hashtable();
		if (source != null)
		{
			foreach (KeyValuePair<object, object> pair in source)
			{
				copy.Add(pair.Key, pair.Value);
			}
		}
		return copy;
	}
}
