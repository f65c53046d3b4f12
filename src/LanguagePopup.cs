/*
 * Language choice popup offering English and Turkish. On enable the toggles show the saved choice;
 * on Ok it switches the localization language, stores the choice in game data and saves it before
 * the base popup handles the click.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LanguagePopup : PopupView
{
    public Toggle EnglishToggle;
    public Toggle TurkishToggle;
    public Text TurkishText;

    public void OnLanguageChanged()
    {
        PopupText.text = LanguageManager.Instance.GetTextValue("Select Your Language");
        OkButtonText.text = LanguageManager.Instance.GetTextValue("Ok");
        TurkishText.text = LanguageManager.Instance.GetTextValue("Turkish");
    }

    public override void OkButtonClicked()
    {
        // Only the English toggle is checked; any other state, including both off, selects
        // Turkish.
        if (EnglishToggle.isOn)
        {
            LoadChoosenLanguage.Instance.ChangeLanguage("en");
            DataManager.Instance.gameData.IsTurkishSelected = false;
        }
        else
        {
            LoadChoosenLanguage.Instance.ChangeLanguage("tr");
            DataManager.Instance.gameData.IsTurkishSelected = true;
        }
        DataManager.Instance.WriteData();
        base.OkButtonClicked();
    }

    public override void OnEnable()
    {
        // Clears the group first so only the stored language ends up on.
        EnglishToggle.group.SetAllTogglesOff();

        if (DataManager.Instance.gameData.IsTurkishSelected)
        {
            TurkishToggle.isOn = true;
            EnglishToggle.isOn = false;
        }
        else
        {
            EnglishToggle.isOn = true;
            TurkishToggle.isOn = false;
        }
        base.OnEnable();
    }
}
