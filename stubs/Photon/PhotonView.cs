// Stand-in for Photon's PhotonView: marks a GameObject as networked, says whether we own it, and sends
// its RPCs through the in-process server.
using System;

public class PhotonView : Photon.MonoBehaviour
{
	// Kept out of Instantiate's copy: each view gets its own id, and a copy is ours unless the other
	// player spawned it.
	[NonSerialized]
	int id;

	[NonSerialized]
	bool ownedByOther;

	public PhotonView()
	{
		ownedByOther = PhotonServer.SpawningForOther;
		id = PhotonServer.NextViewId(ownedByOther);
	}

	// True for every view except those the other player spawned.
	public bool isMine
	{
		get { return !ownedByOther; }
	}

	public int viewID
	{
		get { return id; }
		set { id = value; }
	}

	// Others and OthersBuffered go to the other player (recorded for PhotonOtherPlayer.Received);
	// All and AllBuffered go there too and are also called here; MasterClient goes to whoever is the
	// room's master. Outside a room nothing is sent.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (parameters == null)
		{
			parameters = new object[0];
		}
		if (!PhotonNetwork.inRoom)
		{
			UnityEngine.Debug.LogError("PhotonView.RPC " + methodName + " was not sent: not in a room.");
			return;
		}
		bool here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered;
		bool there = target != PhotonTargets.MasterClient || !PhotonNetwork.room.server.weAreMaster;
		if (target == PhotonTargets.MasterClient)
		{
			here = !there;
		}
		if (there)
		{
			PhotonServer.RecordSent(methodName, parameters);
		}
		if (here && PhotonServer.InvokeRpc(gameObject, methodName, parameters) == 0)
		{
			UnityEngine.Debug.LogError("PhotonView.RPC: no [RPC] method " + methodName + " on " + gameObject.name + ".");
		}
	}
}
