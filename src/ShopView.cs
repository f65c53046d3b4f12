/*
 * Shop screen. It localizes its labels, copying one Buy label and one Remove Ads label into five
 * slots each, and passes product IDs to the purchase manager. ShowView records whether the shop
 * was opened from gameplay. Back then either resumes the game and hides, or fades back to the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

public class ShopView : BaseView {

	public Text InviteFriendText;

	public Text FreeText;

	public Text RemoveAdsText1;
	
	public Text RemoveAdsText2;
	
	public Text RemoveAdsText3;
	
	public Text RemoveAdsText4;

	public Text RemoveAdsText5;
	
	public Text BuyText;
	
	public Text BuyText1;
	
	public Text BuyText2;
	
	public Text BuyText3;
	
	public Text BuyText4;

	public Text BuyText5;
	
	public Text ShopText;
	
	public Text PowerUpText;

	/// <summary>
	/// Set only by ShowView and kept until the next ShowView call.
	/// </summary>
	bool isFromGamePlay = false;


	/// <summary>
	/// Does nothing, replacing the base class Start.
	/// </summary>
	public override void Start ()
	{

	}

	public override void OnEnable(){

		UIManager.onBack += OnBack;
	}

	public override void OnDisable(){

		UIManager.onBack -= OnBack;
	}

	public void OnLanguageChanged(){

		FreeText.text = LanguageManager.Instance.GetTextValue("Free");

		BuyText.text = LanguageManager.Instance.GetTextValue("Buy");

		BuyText1.text = BuyText.text;

		BuyText2.text = BuyText.text;

		BuyText3.text = BuyText.text;

		BuyText4.text = BuyText.text;

		BuyText5.text = BuyText.text;

		RemoveAdsText1.text = LanguageManager.Instance.GetTextValue("Remove")+"\n"+LanguageManager.Instance.GetTextValue("Ads");

		RemoveAdsText2.text = RemoveAdsText1.text;

		RemoveAdsText3.text = RemoveAdsText1.text;

		RemoveAdsText4.text = RemoveAdsText1.text;

		RemoveAdsText5.text = RemoveAdsText1.text;

		InviteFriendText.text = LanguageManager.Instance.GetTextValue("Invite Your friends");

		ShopText.text = LanguageManager.Instance.GetTextValue("SHOP");

		PowerUpText.text = LanguageManager.Instance.GetTextValue("Power Ups");
	}

	public void OnBack(){
		
		// From gameplay: restores the time scale and clears the pause flag before hiding, so play
		// continues.
		if (isFromGamePlay) {
			
			Time.timeScale = 1f;
			
			GameManager.Instance.isPaused = false;
			
			HideView();
		}
		else {
			
			UIManager.Instance.fadeView.ShowView(new List<GameObject>() {UIManager.Instance.mainView.gameObject}, new List<GameObject>() {gameObject}, null, null);
		}
		
	}

	public void OnBuy(string product_ID){

		IAPManager.Instance.OnPurchaseItem (product_ID);
	}

	/// <summary>
	/// Records where the shop was opened from before the base class shows it; callers that omit the
	/// argument get main-menu behaviour on back.
	/// </summary>
	public void ShowView(bool isFromGamePlay = false){

		this.isFromGamePlay = isFromGamePlay;

		base.ShowView ();
	}

}
