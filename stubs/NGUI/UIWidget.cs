// Stand-in for NGUI's UIWidget: the base of every drawn widget, holding its tint and size. Nothing
// is drawn; the values are only kept so scripts and tests can read them back.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}
