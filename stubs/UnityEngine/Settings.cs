// Stand-ins for Unity's Screen, SleepTimeout, RenderSettings and GL (UnityEngine): they hold the
// values the game sets; nothing is drawn.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Material skybox;
	}

	public static class GL
	{
		public static bool revertBackfacing;

		public static void SetRevertBackfacing(bool revertBackFaces)
		{
			revertBackfacing = revertBackFaces;
		}
	}
}
