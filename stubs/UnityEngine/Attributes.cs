// Stand-ins for Unity's attributes and exception type (UnityEngine).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	// Marks a method the network may call; Photon's stand-in looks for it.
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}
}
