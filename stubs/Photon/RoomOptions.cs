// Stand-in for Photon's RoomOptions: what CreateRoom gives the new room. A maxPlayers of 0 means no
// limit.
public class RoomOptions
{
	public ExitGames.Client.Photon.Hashtable customRoomProperties;

	public int maxPlayers;

	public string[] customRoomPropertiesForLobby;

	public bool isOpen = true;

	public bool isVisible = true;
}
