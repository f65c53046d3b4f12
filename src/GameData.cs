using System.Collections.Generic;

/// <summary>
/// The player's saved state; DataManager stores it as JSON.
/// </summary>
public class GameData {

	public bool IsGameUnlocked;

	public int MaxTry;

	public int NoOfTimesFailed;

	public int NoOfContinuousFailure;

	public int NoOfContinuousFailureForPopup;

	public bool IsTurkishSelected;

	public bool IsMute;

	/// <summary>
	/// Keyed by level index, from 0.
	/// </summary>
	public Dictionary<int,LevelStatus> LevelsStatus = new Dictionary<int, LevelStatus>();

	public int CurrentLevel;

	public int NoOfBombs;

	public int NoOfLasers;

	public bool IsRemoveAdPurchased;

	public bool IsUnlimitedBLPurchased;

	public float AdProbability;

	public int NoOfFriendsToInviteForReward;

	public bool ShowAdOnStart;

	public bool IsDataTakenFromNet;

	public static GameData CreateDefaultGameData(){

		GameData gameData = new GameData();

		gameData.IsGameUnlocked = true;

		gameData.MaxTry = 3;

		gameData.NoOfBombs = 3;

		gameData.NoOfLasers = 3;

		gameData.NoOfContinuousFailureForPopup = 3;

		gameData.AdProbability = 0.3f;

		gameData.NoOfFriendsToInviteForReward = 5;

		gameData.UnlockNextLevel(0);

		return gameData;
	}

	/// <summary>
	/// Marks the level complete and unlocked; a star once earned is kept.
	/// </summary>
	public void UpdateLevelStatus(int levelIndex, bool hasStar){

		UnlockNextLevel(levelIndex);

		LevelsStatus[levelIndex].IsComplete = true;

		LevelsStatus[levelIndex].HasStar = LevelsStatus[levelIndex].HasStar || hasStar;
	}

	public void UnlockNextLevel(int levelIndex){

		if (!LevelsStatus.ContainsKey(levelIndex)) {

			LevelsStatus.Add(levelIndex, new LevelStatus());
		}

		LevelsStatus[levelIndex].IsLock = false;
	}
}
