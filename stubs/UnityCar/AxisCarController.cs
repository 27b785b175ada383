// Stands in for the vehicle-physics asset's AxisCarController: only the input overrides the game sets;
// the Drivetrain on the same GameObject reads them each fixed step.
using UnityEngine;

public class AxisCarController : MonoBehaviour
{
	public bool brakeOverride;
	public float throttleOverride;
	public bool fullThrottleOverride;
	public bool clutchDisengaged;
}
