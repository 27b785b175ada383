// Stand-in for Photon's Room: the room we are in, on the in-process server. It holds all its custom
// properties, and setting open or visible changes the server's room.
using ExitGames.Client.Photon;

public class Room : RoomInfo
{
	internal Room(PhotonServerRoom server) : base(server)
	{
	}

	public override Hashtable customProperties
	{
		get { return server.properties; }
	}

	// A closed room can't be joined.
	public new bool open
	{
		get { return server.open; }
		set { server.open = value; }
	}

	// A hidden room is not listed and can't be joined.
	public new bool visible
	{
		get { return server.visible; }
		set { server.visible = value; }
	}
}
