// Stand-in for Photon's NetworkingPeer: the connection object. In-process everything is delivered
// already, so there is nothing to send.
public class NetworkingPeer
{
	internal NetworkingPeer()
	{
	}

	public void SendOutgoingCommands()
	{
	}
}
