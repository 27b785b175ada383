using UnityEngine;

/// <summary>
/// Maps value linearly onto the needle's local x between minPosition and maxPosition.
/// </summary>
public class LineGauge : MonoBehaviour {

	/*
	Put this script on the slider object
	 */ 

	//Values the slider can have.
	public float minValue;
	public float maxValue;
	
	//How far the needle can travel along the x axis
	public float minPosition;
	public float maxPosition;
	
	//Where do we want the needle to start
	public float needleStartPosition;
	
	//Handle to the needle
	public Transform needle;
	
	//Current value of gauge
	public float value;

	// Use this for initialization
	void Start () {
		// needleStartPosition is passed as a value, not a position, and is clamped to the value
		// range.
		SetValue(needleStartPosition);
	}
	
	public void SetValue(float value)
	{
		//Make sure the value is between given values
		value = Mathf.Clamp(value, minValue, maxValue);
		
		//Get the percentage of value given the two dimensions
		float percentage = (value - minValue) / (maxValue - minValue);
	
		//Get the position given the max and min position
		float position = ((maxPosition - minPosition) * percentage) + minPosition;

		needle.localPosition = new Vector3(position, needle.localPosition.y, needle.localPosition.z);
		
		this.value = value;
	}
}
