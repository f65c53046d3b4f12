/*
 * Tints this object's Image with a darker variant of the theme palette and fades to the newly
 * selected variant over about 0.3 seconds on each UIManager theme change. OnEnable reacquires the
 * Image, overwriting the public field, before applying the color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetDarkBackGroundColor : MonoBehaviour {
	
	public List<Color> bgColors;
	
	public Image image;
	
	public SetDarkBackGroundColor()
	{
		bgColors = new List<Color>();
		bgColors.Add(new Color(186.0f / 255, 63.0f / 255, 49.0f / 255));
		bgColors.Add(new Color(36.0f / 255, 104.0f / 255, 99.0f / 255));
		bgColors.Add(new Color(114.0f / 255, 80.0f / 255, 82.0f / 255));
		bgColors.Add(new Color(87.0f / 255, 101.0f / 255, 120.0f / 255));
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
		StartCoroutine(FadeColor(0.3f));
	}
	
	IEnumerator FadeColor(float time)
	{
		float i = 0.0f;
		// The duration becomes a per-second rate; a time of 0 gives infinity, so i jumps past 1
		// and the fade completes in one frame.
		float rate = 1.0f / time;
		Color currentColor = image.color;
		while (i < 1) {
			i += rate * Time.deltaTime;
			image.color = Color.Lerp(currentColor, bgColors[UIManager.Instance.selectedColorIndex], i);
			yield return 0;
		}
	}
	
	int GetValue(int no1, int no2)
	{
		return no2 % no1 == 0 ? (no2 / no1) : GetValue((no2 / no1) * no1, no2);
	}

}
