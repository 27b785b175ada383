// Stand-in for the RateMe plugin's RateMe: there is no store to rate in, so it only logs the request.
using UnityEngine;

public static class RateMe
{
	public static void askToRate(string appId, string title, string message, string rateButton, string laterButton, string neverButton)
	{
		Debug.Log("RateMe: ask to rate " + appId + ": \"" + title + "\" " + message + " [" + rateButton + "] [" + laterButton + "] [" + neverButton + "]");
	}
}
