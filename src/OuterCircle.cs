/*
 * Spins the circle according to level settings: the angle resets to zero on game start, the
 * rotator is swapped on a sub-level change and cleared on game over. Disabling the circle also
 * destroys its attached children.
 */
using UnityEngine;

public class OuterCircle : MonoBehaviour {

	IRotator thisRotator;
	void Awake()
	{
	}
	
	// Update is called once per frame
	void Update () {
		if(thisRotator!=null)
			thisRotator.Rotate();
	}
	
	public void SetRotator(IRotator rotator)
	{
		thisRotator=rotator;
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
		if(level.isCircleRotating)
			SetRotator(new SimpleRotator(transform,level.circleRotationDirection,level.circleRotationSpeed));
		else
			thisRotator=null;
	}
	
	void GameManager_onGameOver()
	{
		thisRotator=null;
	}
	
	void GameManager_onGameStart(MainLevelDetails level)
	{
		if(level.isCircleRotating)
			SetRotator(new SimpleRotator(transform,level.circleRotationDirection,level.circleRotationSpeed));
		else
			thisRotator=null;
		transform.eulerAngles=Vector3.zero;
	}
	
	void OnDisable()
	{
		GameManager.onGameStart-=GameManager_onGameStart;
		GameManager.onGameOver-=GameManager_onGameOver;
		GameManager.onSubLevelChanged-=GameManager_onSubLevelChanged;
		ClearAllBalls();
	}
	
	void ClearAllBalls()
	{
		// The loop starts at index 1, so the first child is kept. Destroy takes effect at frame
		// end, so childCount and the indices stay stable during the loop.
		for(int i=1;i<transform.childCount;i++)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	#endregion
	
}
