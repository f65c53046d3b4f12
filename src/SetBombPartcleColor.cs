/*
 * Sets this renderer's material "_EmisColor" property to the theme color from UIManager on each
 * enable; it does not listen for later theme changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetBombPartcleColor : MonoBehaviour {
	
	public List<Color> bgColors;
	
	public SetBombPartcleColor()
	{
		bgColors = new List<Color>();
		bgColors.Add(new Color(236.0f / 255, 76.0f / 255, 55.0f / 255));
		bgColors.Add(new Color(86.0f / 255, 142.0f / 255, 138.0f / 255));
		bgColors.Add(new Color(150.0f / 255, 123.0f / 255, 124.0f / 255));
		bgColors.Add(new Color(128.0f / 255, 137.0f / 255, 156.0f / 255));
	}
	
	void OnEnable()
	{
		GetComponent<Renderer>().material.SetColor("_EmisColor", bgColors[UIManager.Instance.selectedColorIndex]);
	}

}
