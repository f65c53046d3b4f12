/*
 * Tutorial message view that hides itself two seconds after each enable; its touch handler only
 * logs, so a touch never closes it early.
 */
using UnityEngine;
using System.Collections;

public class FirstMessageTouch : BaseView, ITutorialTouchEffect {
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		StartCoroutine(FadeOut());
	}
	
	//ITutorialTouchEffect implementation Start
	public void OnTouch()
	{
		Debug.Log("On Touch Called");
	}
	//ITutorialTouchEffect implementation End

	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(2);
		HideView();
	}
}
