// Stand-in for Unity's Object (UnityEngine): the base of everything the engine owns, with Unity's
// null comparison of a destroyed object, Instantiate and Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;

		readonly int instanceId;
		string objectName = string.Empty;

		[NonSerialized]
		internal bool destroyed;

		public Object()
		{
			instanceId = ++nextInstanceId;
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		// A destroyed object compares equal to null, as in Unity.
		static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aAlive = IsAlive(a);
			bool bAlive = IsAlive(b);
			if (!aAlive || !bAlive)
			{
				return !aAlive && !bAlive;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original);
			GameObject go = copy as GameObject ?? (copy is Component ? ((Component)copy).gameObject : null);
			if (go != null)
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return copy;
		}

		// The object goes at the end of the frame; until then it still answers.
		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (Component c in Engine.LiveComponents())
			{
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}
	}
}
