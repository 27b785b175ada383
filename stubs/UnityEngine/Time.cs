// Stand-in for Unity's Time (UnityEngine): game time as the frame loop advances it; timeScale 0
// stops it (the pause).
namespace UnityEngine
{
	public static class Time
	{
		static float frameTime;
		static float frameDelta;
		static float fixedStepTime;
		static bool inFixedStep;
		static float scale = 1f;

		public static float fixedDeltaTime = 0.02f;

		public static float time
		{
			get { return inFixedStep ? fixedStepTime : frameTime; }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDelta; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}

		internal static void BeginFrame(float unscaled)
		{
			// No cap is applied here, unlike Unity, which limits deltaTime to
			// Time.maximumDeltaTime.
			frameDelta = unscaled * scale;
			frameTime += frameDelta;
		}

		internal static void BeginFixedStep()
		{
			fixedStepTime += fixedDeltaTime;
			inFixedStep = true;
		}

		internal static void EndFixedStep()
		{
			inFixedStep = false;
		}

		internal static void Reset()
		{
			frameTime = 0f;
			frameDelta = 0f;
			fixedStepTime = 0f;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
