/*
 * Drives banner and interstitial ads through the AdMobPlugin component and holds the opening of
 * the main menu until the first interstitial is settled. Initialize must run first: it fetches the
 * plugin, creates the banner, requests an interstitial and starts an 8-second timer. The static
 * plugin events set and clear the loaded flag, which ShowInterstitial, the polling coroutine and
 * the main-view transition all read. Buying ad removal stops banners and interstitials from being
 * shown, but Initialize still creates and requests them.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using GoogleMobileAds.Api;
using System.Collections.Generic;
[RequireComponent (typeof(AdMobPlugin))]
public class AdmobAdManager : MonoBehaviour {

	private const string ANDROID_AD_UNIT_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";	

	private const string ANDROID_INTERSTITIAL_ID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";

	private const string ANDROID_INTERSTITIAL_ID_START = "YOUR_ANDROID_START_INTERSTITIAL_AD_UNIT_ID";
	
	private const string IOS_AD_UNIT_ID = "YOUR_IOS_BANNER_AD_UNIT_ID";
	
	private const string IOS_INTERSTITIAL_ID = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

	public static AdmobAdManager Instance;

	/// <summary>
	/// True from a plugin load event until the next close, failure or leave-application event.
	/// </summary>
	bool isInterstitialLoaded=false;

	AdMobPlugin admob;

	/// <summary>
	/// Copied from ShowAdOnStart when a forced interstitial is queued; while it is true, the next
	/// close clears it and does not request a new interstitial.
	/// </summary>
	bool isFirstTimeAllowed=false;

	bool isMainViewLoaded=false;

	/// <summary>
	/// Set by a load failure or by the 8-second timer; either one lets the main view open without
	/// an ad.
	/// </summary>
	bool isInterstitialFailedToLoadInTime=false;

	void Awake()
	{
		Instance=this;
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// The plugin events are static, so handlers are attached here and detached in OnDisable to
	/// stop them calling a disabled manager.
	/// </summary>
	void OnEnable()
	{
		AdMobPlugin.AdClosed+= OnAdClosed;
		AdMobPlugin.AdFailedToLoad+= OnAdFailedToLoad;
		AdMobPlugin.AdLeftApplication+= OnAdLeftApplication;
		AdMobPlugin.AdOpened+= OnAdOpened;
		
		AdMobPlugin.InterstitialClosed+= OnInterstitialClosed;
		AdMobPlugin.InterstitialFailedToLoad+= OnInterstitialFailedToLoad;
		AdMobPlugin.InterstitialLeftApplication+= OnInterstitialLeftApplication;
		AdMobPlugin.InterstitialOpened+= OnInterstitialOpened;
		
		AdMobPlugin.AdLoaded += HandleAdLoaded;
		AdMobPlugin.InterstitialLoaded+= HandleInterstitialLoaded;
	}
	
	void OnDisable()
	{
		AdMobPlugin.AdClosed-= OnAdClosed;
		AdMobPlugin.AdFailedToLoad-= OnAdFailedToLoad;
		AdMobPlugin.AdLeftApplication-= OnAdLeftApplication;
		AdMobPlugin.AdOpened-= OnAdOpened;
		
		AdMobPlugin.InterstitialClosed-= OnInterstitialClosed;
		AdMobPlugin.InterstitialFailedToLoad-= OnInterstitialFailedToLoad;
		AdMobPlugin.InterstitialLeftApplication-= OnInterstitialLeftApplication;
		AdMobPlugin.InterstitialOpened-= OnInterstitialOpened;
		
		AdMobPlugin.AdLoaded -= HandleAdLoaded;
		AdMobPlugin.InterstitialLoaded-= HandleInterstitialLoaded;
	}
	
	public void ShowBannerIfRemoveAdNotPurchased ()
	{
		if(!DataManager.Instance.gameData.IsRemoveAdPurchased)
		{
				ShowBanner();
		}
	}

	public void Initialize ()
	{
		isInterstitialLoaded=false;
		// admob is only assigned here, so every other method that uses it needs Initialize to have
		// run.
		admob = GetComponent<AdMobPlugin>();
		RequestBanner();
		StartCoroutine(CloseInitializationView());
	}
	
	public void RequestBanner ()
	{
		Debug.Log("Request Banner");
		// The banner starts out with the start interstitial unit; ShowinterStitialCoroutine later
		// recreates it with the regular unit.
		admob.CreateBanner(ANDROID_AD_UNIT_ID,AdMobPlugin.AdSize.SMART_BANNER,false,ANDROID_INTERSTITIAL_ID_START,false);

		RequestInterstitialAd();
	}

	public void ShowBanner ()
	{
		if(!DataManager.Instance.gameData.IsRemoveAdPurchased)
			admob.ShowBanner();
	}

	public void HideBannerAd ()
	{
		admob.HideBanner();
	}
	
	public void RequestInterstitialAd()
	{
		admob.RequestInterstitial();
	}

	public void MustShowIntertitial()
	{
		if(!DataManager.Instance.gameData.IsRemoveAdPurchased)
		{
			isFirstTimeAllowed=DataManager.Instance.gameData.ShowAdOnStart;
			StartCoroutine(ShowinterStitialCoroutine());
		}
	}	

	public void ShowInterstitial()
	{
		if(!DataManager.Instance.gameData.IsRemoveAdPurchased)
		{
			if(isInterstitialLoaded)
				admob.ShowInterstitial();
			else
				RequestInterstitialAd();
		}
	}	

	/// <summary>
	/// Polls every 0.05 s for a loaded interstitial; 140 misses make 140 × 0.05 = 7 s, and then it
	/// gives up without touching the banner. Once an ad is shown, it recreates the banner with the
	/// regular interstitial unit and requests the next ad.
	/// </summary>
	IEnumerator ShowinterStitialCoroutine()
	{
		int cnt=0;
		bool isAdShown=false;
		while(!isAdShown)
		{
			if(isInterstitialLoaded)
			{
				isAdShown=true;
				Debug.Log("Showing Ad in Must");
				ShowInterstitial();
			}
			else
			{
				cnt++;
				if(cnt>=140)//waiting for 7sec
				{
					yield break;
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
		admob.CreateBanner(ANDROID_AD_UNIT_ID,AdMobPlugin.AdSize.SMART_BANNER,false,ANDROID_INTERSTITIAL_ID,false);
		RequestInterstitialAd();
	}

	
	void OnInterstitialOpened()
	{
		Debug.Log("InterstitialOpened");
	}


	void OnInterstitialLeftApplication()
	{
		Debug.Log("InterstitialLeftApplication");
		isInterstitialLoaded=false;
	}
	
	public void CloseInitializationViewMethod()
	{
		if(!isMainViewLoaded)
		{
			// The transition runs only after an ad has loaded, a load has failed or the timer has
			// fired.
			if(isInterstitialFailedToLoadInTime || isInterstitialLoaded)
			{
				isMainViewLoaded=true;
				
				UIManager.Instance.fadeView.ShowView(new System.Collections.Generic.List<GameObject>{UIManager.Instance.mainView.gameObject,},new System.Collections.Generic.List<GameObject>{UIManager.Instance.initializingPopup.gameObject},null,null);
				SoundFadeManager.Instance.Fade(SoundFadeManager.Instance.menuLoop,1,true);
			}
		}
	}

	void OnInterstitialFailedToLoad()
	{
		Debug.Log("InterstitialFailedToLoad");
		isInterstitialLoaded=false;
		isInterstitialFailedToLoadInTime=true;
	}

	
	void OnInterstitialClosed()
	{
		Debug.Log("InterstitialClosed");
		isInterstitialLoaded=false;
		// The first close after a forced show does not request a new ad; later closes do.
		if(isFirstTimeAllowed)
		{
			isFirstTimeAllowed=false;
		}
		else
			RequestInterstitialAd();

	}

	void OnAdOpened()
	{
		Debug.Log("AdOpened");
	}

	
	void OnAdLeftApplication()
	{
		Debug.Log("AdLeftApplication");
	}

	void OnAdFailedToLoad()
	{
		Debug.Log("Ad Failed To Load");
	}
	
	void OnAdClosed()
	{
		Debug.Log("Ad Closed");
	}

	void HandleAdLoaded ()
	{
		Debug.Log("Banner Loaded");
	}
	
	void HandleInterstitialLoaded ()
	{
		Debug.Log("Interstitial Loaded");
		isInterstitialLoaded=true;
	}

	/// <summary>
	/// Lets a caller yield on initialization; it finishes one frame after Initialize runs.
	/// </summary>
	public IEnumerator InitializationCoroutine()
	{
		Initialize();
		yield return null;
	}

	IEnumerator CloseInitializationView()
	{
		yield return new WaitForSeconds(8);
		// The flag is forced here, so after 8 seconds the main view opens whether or not an ad
		// arrived, unless it has already opened.
		isInterstitialFailedToLoadInTime=true;
		CloseInitializationViewMethod();
	}

}
