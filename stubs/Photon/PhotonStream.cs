// Stand-in for Photon's PhotonStream: the values of one OnPhotonSerializeView. Writing appends to a
// list; reading takes the next value in order.
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
	readonly bool writing;
	readonly List<object> values;
	int next;

	internal PhotonStream(bool writing, List<object> values)
	{
		this.writing = writing;
		this.values = values;
	}

	public bool isWriting
	{
		get { return writing; }
	}

	public void Serialize(ref Vector3 value)
	{
		if (writing)
		{
			values.Add(value);
		}
		else if (next < values.Count && values[next] is Vector3)
		{
			value = (Vector3)values[next++];
		}
	}

	public void Serialize(ref Quaternion value)
	{
		if (writing)
		{
			values.Add(value);
		}
		else if (next < values.Count && values[next] is Quaternion)
		{
			value = (Quaternion)values[next++];
		}
	}
}
