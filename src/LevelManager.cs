/*
 * Keeps the level table keyed by level number and saves it as JSON in PlayerPrefs under levellist.
 * A single last-played level is stored separately under lastlevel.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {

	public static LevelManager Instance;

	public Dictionary<int,MainLevelDetails>levels = new Dictionary<int, MainLevelDetails> ();

	public void SavelevelList(){
		PlayerPrefs.SetString ("levellist", JsonConvert.SerializeObject (levels));
	}

	public Dictionary<int,MainLevelDetails> GetlevelList(){
		Dictionary<int,MainLevelDetails> data = JsonConvert.DeserializeObject<Dictionary<int,MainLevelDetails>> (PlayerPrefs.GetString ("levellist"));
		// If deserialization yields null, the in-memory table is kept and returned.
		if (data != null)
			levels = data;
		return levels;
	}
    public void SaveLastLevel(MainLevelDetails level)
    {

        Debug.Log("Last level "+level.subLevels.Count);
        PlayerPrefs.SetString("lastlevel", JsonConvert.SerializeObject(level));
        // Reads the saved value straight back to log its sub-level count, so neither the level nor
        // its subLevels may be null.
        Debug.Log("Last level memory " + JsonConvert.DeserializeObject<MainLevelDetails>(PlayerPrefs.GetString("lastlevel")).subLevels.Count);
    }

    public MainLevelDetails GetLastLevel()
    {
        return JsonConvert.DeserializeObject<MainLevelDetails>(PlayerPrefs.GetString("lastlevel"));
    }

	public MainLevelDetails GetLevelDetails(int levelkey){
		// Reads the saved list instead of the in-memory table, so unsaved edits are not seen here.
		// A key that is not present throws KeyNotFoundException.
		Dictionary<int,MainLevelDetails> _levels = JsonConvert.DeserializeObject<Dictionary<int, MainLevelDetails>> (PlayerPrefs.GetString ("levellist"));
		return _levels[levelkey];
	}


	void Awake () {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate () {
	
	}

	void OnEnable () {
	
	}

	void OnDisable () {
	
	}

	void OnDestroy () {
		Instance = null;
	}
}
