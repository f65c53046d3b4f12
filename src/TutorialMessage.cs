/*
 * Forwards its touch to the ITutorialTouchEffect component on the same GameObject, which must be
 * present; its other methods are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMessage : BaseView {
	
	public Text tutorialMessage;
	
	public void OnTouch()
	{
		GetComponent<ITutorialTouchEffect>().OnTouch();
	}
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	void FixedUpdate()
	{
	}
		
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	void OnDestroy()
	{
	}
}
