/// <summary>
/// A lane's progress down the track. Sent over the network as its number: 1 pre-staged, 2 staged,
/// 4 launched.
/// </summary>
public enum RunStage
{
	WAITING = 0,
	PRESTAGED = 1,
	STAGED = 2,
	TREESTARTED = 3,
	STARTED = 4,
	SIXTY,
	SIXSIXTY,
	THOUSAND,
	FINISHED,
	RACEOVER
}
