/*
 * Maps a UI slider's 0 to 1 fraction onto a tuning value between minRatio and maxRatio, with a
 * label and fill bar showing it. Value converts in both directions, and Increase and Decrease move
 * it by step.
 */
using UnityEngine;

public class TuningSlider : MonoBehaviour {

	public UISlider mySlider;
	public UILabel valueLabel;
	public UISprite fillTexture;
	public UISprite backgroundTexture;
	int fillTextureMax;
	public string labelFormat = "0.00";
	public float minRatio = 0.01f;
	public float maxRatio = 6.5f;
	public float step = 0.01f;

	// Use this for initialization
	void Start () 
	{
		// The background width is cached as the fill bar's full width; the fill then gets that
		// width times the slider fraction.
		fillTextureMax = backgroundTexture.width;
		valueLabel.text = Utility.Round(Value, 2).ToString(labelFormat);
		fillTexture.width = Mathf.RoundToInt(fillTextureMax * mySlider.value);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public float range
	{
		get { return maxRatio - minRatio; }
	}

	public float Value
	{
		// A linear map clamped to the range; for example, min 0.01, max 6.5 and slider 0.5 give
		// 0.01 + 6.49 × 0.5 = 3.255.
		get { return Mathf.Clamp(minRatio + (range * mySlider.value), minRatio, maxRatio); }
		set { 
			// The inverse of the getter: 3.255 maps back to a slider fraction of 0.5.
			mySlider.value = (value - minRatio) / range;
		}
	}

	public void ValueChange()
	{
		valueLabel.text = Utility.Round(Value, 2).ToString(labelFormat);
		fillTexture.width = Mathf.RoundToInt(fillTextureMax * mySlider.value);
	}

	public void Increase()
	{
		Value += step;
	}

	public void Decrease()
	{
		Value -= step;
	}

}
