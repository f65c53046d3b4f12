/*
 * Final tutorial message: after two seconds, or immediately on touch, it fades to the game-result
 * screen and hides itself; the result is failed if the score is below the level's ball total, else
 * success.
 */
using UnityEngine;
using System.Collections;

public class ThirdMessageTouch : BaseView, ITutorialTouchEffect
	{
		
		int touchCount;
		Coroutine cr;
		
		public override void OnEnable ()
		{
			base.OnEnable ();
			cr = StartCoroutine(FadeOut());
		}
		
		void GotoGameState()
		{
			// For example, a score of 7 with 10 balls shows failed; 10 of 10 shows success.
			if(GameManager.Instance.currentScore < GameManager.Instance.currentLevel.totalNoOfBalls)
			{
				ChangeScreen(
			    UIManager.Instance.gamePlayView.ShowGameFailed);
			}
			else
			{
				ChangeScreen(UIManager.Instance.gamePlayView.ShowGameSuccess);
			}
		}
		
		void ChangeScreen(System.Action action)
	{
		UIManager.Instance.fadeView.ShowView(new System.Collections.Generic.List<GameObject>(),
		                                     new System.Collections.Generic.List<GameObject> {UIManager.Instance.gamePlayView.gameObject, UIManager.Instance.gamePlay},
		                                     null,
			                                 action);
	}
		
		//ITutorialTouchEffect implementation Start
		public void OnTouch()
		{
			Debug.Log("On Touch Called");
			// Stopping the timer first keeps FadeOut from requesting the result screen a second
			// time.
			StopCoroutine(cr);
			GotoGameState();
			HideView();	
		}
		//ITutorialTouchEffect implementation End
		
		IEnumerator FadeOut()
		{
			yield return new WaitForSeconds(2);
			GotoGameState();
			HideView();	
		}
	}
