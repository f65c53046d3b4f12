using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project example` builds the game scene, runs it to the main menu,
/// presses Play and fires the first level's balls, the host delivering each ball's hit on the ring.
/// `dotnet run --project example -- editor` builds the level-editor scene instead.
/// Both print the log and which views are showing.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Contains("editor"))
		{
			Scene.BuildEditor();
			Engine.RunSeconds(1);
			Console.WriteLine("Showing: " + string.Join(", ", Scene.Showing()));
			return;
		}
		Scene.BuildGame();
		Engine.RunSeconds(9);
		Console.WriteLine("Showing: " + string.Join(", ", Scene.Showing()));
		Scene.UI.mainView.OnPlay();
		Engine.RunSeconds(1);
		Console.WriteLine("Showing: " + string.Join(", ", Scene.Showing()) + "; level " + Scene.UI.gamePlayView.scoreBall_Text.text + ", target " + Scene.UI.gamePlayView.targetBall_Text.text);
		while (GameManager.Instance.isGameRunning)
		{
			Scene.UI.gamePlayView.OnFireBall();
			Engine.RunSeconds(0.2f);
			Scene.DeliverHits();
			Engine.RunSeconds(0.2f);
			Console.WriteLine("Score " + GameManager.Instance.currentScore + ", target " + Scene.UI.gamePlayView.targetBall_Text.text);
		}
		Engine.RunSeconds(6);
		Console.WriteLine("Showing: " + string.Join(", ", Scene.Showing()));
		Scene.Server.Stop();
	}
}
