/*
 * Turns a transform about the z axis by direction value × speed × frame time each call, but only
 * while GameManager reports the game running.
 */
using UnityEngine;

public class SimpleRotator :IRotator
{
	public Transform thisTransform;
	public RotationDirection rotationDirection;
	public float movementSpeed;
	
	public SimpleRotator(Transform transform,RotationDirection rDirection,float movementSpeed)
	{
		thisTransform=transform;
		rotationDirection=rDirection;
		this.movementSpeed=movementSpeed;
	}
	
	public  void Rotate()
	{
		if(GameManager.Instance.isGameRunning)
		thisTransform.Rotate(-Vector3.forward,((int)rotationDirection)*movementSpeed*Time.deltaTime);
	}
	
}
