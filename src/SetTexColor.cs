/*
 * Colors this object's Text with the light theme palette and fades to the new entry on theme
 * change, unlike SetButtonTexColor, which uses the darker shades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetTexColor : MonoBehaviour {
	
	public List<Color> bgColors;
	
	Text text;
	
	public SetTexColor()
	{
		bgColors = new List<Color>();
		bgColors.Add(new Color(236.0f / 255, 76.0f / 255, 55.0f / 255));
		bgColors.Add(new Color(86.0f / 255, 142.0f / 255, 138.0f / 255));
		bgColors.Add(new Color(150.0f / 255, 123.0f / 255, 124.0f / 255));
		bgColors.Add(new Color(128.0f / 255, 137.0f / 255, 156.0f / 255));
	}
	
	void OnEnable()
	{
		// The Text must be on this same GameObject; GetComponent is called again on each enable.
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
		float rate = 1.0f / time;
		Color currentColor = text.color;
		while (i < 1) {
			i += rate * Time.deltaTime;
			// i jumps past 1 on the last frame; Lerp clamps it, so the final color is exactly the
			// target.
			text.color = Color.Lerp(currentColor, bgColors[UIManager.Instance.selectedColorIndex], i);
			yield return 0;
		}
	}

}
