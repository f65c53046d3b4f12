using UnityEngine;
using System.Collections;
using System.Net;

public class InternetChecker : MonoBehaviour {

	private const bool allowCarrierDataNetwork = true;
	private const float waitingTime = 5.0f;

	public static InternetChecker Instance;

	private Ping ping;
	private float pingStartTime;
	private string pingAddress="8.8.8.8";
	
	/// <summary>
	/// Polls the ping every frame for up to waitingTime seconds of unscaled time, so pausing with
	/// timeScale does not stretch the wait.
	/// </summary>
	IEnumerator ConnectionUpdate (System.Action internetAction,bool showPopup)
	{
		// Each check follows its own ping, even when a later call replaces the shared one.
		Ping ping=this.ping;
		float pingStartTime=this.pingStartTime;
		while(true)
		{
			if(ping!=null)
			{
				bool stopCheck = true;
				// Once the ping completes, the action runs; any reply counts as being online.
				if (ping.isDone)
				{
					internetAction();
				}
				else if (Time.unscaledTime - pingStartTime < waitingTime)
				{
					stopCheck = false;
				}
				else
				{
					// On timeout the action is never run; the popup shows only if asked for.
					if(showPopup)
					UIManager.Instance.noInternetPopup.ShowView();
				}
				if (stopCheck)
				{
					ping = null;
					yield break;
				}
			}
			yield return null;
		}
	}
	
	void Awake()
	{
		Instance=this;
	}
	public void DoInternetActivity(System.Action internetAction,bool showPopup)
	{
		bool internet;
		switch(Application.internetReachability)
		{
		case NetworkReachability.ReachableViaLocalAreaNetwork://User is using WiFi
			internet=true;
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork://User is using Dataplan or 3G
			internet=true;
			break;
		default:
			internet=false;
			break;
		}
		// Offline without a popup request, the code still goes on to ping.
		if(!internet && showPopup)
		{
			UIManager.Instance.noInternetPopup.ShowView();
			return;
		}
		
		try
		{
			// The name is looked up in the background, so a slow resolver does not hold up the game;
			// the ping goes to the address the last lookup found, or to a fixed one.
			System.Net.Dns.BeginGetHostAddresses("www.facebook.com",OnHostLookedUp,null);
		}
		catch(System.Exception)
		{
			pingAddress=null;
		}
		print("Ip of facebook : "+pingAddress);
		if(pingAddress==null){
			print("resetting ping");
			pingAddress="8.8.8.8";
		}
		ping=new Ping(pingAddress);
		pingStartTime = Time.unscaledTime;
		StartCoroutine(ConnectionUpdate(internetAction,showPopup));
	}

	void OnHostLookedUp(System.IAsyncResult lookup)
	{
		try
		{
			pingAddress=System.Net.Dns.EndGetHostAddresses(lookup)[0].ToString();
		}
		catch(System.Exception)
		{
		}
	}
}
