using UnityEngine;

/// <summary>
/// Round dial gauge (tachometer, tire temperature). Maps value linearly onto the needle's z angle
/// between minAngle and maxAngle, as LineGauge does along a line.
/// </summary>
public class CircularGauage : MonoBehaviour {

	public float minValue;
	public float maxValue;

	public float minAngle;
	public float maxAngle;

	public Transform needle;

	public float value;

	void Start () {
		SetValue(value);
	}

	public void SetValue(float value)
	{
		//Make sure the value is between given values
		value = Mathf.Clamp(value, minValue, maxValue);

		float percentage = (value - minValue) / (maxValue - minValue);

		float angle = ((maxAngle - minAngle) * percentage) + minAngle;

		needle.localRotation = Quaternion.Euler(0f, 0f, angle);

		this.value = value;
	}
}
