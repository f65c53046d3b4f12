/*
 * Drives the in-level HUD: it shows the level number, the balls still needed and the stored bomb
 * and laser counts, and turns touch input into fire, bomb and laser commands sent through
 * CommandInvoker. GameManager events drive it: onGameStart resets per-level counters and texts,
 * onBallSnaped updates the remaining count, and onGameOver waits two seconds and then fades to the
 * success or failure screen. Subscriptions are added in OnEnable and removed in OnDisable, so
 * these events reach it only while it is enabled. Pausing, the quit popup and the shop all stop
 * play by setting Time.timeScale to 0 and GameManager.isPaused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayView : BaseView
{
    public Text targetBall_Text;
    public Text scoreBall_Text;
    public GameObject gamePlay;
    public GameObject fireTouchArea;
    public Text noOfBombs_Text;
    public Text noOfLasers_Text;
    public int totalBombsUsed;
    public int totalLasersUsed;
    public PowerWarningView powerWarningView;
    public Text TargeText;
    public Text LevelText;

    public override void Start()
    {
        base.Start();
        // Applies the current language now as well as on each later LanguageChanged event.
        LoadChoosenLanguage.LanguageChanged += OnLanguageChanged;
        OnLanguageChanged();
    }

    public override void OnEnable()
    {
        // Each enable restarts the shot counter and allows firing, so the third-shot tutorial and
        // the fire throttle start over.
        ballFireCount = 0;
        isReady = true;
        scoreBall_Text.text = string.Empty;
        targetBall_Text.text = string.Empty;

        GameManager.onGameStart += OnGameStart;
        GameManager.onBallSnaped += OnBallSnaped;
        GameManager.onGameOver += OnGameOver;
        UIManager.onBack += OnBack;

        powerWarningView.HideView();
        gamePlay.SetActive(true);

        // Refreshes the bomb and laser labels from the stored counts each time the view opens.
        SetPowersValue();

        SoundFadeManager.Instance.Fade(SoundFadeManager.Instance.inGameMusic, 1.0f, true);
    }

    public override void OnDisable()
    {
        GameManager.onGameStart -= OnGameStart;
        GameManager.onBallSnaped -= OnBallSnaped;
        GameManager.onGameOver -= OnGameOver;
        UIManager.onBack -= OnBack;
    }

    public void OnLanguageChanged()
    {
        TargeText.text = LanguageManager.Instance.GetTextValue("Target");
        LevelText.text = LanguageManager.Instance.GetTextValue("LEVEL");
        powerWarningView.PowerWarningText.text =
            LanguageManager.Instance.GetTextValue("You can only use this once in a level.");
    }

    public void SetPowersValue()
    {
        // With unlimited powers both labels show ∞; otherwise a count of zero shows "+" instead of
        // 0, and the counts are saved through WriteData.
        if (DataManager.Instance.gameData.IsUnlimitedBLPurchased)
        {
            noOfBombs_Text.text = "∞";
            noOfLasers_Text.text = "∞";
        }
        else
        {
            noOfBombs_Text.text = string.Empty +
                                  (DataManager.Instance.gameData.NoOfBombs == 0
                                      ? "+"
                                      : DataManager.Instance.gameData.NoOfBombs.ToString());
            noOfLasers_Text.text = string.Empty +
                                   (DataManager.Instance.gameData.NoOfLasers == 0
                                       ? "+"
                                       : DataManager.Instance.gameData.NoOfLasers.ToString());
            DataManager.Instance.WriteData();
        }
    }

    private void OnBack()
    {
        // Back opens the pause popup only when it isn't already showing; InGameQuitPopup handles
        // back itself while open.
        if (!UIManager.Instance.inGameQuitPopup.gameObject.activeSelf)
        {
            OnPause();
        }
    }

    private void OnBallSnaped()
    {
        var total = GameManager.Instance.currentLevel.totalNoOfBalls;
        var snapped = GameManager.Instance.currentScore;

        // Clamped at zero so extra snapped balls never show a negative target: 30 total and 32
        // scored gives 0, not -2.
        var targetCount = (int)Mathf.Clamp(total - snapped, 0, float.PositiveInfinity);
        targetBall_Text.text = string.Empty + targetCount;
    }

    private void OnGameStart(MainLevelDetails level)
    {
        if (GoogleAnalyticsV3.instance)
        {
            GoogleAnalyticsV3.instance.LogScreen("Game Play Screen - Level : " +
                                                 GameManager.Instance.currentLevel.levelNo);
        }
        // Per-level power usage resets here; OnBomb and OnLaser allow one use each per level, and
        // GameStateView reads these counts.
        totalLasersUsed = 0;
        totalBombsUsed = 0;
        // scoreBall_Text shows the level number, and targetBall_Text starts at the full ball count
        // before OnBallSnaped counts down.
        scoreBall_Text.text = string.Empty + level.levelNo;
        targetBall_Text.text = string.Empty + level.totalNoOfBalls;
        fireTouchArea.SetActive(true);

        if (GameManager.Instance.currentLevelIndex == 0)
        {
            TutorialManager.Instance.ShowFirstTutorialMessage();
        }
    }

    public void OnPause()
    {
        // Only a running game can be paused; timeScale 0 freezes scaled-time motion until
        // InGameQuitPopup restores 1.
        if (GameManager.Instance.isGameRunning)
        {
            Time.timeScale = 0;
            GameManager.Instance.isPaused = true;
            UIManager.Instance.inGameQuitPopup.ShowView();
        }
    }

    /// <summary>
    /// ballFireCount counts shots since the view was enabled; isReady throttles firing to one shot
    /// per 0.05 s of scaled time through stopForAWhile.
    /// </summary>
    private int ballFireCount;
    private bool isReady;

    private IEnumerator stopForAWhile()
    {
        yield return new WaitForSeconds(0.05f);
        isReady = true;
    }

    private IEnumerator FadeColor(Text text, float time, Color targetColor)
    {
        // Uses unscaled time so the fade still runs while timeScale is 0: with time 0.4 the rate
        // is 2.5 per second and i reaches 1 after about 0.4 s; Color.Lerp clamps i, so the last
        // step lands on targetColor.
        var i = 0.0f;
        var rate = 1.0f / time;
        var currentColor = text.color;
        while (i < 1.0f)
        {
            i += rate * Time.unscaledDeltaTime;
            text.color = Color.Lerp(currentColor, targetColor, i);
            yield return 0;
        }
    }

    private IEnumerator FlashText(List<Text> texts)
    {
        // Two black-then-white cycles; each 0.4 s fade ends inside its 0.5 s wait, so the whole
        // flash takes 2 s.
        foreach (var text in texts)
        {
            StartCoroutine(FadeColor(text, 0.4f, Color.black));
        }
        yield return new WaitForSeconds(0.5f);
        foreach (var text in texts)
        {
            StartCoroutine(FadeColor(text, 0.4f, Color.white));
        }
        yield return new WaitForSeconds(0.5f);
        foreach (var text in texts)
        {
            StartCoroutine(FadeColor(text, 0.4f, Color.black));
        }
        yield return new WaitForSeconds(0.5f);
        foreach (var text in texts)
        {
            StartCoroutine(FadeColor(text, 0.4f, Color.white));
        }
        yield return new WaitForSeconds(0.5f);
    }


    public void OnFireBall()
    {
        if (!GameManager.Instance.isPaused)
        {
            if (isReady)
            {
                ballFireCount++;
                // Only the exact third shot on the first level shows the second tutorial and
                // flashes the target texts; later shots count past 3 and don't repeat it.
                if (ballFireCount == 3 && GameManager.Instance.currentLevelIndex == 0)
                {
                    TutorialManager.Instance.ShowSecondTutorialMessage();
                    var texts = new List<Text> {TargeText, targetBall_Text};
                    StartCoroutine(FlashText(texts));
                }
                // Blocks further shots until stopForAWhile sets isReady again.
                isReady = false;
                StartCoroutine(stopForAWhile());

                CommandInvoker.Instance.ExecuteCommand(CommandNames.FireCommand);
            }
        }
    }

    private IEnumerator WaitAndActiveView()
    {
        yield return new WaitForSeconds(2);

        // The first level always shows the third tutorial message instead of a result; other
        // levels fail when fewer balls were snapped than the level's total.
        if (GameManager.Instance.currentLevelIndex == 0)
        {
            TutorialManager.Instance.ShowThirdTutorialMessage();
        }
        else if (GameManager.Instance.currentScore < GameManager.Instance.currentLevel.totalNoOfBalls)
        {
            ChangeScreen(ShowGameFailed);
        }
        else
        {
            ChangeScreen(ShowGameSuccess);
        }
    }

    private void ChangeScreen(Action action)
    {
        // The result view is in neither list; it is opened by the action passed last, while this
        // view and gamePlay go in the second list.
        UIManager.Instance.fadeView.ShowView(new List<GameObject>(), new List<GameObject>
        {
            UIManager.Instance.gamePlayView.gameObject,
            UIManager.Instance.gamePlay
        }, null, action);
    }

    public void ShowGameFailed()
    {
        // Stops GameManager's sub-level coroutine before showing the result; the bool selects the
        // failed or success layout.
        GameManager.Instance.StopSubLevelCoroutine();
        UIManager.Instance.gameStateView.ShowView(GameManager.Instance.currentLevel.levelNo, false);
    }

    public void ShowGameSuccess()
    {
        GameManager.Instance.StopSubLevelCoroutine();
        UIManager.Instance.gameStateView.ShowView(GameManager.Instance.currentLevel.levelNo, true);
    }


    private void OnGameOver()
    {
        StartCoroutine(WaitAndActiveView());
        // Turning off the touch area stops further fire input once the game is over.
        fireTouchArea.SetActive(false);
    }

    public void OnBomb()
    {
        // Paused, or no bombs and no unlimited purchase, opens the shop; a second bomb in one
        // level shows the warning; otherwise, only while the game runs, the bomb fires, the
        // level's use count rises and the stored count drops by one before SetPowersValue
        // refreshes and saves.
        if (!GameManager.Instance.isPaused)
        {
            if (DataManager.Instance.gameData.NoOfBombs > 0 || DataManager.Instance.gameData.IsUnlimitedBLPurchased)
            {
                if (totalBombsUsed < 1)
                {
                    if (GameManager.Instance.isGameRunning)
                    {
                        CommandInvoker.Instance.ExecuteCommand(CommandNames.FireBomb);
                        totalBombsUsed++;
                        DataManager.Instance.gameData.NoOfBombs--;
                        SetPowersValue();
                    }
                }
                else
                {
                    powerWarningView.ShowView();
                }
            }
            else
            {
                ShowShop();
            }
        }
        else
        {
            ShowShop();
        }
    }


    public void OnLaser()
    {
        // Same rules as OnBomb, applied to lasers: one per level, the shop when paused or out of
        // stock.
        if (!GameManager.Instance.isPaused)
        {
            if (DataManager.Instance.gameData.NoOfLasers > 0 || DataManager.Instance.gameData.IsUnlimitedBLPurchased)
            {
                if (totalLasersUsed < 1)
                {
                    if (GameManager.Instance.isGameRunning)
                    {
                        totalLasersUsed++;
                        CommandInvoker.Instance.ExecuteCommand(CommandNames.FireLaser);
                        DataManager.Instance.gameData.NoOfLasers--;
                        SetPowersValue();
                    }
                }
                else
                {
                    powerWarningView.ShowView();
                }
            }
            else
            {
                ShowShop();
            }
        }
        else
        {
            ShowShop();
        }
    }

    public void ShowShop()
    {
        // Stops play while the shop is open by setting isPaused and freezing scaled time.
        GameManager.Instance.isPaused = true;
        UIManager.Instance.shopView.ShowView(true);
        Time.timeScale = 0;
    }
}
