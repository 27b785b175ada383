// Stand-in for Photon's PhotonPlayer: a player of the in-process server, either us or the one other
// player.
public class PhotonPlayer
{
	readonly int id;

	public string name;

	public PhotonPlayer(int id, string name)
	{
		this.id = id;
		this.name = name;
	}

	public override string ToString()
	{
		return "#" + id + " '" + name + "'";
	}
}
