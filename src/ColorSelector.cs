using UnityEngine;

/// <summary>
/// The custom paint picker's swatch: shows the colour that was picked.
/// </summary>
public class ColorSelector : MonoBehaviour {

	public UITexture selectedColor;

	public void SetColor(Color color)
	{
		selectedColor.color = color;
	}
}
