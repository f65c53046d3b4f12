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
			// Looking up the name already tests DNS; if that fails, a fixed address is pinged
			// instead.
			pingAddress=System.Net.Dns.GetHostAddresses("www.facebook.com")[0].ToString();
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
		// A new call overwrites the shared ping, so an earlier coroutine will then follow the new
		// ping.
		ping=new Ping(pingAddress);
		pingStartTime = Time.unscaledTime;
		StartCoroutine(ConnectionUpdate(internetAction,showPopup));
	}
}
