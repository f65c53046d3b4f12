using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {

	public delegate void OnBack();
	public static event OnBack onBack;

	public delegate void OnThemeColorChange(int colorIndex);
	public static event OnThemeColorChange onThemeColorChange;

	public static UIManager Instance;

	/// <summary>
	/// Index into the four colours of every Set*Color palette.
	/// </summary>
	public int selectedColorIndex;

	public FadeView fadeView;
	public MainView mainView;
	public GamePlayView gamePlayView;
	public GameObject gamePlay;
	public GameStateView gameStateView;
	public ShopView shopView;
	public LevelSelectionView levelSelectionView;
	public InGameQuitPopup inGameQuitPopup;
	public PopupMenu popupMenuView;
	public LanguagePopup languagePopupView;
	public OneTimeGameLock oneTimeLockView;
	public PopupView noInternetPopup;
	public PopupView inviteFriendMinLimit;
	public PopupView invitesRemainingPopupView;
	public PopupView congratulationsPopup;
	public PopupView thanksPopupView;
	public PopupView purchaseCompleteView;
	public BaseView initializingPopup;

	// Level editor scene.
	public LevelView mainLevelView;
	public LevelView subLevelView;
	public LevelListView LevelListView;
	public AddDefaultBallView addDefaultBallView;
	public BaseView gameOverView;

	void Awake(){

		Instance = this;

		// Registered here, before DataManager.Start loads the saved language. The level editor
		// scene has none of these views.
		if (shopView != null) {

			LoadChoosenLanguage.LanguageChanged += mainView.OnLanguageChanged;
			LoadChoosenLanguage.LanguageChanged += shopView.OnLanguageChanged;
			LoadChoosenLanguage.LanguageChanged += gameStateView.OnLanguageChanged;
			LoadChoosenLanguage.LanguageChanged += popupMenuView.OnLanguageChanged;
			LoadChoosenLanguage.LanguageChanged += languagePopupView.OnLanguageChanged;
			LoadChoosenLanguage.LanguageChanged += inGameQuitPopup.OnLanguageChanged;
			LoadChoosenLanguage.LanguageChanged += levelSelectionView.OnLanguageChanged;
		}
	}

	void Update(){

		if (Input.GetKeyDown(KeyCode.Escape)) {

			RaiseOnBack();
		}
	}

	public static void RaiseOnBack(){

		if (onBack != null) {

			onBack();
		}
	}

	public static void RaiseOnThemeColorChange(int colorIndex){

		if (onThemeColorChange != null) {

			onThemeColorChange(colorIndex);
		}
	}

	public void ChangeTheme(){

		selectedColorIndex = (selectedColorIndex + 1) % 4;

		RaiseOnThemeColorChange(selectedColorIndex);
	}

	public void GamePlayDeActive(){

		gamePlay.SetActive(false);
	}

	/// <summary>
	/// When DataManager.CanPlayGames says no, fades from the given view to the lock screen and
	/// returns true; the caller then does not start the level.
	/// </summary>
	public bool ShowGameLockIfCannotPlay(GameObject from){

		if (DataManager.Instance.CanPlayGames()) {

			return false;
		}

		fadeView.ShowView(new List<GameObject>() {oneTimeLockView.gameObject}, new List<GameObject>() {from});

		return true;
	}
}
