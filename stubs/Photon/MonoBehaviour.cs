// Stand-in for Photon's Photon.MonoBehaviour: a Unity script that can reach the PhotonView on its own
// GameObject.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		// The PhotonView on the same GameObject, or null when it has none.
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}
