// Stand-in for the Amazon Mobile Ads plugin's AmazonAds: no ad network; it logs each request.
using UnityEngine;

public static class AmazonAds
{
	public static void loadInterstitialAd(int timeout)
	{
		Debug.Log("Amazon Ads: load interstitial (timeout " + timeout + " ms)");
	}
}
