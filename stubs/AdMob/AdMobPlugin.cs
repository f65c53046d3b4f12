// Stand-in for the AdMob plug-in (AdMobPlugin, namespace GoogleMobileAds.Api): banners only print; interstitials load and show at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	internal class AdRequest { }
}

public class AdMobPlugin : MonoBehaviour
{
	public enum AdSize { BANNER, SMART_BANNER }

	public static event Action AdClosed;
	public static event Action AdFailedToLoad;
	public static event Action AdLeftApplication;
	public static event Action AdOpened;
	public static event Action AdLoaded;
	public static event Action InterstitialClosed;
	public static event Action InterstitialFailedToLoad;
	public static event Action InterstitialLeftApplication;
	public static event Action InterstitialOpened;
	public static event Action InterstitialLoaded;

	// For tests: interstitials shown since this plug-in woke.
	public static int InterstitialsShown;

	void Awake()
	{
		InterstitialsShown = 0;
	}

	// For tests, as the ad network: the banner fails to load.
	public static void FailBanner()
	{
		if (AdFailedToLoad != null) AdFailedToLoad();
	}

	public void CreateBanner(string adUnitId, AdSize adSize, bool isTopPosition, string interstitialId, bool isTestDevice)
	{
		Debug.Log("Banner created: " + adUnitId + " " + adSize);
	}

	public void ShowBanner()
	{
		Debug.Log("Banner shown");
	}

	public void HideBanner()
	{
		Debug.Log("Banner hidden");
	}

	public void RequestInterstitial()
	{
		if (InterstitialLoaded != null) InterstitialLoaded();
	}

	public void ShowInterstitial()
	{
		InterstitialsShown++;
		Debug.Log("Interstitial shown");
		if (InterstitialOpened != null) InterstitialOpened();
		if (InterstitialClosed != null) InterstitialClosed();
	}
}
