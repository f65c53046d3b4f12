/*
 * Tests that drive the game scene through level loading, play, firing, failing and the result
 * screen. Each test starts from StartGame and checks views, the live Data, the GameData JSON saved
 * in PlayerPrefs, and the log. PlayLevel picks a level by its 1-based number. Fail makes the
 * newest stuck ball touch the cannon. Saved reads what was actually written, so its checks prove
 * persistence and not only in-memory state.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>Levels and settings from the level server, play, fire and the result screen.</summary>
public class GameFlowTests : SceneTest
{
	static GameStateView Result { get { return UI.gameStateView; } }
	/// <summary>
	/// Shows the level number as text, so PlayLevel(2) makes it "2". Target holds the number of
	/// balls still to fire.
	/// </summary>
	static string Level { get { return UI.gamePlayView.scoreBall_Text.text; } }
	static string Target { get { return UI.gamePlayView.targetBall_Text.text; } }

	/// <summary>
	/// activeInHierarchy is false when any parent is inactive. A view hidden through its parent
	/// therefore counts as not showing.
	/// </summary>
	static bool Showing(GameObject part) { return part.activeInHierarchy; }

	/// <summary>
	/// Reads back the JSON that DataManager.WriteData stored, not the live
	/// DataManager.Instance.gameData.
	/// </summary>
	static GameData Saved() { return JsonConvert.DeserializeObject<GameData>(PlayerPrefs.GetString("CannonFire_GameData")); }

	static void PlayLevel(int number)
	{
		// CurrentLevel is zero-based: level 2 is stored as 1.
		Data.CurrentLevel = number - 1;
		Play();
	}

	/// <summary>Caches a single level 1 of 9 balls and saves a "Stuck?" menu setting of 9.</summary>
	static void CacheOtherLevelsAndSettings()
	{
		// Uses a one-level cache and a menu setting of 9. Both differ from the server's five
		// levels and 3, so the later checks show which source was loaded.
		PlayerPrefs.SetString("CannonFire_LevelData", JsonConvert.SerializeObject(new Dictionary<int, MainLevelDetails> { { 1, new MainLevelDetails { levelNo = 1, totalNoOfBalls = 9 } } }));
		Data.NoOfContinuousFailureForPopup = 9;
		// Persists the setting so that the next StartGame reads 9 unless the server replaces it.
		DataManager.Instance.WriteData();
	}

	/// <summary>Over one second, the ring and the cannon turn by these degrees (anticlockwise positive).</summary>
	static void Turns(float ring, float cannon)
	{
		Transform r = Scene.Ring.transform, c = Scene.Cannon.transform;
		float r0 = r.eulerAngles.z, c0 = c.eulerAngles.z;
		Run(1);
		// Wraps the angle change into [-180, 180), so a turn across 0/360 is measured correctly.
		// For example, 350 to 10 gives Repeat(200, 360) - 180 = 20. The tolerance is one degree
		// either way.
		Assert.InRange(Mathf.Repeat(r.eulerAngles.z - r0 + 180, 360) - 180, ring - 1, ring + 1);
		Assert.InRange(Mathf.Repeat(c.eulerAngles.z - c0 + 180, 360) - 180, cannon - 1, cannon + 1);
	}

	/// <summary>A ball fired and stuck, then the host delivers that stuck ball touching the cannon.</summary>
	static void Fail()
	{
		Fire();
		var ring = Scene.Ring.transform;
		// The ring's last child is the newest stuck ball. Triggering it against the cannon's
		// collider is the failure case, and the six seconds cover the wait for the result screen.
		Physics2D.SendTrigger(Scene.Cannon.gameObject, ring.GetChild(ring.childCount - 1).GetComponent<CircleCollider2D>());
		Run(6);
	}

	static void Retry()
	{
		Result.OnRetry();
		// One second lets the restarted level come up before the next assertion.
		Run(1);
	}

	[Fact]
	public void ServerLevelsAndSettingsReplaceTheCachedOnes()
	{
		StartGame();
		// The first start lets DataManager exist. The stale cache written here must then be
		// overwritten by the second start.
		CacheOtherLevelsAndSettings();
		// A device whose decimal separator is a comma still reads the server's "0.3".
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
		try { StartGame(); }
		finally { CultureInfo.CurrentCulture = culture; }
		// Five server levels replaced the single cached one, and the three settings below show the
		// server's values.
		Assert.Equal(5, JsonConvert.DeserializeObject<Dictionary<int, MainLevelDetails>>(PlayerPrefs.GetString("CannonFire_LevelData")).Count);
		Assert.Equal(3, Saved().NoOfContinuousFailureForPopup);
		Assert.Equal(3, Saved().NoOfFriendsToInviteForReward);
		Assert.Equal(0.3f, Saved().AdProbability);
		Play();
		// Level 1's target comes from the server's data, not from the cached 9 balls.
		Assert.Equal("3", Target);
		NoErrors();
	}

	[Fact]
	public void BundledLevelsOnAFirstRunAndSavedOnesOverThemWhileTheServerIsDown()
	{
		StartGame();
		// With no server, data comes from the bundled levels or from the cache.
		Scene.Server.Stop();
		try
		{
			PlayerPrefs.DeleteAll();
			// With PlayerPrefs cleared and no server, the five bundled levels load and are cached.
			StartGame();
			Assert.Equal(5, DataManager.Instance.gameLevels.Count);
			Assert.True(PlayerPrefs.HasKey("CannonFire_LevelData"));
			CacheOtherLevelsAndSettings();
			// Once a cache exists, it wins over the bundled levels: one level and the cached popup
			// setting of 9.
			StartGame();
			Assert.Single(DataManager.Instance.gameLevels);
			Assert.Equal(9, Data.NoOfContinuousFailureForPopup);
			Play();
			Assert.Equal("9", Target);
		}
		finally { Scene.Server = null; }
	}

	[Fact]
	public void PlayFadesToTheLevelWithItsBallsOnTheTurningRingInANewTheme()
	{
		StartGame();
		var colour = Camera.main.backgroundColor;
		PlayLevel(2);
		Assert.True(Showing(UI.gamePlayView));
		Assert.False(Showing(UI.mainView));
		Assert.Equal("2", Level);
		Assert.Equal("4", Target);
		// Only children tagged StaticBalls are counted, which are the balls a level starts with,
		// not the ring's centre or fired balls. Level 2 has two of them, placed at (0,-1) and
		// (1,0) in the ring's local space.
		var balls = Scene.Ring.transform.Cast<Transform>().Where(b => b.CompareTag("StaticBalls")).Select(b => b.localPosition).ToList();
		Assert.Equal(2, balls.Count);
		Assert.Contains(balls, b => Vector3.Distance(b, new Vector3(0, -1, 0)) < 0.01f);
		Assert.Contains(balls, b => Vector3.Distance(b, new Vector3(1, 0, 0)) < 0.01f);
		// Level 2's ring turns 60 degrees clockwise each second while the cannon stays still.
		Turns(-60, 0);
		Assert.NotEqual(colour, Camera.main.backgroundColor);
		NoErrors();
	}

	[Fact]
	public void RingAndCannonTurnAsTheLevelAndEachSubLevelSay()
	{
		StartGame();
		UI.mainView.OnLevels();
		Run(1);
		// Item index 3 is level 4, which has sub-levels.
		UI.levelSelectionView.levelItems[3].OnLevel();
		Run(1);
		Assert.Equal("4", Level);
		Turns(-60, 0);   // sub-level 1, its first 2 s
		// The half-second and two-second gaps place each one-second Turns window inside a single
		// sub-level. The third window, after the three-second sub-level 2, sees sub-level 1's
		// motion again.
		Run(0.5f);
		Turns(120, 40);  // sub-level 2, the next 3 s
		Run(2);
		Turns(-60, 0);   // sub-level 1 again
		StartGame();
		PlayLevel(3);
		// Level 3 turns the ring anticlockwise and the cannon clockwise.
		Turns(60, -40);
		NoErrors();
	}

	[Fact]
	public void FirstLevelShowsTheTutorialMessages()
	{
		StartGame();
		Play();
		var tutorial = TutorialManager.Instance;
		Assert.True(Showing(tutorial.firstMessage));
		// The first tutorial message goes away by itself within two seconds.
		Run(2);
		Assert.False(Showing(tutorial.firstMessage));
		Fire();
		Fire();
		Assert.False(Showing(tutorial.secondMessage));
		Fire();
		// The second message appears only after the third shot.
		Assert.True(Showing(tutorial.secondMessage));
		Run(2);
		Assert.True(Showing(tutorial.thirdMessage));
		Run(3);
		Assert.True(Showing(Result.successState));
		NoErrors();
	}

	[Fact]
	public void FiredBallsStickToTheRingAndScoreUntilTheLevelIsWon()
	{
		StartGame();
		PlayLevel(2);
		// Fire is split here so the flying ball can be captured before DeliverHits sticks it to
		// the ring.
		UI.gamePlayView.OnFireBall();
		Run(0.2f);
		var ball = Object.FindObjectsOfType<Ball>().Single().gameObject;
		Scene.DeliverHits();
		Run(0.2f);
		// A hit parents the ball to the ring so that it turns with it. Each hit adds 1 to the
		// score and takes 1 from the target, so 4 goes to 3.
		Assert.Equal(Scene.Ring.transform, ball.transform.parent);
		Assert.Equal(1, GameManager.Instance.currentScore);
		Assert.Equal("3", Target);
		Fire();
		Fire();
		Fire();
		Assert.Equal(4, GameManager.Instance.currentScore);
		Assert.Equal("0", Target);
		// The game stops as soon as the fourth ball sticks, and the result screen follows within
		// six seconds.
		Assert.False(GameManager.Instance.isGameRunning);
		Run(6);
		Assert.True(Showing(Result.successState));
		Assert.False(Showing(Result.failedState));
		NoErrors();
	}

	[Fact]
	public void BallFliesAlongTheTurningCannon()
	{
		StartGame();
		PlayLevel(3);
		UI.gamePlayView.OnFireBall();
		Vector2 up = Scene.Cannon.transform.up;
		var ball = Object.FindObjectsOfType<Ball>().Single().transform;
		var start = ball.position;
		Run(0.2f);
		Vector2 flown = ball.position - start;
		Assert.True(flown.magnitude > 0.1f, "the ball stays at the cannon");
		// A dot product above 0.999 means within about 2.6 degrees of the cannon's up at the
		// moment of firing. Level 3's cannon turns about 8 degrees in 0.2 s, so the ball keeps its
		// launch direction.
		Assert.True(Vector2.Dot(flown.normalized, up) > 0.999f);
	}

	[Fact]
	public void StuckBallTouchingTheCannonFailsAndCountsUpToTheStuckMenu()
	{
		StartGame();
		PlayLevel(2);
		// Zero probability means no interstitial on failure, so the ad count must not change.
		Data.AdProbability = 0;
		int ads = AdMobPlugin.InterstitialsShown;
		Fail();
		Assert.True(Showing(Result.failedState));
		Assert.False(Showing(Result.successState));
		Assert.False(Showing(UI.popupMenuView));
		// Each failure is saved at once.
		Assert.Equal(1, Saved().NoOfTimesFailed);
		Assert.Equal(ads, AdMobPlugin.InterstitialsShown);
		Retry();
		Assert.True(Showing(UI.gamePlayView));
		Assert.Equal("4", Target);
		Fail();
		Assert.False(Showing(UI.popupMenuView));
		Retry();
		Fail();
		// The third failure in a row reaches the server's setting of 3 and opens the stuck menu,
		// and the saved count of failures in a row goes back to 0.
		Assert.True(Showing(UI.popupMenuView));
		Assert.Equal(0, Saved().NoOfContinuousFailure);
		Input.SetKeyDown(KeyCode.Escape);
		Run(1);
		Assert.True(Showing(UI.mainView));
		Assert.False(Showing(Result));
		NoErrors();
	}

	[Fact]
	public void SuccessSavesProgressAndTheStarOnlyWithoutPowers()
	{
		StartGame();
		PlayLevel(2);
		// Using the laser makes the win count without a star.
		UI.gamePlayView.OnLaser();
		FinishLevel();
		Assert.True(Showing(Result.successState));
		Assert.True(Showing(Result.nextLevel));
		Assert.False(Showing(Result.onlyMenu));
		var saved = Saved();
		// Saved CurrentLevel 2 is level 3. It is unlocked, and level 2 (index 1) is complete but
		// starless.
		Assert.Equal(2, saved.CurrentLevel);
		Assert.False(saved.LevelsStatus[2].IsLock);
		Assert.True(saved.LevelsStatus[1].IsComplete);
		Assert.False(saved.LevelsStatus[1].HasStar);
		Retry();
		// Probability 1 forces an interstitial on this win, and this power-free win adds the star.
		Data.AdProbability = 1;
		int ads = AdMobPlugin.InterstitialsShown;
		FinishLevel();
		Assert.True(Saved().LevelsStatus[1].HasStar);
		Assert.Equal(ads + 1, AdMobPlugin.InterstitialsShown);
		Result.OnNext();
		Run(1);
		Assert.Equal("3", Level);
		NoErrors();
	}

	[Fact]
	public void TheLastLevelOffersOnlyTheMenuAndKeepsProgressOnIt()
	{
		StartGame();
		PlayLevel(5);
		FinishLevel();
		Assert.True(Showing(Result.onlyMenu));
		Assert.False(Showing(Result.nextLevel));
		// Level 5 is the last of five, so progress stays on it (index 4) and Play from the menu
		// replays it.
		Assert.Equal(4, Saved().CurrentLevel);
		Result.OnMenu();
		Run(1);
		Assert.True(Showing(UI.mainView));
		Play();
		Assert.Equal("5", Level);
		NoErrors();
	}

	[Fact]
	public void StuckMenuCountsOnlyFailuresInARow()
	{
		StartGame();
		// From 2, one more failure would reach the limit of 3. The popup staying hidden shows that
		// the win in between reset the count.
		Data.NoOfContinuousFailure = 2;
		PlayLevel(2);
		FinishLevel();
		Retry();
		Fail();
		Assert.True(Showing(Result.failedState));
		Assert.False(Showing(UI.popupMenuView), "a success between failures still counts them as in a row");
	}

	[Fact]
	public void SavedGameDataIsReadBackAndItsLanguageAppliedAtTheNextStart()
	{
		StartGame();
		Data.CurrentLevel = 2;
		Data.NoOfBombs = 7;
		Data.IsTurkishSelected = true;
		Data.UpdateLevelStatus(1, true);
		// Written so that the next StartGame has to read these values and the Turkish choice back
		// from storage.
		DataManager.Instance.WriteData();
		StartGame();
		Assert.Equal("OYNA", UI.mainView.PlayButton.text);
		Assert.True(Data.LevelsStatus[1].HasStar);
		Play();
		Assert.Equal("3", Level);
		Assert.Equal("7", UI.gamePlayView.noOfBombs_Text.text);
		NoErrors();
	}
}
