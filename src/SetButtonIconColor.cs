/*
 * Gives this button icon's Image a darker theme shade, indexed like the light palettes, and fades
 * it to the new shade over about 0.3 seconds when UIManager reports a theme change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetButtonIconColor : MonoBehaviour {
	
	List<Color> bgColors;

	Image buttonIcon;
	
	public SetButtonIconColor()
	{
		// Four entries, so selectedColorIndex must stay within 0 to 3.
		bgColors = new List<Color>();
		bgColors.Add(new Color(186.0f / 255, 63.0f / 255, 49.0f / 255));
		bgColors.Add(new Color(33.0f / 255, 98.0f / 255, 93.0f / 255));
		bgColors.Add(new Color(100.0f / 255, 66.0f / 255, 68.0f / 255));
		bgColors.Add(new Color(78.0f / 255, 92.0f / 255, 112.0f / 255));
	}

	void OnEnable()
	{
		buttonIcon = GetComponent<Image>();
		buttonIcon.color = bgColors[UIManager.Instance.selectedColorIndex];
		UIManager.onThemeColorChange += UIManager_onThemeColorChange;
	}

	void OnDisable()
	{
		UIManager.onThemeColorChange -= UIManager_onThemeColorChange;
	}

	void UIManager_onThemeColorChange (int colorIndex)
	{
		StartCoroutine(FadeColor(0.3f));
	}

	IEnumerator FadeColor(float time)
	{
		float i = 0.0f;
		float rate = 1.0f / time;
		// The start color is captured once, so each frame blends from the same origin rather than
		// from the previous frame's result.
		Color currentColor = buttonIcon.color;
		while (i < 1) {
			i += rate * Time.deltaTime;
			buttonIcon.color = Color.Lerp(currentColor, bgColors[UIManager.Instance.selectedColorIndex], i);
			yield return 0;
		}
	}
}
