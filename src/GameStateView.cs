/*
 * Shows the end-of-level result and records it: a success marks the level, passes whether no power
 * was used and unlocks the next level, while a failure counts failures and opens a popup after
 * enough in a row. Both paths save through PushManager and DataManager. From here the player can
 * go to the next level, retry or return to the menu, each through a fade that shows the gameplay
 * objects and then raises GameManager's start event for the chosen level. An interstitial ad may
 * appear each time the view is enabled.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class GameStateView : BaseView
{
    public Text
        LevelSuccessLevelTextSmall,
        LevelFailedLevelTextSmall,
        SuccessText,
        FailedText,
        levelfailed_LevelNo,
        levelSuccess_LevelNo;


    public GameObject failedState, successState, nextLevel, onlyMenu;

    public override void OnEnable()
    {
        // An AdProbability of 0.25 shows an ad on about one enable in four.
        if (Random.Range(0f, 1f) <= DataManager.Instance.gameData.AdProbability)
        {
            AdmobAdManager.Instance.ShowInterstitial();
        }
        UIManager.onBack += OnBack;
    }

    public override void OnDisable()
    {
        UIManager.onBack -= OnBack;
    }

    public void OnLanguageChanged()
    {
        SuccessText.text = LanguageManager.Instance.GetTextValue("Success");
        FailedText.text = LanguageManager.Instance.GetTextValue("Failed");
        LevelFailedLevelTextSmall.text = LanguageManager.Instance.GetTextValue("LEVEL");
        LevelSuccessLevelTextSmall.text = LevelFailedLevelTextSmall.text;
        // Labels pair the localized word with the 1-based level number in smaller rich text: index
        // 4 shows 5.
        levelSuccess_LevelNo.text = LevelFailedLevelTextSmall.text +
                                    "\n<size=25>" +
                                    (1 + GameManager.Instance.currentLevelIndex) +
                                    "</size>";
        levelfailed_LevelNo.text = LevelFailedLevelTextSmall.text +
                                   "\n<size=25>" + (1 + GameManager.Instance.currentLevelIndex) + "</size>";
    }

    public void ShowView(int levelNo, bool isComplete)
    {
        base.ShowView();
        PushManager.Instance.SaveGameData();
        PushManager.Instance.SaveLevelData();
        if (isComplete)
        {
            // Uses the gameplay view's localized LEVEL text with the 1-based level number.
            levelSuccess_LevelNo.text = UIManager.Instance.gamePlayView.LevelText.text + 
                                        " \n <size=25>" + (1 + GameManager.Instance.currentLevelIndex) +
                                        "</size>";
            failedState.SetActive(false);
            successState.SetActive(true);
            UpdateLevelData();
            DataManager.Instance.gameData.NoOfContinuousFailure = 0;
            // On the last level (index equal to Count - 1) only the menu button is shown, as there
            // is no next level.
            if (DataManager.Instance.gameLevels.Count == GameManager.Instance.currentLevelIndex + 1)
            {
                onlyMenu.SetActive(true);
                nextLevel.SetActive(false);
            }
            else
            {
                onlyMenu.SetActive(false);
                nextLevel.SetActive(true);
            }
        }
        else
        {
            levelfailed_LevelNo.text = UIManager.Instance.gamePlayView.LevelText.text + "\n<size=25>" +
                                       (1 + GameManager.Instance.currentLevelIndex) + "</size>";
            failedState.SetActive(true);
            successState.SetActive(false);
            DataManager.Instance.gameData.NoOfTimesFailed++;
            DataManager.Instance.gameData.NoOfContinuousFailure++;
            // Once the run of failures reaches the threshold, the counter resets and the popup
            // menu opens; with a threshold of 3 the third failure in a row shows it.
            if (DataManager.Instance.gameData.NoOfContinuousFailure >= DataManager.Instance.gameData.NoOfContinuousFailureForPopup)
            {
                DataManager.Instance.gameData.NoOfContinuousFailure = 0;
                UIManager.Instance.popupMenuView.ShowView();
            }
        }

        // Saves counters and progress for both outcomes.
        DataManager.Instance.WriteData();
    }

    private void UpdateLevelData()
    {
        // CurrentLevel advances only when the furthest level reached is won, and is clamped to the
        // last index: with 25 levels, winning index 24 leaves it at 24.
        if (DataManager.Instance.gameData.CurrentLevel == GameManager.Instance.currentLevelIndex)
        {
            DataManager.Instance.gameData.CurrentLevel++;
            DataManager.Instance.gameData.CurrentLevel = Mathf.Clamp(DataManager.Instance.gameData.CurrentLevel, 0, DataManager.Instance.gameLevels.Count - 1);
        }

        // The second argument is true only if neither a bomb nor a laser was used in the level.
        DataManager.Instance.gameData.UpdateLevelStatus(GameManager.Instance.currentLevelIndex,
            UIManager.Instance.gamePlayView.totalBombsUsed == 0 &&
            UIManager.Instance.gamePlayView.totalLasersUsed == 0);

        DataManager.Instance.gameData.UnlockNextLevel(GameManager.Instance.currentLevelIndex + 1);
    }

    public void OnBack()
    {
        OnMenu();
    }

    public void StartLevel()
    {
        GameManager.Instance.currentLevelIndex++;
        // gameLevels is keyed by 1-based level number, so the advanced index is looked up as
        // currentLevelIndex + 1, matching LevelItemView's levelID.
        GameManager.RaiseOnGameStart(DataManager.Instance.gameLevels[GameManager.Instance.currentLevelIndex + 1]);
    }

    public void OnNext()
    {
        // Stops here when ShowGameLockIfCannotPlay reports the level can't be played now.
        if (UIManager.Instance.ShowGameLockIfCannotPlay(gameObject)) return;
        UIManager.Instance.fadeView.ShowView(new List<GameObject>
        {
            UIManager.Instance.gamePlay,
            UIManager.Instance.gamePlayView.gameObject
        }, new List<GameObject>
        {
            gameObject
        }, StartLevel);

        UIManager.Instance.ChangeTheme();
    }

    public void OnMenu()
    {
        UIManager.Instance.fadeView.ShowView(new List<GameObject>
        {
            UIManager.Instance.mainView.gameObject
        }, new List<GameObject>
        {
            gameObject
        });
    }

    private void RetryLevel()
    {
        // Replays the same level: the same key as StartLevel but without advancing the index.
        GameManager.RaiseOnGameStart(DataManager.Instance.gameLevels[GameManager.Instance.currentLevelIndex + 1]);
    }

    public void OnRetry()
    {
        if (UIManager.Instance.ShowGameLockIfCannotPlay(gameObject)) return;
        UIManager.Instance.fadeView.ShowView(new List<GameObject>
        {
            UIManager.Instance.gamePlay,
            UIManager.Instance.gamePlayView.gameObject
        }, new List<GameObject>
        {
            UIManager.Instance.gameStateView.gameObject
        }, RetryLevel);

        UIManager.Instance.ChangeTheme();
    }
}
