/*
 * Holds a tooth count that moves one at a time within MinTeeth to MaxTeeth and mirrors it on a
 * label; TuneScreen reads currentValue when saving.
 */
using UnityEngine;

public class SprocketSelector : MonoBehaviour {

	public int MinTeeth;
	public int MaxTeeth;

	public int currentValue;
	public UILabel valueLabel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Increase()
	{
		if(currentValue < MaxTeeth)
			currentValue ++;

		UpdateLabel();
	}

	public void Decrease()
	{
		if(currentValue > MinTeeth)
			currentValue--;

		UpdateLabel();
	}
	
	void UpdateLabel()
	{
		valueLabel.text = currentValue.ToString();
	}

	public void SetValue(int teeth)
	{
		// Not range-checked, unlike Increase and Decrease.
		currentValue = teeth;
		UpdateLabel();
	}
}
