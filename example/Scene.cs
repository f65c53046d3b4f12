/*
 * Builds one of two scenes in code and keeps handles that Program uses to drive it. Begin starts
 * the local LevelServer once and points UNITY_WEB_HOST at it. It then resets the engine, opens a
 * scene and creates the inactive Prefabs holder, the UIManager and the camera. BuildGame or
 * BuildEditor then adds managers, board objects and views, fills the fields those scripts read,
 * and closes the scene with Engine.EndScene. View<T> fills a view's empty fields by reflection,
 * recursing for nested views. After a build, DeliverHits sends each Ball a collision with the
 * ring, and Showing lists the active views under Canvas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part that the scene files would: builds the game scene (or the level-editor
/// scene) with the real classes, wires each field the scripts read, and points the web requests at
/// the level server stand-in.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Created on the first build only and kept afterwards, so a later build reuses the same
	/// listener and URL; Program stops it at the end.
	/// </summary>
	public static LevelServer Server;
	/// <summary>
	/// The UIManager of the most recent build; Program reaches the views and their texts through
	/// it.
	/// </summary>
	public static UIManager UI;
	/// <summary>
	/// The ring's collider; DeliverHits takes its position and radius to place each hit.
	/// </summary>
	public static CircleCollider2D Ring;
	public static Cannon Cannon;
	/// <summary>
	/// Inactive holder for the templates (ball, bomb, blast particle, list rows), so they sit
	/// outside Canvas and Showing never lists them.
	/// </summary>
	static Transform prefabs;
	/// <summary>
	/// Kept between Begin and BuildEditor, which hands it to the LevelEditor.
	/// </summary>
	static Camera camera;

	/// <summary>A fresh start in the data folder that UNITY_DATA_PATH names, the level server running.</summary>
	static void Begin()
	{
		// The levels file is read from Resources next to the program binaries.
		if (Server == null) Server = LevelServer.Start(Path.Combine(AppContext.BaseDirectory, "Resources", "levels.json.txt"));
		// Set on every build, so it always carries the current Server.Url.
		Environment.SetEnvironmentVariable("UNITY_WEB_HOST", Server.Url);
		// Scene index 0 maps to BuildGame even when the editor scene was built.
		Engine.Scenes[0] = BuildGame;
		Engine.Reset();
		Engine.BeginScene();
		prefabs = new GameObject("Prefabs").transform;
		// Deactivated before anything is parented to it, so every template under it is inactive in
		// the hierarchy.
		prefabs.gameObject.SetActive(false);
		UI = new GameObject("UIManager").AddComponent<UIManager>();
		camera = Make<Camera>("Main Camera", null);
		camera.tag = "MainCamera";
		// The colour script is given the camera explicitly rather than finding it.
		Make<SetCameraBackGroundColor>("Camera Colour", camera.transform).thisCamera = camera;
	}

	public static void BuildGame()
	{
		Begin();
		Make<LoadChoosenLanguage>("LoadChoosenLanguage", null);
		var data = Make<DataManager>("DataManager", null);
		// Loaded by name without its .txt extension, as Resources.Load takes it.
		data.localLevelsText = Resources.Load<TextAsset>("levels.json");
		Make<LevelManager>("LevelManager", null);
		var game = Make<GameManager>("GameManager", null);
		Managers();
		Make<InputManager>("InputManager", null);

		// The board: the ring (its first child stays when balls are cleared), the cannon and its laser.
		UI.gamePlay = new GameObject("GamePlay");
		var ring = Make<OuterCircle>("OuterCircle", UI.gamePlay.transform);
		ring.transform.position = new Vector3(0, 2, 0);
		// Created before any other child of the ring, so it is the ring's first child.
		Make<SpriteRenderer>("Centre", ring.transform);
		ring.gameObject.AddComponent<SpriteRenderer>();
		ring.gameObject.AddComponent<SetOuterCircleBackGroundColor>();
		// Radius 1 at (0,2,0): the ring's edge runs from y=1 to y=3.
		Ring = Collider(ring.gameObject, "Circle", 1);
		Cannon = Make<Cannon>("Cannon", UI.gamePlay.transform);
		Cannon.transform.position = new Vector3(0, -3, 0);
		// A trigger of radius 0.4 tagged "Cannon" around the cannon at (0,-3,0).
		Collider(Cannon.gameObject, "Cannon", 0.4f).isTrigger = true;
		Cannon.cannonAnimator = Cannon.gameObject.AddComponent<Animator>();
		Cannon.fireBallInitPosition = new GameObject("FirePoint").transform;
		Cannon.fireBallInitPosition.SetParent(Cannon.transform);
		// Half a unit above the cannon's centre, which is (0,-2.5,0) in world space while the
		// cannon is unrotated.
		Cannon.fireBallInitPosition.localPosition = new Vector3(0, 0.5f, 0);
		Cannon.laser = Make<Laser>("Laser", UI.gamePlay.transform);
		// Placed at the fire point's world position but parented to GamePlay, not to the cannon,
		// so it does not follow the cannon's transform.
		Cannon.laser.transform.position = Cannon.fireBallInitPosition.position;

		game.outerCircle = ring.transform;
		game.cannon = Cannon.transform;
		// Each template from Ball is a SpriteRenderer with a 0.15 collider tagged "StaticBalls".
		game.staticBall = Ball("StaticBall").gameObject;
		var ball = Ball("Ball");
		var fired = ball.gameObject.AddComponent<Ball>();
		// The fired-ball template gets its Ball script, Rigidbody2D and Animator wired to each
		// other here.
		fired.thisRigidbody = ball.gameObject.AddComponent<Rigidbody2D>();
		fired.thisAnimator = ball.gameObject.AddComponent<Animator>();
		Cannon.ball = ball.gameObject;
		game.bombBall = Ball("BombBall").gameObject;
		game.bombBall.AddComponent<BombBall>();
		// Ball tagged the bomb "StaticBalls"; retagging it means the laser and BombBall, which
		// look for that tag, do not treat a bomb as a stuck ball.
		game.bombBall.tag = "Untagged";
		game.blastParticle = Make<Renderer>("BlastParticle", prefabs).gameObject;
		game.blastParticle.AddComponent<SetBombPartcleColor>();

		// The views: the initializing view and the main view show at start, the rest are hidden.
		var canvas = new GameObject("Canvas").transform;
		// View sets this overlay's CanvasGroup alpha to 0, so it starts clear.
		UI.fadeView = View<FadeView>("FadeView", canvas, true);
		UI.initializingPopup = View<BaseView>("InitializingView", canvas, true);
		var dots = Make<DotAnimator>("Dots", UI.initializingPopup.transform);
		for (int i = 0; i < 3; i++) dots.dots.Add(new GameObject("Dot" + i));
		// The dots are made as roots and only then moved under the animator.
		foreach (var dot in dots.dots) dot.transform.SetParent(dots.transform);
		Make<CannonRotator>("CannonIcon", UI.initializingPopup.transform);
		UI.mainView = View<MainView>("MainView", canvas, true);
		UI.mainView.Icon = Resources.Load<Texture2D>("Icon");
		UI.mainView.muteOnImage = new Sprite { name = "MuteOn" };
		UI.mainView.muteOffImage = new Sprite { name = "MuteOff" };
		// View created these children empty; they start hidden.
		UI.mainView.badge.gameObject.SetActive(false);
		UI.mainView.trophyButton.SetActive(false);
		Make<Image>("Background", UI.mainView.transform).gameObject.AddComponent<SetBackGroundColor>();
		Make<Image>("PlayBackground", UI.mainView.transform).gameObject.AddComponent<SetButtonBackGround>();
		Make<Image>("PlayIcon", UI.mainView.transform).gameObject.AddComponent<SetButtonIconColor>();
		Make<Image>("Shade", UI.mainView.transform).gameObject.AddComponent<SetDarkBackGroundColor>();
		Make<Image>("Panel", UI.mainView.transform).gameObject.AddComponent<SetOtherBackGroundColor>();
		UI.mainView.Title.gameObject.AddComponent<SetTexColor>();
		UI.mainView.PlayButton.gameObject.AddComponent<SetButtonTexColor>();
		Make<Text>("FPS", canvas).gameObject.AddComponent<HUDFPS>();
		UI.gamePlayView = View<GamePlayView>("GamePlayView", canvas, false);
		UI.gamePlayView.gamePlay = UI.gamePlay;
		UI.gameStateView = View<GameStateView>("GameStateView", canvas, false);
		UI.shopView = View<ShopView>("ShopView", canvas, false);
		UI.levelSelectionView = View<LevelSelectionView>("LevelSelectionView", canvas, false);
		// Level1 to Level16, created active under the hidden selection view, so they show when the
		// selection view does.
		UI.levelSelectionView.levelItems = Enumerable.Range(1, 16).Select(i => View<LevelItemView>("Level" + i, UI.levelSelectionView.transform, true)).ToList();
		UI.inGameQuitPopup = View<InGameQuitPopup>("InGameQuitPopup", canvas, false);
		UI.popupMenuView = View<PopupMenu>("PopupMenu", canvas, false);
		UI.languagePopupView = View<LanguagePopup>("LanguagePopup", canvas, false);
		var group = Make<ToggleGroup>("Languages", UI.languagePopupView.transform);
		// One ToggleGroup for both language toggles, so turning one on turns the other off.
		UI.languagePopupView.EnglishToggle.group = UI.languagePopupView.TurkishToggle.group = group;
		UI.oneTimeLockView = View<OneTimeGameLock>("OneTimeGameLock", canvas, false);
		UI.noInternetPopup = View<PopupView>("NoInternetPopup", canvas, false);
		// PopupText is the field View filled with a Text child; the localized key is put on that
		// child.
		Localized(UI.noInternetPopup.PopupText, "No Internet");
		UI.inviteFriendMinLimit = View<PopupView>("InviteFriendMinLimit", canvas, false);
		UI.invitesRemainingPopupView = View<PopupView>("InvitesRemainingPopup", canvas, false);
		UI.congratulationsPopup = View<PopupView>("CongratulationsPopup", canvas, false);
		UI.thanksPopupView = View<PopupView>("ThanksPopup", canvas, false);
		Localized(UI.thanksPopupView.PopupText, "Thanks");
		UI.purchaseCompleteView = View<PopupView>("PurchaseCompletePopup", canvas, false);
		// Only these two popups get the start animation flag.
		UI.thanksPopupView.isStartAnimationRequired = UI.purchaseCompleteView.isStartAnimationRequired = true;

		var tutorial = Make<TutorialManager>("TutorialManager", null);
		// Each message is a hidden TutorialMessage with its own marker component and key
		// Tutorial1, Tutorial2 or Tutorial3.
		tutorial.firstMessage = Tutorial<FirstMessageTouch>(canvas, 1);
		tutorial.secondMessage = Tutorial<SecondMessageTouch>(canvas, 2);
		tutorial.thirdMessage = Tutorial<ThirdMessageTouch>(canvas, 3);
		// The board stays hidden until a level is played.
		UI.gamePlay.SetActive(false);
		Engine.EndScene();
	}

	public static void BuildEditor()
	{
		Begin();
		Make<LevelManager>("LevelManager", null);
		Make<GameManager>("GameManager", null);
		Managers();
		var canvas = new GameObject("Canvas").transform;
		UI.fadeView = View<FadeView>("FadeView", canvas, true);
		// In the editor scene these start hidden and the level view shows first.
		UI.initializingPopup = View<BaseView>("InitializingView", canvas, false);
		UI.mainView = View<MainView>("MainView", canvas, false);
		UI.mainLevelView = View<LevelView>("LevelView", canvas, true);
		UI.subLevelView = View<LevelView>("SubLevelView", canvas, false);
		UI.LevelListView = View<LevelListView>("LevelListView", canvas, false);
		// Row templates sit under the inactive holder but are themselves active, so copies made
		// from them start active.
		UI.LevelListView.prefab = View<LevelDetailUIItem>("LevelDetailUIItem", prefabs, true);
		UI.LevelListView.subPrefab = View<SubLevelDetailUIItem>("SubLevelDetailUIItem", prefabs, true);
		UI.LevelListView.parent = new GameObject("List").transform;
		UI.LevelListView.parent.SetParent(UI.LevelListView.transform);
		var levels = View<LevelsView>("LevelsView", canvas, false);
		// LevelsView shares the level list's row template.
		levels.prefab = UI.LevelListView.prefab;
		levels.parent = new GameObject("List").transform;
		levels.parent.SetParent(levels.transform);
		UI.gameOverView = View<BaseView>("GameOverView", canvas, false);

		UI.addDefaultBallView = View<AddDefaultBallView>("AddDefaultBallView", canvas, false);
		var editor = UI.addDefaultBallView.levelEditor = Make<LevelEditor>("LevelEditor", UI.addDefaultBallView.transform);
		editor.cam = camera;
		UI.gamePlay = new GameObject("GamePlay");
		// A bare object carrying only the ring collider, with no OuterCircle script, at the same
		// (0,2,0) position as in the game.
		var ring = new GameObject("OuterCircle");
		ring.transform.SetParent(UI.addDefaultBallView.transform);
		ring.transform.position = new Vector3(0, 2, 0);
		Ring = Collider(ring, "Circle", 1);
		editor.parent = new GameObject("Balls").transform;
		editor.parent.SetParent(ring.transform);
		// The StaticBall template, tagged "StaticBalls" with radius 0.15.
		editor.ballPrefab = Ball("StaticBall");
		editor.mousePointer = new GameObject("MousePointer").transform;
		editor.mousePointer.SetParent(UI.addDefaultBallView.transform);
		Engine.EndScene();
	}

	/// <summary>The managers GameManager's start-up calls, and the music its end fades in.</summary>
	static void Managers()
	{
		Make<IAPManager>("IAPManager", null);
		Make<FacebookManager>("FacebookManager", null);
		Make<AdmobAdManager>("AdmobAdManager", null);
		Make<GoogleAnalyticsV3>("GoogleAnalytics", null);
		Make<InternetChecker>("InternetChecker", null);
		Make<PushManager>("PushManager", null);
		var sound = Make<SoundFadeManager>("SoundFadeManager", null);
		// The two sources SoundFadeManager.Fade switches between, created as its children.
		sound.inGameMusic = Make<AudioSource>("InGameMusic", sound.transform);
		sound.menuLoop = Make<AudioSource>("MenuLoop", sound.transform);
	}

	/// <summary>Host: every ball in flight hits the ring where its path meets the ring's edge.</summary>
	public static void DeliverHits()
	{
		foreach (var ball in UnityEngine.Object.FindObjectsOfType<Ball>())
		{
			// Worked example: a ball at (0,0.5) with the ring centre at (0,2) gives the offset
			// (0,-1.5) and the normal (0,-1).
			Vector2 centre = Ring.transform.position, normal = ((Vector2)ball.transform.position - centre).normalized;
			// Continuing the example: the contact point is (0,2)+(0,-1)*1=(0,1), the lowest point
			// of the ring.
			Physics2D.SendCollision(ball.gameObject, Ring, centre + normal * Ring.radius, normal);
		}
	}

	/// <summary>The names of the views that show (the children of the canvas that are active).</summary>
	public static List<string> Showing()
	{
		// Only views whose direct parent is named "Canvas" count, so nested views such as the
		// level items are left out; Distinct merges repeated names.
		return UnityEngine.Object.FindObjectsOfType<BaseView>().Where(v => v.gameObject.activeInHierarchy && v.transform.parent != null && v.transform.parent.name == "Canvas").Select(v => v.name).Distinct().ToList();
	}

	static T Make<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name);
		// Passing false keeps local values, so a new child sits at its parent's origin.
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static CircleCollider2D Collider(GameObject go, string tag, float radius)
	{
		// The tag is set here, before the collider is added, and it is what the scripts'
		// CompareTag checks see.
		go.tag = tag;
		var c = go.AddComponent<CircleCollider2D>();
		c.radius = radius;
		return c;
	}

	static Transform Ball(string name)
	{
		var ball = Make<SpriteRenderer>(name, prefabs).transform;
		Collider(ball.gameObject, "StaticBalls", 0.15f);
		return ball;
	}

	static void Localized(Text text, string key)
	{
		// The key goes on a LocalizedText added to the Text's own object.
		text.gameObject.AddComponent<LocalizedText>().localizedKey = key;
	}

	static TutorialMessage Tutorial<T>(Transform canvas, int number) where T : BaseView
	{
		var message = View<TutorialMessage>("TutorialMessage" + number, canvas, false);
		message.gameObject.AddComponent<T>();
		Localized(message.tutorialMessage, "Tutorial" + number);
		return message;
	}

	/// <summary>A view with a child for each of its empty Text, Image, Button, Toggle, InputField,
	/// CanvasGroup and GameObject fields (base class fields first, so a popup's first child is its
	/// Text), and a hidden child view for each of its empty view fields.</summary>
	static T View<T>(string name, Transform parent, bool active) where T : MonoBehaviour
	{
		var view = Make<T>(name, parent);
		var types = new List<Type>();
		// Walks up to but not including MonoBehaviour, inserting at the front: for
		// AddDefaultBallView the list is BaseView, then AddDefaultBallView.
		for (var t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType) types.Insert(0, t);
		// DeclaredOnly lists each field once, under its declaring type, so fields follow the
		// base-first order.
		foreach (var f in types.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
		{
			// Fields that already have a value are left alone, as are non-public fields without
			// SerializeField.
			if (f.GetValue(view) != null || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
			// A GameObject field gets an empty child. A CanvasGroup is added to the view itself. A
			// view field gets a hidden child view, made by calling View recursively. Selectable
			// and Graphic fields get a child carrying that component. Any other field type, such
			// as Sprite or Texture2D, stays null for the caller to set.
			if (f.FieldType == typeof(GameObject)) f.SetValue(view, Make<Transform>(f.Name, view.transform).gameObject);
			else if (f.FieldType == typeof(CanvasGroup)) f.SetValue(view, view.gameObject.AddComponent<CanvasGroup>());
			else if (typeof(BaseView).IsAssignableFrom(f.FieldType))
				f.SetValue(view, typeof(Scene).GetMethod("View", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(f.FieldType).Invoke(null, new object[] { f.Name, view.transform, false }));
			else if (typeof(Selectable).IsAssignableFrom(f.FieldType) || typeof(Graphic).IsAssignableFrom(f.FieldType))
				f.SetValue(view, Make<Transform>(f.Name, view.transform).gameObject.AddComponent(f.FieldType));
		}
		// The cast goes through object because T is generic; canvasGroup was filled by the
		// CanvasGroup branch.
		if (view is FadeView) ((FadeView)(object)view).canvasGroup.alpha = 0;
		// The view is activated or hidden only after all its fields are filled.
		view.gameObject.SetActive(active);
		return view;
	}
}
