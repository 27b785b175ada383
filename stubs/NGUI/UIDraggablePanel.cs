// Stand-in for NGUI's UIDraggablePanel: nothing is dragged; it remembers where the panel was when
// first enabled and ResetPosition puts it back there.
using System;
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	[NonSerialized]
	bool recorded;

	[NonSerialized]
	Vector3 startPosition;

	void OnEnable()
	{
		if (!recorded)
		{
			recorded = true;
			startPosition = transform.localPosition;
		}
	}

	public void ResetPosition()
	{
		if (recorded)
		{
			transform.localPosition = startPosition;
		}
	}
}
