/*
 * Builds the game and checks that the initializing popup gives way to the main menu, its play
 * button and the menu music.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void StartUpGivesWayToTheMainMenu()
	{
		Scene.BuildGame();
		Run(1);
		Assert.True(Showing(UI.initializingPopup));
		Run(8);
		Assert.False(Showing(UI.initializingPopup));
		Assert.True(Showing(UI.mainView));
		Assert.Equal("PLAY", UI.mainView.PlayButton.text);
		Assert.True(SoundFadeManager.Instance.menuLoop.isPlaying);
		NoErrors();
	}
}
