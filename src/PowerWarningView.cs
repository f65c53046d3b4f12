/*
 * Warning banner that fades in over 0.25 s, holds for 1 s, fades out over 0.25 s and then
 * deactivates itself; each enable restarts this sequence.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerWarningView : BaseView {

	public Text PowerWarningText;

	public CanvasGroup canvasGroup;

	public override void OnEnable ()
	{
		StartCoroutine (FadeWarrnig ());
	}

	
	/// <summary>
	/// Each frame, i grows by deltaTime/time. At 60 fps with time 0.25, that is about 0.067 per
	/// frame, so roughly 15 frames. Lerp clamps i above 1, so the last alpha equals to. Both fades
	/// and the hold use scaled time.
	/// </summary>
	IEnumerator FadeAlpha(float time, float from, float to)
	{
		float i = 0.0f;
		float rate = 1.0f/time;
		while (i < 1.0f)
		{
			i += rate * Time.deltaTime;
			canvasGroup.alpha = Mathf.Lerp(from, to, i);
			
			yield return 0;
		}
	}
	
	
	IEnumerator FadeWarrnig()	
	{	
		
		yield return StartCoroutine(FadeAlpha(0.25f, 0, 1));
		
		yield return new WaitForSeconds(1f);
		
		yield return StartCoroutine(FadeAlpha(0.25f, 1, 0));
		
		gameObject.SetActive(false);
	}



}
