/// <summary>
/// The race as a whole: nobody staged, both staged, and waiting for the tree.
/// </summary>
public enum RaceStage
{
	NONE,
	STAGED,
	PENDING
}
