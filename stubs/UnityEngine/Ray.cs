// Stand-in for Unity's Ray (UnityEngine): an origin and a normalized direction.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 rayOrigin;
		private Vector3 rayDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			rayOrigin = origin;
			rayDirection = direction.normalized;
		}

		public Vector3 origin
		{
			get { return rayOrigin; }
			set { rayOrigin = value; }
		}

		// Always stored normalized, as in Unity.
		public Vector3 direction
		{
			get { return rayDirection; }
			set { rayDirection = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return rayOrigin + rayDirection * distance;
		}

		public override string ToString()
		{
			return "Origin: " + rayOrigin.ToString() + ", Dir: " + rayDirection.ToString();
		}
	}
}
