// Stand-in for the Smart Localization plug-in (LanguageManager, SmartCultureInfo): English and Turkish texts read from Resources/Localization/<code>.
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
	/// <summary>
	/// Only English and Turkish are offered in this stub; Smart Localization builds this list from
	/// the languages created in the project.
	/// </summary>
	public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}

	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager instance;

		List<SmartCultureInfo> supportedLanguages = new List<SmartCultureInfo> { new SmartCultureInfo("en"), new SmartCultureInfo("tr") };

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public Dictionary<string, string> RawTextDatabase { get; private set; }

		public int NumberOfSupportedLanguages { get { return supportedLanguages.Count; } }

		public static bool HasInstance { get { return instance != null; } }

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
					instance.LoadTexts("en");
				}
				return instance;
			}
		}

		void LoadTexts(string languageCode)
		{
			var asset = Resources.Load("Localization/" + languageCode) as TextAsset;
			RawTextDatabase = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
		}

		public void ChangeLanguage(string languageCode)
		{
			LoadTexts(languageCode);
			if (OnChangeLanguage != null)
				OnChangeLanguage(this);
		}

		public void ChangeLanguage(SmartCultureInfo cultureInfo)
		{
			ChangeLanguage(cultureInfo.languageCode);
		}

		public string GetTextValue(string key)
		{
			string text;
			RawTextDatabase.TryGetValue(key, out text);
			return text;
		}

		public SmartCultureInfo GetSupportedSystemLanguage()
		{
			string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return supportedLanguages.Find(language => language.languageCode == code);
		}

		public List<SmartCultureInfo> GetSupportedLanguages()
		{
			return supportedLanguages;
		}

		public Texture2D GetTexture(string key)
		{
			return Resources.Load(key) as Texture2D;
		}
	}
}
