/*
 * Reports a touch only on the frame the first finger goes down.
 */
using UnityEngine;

public class MobileInput : IUserInput {

	public bool IsTouch()
	{
		if(Input.touchCount>0 && Input.GetTouch(0).phase==TouchPhase.Began)
			return true;
		return false;
	}
	
}
