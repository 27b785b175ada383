/// <summary>
/// Stored as its number by Vehicle, which writes 1 for an installed part.
/// </summary>
public enum ModificationStatus
{
	INSTALLED = 1
}
