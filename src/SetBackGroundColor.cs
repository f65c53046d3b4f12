/*
 * Colors this object's UI Image with the current theme entry and fades it to the newly chosen one
 * on each UIManager theme change; OnDisable removes the handler that OnEnable adds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetBackGroundColor : MonoBehaviour {
	
	public List<Color> bgColors;
	
	public Image image;
	
	public SetBackGroundColor()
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
		// selectedColorIndex must be 0 to 3, matching the four colors added by the constructor.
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
		// For a time of 0.3, rate is about 3.33, so i passes 1 after roughly 0.3 seconds of
		// frames.
		float rate = 1.0f / time;
		Color currentColor = image.color;
		while (i < 1) {
			i += rate * Time.deltaTime;
			image.color = Color.Lerp(currentColor, bgColors[UIManager.Instance.selectedColorIndex], i);
			yield return 0;
		}
	}

}
