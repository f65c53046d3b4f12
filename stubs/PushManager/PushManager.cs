// Stand-in for PushManager, the game's link to its Parse cloud save: keeps the saved PlayerPrefs strings in fields.
using UnityEngine;

public class PushManager : MonoBehaviour
{
	public static PushManager Instance;

	public string gameData;
	public string levelData;

	void Awake()
	{
		Instance = this;
	}

	public void SaveGameData()
	{
		gameData = PlayerPrefs.GetString("CannonFire_GameData", string.Empty);
	}

	public void SaveLevelData()
	{
		levelData = PlayerPrefs.GetString("CannonFire_LevelData", string.Empty);
	}

	public void GetGameStateParseData()
	{
		Debug.Log("Cloud save: game data " + gameData + ", level data " + levelData);
	}
}
