/*
 * Tests of online services: invite rewards, login and friend lists, sharing, rating, ads, the
 * internet check, the unlimited-purchase trophy, the start-up view and tutorial touches.
 * Connectivity and the number of friends the invite dialog picks come from the UNITY_INTERNET and
 * FB_INVITE_FRIENDS environment variables. The SceneTest constructor clears these for each test,
 * so every test starts offline. Replies to social API requests are registered with FB.SetApiReply
 * under the exact request strings held in the two constants.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : SceneTest
{
	const string Me = "me?fields=id,email,name,first_name,last_name,picture,score";
	const string Friends = "me?fields=id,name,friends.fields(id,name,first_name,last_name,picture,installed),taggable_friends.fields(id,name,first_name,last_name,picture,installed)";

	/// <summary>Online, and the invite dialog picks this many friends.</summary>
	static void Online(int friendsPicked)
	{
		// "lan" counts as online here, and so does "carrier" (see
		// InternetActionRunsOnlineElseTheNoInternetPopup).
		Environment.SetEnvironmentVariable("UNITY_INTERNET", "lan");
		Environment.SetEnvironmentVariable("FB_INVITE_FRIENDS", friendsPicked + "");
	}

	static GameData Saved() { return JsonConvert.DeserializeObject<GameData>(PlayerPrefs.GetString("CannonFire_GameData")); }

	/// <summary>
	/// Builds one score entry. Score(120, app) gives {"score":120,"application":{"id":app}}.
	/// </summary>
	static string Score(int score, string app) { return "{\"score\":" + score + ",\"application\":{\"id\":\"" + app + "\"}}"; }

	[Fact]
	public void StuckMenuInviteRewardsOncePerDay()
	{
		StartGame();
		Assert.Equal(3, Data.NoOfFriendsToInviteForReward);
		UI.popupMenuView.ShowView();
		UI.popupMenuView.OnFBInvite();
		// The text is captured before going online, and the end of the test checks it was the
		// minimum-invite message.
		string popupText = UI.inviteFriendMinLimit.PopupText.text;
		Assert.False(Showing(UI.popupMenuView));
		Assert.True(Showing(UI.inviteFriendMinLimit));
		Online(3);
		UI.inviteFriendMinLimit.OkButtonClicked();
		Run(0.2f);
		Assert.False(Showing(UI.inviteFriendMinLimit));
		Assert.True(Showing(UI.congratulationsPopup));
		// Three invites meet the setting of 3 and add 3 to each stock of 3, giving 6, which is
		// saved.
		Assert.Equal(6, Saved().NoOfBombs);
		Assert.Equal(6, Saved().NoOfLasers);
		// The day of the reward is stored as whole days counted from DateTime's epoch (Ticks /
		// TicksPerDay). That stored day makes the same day's invite show the no-invites-remaining
		// popup.
		Assert.Equal((int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay), PlayerPrefs.GetInt("fbInvitationDate"));

		// The same day the menu's invite only says that no invites remain.
		UI.congratulationsPopup.HideView();
		UI.popupMenuView.ShowView();
		UI.popupMenuView.OnFBInvite();
		Assert.True(Showing(UI.invitesRemainingPopupView));
		Assert.False(Showing(UI.inviteFriendMinLimit));
		Assert.Equal("You must invite at least 3 friends", popupText);
	}

	[Fact]
	public void InviteRewardNeedsEnoughFriendsAndFirstInviteUnlocksTheGame()
	{
		StartGame();
		Online(2);
		UI.mainView.OnInviteToPowerUp();
		UI.inviteFriendMinLimit.OkButtonClicked();
		Run(0.2f);
		// Two picks are below 3, so the popup stays with the not-yet-invited text. No reward is
		// given and no day is stored.
		Assert.True(Showing(UI.inviteFriendMinLimit));
		Assert.Equal("You have not yet invited 3 friends", UI.inviteFriendMinLimit.PopupText.text);
		Assert.False(Showing(UI.congratulationsPopup));
		Assert.Equal(3, Data.NoOfBombs);
		Assert.Equal(3, Data.NoOfLasers);
		Assert.False(PlayerPrefs.HasKey("fbInvitationDate"));

		// Locked: the lock screen's invite (one friend is enough) unlocks and goes back to the menu.
		UI.inviteFriendMinLimit.HideView();
		Data.IsGameUnlocked = false;
		Data.NoOfTimesFailed = 4;
		UI.mainView.OnPlay();
		Run(1);
		Assert.True(Showing(UI.oneTimeLockView));
		Online(1);
		// On the lock screen one invited friend is enough. It unlocks the game, clears failures
		// and returns to the menu without a power reward or a congratulations popup.
		UI.oneTimeLockView.OnInviteFriends();
		Run(1);
		Assert.False(Showing(UI.oneTimeLockView));
		Assert.True(Showing(UI.mainView));
		Assert.True(Saved().IsGameUnlocked);
		Assert.Equal(0, Saved().NoOfTimesFailed);
		Assert.Equal(3, Saved().NoOfBombs);
		Assert.False(Showing(UI.congratulationsPopup));
	}

	[Fact]
	public void FacebookLoginBringsUserAndFriendsAndSharesOnTheFeed()
	{
		StartGame();
		FB.SetApiReply("me/permissions", "{\"data\":[{\"installed\":1}]}");
		FB.SetApiReply(Me, "{\"id\":\"10001\",\"name\":\"Ann Lee\",\"first_name\":\"Ann\",\"last_name\":\"Lee\"}");
		FB.SetApiReply(Friends, "{\"friends\":{\"data\":[{\"id\":\"7\",\"name\":\"Bob\",\"installed\":true}]}}");
		bool loggedIn = false, details = false;
		int friends = -1, installed = -1;
		FacebookManager.onFacebookLogin += s => loggedIn = s;
		FacebookManager.onFacebookUserAllDetailsAquired += s => details = s;
		FacebookManager.onFacebookFriendsReceived += (all, inGame) => { friends = all.Count; installed = inGame.Count; };
		var fb = FacebookManager.Instance;
		fb.GetFacebookFriends();
		// All three events fire inside the GetFacebookFriends call, since they are checked right
		// after it.
		Assert.True(loggedIn);
		Assert.True(details);
		Assert.Equal("Ann Lee", fb.user.name);
		Assert.Equal(1, friends);
		Assert.Equal(1, installed);

		Environment.SetEnvironmentVariable("UNITY_INTERNET", "lan");
		fb.Share();
		Run(0.1f);
		// With internet on, sharing logs the post id from the reply.
		Assert.True(Logged("10001_60001"));
		NoErrors();
	}

	[Fact]
	public void FacebookRepliesAreParsedLikeMiniJson()
	{
		StartGame();
		string app = FB.AppId;
		// Permission values mix strings and numbers: "1" and 1 become true, "0" and 0 become
		// false.
		FB.SetApiReply("me/permissions", "{\"data\":[{\"installed\":1,\"email\":\"0\",\"publish_actions\":\"1\",\"user_friends\":0}]}");
		FB.SetApiReply(Me, "{\"id\":\"10001\",\"email\":\"ann@example.com\",\"name\":\"Ann Lee\",\"first_name\":\"Ann\",\"last_name\":\"Lee\"," +
			"\"picture\":{\"data\":{\"url\":\"http://pic/ann\"}},\"score\":{\"data\":[" + Score(120, app) + "," + Score(7, app + "9") + "]}}");
		FB.SetApiReply(Friends, "{\"friends\":{\"data\":[" +
			"{\"id\":\"1\",\"name\":\"Bob\",\"installed\":true,\"picture\":{\"data\":{\"url\":\"http://pic/bob\"}},\"score\":{\"data\":[" + Score(50, app) + "]}}," +
			"{\"id\":\"2\",\"name\":\"Cy\",\"installed\":false}]}," +
			"\"taggable_friends\":{\"data\":[{\"id\":\"3\",\"name\":\"Di\",\"installed\":true}]}}");
		var fb = FacebookManager.Instance;
		fb.GetFacebookFriends();
		// A second fetch must not duplicate the friends: the lists stay at three and two names.
		fb.GetFacebookFriends();

		var user = fb.user;
		Assert.Equal(new[] { "10001", "ann@example.com", "Ann Lee", "Ann", "Lee", "http://pic/ann", "120" },
			new[] { user.id, user.email, user.name, user.firstName, user.lastName, user.profilePictureLink, user.score });
		// userPermissions is private, so it is read by reflection.
		var granted = (UserPermissions)typeof(FacebookManager).GetField("userPermissions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fb);
		Assert.True(granted.installed);
		Assert.False(granted.email);
		Assert.True(granted.publishActions);
		Assert.False(granted.userFriends);
		// Taggable friends are merged into the friend list. The installed list keeps only entries
		// whose "installed" is true.
		Assert.Equal(new[] { "Bob", "Cy", "Di" }, fb.facebookFriends.Select(f => f.name));
		Assert.Equal(new[] { "Bob", "Di" }, fb.appInstalledFacebookFriends.Select(f => f.name));
		Assert.Equal("http://pic/bob", fb.facebookFriends[0].profilePictureLink);
		// Friends without a matching score get "0".
		Assert.Equal(new[] { "50", "0", "0" }, fb.facebookFriends.Select(f => f.score));
	}

	[Fact]
	public void ShareSendsTheIconAndRateOpensTheStoreOnAndroid()
	{
		StartGame();
		Environment.SetEnvironmentVariable("UNITY_INTERNET", "lan");
		UI.mainView.OnShare();
		Run(0.1f);
		// Sharing writes MyImage.png under persistentDataPath and starts a share activity with the
		// image attached.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "MyImage.png")));
		Assert.True(Logged("EXTRA_STREAM"));
		Assert.True(Logged("currentActivity.startActivity("));

		UI.mainView.OnRate();
		// Rate opens nothing until the platform reports Android.
		Assert.False(Logged("Application.OpenURL"));
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		UI.mainView.OnRate();
		Assert.True(Logged("Application.OpenURL https://play.google.com/store/apps/details?id=tafu.games"));
	}

	[Fact]
	public void AdsShowTheBannerAndInterstitialsOnResultsAndOnStart()
	{
		StartGame();
		Assert.True(Logged("Banner created"));
		Assert.Equal(0, AdMobPlugin.InterstitialsShown);
		// A banner that fails to load leaves the loaded interstitial ready.
		AdMobPlugin.FailBanner();
		Data.AdProbability = 1;
		Play();
		FinishLevel();
		Assert.True(Showing(UI.gameStateView));
		Assert.Equal(1, AdMobPlugin.InterstitialsShown);
		Data.ShowAdOnStart = true;
		// ShowAdOnStart with the flag set shows a second interstitial.
		UI.mainView.ShowAdOnStart();
		Run(0.2f);
		Assert.Equal(2, AdMobPlugin.InterstitialsShown);
	}

	[Fact]
	public void NoInterstitialsAfterRemoveAds()
	{
		StartGame();
		Unibiller.CompletePurchase("remove_ad");
		Assert.True(Saved().IsRemoveAdPurchased);
		Data.AdProbability = 1;
		Data.ShowAdOnStart = true;
		UI.mainView.ShowAdOnStart();
		Play();
		FinishLevel();
		Assert.True(Showing(UI.gameStateView));
		// After remove_ad, neither the level result nor ShowAdOnStart shows an interstitial.
		Assert.Equal(0, AdMobPlugin.InterstitialsShown);
	}

	[Fact]
	public void InternetActionRunsOnlineElseTheNoInternetPopup()
	{
		StartGame();
		int runs = 0;
		InternetChecker.Instance.DoInternetActivity(() => runs++, true);
		// Offline with the popup requested, the action does not run within six seconds and the
		// no-internet popup shows.
		Run(6);
		Assert.Equal(0, runs);
		Assert.True(Showing(UI.noInternetPopup));
		Assert.Equal("No Internet connection.", UI.noInternetPopup.PopupText.text);

		// Offline without the popup asked for: neither the action nor the popup.
		UI.noInternetPopup.OkButtonClicked();
		// With false, an offline check shows neither the action nor the popup.
		InternetChecker.Instance.DoInternetActivity(() => runs++, false);
		Run(6);
		Assert.Equal(0, runs);
		Assert.False(Showing(UI.noInternetPopup));

		foreach (var network in new[] { "lan", "carrier" })
		{
			Environment.SetEnvironmentVariable("UNITY_INTERNET", network);
			InternetChecker.Instance.DoInternetActivity(() => runs++, true);
			Run(0.1f);
		}
		// Each online network type runs the action once.
		Assert.Equal(2, runs);
		Assert.False(Showing(UI.noInternetPopup));
	}

	[Fact]
	public void FreePowerUpsInviteAndTrophyAfterUnlimitedPurchase()
	{
		StartGame();
		UI.mainView.OnInviteToPowerUp();
		Assert.True(Showing(UI.inviteFriendMinLimit));
		Assert.Equal("You must invite at least 3 friends", UI.inviteFriendMinLimit.PopupText.text);
		UI.inviteFriendMinLimit.HideView();

		Assert.False(Showing(UI.mainView.badge));
		Unibiller.CompletePurchase("buy_ul_combos");
		Assert.True(Showing(UI.mainView.badge));
		Assert.NotNull(UI.mainView.badge.sprite);
		Assert.True(UI.mainView.trophyButton.activeInHierarchy);
		// After the unlimited purchase, the trophy button replaces the invite button and the shop
		// is hidden.
		Assert.False(UI.mainView.inviteButton.activeInHierarchy);
		Assert.False(Showing(UI.mainView.shop));
		Assert.True(Saved().IsUnlimitedBLPurchased);
		UI.mainView.OnTrophy();
		Run(1);
		Assert.True(Showing(UI.thanksPopupView));
		Assert.Equal("Thank you for your support!", UI.thanksPopupView.PopupText.text);
	}

	[Fact]
	public void StartUpViewShowsFpsAnimatesDotsAndTurnsTheCannon()
	{
		// Builds without StartGame's nine-second run, so the start-up view is checked from its
		// first second.
		Scene.BuildGame();
		var fps = UnityEngine.Object.FindObjectsOfType<HUDFPS>().Single().GetComponent<Text>();
		var dots = UnityEngine.Object.FindObjectsOfType<DotAnimator>().Single().dots;
		var cannon = UnityEngine.Object.FindObjectsOfType<CannonRotator>().Single().transform;
		Run(0.4f);
		// fps.text can still be null this early, so it is replaced with "" before the check.
		Assert.DoesNotContain("FPS", fps.text ?? "");
		Run(0.2f);
		// The FPS label first fills in between 0.4 s and 0.6 s.
		Assert.Equal("60.00 FPS", fps.text);
		Run(0.4f);
		Assert.True(dots[0].transform.localScale.x > 1.5f);
		Assert.Equal(1f, dots[1].transform.localScale.x);
		// After one second the first dot is scaled above 1.5 while the second is still at 1, and
		// the cannon stands near 70 degrees.
		Assert.InRange(cannon.eulerAngles.z, 69f, 71f);
	}

	[Fact]
	public void TutorialMessagesAnswerTouches()
	{
		StartGame();
		Play();
		var tutorial = TutorialManager.Instance;
		Assert.True(Showing(tutorial.firstMessage));
		Fire();
		Fire();
		Fire();
		Assert.True(Showing(tutorial.secondMessage));
		tutorial.secondMessage.OnTouch();
		// A touch this soon is ignored. After 0.7 s more, a touch hides the message.
		Assert.True(Showing(tutorial.secondMessage));
		Run(0.7f);
		tutorial.secondMessage.OnTouch();
		Assert.False(Showing(tutorial.secondMessage));

		Run(1.3f);
		// The third message comes two seconds after the second appeared, touched or not. Touching
		// it hides it, and the result screen follows within one second.
		Assert.True(Showing(tutorial.thirdMessage));
		tutorial.thirdMessage.OnTouch();
		Assert.False(Showing(tutorial.thirdMessage));
		Run(1);
		Assert.True(Showing(UI.gameStateView));
	}
}
