/*
 * Lock screen that offers inviting friends or buying the game; both the back event and the menu
 * button fade to the main menu. The back handler is subscribed only while the screen is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneTimeGameLock : BaseView {

	public override void OnEnable ()
	{
		UIManager.onBack += OnMenu;
	}

	public override void OnDisable ()
	{
		UIManager.onBack -= OnMenu;
	}

	public void OnMenu(){
		
		UIManager.Instance.fadeView.ShowView(new List<GameObject>() {UIManager.Instance.mainView.gameObject}, new List<GameObject>() {gameObject}, null, null);
	}

	public void OnInviteFriends(){

		FacebookManager.Instance.CallAppRequestAsFriendSelector ();
	}

	public void OnBuyTheGame(){

		IAPManager.Instance.OnPurchaseItem("buy_game");
	}
}
