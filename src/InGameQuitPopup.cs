/*
 * Quit confirmation opened by GamePlayView.OnPause, which has already stopped time. Yes ends the
 * game and fades to the main view, passing StopSubLevelCoroutine as the fade's last argument; No
 * and the back button unpause, restore time scale 1 and hide the popup.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class InGameQuitPopup : BaseView
{
    public Text levelNo;
    public Text QuitText;
    public Text GameText;

    public override void OnEnable()
    {
        // Fixed English text with the 1-based level number in smaller rich text.
        levelNo.text = "LEVEL \n<size=25>" + (1 + GameManager.Instance.currentLevelIndex) +
                       "</size>";
        UIManager.onBack += OnBack;
    }

    public override void OnDisable()
    {
        UIManager.onBack -= OnBack;
    }

    public void OnLanguageChanged()
    {
        QuitText.text = LanguageManager.Instance.GetTextValue("Quit") + " ?"; 
        GameText.text = LanguageManager.Instance.GetTextValue("Game");
    }

    public void OnYes()
    {
        GameManager.Instance.isGameRunning = false;
        GameManager.Instance.isPaused = false;
        Time.timeScale = 1;

        UIManager.Instance.fadeView.ShowView(new List<GameObject>
        {
            UIManager.Instance.mainView.gameObject
        }, new List<GameObject>
        {
            UIManager.Instance.gamePlayView.gameObject,
            gameObject,
            UIManager.Instance.gamePlay
        }, null, GameManager.Instance.StopSubLevelCoroutine);
    }

    public void OnNo()
    {
        Time.timeScale = 1;
        GameManager.Instance.isPaused = false;
        HideView();
    }

    private void OnBack()
    {
        OnNo();
    }
}
