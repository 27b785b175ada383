// Stand-in for Photon's TypedLobby: the in-process server has a single lobby, so this only names the
// parameter type (the game passes null).
public class TypedLobby
{
}
