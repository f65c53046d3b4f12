/*
 * Reports a touch on the frame the left mouse button is released.
 */
using UnityEngine;

public class StandloneInput : IUserInput {

	public bool IsTouch()
	{
		if(Input.GetMouseButtonUp(0))
			return true;
		return false;
	}
	
}
