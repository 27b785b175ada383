// Stand-in for NGUI's EventDelegate: names a method on a script, which is called by name through
// the engine stand-in (an exception is logged, as in Unity) while the script is still alive.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target != null && !string.IsNullOrEmpty(methodName))
		{
			Engine.Call(target, methodName);
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null)
			{
				d.Execute();
			}
		}
	}
}
