// Stand-in for the AdMob plugin's AdmobAd: no ad network; one shared instance that logs each request.
using UnityEngine;

public class AdmobAd
{
	static readonly AdmobAd shared = new AdmobAd();

	public static AdmobAd Instance()
	{
		return shared;
	}

	public void Init(string bannerUnitId, string interstitialUnitId, string bannerTestDeviceId, string interstitialAppId, string testDeviceId, string extra, bool testMode)
	{
		Debug.Log("AdMob: init with interstitial unit " + interstitialUnitId + (testMode ? " (test mode)" : ""));
	}

	public void LoadInterstitialAd(bool showWhenLoaded)
	{
		Debug.Log("AdMob: load interstitial" + (showWhenLoaded ? " (show when loaded)" : ""));
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("AdMob: show interstitial");
	}
}
