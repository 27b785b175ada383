/// <summary>
/// Parts of one group replace each other; NONE parts stack.
/// </summary>
public enum ModificationGroup
{
	NONE,
	BLOCK,
	INTAKE,
	HEAD,
	VALVETRAIN,
	CAM,
	HEADERS,
	POWERADDER,
	TIRES,
	CHASSIS,
	WHEELSTYLE,
	SWINGARMSTYLE,
	WHEELS
}
