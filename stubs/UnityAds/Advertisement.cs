// Stand-in for Unity Ads 1.x's Advertisement (UnityEngine.Advertisements): no ad network; it logs
// each request, is ready once initialized, and a video shown with options always plays to the end.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool initialized;

		static Advertisement()
		{
			Engine.Resetting += Forget;
		}

		static void Forget()
		{
			initialized = false;
			allowPrecache = false;
		}

		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode)
		{
			Debug.Log("Unity Ads: initialize " + appId + (testMode ? " (test mode)" : ""));
			initialized = true;
		}

		public static bool isReady()
		{
			return initialized;
		}

		public static void Show()
		{
			Debug.Log("Unity Ads: video shown");
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Unity Ads: video shown" + (zoneId != null ? " in zone " + zoneId : ""));
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
