/// <summary>
/// Start tree. Sent over the network as its number, so the order is fixed.
/// </summary>
public enum TreeType
{
	FULL,
	PRO
}
