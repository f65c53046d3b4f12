/*
 * Paged level grid with 16 LevelItemView slots per page. startIndex is the page number; slot i
 * shows level startIndex*16 + i + 1, slots beyond the level count from DataManager are hidden, and
 * the arrows are toggled at the first and last page. Back fades to the main view.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionView : BaseView
{
    public Text LevelText, SelectText;
    public List<LevelItemView> levelItems;
    public int startIndex;
    public GameObject leftArrow, rigthArrow;
    public int totalLevels = 25;

    public override  void OnEnable()
    {
        // Reads the level count from data on each enable, replacing the default of 25.
        totalLevels = DataManager.Instance.gameLevels.Count;
        SetCurrentLevels();
        UIManager.onBack += OnBack;
    }

    public override void OnDisable()
    {
        UIManager.onBack -= OnBack;
    }

    public void OnLanguageChanged()
    {
        LevelText.text = LanguageManager.Instance.GetTextValue("LEVEL");
        SelectText.text = LanguageManager.Instance.GetTextValue("Select");
    }

    public void OnBack()
    {
        UIManager.Instance.fadeView.ShowView(new List<GameObject>
        {
            UIManager.Instance.mainView.gameObject
        }, new List<GameObject>
        {
            gameObject
        });
    }

    public void OnNext()
    {
        // No bounds check here; SetArrows hides the arrow at each end of the page range.
        startIndex++;
        SetCurrentLevels();
    }

    public void OnPrev()
    {
        startIndex--;
        SetCurrentLevels();
    }

    private void SetCurrentLevels()
    {
        for (var i = 0; i < 16; i++)
        {
            // Page 1, slot 0 gives level 17; with 20 levels, slots 4 to 15 of that page are
            // hidden.
            var levelIndex = (startIndex * 16) + i + 1;


            if (levelIndex <= totalLevels)
            {
                levelItems[i].gameObject.SetActive(true);
                levelItems[i].levelID = levelIndex;
                levelItems[i].SetLevelInfo();
            }
            else
            {
                levelItems[i].gameObject.SetActive(false);
            }
        }

        SetArrows();
    }

    private void SetArrows()
    {
        // Index of the last page: 16 levels gives 0, 17 gives 1; with a single page both arrows
        // are hidden.
        var lastPage = (totalLevels - 1) / 16;

        if (startIndex == 0 && startIndex == lastPage)
        {
            leftArrow.SetActive(false);
            rigthArrow.SetActive(false);
        }
        else if (startIndex == 0)
        {
            leftArrow.SetActive(false);
            rigthArrow.SetActive(true);
        }
        else if (startIndex == lastPage)
        {
            leftArrow.SetActive(true);
            rigthArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
            rigthArrow.SetActive(true);
        }
    }
}
