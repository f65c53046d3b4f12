/*
 * Main menu screen. It localizes labels, reflects the purchase and mute state, and sends each
 * button to another view through the shared fade transition. OnEnable subscribes to the back event
 * and to data-fetch events, and OnDisable removes the same handlers, so they run only while the
 * menu is active. Menu music fades in on every enable except the first. Play first checks the game
 * lock, then fades to gameplay with StartLevel attached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using SmartLocalization;

public class MainView : BaseView {

	public Texture2D Icon;

	public Button shop;

	public Image badge;

	public Image muteButton;

	public Sprite muteOnImage;

	public Sprite muteOffImage;

	public GameObject inviteButton;

	public GameObject trophyButton;

	public Text Title;

	public Text PlayButton;

	public Text ShopButton;
	
	public Text ShareButton;
	
	public Text RateButton;

	public Text LevelsButton;
	
	public Text InviteButton;

	public Text TrophyButton;

	/// <summary>
	/// Only the first OnEnable skips the menu music fade.
	/// </summary>
	bool isFirstTime = true;
	
	public override void OnEnable ()
	{

		if (isFirstTime) {

			isFirstTime = false;
		} else {

			SoundFadeManager.Instance.Fade (SoundFadeManager.Instance.menuLoop, 1f, true);
		}

		// The screen is logged only when an analytics instance exists.
		if (GoogleAnalyticsV3.instance) {

			GoogleAnalyticsV3.instance.LogScreen("Main Screen");
		}

		UIManager.onBack += OnBack;

		// SetButtons runs again whenever data is fetched; the start-up ad check runs when data is
		// fetched from the network.
		DataManager.Datafetched += SetButtons;
		
		DataManager.DataFetchedFromInternet +=ShowAdOnStart;
	}

	public void OnLanguageChanged(){

		Title.text = LanguageManager.Instance.GetTextValue("TAFU");

		PlayButton.text = LanguageManager.Instance.GetTextValue("PLAY");
		
		ShopButton.text = LanguageManager.Instance.GetTextValue("SHOP");

		ShareButton.text = LanguageManager.Instance.GetTextValue("Share");

		RateButton.text = LanguageManager.Instance.GetTextValue("Rate");
		
		InviteButton.text = LanguageManager.Instance.GetTextValue("Free");

		TrophyButton.text = LanguageManager.Instance.GetTextValue("Trophy");

		LevelsButton.text = LanguageManager.Instance.GetTextValue("Levels");

		SetButtons();
	}

	/// <summary>
	/// Handles only the muted case; when not muted, the sprite is left unchanged.
	/// </summary>
	public void SetMute(){

		if(DataManager.Instance.gameData.IsMute){

			SoundFadeManager.Instance.Mute();

			muteButton.sprite = muteOnImage;
		}
	}

	public void ShowAdOnStart(){

		if (DataManager.Instance.gameData.ShowAdOnStart) {

			AdmobAdManager.Instance.MustShowIntertitial();
		}
	}

	/// <summary>
	/// For an unlimited purchase, shows the localized badge texture as a sprite covering the whole
	/// texture with a centred pivot, hides shop and invite, and shows the trophy. Otherwise the
	/// buttons are left as they are. The mute state is applied in both cases.
	/// </summary>
	public void SetButtons(){

		if(DataManager.Instance.gameData.IsUnlimitedBLPurchased){

			badge.gameObject.SetActive(true);
			
			Texture2D texture = LanguageManager.Instance.GetTexture("Thankyou Badge") as Texture2D;
			
			badge.sprite = Sprite.Create(texture, new Rect(0f,0f,texture.width,texture.height),new Vector2(0.5f,0.5f));
						
			shop.gameObject.SetActive(false);			
			
			inviteButton.SetActive(false);
			
			trophyButton.SetActive(true);
		}

		SetMute ();
	}

	public override void OnDisable ()
	{
		UIManager.onBack -= OnBack;

		DataManager.Datafetched -= SetButtons;

		DataManager.DataFetchedFromInternet -=ShowAdOnStart;
	}

	private void StartLevel(){

		// The level list is indexed one past the current level, so CurrentLevel 0 starts
		// gameLevels[1].
		GameManager.Instance.currentLevelIndex = DataManager.Instance.gameData.CurrentLevel;
		
		GameManager.RaiseOnGameStart (DataManager.Instance.gameLevels [GameManager.Instance.currentLevelIndex + 1]);
	}

	public void OnPlay(){

		// When the lock check returns true, nothing else happens.
		if (UIManager.Instance.ShowGameLockIfCannotPlay(gameObject)) return;
		// Fades in the gameplay objects, fades out this menu, and passes StartLevel to the fade
		// view.
		UIManager.Instance.fadeView.ShowView(new List<GameObject>() {UIManager.Instance.gamePlay, UIManager.Instance.gamePlayView.gameObject}, new List<GameObject>() {gameObject}, StartLevel, null);

		UIManager.Instance.ChangeTheme();
	}

	/// <summary>
	/// Chooses the sprite and the sound call from the current IsMute value.
	/// </summary>
	public void OnMuteButton(){

		if(DataManager.Instance.gameData.IsMute){

			muteButton.sprite = muteOffImage;

			SoundFadeManager.Instance.UnMute();
		}
		else {

			muteButton.sprite = muteOnImage;

			SoundFadeManager.Instance.Mute();
		}
	}

	public void OnLanguageChangeClicked(){

		UIManager.Instance.languagePopupView.ShowView();
	}

	public void OnTrophy(){

		UIManager.Instance.thanksPopupView.ShowView();
	}

	public void OnRemoveAds(){

		IAPManager.Instance.OnPurchaseItem("remove_ad");
	}

	public void OnInviteToPowerUp(){

		UIManager.Instance.inviteFriendMinLimit.isFBRequestWarning = true;

		UIManager.Instance.inviteFriendMinLimit.ShowView();
	}

	
	/// <summary>
	/// Android only. Writes Icon as a PNG to persistent storage, then builds an ACTION_SEND intent
	/// with subject, title and text extras. The image is attached as a stream only if the file
	/// exists, and the intent is started from the current activity.
	/// </summary>
	private void Share(){

		byte[] bytes =Icon.EncodeToPNG();

		string destination = Application.persistentDataPath +"/MyImage.png";

		File.WriteAllBytes(destination,bytes);

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

		string subject = "https://play.google.com/store/apps/details?id=tafu.games";
		string title = "TAFU ";
		string text = "Come Play this great game!!! Download from here : https://play.google.com/store/apps/details?id=tafu.games";
		
		intentObject.Call<AndroidJavaObject>
			("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		intentObject.Call<AndroidJavaObject>

			("setType", "image/*");
		
		intentObject.Call<AndroidJavaObject>
			
			("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		
		intentObject.Call<AndroidJavaObject>
			
			("putExtra",intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		
		intentObject.Call<AndroidJavaObject>
			
			("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
		
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

		AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
		
		AndroidJavaObject fiObject = new AndroidJavaObject("java.io.File",destination);
		
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fiObject);

		bool fileExist = fiObject.Call<bool>("exists");

		Debug.Log("File exist : " +fileExist);

		if (fileExist) {
			
			intentObject.Call<AndroidJavaObject>
				("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		}

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		currentActivity.Call("startActivity", intentObject);
	}

	/// <summary>
	/// Share runs through the internet checker rather than directly.
	/// </summary>
	public void OnShare(){
		
		InternetChecker.Instance.DoInternetActivity(Share, true);
	}

	/// <summary>
	/// Opens the store page only on Android mobile; on other platforms it does nothing.
	/// </summary>
	public void OnRate(){
		
		if (Application.isMobilePlatform && Application.platform == RuntimePlatform.Android) {
			

			Application.OpenURL("https://play.google.com/store/apps/details?id=tafu.games");
		}
	}

	public void OnShop(){

		UIManager.Instance.fadeView.ShowView(new List<GameObject>() {UIManager.Instance.shopView.gameObject}, new List<GameObject>() {gameObject}, null, null);
	}

	public void OnLevels(){

		UIManager.Instance.fadeView.ShowView(new List<GameObject>() {UIManager.Instance.levelSelectionView.gameObject}, new List<GameObject>() {gameObject}, null, null);
	}

	/// <summary>
	/// Back on the main menu quits the application.
	/// </summary>
	public void OnBack(){

		Application.Quit ();
	}

}
