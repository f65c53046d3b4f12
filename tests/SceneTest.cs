using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game (or the editor) from the start's scene, in a fresh data folder,
/// its web requests going to the level server stand-in on 127.0.0.1.</summary>
public abstract class SceneTest : IDisposable
{
	readonly string dataFolder = Path.Combine(Path.GetTempPath(), "scene-tests", Guid.NewGuid().ToString());

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataFolder);
		foreach (var setting in new[] { "UNITY_INTERNET", "UNITY_PLATFORM", "FB_INVITE_FRIENDS" })
			Environment.SetEnvironmentVariable(setting, null);
	}

	public void Dispose() { Directory.Delete(dataFolder, true); }

	protected static UIManager UI { get { return Scene.UI; } }
	protected static GameData Data { get { return DataManager.Instance.gameData; } }
	protected static void Run(float seconds) { Engine.RunSeconds(seconds); }

	/// <summary>Start-up to the main menu.</summary>
	protected static void StartGame()
	{
		Scene.BuildGame();
		Run(9);
	}

	/// <summary>Play on the main menu, up to the level running.</summary>
	protected static void Play()
	{
		UI.mainView.OnPlay();
		Run(1);
	}

	/// <summary>A tap fires a ball; the host then delivers its hit on the ring.</summary>
	protected static void Fire()
	{
		UI.gamePlayView.OnFireBall();
		Run(0.2f);
		Scene.DeliverHits();
		Run(0.2f);
	}

	/// <summary>Fires until the level is over, then waits for the result screen.</summary>
	protected static void FinishLevel()
	{
		while (GameManager.Instance.isGameRunning) Fire();
		Run(6);
	}

	protected static bool Showing(Component view) { return view.gameObject.activeInHierarchy; }

	protected static bool Logged(string text) { return Engine.Log.Any(l => l.Contains(text)); }

	protected static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error")); }
}
