using UnityEngine;

/// <summary>
/// Shows a choice button (lane, tree, location, setting) as selected or not through its colour.
/// </summary>
public static class UIUtility
{
	static readonly Color selectedColor = new Color(0.3f, 0.85f, 0.3f);
	static readonly Color unselectedColor = Color.white;

	public static void SetState(UIButton button, bool selected)
	{
		button.defaultColor = selected ? selectedColor : unselectedColor;
	}
}
