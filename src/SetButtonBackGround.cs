/*
 * Applies the light theme palette to this object's Image on enable and animates to the new entry
 * whenever UIManager raises a theme change, unsubscribing on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetButtonBackGround : MonoBehaviour {
	
	public List<Color> bgColors;
	
	Image image;
	
	public SetButtonBackGround()
	{
		bgColors = new List<Color>();
		bgColors.Add(new Color(236.0f / 255, 76.0f / 255, 55.0f / 255));
		bgColors.Add(new Color(86.0f / 255, 142.0f / 255, 138.0f / 255));
		bgColors.Add(new Color(150.0f / 255, 123.0f / 255, 124.0f / 255));
		bgColors.Add(new Color(128.0f / 255, 137.0f / 255, 156.0f / 255));
	}
	
	void OnEnable()
	{
		image = GetComponent<Image>();
		image.color = bgColors[UIManager.Instance.selectedColorIndex];
		UIManager.onThemeColorChange += UIManager_onThemeColorChange;
	}
	
	void OnDisable()
	{
		UIManager.onThemeColorChange -= UIManager_onThemeColorChange;
	}
	
	void UIManager_onThemeColorChange (int colorIndex)
	{
		// FadeColor reads the target from UIManager.Instance.selectedColorIndex on every frame, so
		// it aims at the latest selection.
		StartCoroutine(FadeColor(0.3f));
	}
	
	IEnumerator FadeColor(float time)
	{
		float i = 0.0f;
		float rate = 1.0f / time;
		Color currentColor = image.color;
		while (i < 1) {
			i += rate * Time.deltaTime;
			// Lerp clamps t, so a final i slightly above 1 still yields exactly the target color.
			image.color = Color.Lerp(currentColor, bgColors[UIManager.Instance.selectedColorIndex], i);
			yield return 0;
		}
	}

}
