// Stand-in for Unity's Rect (UnityEngine): a 2D rectangle given by position and size.
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public Vector2 center
		{
			get { return new Vector2(x + width / 2f, y + height / 2f); }
		}

		// The min edges are inside, the max edges are not.
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString()
		{
			return "(x:" + x.ToString("F2", CultureInfo.InvariantCulture)
				+ ", y:" + y.ToString("F2", CultureInfo.InvariantCulture)
				+ ", width:" + width.ToString("F2", CultureInfo.InvariantCulture)
				+ ", height:" + height.ToString("F2", CultureInfo.InvariantCulture) + ")";
		}
	}
}
