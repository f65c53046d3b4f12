/*
 * Tutorial message that hides itself two seconds after enabling; once one second has passed, a
 * touch cancels that timer and hides it immediately.
 */
using UnityEngine;
using System.Collections;

public class SecondMessageTouch : BaseView, ITutorialTouchEffect
{

	bool isTimeGone = false;
	Coroutine cr;

	public override void OnEnable ()
	{
		base.OnEnable ();
		// Reset on each enable so touches in the first second are ignored again.
		isTimeGone = false;
		cr = StartCoroutine(FadeOut());
	}

	//ITutorialTouchEffect implementation Start
	public void OnTouch()
	{
		Debug.Log("On Touch Called");
		if(isTimeGone)
		{
			Debug.Log("On Touch Called inside if");
			StopCoroutine(cr);
			HideView();	
		}
	}
	//ITutorialTouchEffect implementation End

	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(1);
		isTimeGone = true;
		yield return new WaitForSeconds(1);
		HideView();	
	}
}
