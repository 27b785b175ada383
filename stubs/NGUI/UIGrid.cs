// Stand-in for NGUI's UIGrid: lays its active children out in one row, cellWidth apart, in child
// order; setting repositionNow does it on the next Update.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			child.localPosition = new Vector3(index * cellWidth, 0f, 0f);
			index++;
		}
	}
}
