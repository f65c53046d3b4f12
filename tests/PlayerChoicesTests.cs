/*
 * Tests of the player's choices: laser and bomb powers, the quit popup, level pages, the shop and
 * purchases, the lock screen, language, mute, music and colour themes. A purchase is granted only
 * when Unibiller.CompletePurchase is called, separately from the shop's OnBuy, so the tests can
 * check what happens before and after completion. StuckBall takes the ring's last child, which is
 * the newest stuck ball. Back feeds one Escape key-down and runs a single frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerChoicesTests : SceneTest
{
	static GamePlayView Game { get { return UI.gamePlayView; } }

	/// <summary>The last ball stuck on the ring (its first child is the centre).</summary>
	static GameObject StuckBall() { var ring = Scene.Ring.transform; return ring.GetChild(ring.childCount - 1).gameObject; }

	/// <summary>
	/// A single frame is enough for the key-down to be read, and it keeps time from moving on
	/// before the next check.
	/// </summary>
	static void Back() { Input.SetKeyDown(KeyCode.Escape); Engine.RunFrames(1); }

	static bool Shown(GameObject go) { return go.activeInHierarchy; }

	/// <summary>
	/// Unity's FindObjectsOfType returns only active loaded objects of the type.
	/// </summary>
	static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

	[Fact]
	public void LaserClearsTheStuckBallOnItsLine()
	{
		StartGame();
		Play();
		Fire();
		var ball = StuckBall();
		// The clone name shows a fired ball was taken, not the ring's centre.
		Assert.Equal("Ball(Clone)", ball.name);
		Game.OnLaser();
		Engine.RunFrames(1);
		// Unity's overloaded == reports a destroyed object as null. The laser removed the ball
		// within one frame and took the stock from 3 to 2.
		Assert.True(ball == null);
		Assert.Equal(2, Data.NoOfLasers);
		Assert.Equal("2", Game.noOfLasers_Text.text);
		NoErrors();
	}

	[Fact]
	public void BombFliesAndBlastsTheBallItHits()
	{
		StartGame();
		Play();
		Fire();
		var ball = StuckBall();
		Game.OnBomb();
		var bomb = All<BombBall>().Single();
		float y = bomb.transform.position.y;
		Engine.RunFrames(3);
		// The bomb moves upward on its own over three frames.
		Assert.True(bomb.transform.position.y > y);
		Physics2D.SendTrigger(bomb.gameObject, ball.GetComponent<CircleCollider2D>());
		Engine.RunFrames(1);
		Assert.True(ball == null);
		Assert.True(bomb == null);
		// The hit destroys both the bomb and the ball and leaves one blast effect with
		// SetBombPartcleColor. The bomb stock drops from 3 to 2.
		Assert.Single(All<SetBombPartcleColor>());
		Assert.Equal(2, Data.NoOfBombs);
		Assert.Equal("2", Game.noOfBombs_Text.text);
		NoErrors();
	}

	[Fact]
	public void PowersOncePerLevelShopWhenEmptyOrPausedUnlimitedAfterPurchase()
	{
		StartGame();
		Data.NoOfLasers = 0;
		Play();
		Fire();
		var ball = StuckBall();
		Game.OnBomb();
		// A second bomb in the same level is refused. It shows the warning, spawns nothing and
		// uses no stock.
		Game.OnBomb();
		Assert.True(Showing(Game.powerWarningView));
		Assert.Single(All<BombBall>());
		Assert.Equal(2, Data.NoOfBombs);
		// An empty stock opens the shop and pauses the game.
		Assert.Equal("+", Game.noOfLasers_Text.text);
		Game.OnLaser();
		Assert.True(Showing(UI.shopView));
		Assert.Equal(0f, Time.timeScale);
		// The ball survives because no laser was fired, and closing the shop restores timeScale 1.
		Assert.True(ball != null);
		UI.shopView.OnBack();
		Assert.False(Showing(UI.shopView));
		Assert.Equal(1f, Time.timeScale);
		Run(2);
		// Paused: the shop, not the warning.
		Game.OnPause();
		Game.OnBomb();
		Assert.True(Showing(UI.shopView));
		Assert.False(Showing(Game.powerWarningView));
		UI.shopView.OnBack();
		// Closing the shop returns to the pause's quit popup, and No resumes play.
		UI.inGameQuitPopup.OnNo();
		// Unlimited: no stock needed, still once per level.
		Unibiller.CompletePurchase("buy_ul_combos");
		UI.purchaseCompleteView.OkButtonClicked();
		// After the unlimited purchase the label reads "∞" and the laser fires with a stock of 0.
		// A second laser in the level still shows the warning.
		Assert.Equal("∞", Game.noOfLasers_Text.text);
		Game.OnLaser();
		Engine.RunFrames(1);
		Assert.True(ball == null);
		Game.OnLaser();
		Assert.True(Showing(Game.powerWarningView));
		// The next level start allows one of each again.
		Back();
		UI.inGameQuitPopup.OnYes();
		Run(1);
		Play();
		Game.OnBomb();
		// The count of 2 includes the bomb fired in the earlier level, so a new level allows one
		// bomb again.
		Assert.Equal(2, All<BombBall>().Length);
		NoErrors();
	}

	[Fact]
	public void BackDuringPlayOpensTheQuitPopupAndYesGoesToTheMenu()
	{
		StartGame();
		Play();
		Back();
		Assert.True(Showing(UI.inGameQuitPopup));
		// The quit popup pauses the game with timeScale 0.
		Assert.Equal(0f, Time.timeScale);
		UI.inGameQuitPopup.OnYes();
		Run(1);
		Assert.True(Showing(UI.mainView));
		Assert.False(Showing(UI.gamePlayView));
		Assert.False(Showing(UI.inGameQuitPopup));
		Assert.False(GameManager.Instance.isGameRunning);
		// Yes stops the game and restores timeScale to 1.
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void NoOrBackOnTheQuitPopupResumes()
	{
		StartGame();
		Play();
		Back();
		UI.inGameQuitPopup.OnNo();
		Assert.False(Showing(UI.inGameQuitPopup));
		Assert.Equal(1f, Time.timeScale);
		Fire();
		Assert.Equal(1, GameManager.Instance.currentScore);
		Back();
		Assert.True(Showing(UI.inGameQuitPopup));
		Fire();
		// A shot while the quit popup is open does not score.
		Assert.Equal(1, GameManager.Instance.currentScore);
		Back();
		// A second Back closes the popup and resumes play, and the next shot scores again.
		Assert.False(Showing(UI.inGameQuitPopup));
		Assert.True(Showing(UI.gamePlayView));
		Assert.Equal(1f, Time.timeScale);
		Fire();
		Assert.Equal(2, GameManager.Instance.currentScore);
		NoErrors();
	}

	[Fact]
	public void LevelSelectionStartsAnOpenLevel()
	{
		StartGame();
		Data.UpdateLevelStatus(0, true);
		// Level 1 is complete with a star and level 2 is unlocked. All five levels appear on one
		// page.
		Data.UnlockNextLevel(1);
		Data.CurrentLevel = 1;
		UI.mainView.OnLevels();
		Run(1);
		var items = UI.levelSelectionView.levelItems;
		Assert.True(Showing(UI.levelSelectionView));
		Assert.Equal(5, items.Count(i => Showing(i)));
		items[1].OnLevel();
		Run(1);
		Assert.True(Showing(UI.gamePlayView));
		Assert.False(Showing(UI.levelSelectionView));
		Assert.Equal(2, GameManager.Instance.currentLevel.levelNo);
		// Item index 1 starts level 2, whose target is 4.
		Assert.Equal("4", Game.targetBall_Text.text);
		Assert.True(GameManager.Instance.isGameRunning);
		NoErrors();
	}

	[Fact]
	public void LevelPagesShowLocksStarsAndArrows()
	{
		StartGame();
		// Copies level 1's data to keys 6 to 40, giving 40 levels. That makes three pages of 16:
		// 1-16, 17-32 and 33-40.
		for (int k = 6; k <= 40; k++) DataManager.Instance.gameLevels[k] = DataManager.Instance.gameLevels[1];
		Data.UpdateLevelStatus(0, true);
		Data.UpdateLevelStatus(1, false);
		Data.UnlockNextLevel(2);
		Data.CurrentLevel = 2;
		// Index 16 is level 17. Completing it with a star makes it open and starred on the middle
		// page, even though the levels before it are locked.
		Data.UpdateLevelStatus(16, true);
		UI.mainView.OnLevels();
		Run(1);
		var view = UI.levelSelectionView;
		var items = view.levelItems;
		// First page: 1 to 16.
		Assert.All(items, i => Assert.True(Showing(i)));
		Assert.Equal("16", items[15].levelNo.text);
		Assert.True(Shown(items[0].levelStar));
		Assert.False(Shown(items[1].levelStar));
		Assert.True(items[2].button.interactable);
		Assert.False(Shown(items[2].levelStar));
		Assert.False(items[3].button.interactable);
		// A locked level is not clickable and its number is dimmed below 0.6 alpha. Open level 3
		// keeps full alpha.
		Assert.True(items[3].levelNo.color.a < 0.6f);
		Assert.True(items[2].levelNo.color.a >= 1f);
		Assert.False(Shown(view.leftArrow));
		Assert.True(Shown(view.rigthArrow));
		// Middle page: 17 to 32.
		view.OnNext();
		Assert.Equal("17", items[0].levelNo.text);
		Assert.True(items[0].button.interactable);
		Assert.True(Shown(items[0].levelStar));
		Assert.False(items[1].button.interactable);
		Assert.False(Shown(items[1].levelStar));
		Assert.True(Shown(view.leftArrow));
		Assert.True(Shown(view.rigthArrow));
		// Last page: 33 to 40, the rest hidden.
		view.OnNext();
		Assert.Equal("40", items[7].levelNo.text);
		// The last page shows 40 - 32 = 8 items and hides the rest, with no right arrow.
		Assert.Equal(8, items.Count(i => Showing(i)));
		Assert.True(Shown(view.leftArrow));
		Assert.False(Shown(view.rigthArrow));
		view.OnPrev();
		view.OnPrev();
		Assert.Equal("1", items[0].levelNo.text);
		Assert.False(Shown(view.leftArrow));
		NoErrors();
	}

	[Fact]
	public void ShopBuyIsUnpaidUntilThePurchaseCompletes()
	{
		StartGame();
		UI.mainView.OnShop();
		Run(1);
		Assert.True(Showing(UI.shopView));
		Assert.False(Showing(UI.mainView));
		UI.shopView.OnBuy("buy_10_combos");
		// OnBuy alone logs a failed purchase and grants nothing.
		Assert.True(Logged("Purchase failed: buy_10_combos"));
		Assert.Equal(3, Data.NoOfBombs);
		Assert.False(Showing(UI.purchaseCompleteView));
		Unibiller.CompletePurchase("buy_10_combos");
		// Completion adds 10 of each to the starting 3, giving 13. The restart below shows that
		// the new stock was saved.
		Assert.Equal(13, Data.NoOfBombs);
		Assert.Equal(13, Data.NoOfLasers);
		Assert.True(Showing(UI.purchaseCompleteView));
		Assert.StartsWith("You have purchased 10 Bombs, 10 Laser", UI.purchaseCompleteView.PopupText.text);
		Back();
		Run(1);
		Assert.True(Showing(UI.mainView));
		Assert.False(Showing(UI.shopView));
		StartGame();
		Assert.Equal(13, Data.NoOfBombs);
		NoErrors();
	}

	[Fact]
	public void EachPurchaseGrantsItsProduct()
	{
		StartGame();
		var popup = UI.purchaseCompleteView;
		Assert.False(Data.IsRemoveAdPurchased);
		Unibiller.CompletePurchase("remove_ad");
		Assert.True(Data.IsRemoveAdPurchased);
		// Removing ads does not change the power stock.
		Assert.Equal(3, Data.NoOfBombs);
		Assert.True(Showing(popup));
		popup.OkButtonClicked();
		Data.IsGameUnlocked = false;
		Data.NoOfTimesFailed = 4;
		Unibiller.CompletePurchase("buy_game");
		Assert.True(Data.IsGameUnlocked);
		// Buying the game unlocks it and clears the failure count that drives the lock screen.
		Assert.Equal(0, Data.NoOfTimesFailed);
		Assert.True(Showing(popup));
		popup.OkButtonClicked();
		int stock = 3;
		foreach (int n in new[] { 3, 10, 20, 100 })
		{
			Unibiller.CompletePurchase("buy_" + n + "_combos");
			// Stock grows from 3 by 3, 10, 20 and 100 to 136, which the restart checks.
			stock += n;
			Assert.Equal(stock, Data.NoOfBombs);
			Assert.Equal(stock, Data.NoOfLasers);
			Assert.True(Showing(popup));
			Assert.StartsWith("You have purchased " + n + " Bombs, " + n + " Laser", popup.PopupText.text);
			popup.OkButtonClicked();
		}
		Assert.False(Data.IsUnlimitedBLPurchased);
		Unibiller.CompletePurchase("buy_ul_combos");
		Assert.True(Data.IsUnlimitedBLPurchased);
		Assert.True(Showing(popup));
		Assert.Contains("Unlimited Bombs", popup.PopupText.text);
		Assert.True(Showing(UI.mainView.badge));
		// The unlimited purchase shows the badge and hides the main menu's shop.
		Assert.False(Showing(UI.mainView.shop));
		// Saved: the next start has them all.
		StartGame();
		Assert.Equal(136, Data.NoOfBombs);
		Assert.True(Data.IsUnlimitedBLPurchased && Data.IsRemoveAdPurchased && Data.IsGameUnlocked);
		Assert.True(Showing(UI.mainView.badge));
		NoErrors();
	}

	[Fact]
	public void PastMaxTryTheLockScreenShowsUntilTheGameIsBought()
	{
		StartGame();
		// Four failures exceed the allowed tries, so Play shows the lock screen instead of the
		// game.
		Data.NoOfTimesFailed = 4;
		UI.mainView.OnPlay();
		Run(1);
		Assert.True(Showing(UI.oneTimeLockView));
		Assert.False(Showing(UI.gamePlayView));
		Assert.False(GameManager.Instance.isGameRunning);
		UI.oneTimeLockView.OnBuyTheGame();
		Run(1);
		// OnBuyTheGame alone keeps the lock. Only CompletePurchase unlocks and returns to the
		// menu.
		Assert.True(Showing(UI.oneTimeLockView));
		Unibiller.CompletePurchase("buy_game");
		Run(1);
		Assert.True(Showing(UI.mainView));
		Assert.False(Showing(UI.oneTimeLockView));
		Play();
		Assert.True(Showing(UI.gamePlayView));
		Assert.True(GameManager.Instance.isGameRunning);
		NoErrors();
	}

	[Fact]
	public void LockAfterTheFailurePastMaxTryOnRetryAndLevelsBackGoesToTheMenu()
	{
		StartGame();
		Data.UpdateLevelStatus(0, true);
		Data.CurrentLevel = 1;
		Data.NoOfTimesFailed = 3;
		Play();
		// Three failures still allow play, and the failure below makes the fourth.
		Assert.True(GameManager.Instance.isGameRunning);
		Fire();
		Physics2D.SendTrigger(Scene.Cannon.gameObject, StuckBall().GetComponent<CircleCollider2D>());
		Run(4);
		Assert.True(Showing(UI.gameStateView));
		Assert.Equal(4, Data.NoOfTimesFailed);
		UI.gameStateView.OnRetry();
		Run(1);
		// Retry after the fourth failure hits the lock. Back leads to the menu, and level
		// selection locks too.
		Assert.True(Showing(UI.oneTimeLockView));
		Assert.False(GameManager.Instance.isGameRunning);
		Back();
		Run(1);
		Assert.True(Showing(UI.mainView));
		Assert.False(Showing(UI.oneTimeLockView));
		UI.mainView.OnLevels();
		Run(1);
		UI.levelSelectionView.levelItems[0].OnLevel();
		Run(1);
		Assert.True(Showing(UI.oneTimeLockView));
		Assert.False(Showing(UI.gamePlayView));
		NoErrors();
	}

	[Fact]
	public void TurkishFromTheLanguagePopupReachesEveryViewAndTheNextStart()
	{
		StartGame();
		UI.mainView.OnLanguageChangeClicked();
		var popup = UI.languagePopupView;
		Assert.True(Showing(popup));
		Assert.True(popup.EnglishToggle.isOn);
		popup.TurkishToggle.isOn = true;
		popup.OkButtonClicked();
		Assert.False(Showing(popup));
		// The Turkish texts reach views that are currently hidden, and the choice survives a
		// restart.
		Assert.Equal("OYNA", UI.mainView.PlayButton.text);
		Assert.Equal("MAĞAZA", UI.shopView.ShopText.text);
		Assert.Equal("Başarılı", UI.gameStateView.SuccessText.text);
		Assert.Equal("Takıldın mı?", UI.popupMenuView.StuckText.text);
		Assert.Equal("Çıkış ?", UI.inGameQuitPopup.QuitText.text);
		Assert.Equal("SEVİYE", UI.levelSelectionView.LevelText.text);
		Play();
		Assert.Equal("Hedef", Game.TargeText.text);
		Assert.Equal("SEVİYE", Game.LevelText.text);
		StartGame();
		Assert.True(Data.IsTurkishSelected);
		Assert.Equal("OYNA", UI.mainView.PlayButton.text);
		NoErrors();
	}

	[Fact]
	public void MuteOnTheMainMenuIsSavedAndAppliedAtTheNextStart()
	{
		StartGame();
		UI.mainView.OnMuteButton();
		// One mute button silences both the menu loop and the in-game music and switches its
		// sprite. The restart shows the choice was saved.
		Assert.True(SoundFadeManager.Instance.menuLoop.mute && SoundFadeManager.Instance.inGameMusic.mute);
		Assert.Same(UI.mainView.muteOnImage, UI.mainView.muteButton.sprite);
		StartGame();
		Assert.True(SoundFadeManager.Instance.menuLoop.mute && SoundFadeManager.Instance.inGameMusic.mute);
		Assert.Same(UI.mainView.muteOnImage, UI.mainView.muteButton.sprite);
		UI.mainView.OnMuteButton();
		Assert.False(SoundFadeManager.Instance.menuLoop.mute || SoundFadeManager.Instance.inGameMusic.mute);
		Assert.Same(UI.mainView.muteOffImage, UI.mainView.muteButton.sprite);
		StartGame();
		Assert.False(SoundFadeManager.Instance.menuLoop.mute);
		NoErrors();
	}

	[Fact]
	public void MusicFadesBetweenMenuAndGame()
	{
		StartGame();
		var sound = SoundFadeManager.Instance;
		Play();
		Run(1);
		Assert.True(sound.inGameMusic.isPlaying);
		// One second into play the in-game music is at full volume and the menu loop has stopped.
		Assert.Equal(1f, sound.inGameMusic.volume);
		Assert.False(sound.menuLoop.isPlaying);
		Back();
		UI.inGameQuitPopup.OnYes();
		Run(2);
		// After quitting, two seconds bring the menu loop back to full volume and stop the game
		// music.
		Assert.True(sound.menuLoop.isPlaying);
		Assert.Equal(1f, sound.menuLoop.volume);
		Assert.False(sound.inGameMusic.isPlaying);
		NoErrors();
	}

	[Fact]
	public void EachLevelStartChangesTheThemeAndTheColouredPartsFollow()
	{
		StartGame();
		var camera = Camera.main;
		var colours = All<SetCameraBackGroundColor>().Single().bgColors;
		int first = UI.selectedColorIndex;
		Play();
		int second = UI.selectedColorIndex;
		// Each level start advances the theme index by 1 modulo 4; for example, index 3 goes to 0.
		Assert.Equal((first + 1) % 4, second);
		Run(0.5f);
		Assert.Equal(colours[second], camera.backgroundColor);
		// Within half a second, the camera and the ring both take the new theme colour.
		Assert.Equal(colours[second], Scene.Ring.GetComponent<SpriteRenderer>().color);
		Back();
		UI.inGameQuitPopup.OnYes();
		Run(1);
		var background = All<SetBackGroundColor>().Single();
		// The menu background uses its own colour list at the same index.
		Assert.Equal(background.bgColors[second], background.GetComponent<Image>().color);
		Play();
		Run(0.5f);
		Assert.Equal((first + 2) % 4, UI.selectedColorIndex);
		Assert.Equal(colours[(first + 2) % 4], camera.backgroundColor);
		NoErrors();
	}
}
