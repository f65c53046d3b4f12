// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3): screens logged are only printed.
using System.Collections;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;

	void Awake()
	{
		instance = this;
	}

	public IEnumerator InitializationCoroutine()
	{
		yield break;
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics screen: " + title);
	}
}
