/*
 * Sets the assigned camera's background to the light theme color on enable and fades it toward the
 * new entry when the theme changes. The camera comes from the thisCamera field, not GetComponent,
 * so it must be assigned before the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SetCameraBackGroundColor : MonoBehaviour {
	public List<Color> bgColors;

	public Camera thisCamera;

	public SetCameraBackGroundColor()
	{
		bgColors = new List<Color>();
		bgColors.Add(new Color(236.0f / 255, 76.0f / 255, 55.0f / 255));
		bgColors.Add(new Color(86.0f / 255, 142.0f / 255, 138.0f / 255));
		bgColors.Add(new Color(150.0f / 255, 123.0f / 255, 124.0f / 255));
		bgColors.Add(new Color(128.0f / 255, 137.0f / 255, 156.0f / 255));
	}

	void OnEnable()
	{
		thisCamera.backgroundColor = bgColors[UIManager.Instance.selectedColorIndex];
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
		Color currentColor = thisCamera.backgroundColor;
		while (i < 1) {
			i += rate * Time.deltaTime;
			// Each frame reads the current selection, so the fade ends on whatever color is
			// selected when i reaches 1.
			thisCamera.backgroundColor = Color.Lerp(currentColor, bgColors[UIManager.Instance.selectedColorIndex], i);
			yield return 0;
		}
	}
}
