/*
 * Colors this button's Text with a darker theme shade and fades it to the new shade when UIManager
 * signals a theme change; the handler is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetButtonTexColor : MonoBehaviour {
	
	List<Color> bgColors;
	
	Text text;
	
	public SetButtonTexColor()
	{
		bgColors = new List<Color>();
		bgColors.Add(new Color(186.0f / 255, 63.0f / 255, 49.0f / 255));
		bgColors.Add(new Color(33.0f / 255, 98.0f / 255, 93.0f / 255));
		bgColors.Add(new Color(100.0f / 255, 66.0f / 255, 68.0f / 255));
		bgColors.Add(new Color(78.0f / 255, 92.0f / 255, 112.0f / 255));
	}
	
	void OnEnable()
	{
		text = GetComponent<Text>();
		text.color = bgColors[UIManager.Instance.selectedColorIndex];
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
		// Example: at 60 frames per second each step adds about 3.33/60, roughly 0.056, so the
		// loop runs about 18 frames.
		float rate = 1.0f / time;
		Color currentColor = text.color;
		while (i < 1) {
			i += rate * Time.deltaTime;
			text.color = Color.Lerp(currentColor, bgColors[UIManager.Instance.selectedColorIndex], i);
			yield return 0;
		}
	}
}
