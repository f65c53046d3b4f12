/*
 * Wraps the SmartLocalization LanguageManager. At Start it switches to a supported system
 * language, caches the raw texts and the language list, and passes the manager's change
 * notification on through the static LanguageChanged event.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class LoadChoosenLanguage : MonoBehaviour
{
	private Dictionary<string, string> currentLanguageValues;
	private List<SmartCultureInfo> availableLanguages;
	
	private LanguageManager languageManager;
	
	public static event LanguageChanged LanguageChanged;
	
	public void OnLanguageChangedEvent() {

		// The null check lets a language change happen when there are no listeners.
		if (LanguageChanged != null) {
			LanguageChanged();
		}
	}	public static LoadChoosenLanguage Instance;

		public void ChangeLanguage (string languageCode)
	{
		// languageManager is assigned in Start, so this must not run before Start.
		languageManager.ChangeLanguage(languageCode);
	}
	
	// Use this for initialization
	void Awake()
	{
		Instance=this;
	}
	
	void Start()
	{
		languageManager = LanguageManager.Instance;

		SmartCultureInfo defaultLanguage=	languageManager.GetSupportedSystemLanguage();
		// With no supported system language, the manager keeps its current language.
		if(defaultLanguage!=null)
			languageManager.ChangeLanguage(defaultLanguage);
		if(languageManager.NumberOfSupportedLanguages > 0)
		{
			currentLanguageValues = languageManager.RawTextDatabase;
			availableLanguages = languageManager.GetSupportedLanguages();
		}
		else
		{
			Debug.LogError("No languages are created!, Open the Smart Localization plugin at Window->Smart Localization and create your language!");
		}
		
		// Initialise potential events.
		// ADDING EVENT TO HANDLE SWITCHING LOCALES
		LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
	}

	void OnLanguageChanged(LanguageManager thislanguagemanager)
	{
		currentLanguageValues = languageManager.RawTextDatabase;
		OnLanguageChangedEvent();
	}
	
	void Update () {
	}

	void FixedUpdate () {
	}
	
	void OnEnable() { }
	void OnDisable() { }
	
	void OnDestroy()
	{
		// HasInstance keeps teardown from touching a manager that no longer exists.
		if(LanguageManager.HasInstance)
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
	}
}
