using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

	/* This is the script that manages the languages.
	 * It loads the texts of the active language from its file
	 * in Resources/Languages and remembers the chosen language.
	 */ 

[AddComponentMenu("Example Studio/LanguageManager")]

public class LanguageManager : MonoBehaviour {

	[Serializable] public class LanguageDetails{
		public string name;
		public string urlSuffix;
		public bool listInLanguageSelect;
		public string textFile;
	}

	public static LanguageManager instance;

	public LanguageDetails[] languageList;
	public int activeLanguage;

	private static Dictionary<string, string> texts = new Dictionary<string, string>();

	public void Awake () {
		instance = this;

		if(IsThereALanguageSet()){ // Take the saved language
			activeLanguage = PlayerPrefs.GetInt("language");
		}

		ReloadLanguageXml();
	}

	// Gets the text of the key in the active language, or the key itself when it is missing.

	public static string GetText(string key){
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	public static LanguageDetails GetLanguageDetails(){
		return instance.languageList[instance.activeLanguage];
	}

	// Loads the texts of the active language.

	public static void ReloadLanguageXml(){
		TextAsset file = (TextAsset)Resources.Load("Languages/" + GetLanguageDetails().textFile);
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(file.text);

		texts.Clear();
		foreach(XmlNode text in xml.SelectNodes("//text")){
			texts[text.Attributes["key"].Value] = text.InnerText;
		}
	}

	public static void SaveCurrentLanguageAsDefault(){
		PlayerPrefs.SetInt("language", instance.activeLanguage);
	}

	public static bool IsThereALanguageSet(){
		return PlayerPrefs.HasKey("language");
	}
}
