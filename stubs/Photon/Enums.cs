// Stand-ins for Photon's PhotonTargets and DisconnectCause enums: who an RPC goes to, and why a
// connection failed (the in-process server never fails to connect).
public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered
}

public enum DisconnectCause
{
	ExceptionOnConnect,
	TimeoutDisconnect,
	DisconnectByServer,
	DisconnectByServerLogic,
	InternalReceiveException,
	Exception
}
