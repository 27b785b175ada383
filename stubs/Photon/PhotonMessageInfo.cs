// Stand-in for Photon's PhotonMessageInfo: the details of a received message; the game only passes it
// along, so it carries nothing.
public class PhotonMessageInfo
{
}
