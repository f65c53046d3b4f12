/*
 * Fills the required Text with the string for localizedKey from LanguageManager and refreshes it
 * whenever the language changes, detaching from the manager when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	[RequireComponent (typeof(Text))]
	public class LocalizedText : MonoBehaviour {
		
		private Text textObject;
		
		public string localizedKey = "INSERT_KEY_HERE";
		
		void Start () {
			textObject = GetComponent<Text>();
			
			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;
			// Called once directly so the text appears without waiting for a language change.
			OnChangeLanguage(languageManager);
		}
		
		void OnDestroy () {
			if (LanguageManager.HasInstance) {
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}
		
		void OnChangeLanguage (LanguageManager languageManager) {
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
