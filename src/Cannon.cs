/*
 * Turns the cannon and its laser together according to level settings, registers the fire, bomb
 * and laser commands when a game starts, and spawns projectiles from the muzzle. Static
 * GameManager events drive its state, and a StaticBalls collider reaching the cannon ends the
 * game.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour {
	public GameObject ball;
	public Animator cannonAnimator;
	public Transform fireBallInitPosition;
	public float ballSpeed=1.0f;
	public Laser laser;
	IRotator thisRotator;
	IRotator laserRotator;
	
	// Update is called once per frame
	void Update () {
		// Both rotators are set together, but only thisRotator is checked here; game over clears
		// just thisRotator, which also stops the laser.
		if(thisRotator!=null)
		{
			thisRotator.Rotate();
			laserRotator.Rotate();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("StaticBalls"))
		{
			GameManager.RaiseOnGameOver();
		}
	}
	
	#region GameEvents
	
	void OnEnable()
	{
		GameManager.onGameStart+=GameManager_onGameStart;
		GameManager.onGameOver+=GameManager_onGameOver;
		GameManager.onSubLevelChanged+=GameManager_onSubLevelChanged;
	}

	void GameManager_onSubLevelChanged (SubLevelDetails level)
	{
		if(level.isCannonRotating)
		{
			// A sub-level change swaps the rotation settings without resetting the angle, unlike
			// game start.
			SetRotator(new SimpleRotator(transform,level.cannonRotationDirection,level.cannonRotationSpeed));
			SetLaserRotator(new SimpleRotator(laser.transform,level.cannonRotationDirection,level.cannonRotationSpeed));
		}
		else
		{
			thisRotator=null;
			laserRotator=null;
		}
	}
	
	void GameManager_onGameStart(MainLevelDetails level)
	{
		// Each command wraps this cannon, so input reaches FireBall, FireBomb or FireLaser through
		// CommandInvoker.
		CommandInvoker.Instance.SetCommand(CommandNames.FireCommand,new FireCommand(this));
		CommandInvoker.Instance.SetCommand(CommandNames.FireBomb,new BombFireCommand(this));
		CommandInvoker.Instance.SetCommand(CommandNames.FireLaser,new LaserFireCommand(this));
		if(level.isCannonRotating)
		{
			SetRotator(new SimpleRotator(transform,level.cannonRotationDirection,level.cannonRotationSpeed));
			SetLaserRotator(new SimpleRotator(laser.transform,level.cannonRotationDirection,level.cannonRotationSpeed));
		}
		else
		{
			thisRotator=null;
			laserRotator=null;
		}
		// The angles are reset after the rotators are chosen, so every game starts from zero
		// rotation for both the cannon and the laser.
		transform.eulerAngles=Vector3.zero;
		laser.transform.eulerAngles=Vector3.zero;
	}
	
	void OnDisable()
	{
		GameManager.onGameStart-=GameManager_onGameStart;
		GameManager.onGameOver-=GameManager_onGameOver;
		GameManager.onSubLevelChanged-=GameManager_onSubLevelChanged;
	}
	
	public void SetRotator(IRotator rotator)
	{
		thisRotator=rotator;
	}
	
	public void SetLaserRotator(IRotator rotator)
	{
		laserRotator=rotator;
	}
	
	public void FireBall()
	{
		GameObject go=Instantiate(ball,fireBallInitPosition.position,Quaternion.identity) as GameObject;
		Ball firedBall=go.GetComponent<Ball>();
		// The impulse goes along the cannon's current up axis and is scaled by ballSpeed; the ball
		// is then turned to face that same axis.
		firedBall.thisRigidbody.AddForce(transform.up*ballSpeed,ForceMode2D.Impulse);
		firedBall.transform.up=transform.up;
		cannonAnimator.SetTrigger("Fire");
		GameManager.RaiseOnBallFired();
	}
	
	public void FireBomb()
	{
		// Unlike FireBall, this applies no force and raises no fired event.
		GameObject bombBall=Instantiate(GameManager.Instance.bombBall,fireBallInitPosition.position,Quaternion.identity) as GameObject;
		bombBall.transform.up=transform.up;
	}
	
	public void FireLaser()
	{
		laser.ExecutePower();
	}
	
	void GameManager_onGameOver()
	{
		thisRotator=null;
		// Only the fire command is removed; the bomb and laser commands stay registered.
		CommandInvoker.Instance.RemoveCommand(CommandNames.FireCommand);
	}

	void ShowGameFailed ()
	{
		GameManager.Instance.StopSubLevelCoroutine();
		UIManager.Instance.gameStateView.ShowView(GameManager.Instance.currentLevel.levelNo,false);
	}

	IEnumerator WaitAndActiveView ()
	{
		yield return new WaitForSeconds(2);
		// After a 2-second pause, the gameplay objects go in the second list and ShowGameFailed is
		// passed as the last argument.
		UIManager.Instance.fadeView.ShowView(new System.Collections.Generic.List<GameObject>(),new System.Collections.Generic.List<GameObject>(){UIManager.Instance.gamePlayView.gameObject,UIManager.Instance.gamePlay},null,ShowGameFailed);
	}

	#endregion
}
