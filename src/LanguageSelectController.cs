/*
 * Builds the language choice screen by cloning one hidden template button for each language
 * flagged for listing, and on a pick saves that language as the default before going to the main
 * menu. Each clone carries its language index as a string argument, which SelectLanguage parses
 * back into the active language.
 */
using UnityEngine;
using System;

	/* This is the script that manageges the language select screen.
	 * This file gets called by the language select menu
	 * and sets the language as default.
	 */ 

[AddComponentMenu("Example Studio/LanguageSelectController")]

public class LanguageSelectController : MonoBehaviour {
	[Serializable] public class Targets{
		public GameObject defaultLanguageButton;
	}
	public Targets targets;

	public void Start () {
		ListLanguages ();
	}

	public void ListLanguages () {

		targets.defaultLanguageButton.SetActive(false);
		
		int loopIndex = 0;

		for (int i = 0; i < LanguageManager.instance.languageList.Length; i++) {
			
			if(LanguageManager.instance.languageList[i].listInLanguageSelect){
				
				// Each listed language is made active and its XML reloaded so that the clone's
				// label below is read in that language; after the loop the active language stays
				// at the last listed index.
				LanguageManager.instance.activeLanguage = i;

				LanguageManager.ReloadLanguageXml ();
				
				GameObject generatedButton = (GameObject)Instantiate(targets.defaultLanguageButton);
				generatedButton.transform.parent = targets.defaultLanguageButton.transform.parent;
				// Buttons stack downward 110 units apart from -420, so the third listed language
				// sits at -640.
				generatedButton.transform.localPosition = new Vector3(0,-420-(110*loopIndex),0);
				generatedButton.transform.localScale = Vector3.one;
				generatedButton.transform.FindChild ("Lable_Buttontext").GetComponent<UILabel>().text = LanguageManager.GetText("choosethislanguage");
				generatedButton.GetComponent<BubbleButton>().arguments = i.ToString ();
				
				generatedButton.SetActive(true);
				
				loopIndex++;
			
			}
		}
	}

	public void SelectLanguage (string newActiveLanguageID) {
	
		Caching.CleanCache();
		Resources.UnloadUnusedAssets();
		GC.Collect();
	
		LanguageManager.instance.activeLanguage = int.Parse(newActiveLanguageID);
		
		LanguageManager.ReloadLanguageXml ();
		
		LanguageManager.SaveCurrentLanguageAsDefault ();

		GameController.LoadScene ("MainMenu");

	}


}
