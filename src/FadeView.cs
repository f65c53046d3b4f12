using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Always-active overlay: fades to black, swaps the views, fades back. Runs on unscaled time, so it
/// also works while the game is paused.
/// </summary>
public class FadeView : BaseView {

	public CanvasGroup canvasGroup;

	const float fadeTime = 0.25f;

	public void ShowView(List<GameObject> show, List<GameObject> hide, System.Action first = null, System.Action last = null){

		StartCoroutine(ChangeViews(show, hide, first, last));
	}

	IEnumerator ChangeViews(List<GameObject> show, List<GameObject> hide, System.Action first, System.Action last){

		yield return StartCoroutine(FadeAlpha(fadeTime, 0, 1));

		foreach (GameObject go in hide) {

			go.SetActive(false);
		}

		foreach (GameObject go in show) {

			go.SetActive(true);
		}

		// Runs after the views are shown, so a view that listens to the event it raises is active.
		if (first != null) {

			first();
		}

		yield return StartCoroutine(FadeAlpha(fadeTime, 1, 0));

		if (last != null) {

			last();
		}
	}

	IEnumerator FadeAlpha(float time, float from, float to){

		float i = 0.0f;
		float rate = 1.0f/time;
		while (i < 1.0f) {

			i += rate * Time.unscaledDeltaTime;
			canvasGroup.alpha = Mathf.Lerp(from, to, i);
			yield return 0;
		}
	}
}
