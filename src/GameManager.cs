/*
 * Runs a round of play and broadcasts its lifecycle through static events. Starting a game resets
 * the score, spawns the level's default balls under the outer circle and, when the level has
 * sub-levels, starts a loop that cycles through them on their timers. Game over, or
 * StopSubLevelCoroutine, clears isGameRunning and stops that loop, and each ball snap is checked
 * against the level's ball total. On Start it initializes the ad, analytics, social and purchase
 * managers one after another, and it can post level JSON to a server and show the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{

    public delegate void OnGameStart(MainLevelDetails level);
    public static event OnGameStart onGameStart;

    public delegate void OnGameOver();
    public static event OnGameOver onGameOver;

    public delegate void OnBallFired();
    public static event OnBallFired onBallFired;

    public delegate void OnBallSnaped();
    public static event OnBallSnaped onBallSnaped;

    public delegate void OnSubLevelChanged(SubLevelDetails level);
    public static event OnSubLevelChanged onSubLevelChanged;

    public bool isInitialized;

    public static GameManager Instance;
    public Transform outerCircle;
    public int currentScore;
    public bool isPaused;
    public GameObject staticBall;
    public MainLevelDetails currentLevel;
    public int currentLevelIndex;
    public GameObject blastParticle;
    public GameObject bombBall;
    public Transform cannon;
    public bool isGameRunning;

    /// <summary>
    /// Each Raise method checks for null first because invoking an event with no subscribers would
    /// throw a NullReferenceException.
    /// </summary>
    public static void RaiseOnGameOver()
    {
        if (onGameOver != null)
        {
            onGameOver();
        }
    }

    public static void RaiseOnGameStart(MainLevelDetails level)
    {
        if (onGameStart != null)
        {
            onGameStart(level);
        }
    }

    public static void RaiseOnBallFired()
    {
        if (onBallFired != null)
        {
            onBallFired();
        }
    }

    public static void RaiseOnBallSnaped()
    {
        if (onBallSnaped != null)
        {
            onBallSnaped();
        }
    }

    public static void RaiseOnSubLevelChanged(SubLevelDetails level)
    {
        if (onSubLevelChanged != null)
        {
            onSubLevelChanged(level);
        }
    }

    [SerializeField]
    void Awake()
    {
        Instance = this;
        // Time scale carries over between scene loads, so resetting it here undoes a scale of 0
        // left by an earlier pause.
        Time.timeScale = 1;
    }

    void Start()
    {
        StartInitialization();

    }

    void StartInitialization()
    {
        StartCoroutine(InitalizationCoroutine());
    }

    /// <summary>
    /// Each yield return StartCoroutine waits for that manager's initialization to finish before
    /// the next one starts, with one extra frame between them.
    /// </summary>
    IEnumerator InitalizationCoroutine()
    {
        yield return StartCoroutine(AdmobAdManager.Instance.InitializationCoroutine());
        yield return null;

        yield return StartCoroutine(GoogleAnalyticsV3.instance.InitializationCoroutine());
        yield return null;

        yield return StartCoroutine(FacebookManager.Instance.InitializationCoroutine());
        yield return null;

        //YIELD THIS COROUTINE FINALLY
        yield return StartCoroutine(IAPManager.Instance.InitializationCoroutine());
    }

    /// <summary>
    /// Handlers are attached only while this component is enabled and detached in OnDisable, so a
    /// destroyed instance stays off the static events.
    /// </summary>
    void OnEnable()
    {
        onGameStart += GameManager_onGameStart;
        onBallSnaped += GameManager_onBallSnaped;
        onGameOver += GameManager_onGameOver;
    }

    void OnDisable()
    {
        onGameStart -= GameManager_onGameStart;
        onBallSnaped -= GameManager_onBallSnaped;
        onGameOver -= GameManager_onGameOver;
    }

    void GameManager_onGameStart(MainLevelDetails level)
    {
        currentScore = 0;
        SetDefaultBalls(level);
        currentLevel = level;
        if (level.subLevels.Count > 0)
        {
            // The loop is started by name so the string form of StopCoroutine can stop it. The
            // count check matters: with an empty dictionary the endless loop would never yield and
            // would freeze the game.
            StartCoroutine("SubLevelLoop", level);
        }
        isGameRunning = true;
    }

    void GameManager_onGameOver()
    {
        isGameRunning = false;
        StopCoroutine("SubLevelLoop");
    }

    void GameManager_onBallSnaped()
    {
        // This handler does not change currentScore. Game over fires when its value at snap time
        // equals the level's totalNoOfBalls, for example 12 of 12.
        if (currentScore == currentLevel.totalNoOfBalls)
        {
            RaiseOnGameOver();
        }
    }

    public void StopSubLevelCoroutine()
    {
        isGameRunning = false;
        StopCoroutine("SubLevelLoop");
    }

    void SetDefaultBalls(MainLevelDetails level)
    {		
        foreach (Vector3Serializer pos in level.defaultBallList)
        {
            GameObject go = Instantiate(staticBall, pos.V3, Quaternion.identity) as GameObject;
            go.transform.SetParent(outerCircle, true);
        }
    }

    /// <summary>
    /// Cycles forever through the sub-levels in dictionary enumeration order, announcing each one
    /// and then waiting its time in seconds. With times 5 and 10, changes fire at 0, 5, 15 and 20
    /// seconds and so on, until the coroutine is stopped.
    /// </summary>
    IEnumerator SubLevelLoop(MainLevelDetails mainLevel)
    {
        while (true)
        {
            foreach (KeyValuePair<int, SubLevelDetails> pair in mainLevel.subLevels)
            {
                RaiseOnSubLevelChanged(pair.Value);
                yield return new WaitForSeconds(pair.Value.time);
            }
        }
    }

    /// <summary>
    /// Adds up scaled frame time and yields one frame per step, so the wait stretches while
    /// Time.timeScale is lowered and never ends at 0.
    /// </summary>
    IEnumerator Timer(float sec)
    {
        float _time = 0;
        while (_time < sec)
        {
            _time += Time.deltaTime;
            yield return 0;
        }
    }

    void ShowGameSuccess()
    {
        StopSubLevelCoroutine();
        UIManager.Instance.gameStateView.ShowView(Instance.currentLevel.levelNo, true);
    }

    IEnumerator WaitAndActiveView()
    {
        yield return new WaitForSeconds(2);
        // ShowGameSuccess is handed to the fade view as a callback rather than being called here.
        UIManager.Instance.fadeView.ShowView(new List<GameObject>(), new List<GameObject> { UIManager.Instance.gamePlayView.gameObject, UIManager.Instance.gamePlay }, null, ShowGameSuccess);
    }

    #region JSON Request

    public void UpdatelevelData(string dataJson)
    {
        StartCoroutine(UpdateLevels(dataJson));
    }

    /// <summary>
    /// Posts the JSON in a JsonData form field. Success is reported only when the request has no
    /// error, a non-empty body, and a body that parses to an object with a status key; the key's
    /// value is not checked. A body that fails to parse leaves reply null, which reports failure.
    /// </summary>
    IEnumerator UpdateLevels(string data)
    {
        string url = "http://cytaren.in/Unity/CannonFire/update.php";

        WWWForm form = new WWWForm();
        form.AddField("JsonData", data);

        WWW request = new WWW(url, form);
        yield return request;
        Debug.Log(request.text);

        if (request.error == null && request.text != string.Empty)
        {
            Dictionary<string, object> reply = null;
            try
            {
                reply = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(request.text);
            }
            catch (Newtonsoft.Json.JsonException)
            {
            }
            Debug.Log(reply);
            if (reply != null && reply.ContainsKey("status"))
            {
                UIManager.Instance.mainLevelView.SetStatus("Level Updated TO Server");
            }
            else
            {
                UIManager.Instance.mainLevelView.SetStatus("Upload Failed! try Again");
            }
        }
        else
        {
            UIManager.Instance.mainLevelView.SetStatus("Upload Failed! try Again");
        }
    }

    #endregion

}
