// Stand-in for the Google Analytics plugin's GoogleAnalytics: no network; one shared instance that
// logs each screen it is told about.
using UnityEngine;

public class GoogleAnalytics
{
	static readonly GoogleAnalytics shared = new GoogleAnalytics();

	public static GoogleAnalytics instance
	{
		get { return shared; }
	}

	public void LogScreen(string screenName)
	{
		Debug.Log("Google Analytics: screen " + screenName);
	}
}
