/*
 * Help popup that offers free power-ups by inviting friends, or the shop. When the stored
 * invitation day differs from today, it shows the minimum-invites warning with the required friend
 * count; otherwise it shows the remaining-invites popup. Either way, the popup hides itself
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

public class PopupMenu : PopupView {

	public Text StuckText;

	public Text FreePowerUpsText;

	public Text InviteFriendsText;

	public Text YouWantMoreText;

	public Text ShopText;

	public void OnFBInvite(){

		// Compares the whole date, stored as a count of days.
		if (PlayerPrefs.GetInt("fbInvitationDate", 0)	!= Extensions.TodayInDays()) {

			// The warning flag and text are set after ShowView, so that popup's OK button opens
			// the friend selector.
			UIManager.Instance.inviteFriendMinLimit.ShowView ();

			UIManager.Instance.inviteFriendMinLimit.isFBRequestWarning = true;

			UIManager.Instance.inviteFriendMinLimit.PopupText.text = LanguageManager.Instance.GetTextValue("You must invite at least")+" "+ DataManager.Instance.gameData.NoOfFriendsToInviteForReward +" "+  LanguageManager.Instance.GetTextValue("friends");
		
		} else {

			UIManager.Instance.invitesRemainingPopupView.ShowView();
		}

		HideView();
	}

	public void OnShop(){
		
		// Fades the shop in over this popup, then also hides the popup.
		UIManager.Instance.fadeView.ShowView(new List<GameObject>() {UIManager.Instance.shopView.gameObject}, new List<GameObject>() {gameObject}, null, null);

		HideView();
	}

	public void OnLanguageChanged(){

		FreePowerUpsText.text =  LanguageManager.Instance.GetTextValue("FREE")+" "+LanguageManager.Instance.GetTextValue("Power Ups");
		
		InviteFriendsText.text = LanguageManager.Instance.GetTextValue("Invite Your friends");

		OkButtonText.text = LanguageManager.Instance.GetTextValue("Ok");

		ShopText.text = LanguageManager.Instance.GetTextValue("SHOP");

		StuckText.text = LanguageManager.Instance.GetTextValue("Stuck?");

		YouWantMoreText.text = LanguageManager.Instance.GetTextValue("You want more?");
	}
}
