// Stand-in for NGUI's UISlider: a 0..1 value that runs its onChange callbacks whenever it actually
// changes, which is how a scene tells a script that the slider moved.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float current;

	public float value
	{
		get { return current; }
		set
		{
			float clamped = Mathf.Clamp(value, 0f, 1f);
			if (clamped == current)
			{
				return;
			}
			current = clamped;
			if (onChange != null)
			{
				EventDelegate.Execute(onChange);
			}
		}
	}
}
