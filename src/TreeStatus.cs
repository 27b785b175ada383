/// <summary>
/// A lane's tree lights in the order they come on. Sent over the network as its number.
/// </summary>
public enum TreeStatus
{
	NONE,
	PRESTAGED,
	STAGED,
	ONE_AMBER,
	TWO_AMBER,
	THREE_AMBER,
	GREEN
}
