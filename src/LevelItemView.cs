/*
 * One button in the level grid. LevelSelectionView sets levelID, a 1-based level number, and calls
 * SetLevelInfo to show its number, lock state and star; tapping it sets GameManager's 0-based
 * index and fades to gameplay, where StartLevel raises the start event for the level keyed by
 * levelID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelItemView : MonoBehaviour
{
    public int levelID;
    public GameObject lockImage;
    public Text levelNo;
    public Button button;
    public GameObject levelStar;

    private void Awake()
    {
    }

    private void StartLevel()
    {
        Debug.Log("sdfgsdg : " + DataManager.Instance.gameLevels.ContainsKey(0));
        print(DataManager.Instance.gameLevels.Count);
        GameManager.RaiseOnGameStart(DataManager.Instance.gameLevels[levelID]);
    }

    public void OnLevel()
    {
        if (UIManager.Instance.ShowGameLockIfCannotPlay(UIManager.Instance.levelSelectionView.gameObject)) return;
        // The 0-based index is one less than levelID; StartLevel looks up gameLevels by levelID
        // itself.
        GameManager.Instance.currentLevelIndex = levelID - 1;

        UIManager.Instance.fadeView.ShowView(new List<GameObject>
        {
            UIManager.Instance.gamePlay,
            UIManager.Instance.gamePlayView.gameObject
        }, new List<GameObject>
        {
            UIManager.Instance.levelSelectionView.gameObject
        }, StartLevel);

        UIManager.Instance.ChangeTheme();
    }

    public void SetLevelInfo()
    {
        levelNo.text = string.Empty + levelID;

        levelStar.SetActive(false);

        // Locked only when the data says so, it isn't level 1, and progress hasn't reached it:
        // with CurrentLevel 3, level 5 stays locked while level 4 opens.
        if (DataManager.Instance.isLevelLocked(levelID-1) &&
            levelID != 1 &&
            DataManager.Instance.gameData.CurrentLevel < levelID - 1)
        {
            // Locked items are drawn at about half alpha and can't be pressed.
            levelNo.color = new Color(levelNo.color.r, levelNo.color.g, levelNo.color.b, 0.49803922f);
            button.interactable = false;
        }
        else
        {
            levelNo.color = new Color(levelNo.color.r, levelNo.color.g, levelNo.color.b, 255);
            button.interactable = true;
            // LevelsStatus is indexed 0-based, one below levelID.
            levelStar.SetActive(DataManager.Instance.gameData.LevelsStatus[levelID-1].HasStar);
        }
    }

}
