// Stand-in for Photon's RoomInfo: a room as the lobby lists it, read from the in-process server. Its
// customProperties hold only the keys the room named for the lobby (all of them when none were named).
using ExitGames.Client.Photon;

public class RoomInfo
{
	internal readonly PhotonServerRoom server;
	readonly Hashtable lobbyProperties;

	internal RoomInfo(PhotonServerRoom server)
	{
		this.server = server;
		lobbyProperties = server.LobbyProperties();
	}

	public string name
	{
		get { return server.name; }
	}

	public virtual Hashtable customProperties
	{
		get { return lobbyProperties; }
	}

	public bool open
	{
		get { return server.open; }
	}

	public bool visible
	{
		get { return server.visible; }
	}

	public int playerCount
	{
		get { return server.playerCount; }
	}

	public int maxPlayers
	{
		get { return server.maxPlayers; }
	}

	public override string ToString()
	{
		return "Room '" + name + "' " + playerCount + "/" + maxPlayers + (open ? "" : " closed") + (visible ? "" : " hidden");
	}
}
