/*
 * Applies the light theme color to this object's SpriteRenderer, not a UI Image, and fades to the
 * new color over about 0.3 seconds when UIManager announces a theme change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetOuterCircleBackGroundColor : MonoBehaviour {	
	public List<Color> bgColors;
	
	public SpriteRenderer image;
	
	public SetOuterCircleBackGroundColor()
	{
		bgColors = new List<Color>();
		bgColors.Add(new Color(236.0f / 255, 76.0f / 255, 55.0f / 255));
		bgColors.Add(new Color(86.0f / 255, 142.0f / 255, 138.0f / 255));
		bgColors.Add(new Color(150.0f / 255, 123.0f / 255, 124.0f / 255));
		bgColors.Add(new Color(128.0f / 255, 137.0f / 255, 156.0f / 255));
	}
	
	void OnEnable()
	{
		// Replaces any Inspector-assigned value with the SpriteRenderer on this same GameObject.
		image = GetComponent<SpriteRenderer>();
		image.color = bgColors[UIManager.Instance.selectedColorIndex];
		// Subscribing here and removing in OnDisable keeps the handler count at one per active
		// instance.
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
		Color currentColor = image.color;
		while (i < 1) {
			i += rate * Time.deltaTime;
			image.color = Color.Lerp(currentColor, bgColors[UIManager.Instance.selectedColorIndex], i);
			yield return 0;
		}
	}

}
