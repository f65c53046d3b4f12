/*
 * Popup shown during play whose Yes button ends the running game, unpauses, restores time scale 1
 * and fades back to the main view while hiding gameplay and itself. Close, also bound to back
 * while enabled, only unpauses and hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class InAppView : BaseView
{
    public override void OnEnable()
    {
        UIManager.onBack += OnBack;	
    }

    public override void OnDisable()
    {
        UIManager.onBack -= OnBack;	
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
        });
    }

    public void Close()
    {
        Time.timeScale = 1;
        GameManager.Instance.isPaused = false;
        HideView();
    }

    private void OnBack()
    {
        Close();
    }
}
