/// <summary>
/// Upgrade shop categories.
/// </summary>
public enum ModificationType
{
	NONE,
	ENGINE,
	EXHAUST,
	FORCEDINDUCTION,
	CHASSIS,
	TIRES,
	DRIVELINE,
	APPEARANCE
}
