/// <summary>
/// The kinds of race the game runs; career heads-up races are SINGLE.
/// </summary>
public enum RaceType
{
	SINGLE,
	CHAMPIONSHIP,
	HIREDGUN,
	SPONSORSHIP,
	QUICK,
	MULTIPLAYER,
	TESTNTUNE
}
