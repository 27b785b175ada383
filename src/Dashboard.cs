/*
 * Pushes the local player's drivetrain readings to the shared UI each frame: tachometer, gear,
 * rounded speed, and a shift light above a set RPM.
 */
using UnityEngine;

public class Dashboard : MonoBehaviour {	public bool activate;
	private bool neverUpdate = false;	public AxisCarController carController;
	public Drivetrain drivetrain;
	public MobileCarControllerProxy controllerProxy;
	public float shiftLightRPM = 7000;	void Start () {
	}
	
	void Update () {
		// Once the vehicle is AI or another player's in multiplayer, neverUpdate latches true, so
		// later frames return without checking again.
		if (neverUpdate || controllerProxy.isAI || (!controllerProxy.IsMine && GameState.currentRace.type == RaceType.MULTIPLAYER)) {
			neverUpdate = true;
			return;
		}
		UIController.Instance.tachometer.SetValue ( drivetrain.rpm );
		// Shows gear minus one; drivetrain gear 2 displays "1".
		UIController.Instance.gear.text = (drivetrain.gear-1) + "";
		// Speed is the velocity magnitude times 2.23, rounded: 10 gives 22.3, shown as "22".
		UIController.Instance.speed.text = Mathf.RoundToInt(drivetrain.gameObject.rigidbody.velocity.magnitude * 2.23f)+ "";
		if (drivetrain.rpm > shiftLightRPM)
		{
			UIController.Instance.ShowShiftLight( true );
		} else {
			UIController.Instance.ShowShiftLight( false );
		}
	}	
}
