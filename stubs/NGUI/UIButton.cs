// Stand-in for NGUI's UIButton: keeps the colour it shows at rest (the game marks a selected choice
// through it) and whether it can be pressed. Clicks reach scripts as OnClick messages, not through it.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public bool isEnabled = true;
}
