/*
 * Loads the saved game data and level table from PlayerPrefs as JSON, falling back to defaults and
 * to a bundled text asset, then refreshes levels and settings from a server. Start fixes the
 * order: ReadData sets the language and raises Datafetched, ReadLevelsFromLocal fills gameLevels,
 * and then two coroutines download newer data and cache it. WriteData saves gameData once the
 * settings arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Facebook.MiniJSON;

public class DataManager : MonoBehaviour {

	public const string GameSettingUrl="http://levels.example/Unity/CannonFire/dynamicField.php";
	
	private const string GAME_DATA_PREF_NAME="CannonFire_GameData";
	private const string LEVEL_DATA="CannonFire_LevelData";

	public static DataManager Instance;
	public GameData gameData;
	public Dictionary<int,MainLevelDetails> gameLevels;
	public TextAsset localLevelsText;
	public static event DataFetched Datafetched;
	public static event DataFetchedFromInternet DataFetchedFromInternet;

	public bool CanPlayGames()
	{
		Debug.Log("Unlocked "+gameData.IsGameUnlocked);
		Debug.Log("max try "+gameData.MaxTry);
		Debug.Log("No of times failed "+gameData.NoOfTimesFailed);
		// A locked game blocks play; otherwise play is allowed while the failures do not exceed
		// MaxTry. For example, MaxTry 3 allows 3 failures but not 4.
		if(!gameData.IsGameUnlocked)
			return false;//if game is locked
		else if(gameData.MaxTry>=gameData.NoOfTimesFailed)
			return true;
		return false;
	}

	public void ReadData()
	{
		string data=PlayerPrefs.GetString(GAME_DATA_PREF_NAME,string.Empty);
		gameData=JsonConvert.DeserializeObject<GameData>(data);
		// A null result means nothing was saved, for example on first run, so default data is
		// created.
		if(gameData==null)
		{
			Debug.Log("First Time");
			gameData=GameData.CreateDefaultGameData();
		}
		if(gameData.IsTurkishSelected)
		{
			LoadChoosenLanguage.Instance.ChangeLanguage("tr");
		}
		else
		{
			LoadChoosenLanguage.Instance.ChangeLanguage("en");
		}
		Datafetched();
	}	

	public void ReadLevelsFromLocal()
	{
		string data=PlayerPrefs.GetString(LEVEL_DATA,string.Empty);
		gameLevels=JsonConvert.DeserializeObject<Dictionary<int,MainLevelDetails>>(data);
		if(gameLevels==null)
		{
			SetLocalLevels();
		}
	}

	public void SetLocalLevels()
	{
		// The asset is expected to hold a data object whose JsonData entry is the whole level
		// table. That entry is also cached, so later runs read PlayerPrefs directly. Without a
		// data key, gameLevels stays unset.
		var deserializedLevelData=MiniJSON.Json.Deserialize(localLevelsText.text) as Dictionary<string,object>;
		if(deserializedLevelData!=null)
		{
			if(deserializedLevelData.ContainsKey("data"))
			{
				var mainData=deserializedLevelData["data"]as Dictionary<string,object>;
				gameLevels=JsonConvert.DeserializeObject<Dictionary<int,MainLevelDetails>>(mainData["JsonData"].ToString());
				PlayerPrefs.SetString(LEVEL_DATA,mainData["JsonData"].ToString());
				Debug.Log("Setting Local");
			}
		}
	}
	
	public void WriteData()
	{
		string data=JsonConvert.SerializeObject(gameData);
		PlayerPrefs.SetString(GAME_DATA_PREF_NAME,data);
	}

	public bool isLevelLocked(int levelNo)
	{
		if(gameData.LevelsStatus.ContainsKey(levelNo))
			return gameData.LevelsStatus[levelNo].IsLock;
		else
		{
			// An unknown level is added as locked, so a lookup can change gameData; the change is
			// saved only by WriteData.
			gameData.LevelsStatus.Add(levelNo,new LevelStatus(){IsLock=true,IsComplete=false,TakenTime=0});
			return true;
		}
	}

	void Awake()
	{
		Instance=this;
	}

	// Use this for initialization
	void Start () {
		ReadData();
		ReadLevelsFromLocal();
		StartCoroutine(ReadLevels());
		StartCoroutine(GetGamesettingsFromServer());
	}

	IEnumerator ReadLevels()
	{
		string url="http://levels.example/Unity/CannonFire/get.php";
		WWW request=new WWW(url);
		yield return request;

		if(request.error==null && request.text!=string.Empty)
		{
			//Set Levels
			var deserializedJson=MiniJSON.Json.Deserialize(request.text) as Dictionary<string,object>;
			if(deserializedJson!=null)
			{
				if(deserializedJson.ContainsKey("data"))
				{
					var data=deserializedJson["data"] as List<object>;
					// Downloaded levels replace the cached ones. Each entry's JsonData holds one
					// level, keyed by its levelNo, and a repeated levelNo makes Add throw before
					// the cache is written.
					gameLevels.Clear();
					foreach(var i in data)
					{
						var level=i as Dictionary<string,object>;
						MainLevelDetails mainlevel=JsonConvert.DeserializeObject<MainLevelDetails>(level["JsonData"].ToString());
						gameLevels.Add(mainlevel.levelNo,mainlevel);
					}
					PlayerPrefs.SetString(LEVEL_DATA,JsonConvert.SerializeObject(gameLevels));
				}
			}
		}
	}

	IEnumerator GetGamesettingsFromServer ()
	{
		WWW url=new WWW(GameSettingUrl);
		yield return url;
		if(url.error==null)
		{
			var deserializedJson=Json.Deserialize(url.text) as Dictionary<string,object>;
			if(deserializedJson!=null)
			{
				if(deserializedJson.ContainsKey("data"))
				{
					var data=deserializedJson["data"] as Dictionary<string,object>;
					// The invariant culture keeps a dot decimal such as 0.5 readable on devices
					// whose locale uses commas.
					gameData.AdProbability=System.Convert.ToSingle(data["show_fullscreen_ad_probability_gameover"],System.Globalization.CultureInfo.InvariantCulture);
					gameData.NoOfFriendsToInviteForReward=int.Parse(data["no_of_friends_to_invite_for_reward"].ToString());
					gameData.NoOfContinuousFailureForPopup=int.Parse(data["no_of_try"].ToString());
					gameData.ShowAdOnStart=Extensions.StringToBool(data["show_banner_on_main_view"].ToString());
					WriteData();
				}
			}
			// Raised after any successful request, even when no data key was present. After that,
			// either the game state is fetched or the local level and game data are pushed,
			// depending on IsDataTakenFromNet.
			DataFetchedFromInternet();
			if(!gameData.IsDataTakenFromNet)
				PushManager.Instance.GetGameStateParseData();
			else
			{
				PushManager.Instance.SaveLevelData();
				PushManager.Instance.SaveGameData();
			}
		}
	}

}
