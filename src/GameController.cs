using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

	/* This is the main gamecontroller of the app.
	 * Using code, the scenes are managed, and some data
	 * is controlled. Make sure you study this script before you
	 * make changes. 
	 */ 

[AddComponentMenu("Example Studio/GameController")]

public class GameController {


	/// <summary>
	/// The language suffix is appended straight after this folder name, and GetBaseUrl adds the
	/// trailing slash.
	/// </summary>
	public static string baseUrl = "http://www.gameserver.example/appfiles"; // This is the base folder containing all the external files
	/// <summary>
	/// Stays -999 until a purchase sets it. "OpenFacebookPage" writes "purchased_" plus this value,
	/// so at -999 the key becomes "purchased_-999".
	/// </summary>
	public static int currentlypurchasingpackid = -999;
	/// <summary>
	/// Cleared by the loading screen after every scene load.
	/// </summary>
	public static bool questionEntryd = false;

	/// <summary>
	/// Holds at most one entry per package id. LogAnswer reuses an existing entry and
	/// GetAnswerLogPackId returns the first match.
	/// </summary>
	public static List<LoggedAnswerPack> loggedAnswerPacks = new List<LoggedAnswerPack>();



	// ======================================== Url

	// Gets the base url to use on remote servers

	public static string GetBaseUrl(){
		return baseUrl+LanguageManager.GetLanguageDetails ().urlSuffix+"/";
	}



	// ======================================== Messages

	// This function receives a message and opens certain actions 

	public static void ReciveMessage(string message){
		// An empty argument matches no case, so only the message selects the action.
		ReciveMessage (message, string.Empty);
	}

	// This function receives a message and an argument, it fires the actions.

	public static void ReciveMessage(string message, string argument){
		Log ("Message Recived: " + message);

		switch (message) { // We switch the message and return a certain actions to that message.

		case "OpenTopMenu": // Opens the top menu.
			
			OpenTopMenu ();
			
			break;
		
		case "ClearCache": // Clear the caches  and opens a popup

			Caching.CleanCache ();

			OpenPopup (LanguageManager.GetText ("cacheisemptyd"), LanguageManager.GetText ("continue"));

			GoogleAnalytics.instance.LogEvent ("Settings Log","Cleared Cache");
		
			break;		
		
		case "FontTest": // Clear the caches  and opens a popup

			Caching.CleanCache ();
			
			OpenPopup ("abcdefghijklmnopqrstuvwxyz\nABCDEFGHHIJKLMNOPQRSTUVWXYZ\n1234567890\n.,-/+(){}[]", "Doorgaan");

			break;

		case "StartResultView": // Loads all the aswers one by one

			// QuestionEntry leaves currentQuestion at 0 after the last question. The "next" step
			// below then starts the review at question 1.
			LoadSituationWithAnswersValues.skipGoodAnswers = false;

			LoadSitationWithAnswers (false);


			break;
		case "StartResultViewWrong": // Loads all the aswers one by one

			LoadSituationWithAnswersValues.skipGoodAnswers = true;

			LoadSitationWithAnswers (false);
			
			
			break;

		case "ToPrevAnswer": // To the previous answer

			LoadSitationWithAnswers (true);

			break;
			
		case "ToNextAnswer": // To the next answer

			LoadSitationWithAnswers (false);
			
			break;	
		case "LoadDemoAd1":
			
			break;	

		case "LoadDemoAd2":

			
			break;

		case "ToggleDebug": // Toggles the debug log screen

			DebugViewController.instance.visible = !DebugViewController.instance.visible; // Hide/Show the debug log screen.

			break;	

		case "ClearPrefs": // Player Prefs
			
			PlayerPrefs.DeleteAll();

			OpenPopup("De preferences zijn gewist.\n\nEerder gekochten pakketen moeten nu opnieuw gekocht worden.","Doorgaan");

			break;
		case "AskFacebookPage":

			OpenQuesitonPopup(LanguageManager.GetText("askforfacebook"), LanguageManager.GetText("bringmetofacebook"), LanguageManager.GetText("nothanks"), "OpenFacebookPage", string.Empty);
			
			break;
		
		case "OpenFacebookPage":

			float waittimestamp = Time.timeSinceLevelLoad;

			Application.OpenURL("fb://profile/000000000000000");

			if(Time.timeSinceLevelLoad - waittimestamp <= 1){
				Application.OpenURL("http://m.facebook.com/examplepage");
			}

			// Marks the pack currently being purchased as owned under the key "purchased_<id>".
			PlayerPrefs.SetInt("purchased_"+currentlypurchasingpackid, 1);

			Application.LoadLevel("PackageSelect");
			
			break;	
		case "DebugMenu":
			if(_GameBuilder.instance.isDevBuild||PlayerPrefs.GetInt("debugmode") == 1){

				LoadScene ("DebugMenu");

			}else{

				OpenPopup("Toegang geweigerd.\n\nDit toestel is niet geregistreerd als test toestel.","Terug");
			
				GoogleAnalytics.instance.LogEvent ("Settings Log","Acces denied to debug menu");

			}
			break;	
				
		case "OpenPackageSelect": // Quit Question
			
			GoogleAnalytics.instance.LogEvent ("Quit Log","Stopped exam at pack "+LoadSitationValues.packageId+", question "+LoadSitationValues.currentQuestion);
			
			LoadScene ("PackageSelect");
			
			break;	

		case "AskForStopExam":

			OpenQuesitonPopup(LanguageManager.GetText("areyousuretostop"), LanguageManager.GetText("yes"), LanguageManager.GetText("no"), "OpenPackageSelect", string.Empty);
			
			break;

		case "ReloadCurrentScene":
			
			LoadScene(Application.loadedLevelName);
			
			break;


		case "BeginExam": 
			
			// Reloads the scene that is already open, exactly as "ReloadCurrentScene" does.
			LoadScene(Application.loadedLevelName);
			
			break;	

		case "RetryInternet":
		
			// Clears the flag so the ServerConnecter scene runs its connection check again.
			InternetChecker.checkDone = false;

			Application.LoadLevel("ServerConnecter");
			
			
			break;	

		case "ContinueWithoutInternet":


			Application.LoadLevel("_GameLoader");
			
			
			break;	

			
		}

	}


	// ======================================== Redeem codes

	// Activates all the given codes.

	public static void RedeemCode(string[] codes){
		
		foreach(string code in codes){
			
			// Checking for normal codes.

			switch (code) { // We switch the message and return a certain actions to that message.
				
			case "debugger":
				
				PlayerPrefs.SetInt("debugmode", 1);

				break;	
			}
			
			// Checking for purchase codes.

			if(code.Contains("pack")){

				// Any code that contains "pack" anywhere is a purchase code. The rest of the code
				// must parse as an int: "pack12" unlocks pack 12. Any other remainder, for example
				// "packx", makes int.Parse throw and ends the loop before the popup.
				int selectedPack = -999;

				selectedPack = int.Parse(code.Replace("pack", string.Empty));

				PlayerPrefs.SetInt("purchased_"+selectedPack, 1);

				Debug.Log("Redeeming pack "+selectedPack);
			}
		}
		
		string codelistmessage = "Code(s) Redeemed:\n";
		
		foreach(string code in codes){
			// Every code is followed by ", ", including the last one.
			codelistmessage += code+", ";
		}
		
		OpenPopup(codelistmessage, "Ok");
	}


	// ======================================== Scenes

	// These values are used by the loading screen to load the requested scene

	[Serializable]
	public class LoadSceneValues{

		public static string sceneName;
		public static int minimalLoadingTime;
		public static bool active = false;

	}

	// Loads a given askedScene.

	public static void LoadScene(string sceneName){
		LoadScene (sceneName, 0, false);
	}

	// Loads a given askedScene.

	public static void LoadScene(string sceneName, bool useDominosScreen){
		LoadScene (sceneName, 0, useDominosScreen);
	}

	// Loads a given askedScene, with minimal time.

	public static void LoadScene(string sceneName, int minimalLoadingTime){
		LoadScene (sceneName, minimalLoadingTime, false);
	}

	// Loads a given askedScene, with minimal time.

	public static void LoadScene(string sceneName, int minimalLoadingTime, bool useDominosScreen){
		// Only one load runs at a time. Requests made while a load is active are logged and
		// dropped, not queued. LoadingScreenController clears the flag when its load finishes.
		if(LoadSceneValues.active){
			Log ("Can't load '"+sceneName+"' limit of LoadScreen is 1.");
		}else{
		// Always reset here. Callers that want an answer screen set it to true after calling
		// LoadScene.
		LoadSitationValues.isAnswerScreen = false; // Turn true if we are to start an answer screen
		
		if(GoogleAnalytics.instance){
				// Question and answer screens are logged separately, with the pack and situation
				// in the screen name.
				if(sceneName != "QuestionScreen" && sceneName != "AnswerScreen"){
					GoogleAnalytics.instance.LogScreen(sceneName); // Start new Google Analytics scene log for new scene
				}
			}
		
		
		Log ("Loading scene '" + sceneName + "'");
		
		LoadSceneValues.sceneName = sceneName;
		LoadSceneValues.minimalLoadingTime = minimalLoadingTime;
		LoadSceneValues.active = true;
		if(useDominosScreen){
			// Added on top of the current scene. The loading scene reads LoadSceneValues, so those
			// must be set before this call.
			Application.LoadLevelAdditiveAsync ("DominosScreen");		
		}else{
			Application.LoadLevelAdditiveAsync ("LoadingScreen");
		}

		}
	}
	

	// ======================================== Downloads

	[Serializable]
	public class DownloadAssetBundleValues{

		public static bool downloadComplete = false;
		public static string assetBundleURL;
		public static string packageQuestionsXMLURL;
		/// <summary>
		/// One shared document for all downloads. Each download overwrites it.
		/// </summary>
		public static XmlDocument packageQuestionsXML = new XmlDocument();

		public static int productver;
		
		public static bool useXML;
	}
	
	// Force the download screen to load the given assetBundle and questions and returns immediately.
	// questions are being loaded in memory. wait with loading questions until downloadComplete is true

	public static void DownloadAssetBundle(string assetBundleURL, string packageQuestionsXMLURL, int packageId, int productver){
		DownloadAssetBundleValues.assetBundleURL = assetBundleURL;
		DownloadAssetBundleValues.packageQuestionsXMLURL = packageQuestionsXMLURL;
		DownloadAssetBundleValues.productver = productver;
		LoadSitationValues.packageId = packageId;
		// Situations are numbered from 1. Scene names use this number directly.
		LoadSitationValues.currentQuestion = 1;
		
		Log("Request for downloading Assetbundle from "+assetBundleURL);
		
		Application.LoadLevelAdditiveAsync("DownloadScreen");
	}


	// ======================================== Sitations

	// This function loads the sitation with the given ID in the QuestionManager. Increase the packageID to go to the next question

	[Serializable]
	public class LoadSitationValues{
		
		public static bool isAnswerScreen; // Send true if we are going to start an answerscreen
		public static int packageId;
		public static int currentQuestion;
		public static int previousQuestionType;

	}
	
	// This function loads the sitation with the given ID in the delivered QuestionManager.


	public static void LoadSitation(){

		LoadScene("QuestionScreen");
		
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("QuestionScreen (Pack: "+LoadSitationValues.packageId+", Situation: "+LoadSitationValues.currentQuestion+")"); // Start new Google Analytics scene log for new scene
		}
		
	}

	// This function loads the sitation with the given questionID and queue this function is called for the next questions.

	[Serializable]
	public class LoadSituationWithAnswersValues{

		public static bool skipGoodAnswers = false;

	}

	/// <summary>
	/// Steps through the logged answers of the current pack, one situation per call. Expects a
	/// logged pack for packageId, because GetAnswerLogPackId returns null when there is none.
	/// </summary>
	public static void LoadSitationWithAnswers(bool previousQuestion){


		if(previousQuestion){ // To the previous question

			LoadSitationValues.currentQuestion = (LoadSitationValues.currentQuestion - 1);

			// Going back from question 1 reaches 0, which means the result screen.
			if(LoadSitationValues.currentQuestion == 0){ // his was the first question, back to result screen
				LoadScene("ResultScreen");
				return;
			}
		}else{ // To the next question
			Debug.Log("<b>Loading question "+LoadSitationValues.currentQuestion+" out of "+GetAnswerLogPackId(LoadSitationValues.packageId).loggedAnswers.Count+"</b>");

			LoadSitationValues.currentQuestion = (LoadSitationValues.currentQuestion + 1);

			// Skipping only happens when moving forward. Going back shows correct answers too.
			if(LoadSituationWithAnswersValues.skipGoodAnswers){
				
				

				// Log entries are 0-based and question numbers are 1-based. For example, question
				// 3 reads loggedAnswers[2].
				if(LoadSitationValues.currentQuestion <= GetAnswerLogPackId(LoadSitationValues.packageId).loggedAnswers.Count){
					if(GetAnswerLogPackId(LoadSitationValues.packageId).loggedAnswers[LoadSitationValues.currentQuestion-1].correct){
						// Recurses until it reaches a wrong answer or the end of the log. For
						// example, with 2 and 3 correct, moving forward from 1 lands on 4.
						LoadSitationWithAnswers(previousQuestion);
					return;
					}
				}

			}

		}

		// Situation scenes are named "Situation_<pack>_<question>", for example "Situation_5_3".
		// The first missing scene marks the end of the pack.
		string nextPackageName = "Situation_"+LoadSitationValues.packageId+"_"+LoadSitationValues.currentQuestion;

		if(Application.CanStreamedLevelBeLoaded(nextPackageName)){
			
			if(GoogleAnalytics.instance){
				GoogleAnalytics.instance.LogScreen("AnswerScreen (Pack: "+LoadSitationValues.packageId+", Situation: "+LoadSitationValues.currentQuestion+")"); // Start new Google Analytics scene log for new scene
			}
			
			LoadScene("QuestionScreen");

			
			// Must come after LoadScene, because LoadScene resets this flag to false.
			LoadSitationValues.isAnswerScreen = true;
		}else{
			Log("No more answer screens found. To Result screen!");
			// Resetting to 0 lets the next forward step begin at question 1 again.
			LoadSitationValues.currentQuestion = 0;
			LoadScene("ResultScreen");
		}
		
	}
	
	
	// ======================================== Popups
	
	// This function gets the opens the popup scene and passes the values to the PopupScreenController 

	[Serializable]
	public class PopupValues{
		public static string message;
		public static string okay;
	}

	public static void OpenPopup(string message, string okay){

		PopupValues.message = message;	
		PopupValues.okay = okay;	

		Log("Opening popup screen: " + message +" : "+okay);

		Application.LoadLevelAdditiveAsync("PopupMessage");
	}
	
	// This function gets the opens the question popup scene and passes the values to the PopupQuestionScreenController 

	[Serializable]
	public class PopupQuestionValues{
		public static string message;
		public static string a;
		public static string b;
		public static string actionA;
		public static string actionB;
	}

	public static void OpenQuesitonPopup(string message, string a, string b, string actionA, string actionB){
		
		PopupQuestionValues.message = message;	
		PopupQuestionValues.a = a;	
		PopupQuestionValues.b = b;	
		PopupQuestionValues.actionA = actionA;	
		PopupQuestionValues.actionB = actionB;	
		
		Log("Opening question popup screen: " + message +" : "+a+ " / or / " + b );
		
		Application.LoadLevelAdditiveAsync("PopupQuestion");
	}
	

	// ======================================== TopMenu
	
	// This function opens the Topmenu.

	public static void OpenTopMenu(){
		// Only opens when no object named "TopMenu" exists, so repeated requests don't stack
		// menus.
		if(GameObject.Find("TopMenu") == null){
			Log("Opening top menu");
			Application.LoadLevelAdditiveAsync("TopMenu");		
		}
	}


	// ======================================== Questions

	// These values are used to determain the right answer to the question, set it with the LoadSitation function

	[Serializable]
	public class SituationValues{
		
		public static int situationCorrectAnswer;
		public static int quesitionType;

		
	}


	// This function determains the correct answer and sends the result to the game analytics datamanager to do future analytics

	public static void QuestionEntry(int answerID){

		LogAnswer (
			LoadSitationValues.packageId,
			LoadSitationValues.currentQuestion,
			answerID,
			SituationValues.situationCorrectAnswer,
			answerID == SituationValues.situationCorrectAnswer,
			SituationValues.quesitionType
			);

		LoadSitationValues.currentQuestion = (LoadSitationValues.currentQuestion + 1);

		string nextPackageName = "Situation_"+LoadSitationValues.packageId+"_"+LoadSitationValues.currentQuestion;

		if(Application.CanStreamedLevelBeLoaded(nextPackageName)){
			LoadSitation();
		}else{
			Log("No more question screens found. To Result screen!");
			LoadSitationValues.currentQuestion = 0;
			LoadScene("ResultScreen");
		}
		
	}

	// Log the answer

	public class LoggedAnswer{
		
		public int questionId;
		public int answerId;
		public int correctAnswerId;
		public bool correct;
		public int questionType;
		
	}
	
	[Serializable]
	public class LoggedAnswerPack{
		public int packageId;
		public int questionsCorrect;
		public int questionsWrong;
		public List<LoggedAnswer> loggedAnswers = new List<LoggedAnswer>();
		
	}

	/// <summary>
	/// Records one answer under its pack and keeps the correct and wrong counters in step with the
	/// list.
	/// </summary>
	public static void LogAnswer(int packageId, int questionId, int answerId, int correctAnswerId, bool correct, int questionType){

		Log("Logging Answer: {Pack id:"+packageId+", Question id:"+questionId+", User Answer id:"+answerId+", Correct id:"+correctAnswerId+"}");

		GoogleAnalytics.instance.LogEvent("Answerd Question Log",(correct ? "Correct: ":"Wrong: ")+" pack: "+packageId+" question: "+questionId);

		LoggedAnswer loggedAnswer = new LoggedAnswer();
		loggedAnswer.questionId = questionId;
		loggedAnswer.answerId = answerId;
		loggedAnswer.correctAnswerId = correctAnswerId;
		loggedAnswer.correct = correct;
		loggedAnswer.questionType = questionType;
		LoadSitationValues.previousQuestionType = questionType;
		

		bool foundMatch = false;
		int matchingItem = -1;

		// Does not break early, so if ids repeat, the last match is used.
		for (int i = 0; i < loggedAnswerPacks.Count; i++) {
			if(loggedAnswerPacks[i].packageId == packageId){
				foundMatch = true;
				matchingItem = i;
			}
		}

		if(foundMatch){
			
			// Answering question 1 starts a fresh attempt. The previous answers and counters for
			// that pack are discarded.
			if(questionId == 1){ // First questionEntry
				
				loggedAnswerPacks[matchingItem].loggedAnswers = new List<LoggedAnswer>();

				loggedAnswerPacks[matchingItem].questionsCorrect = 0;

				loggedAnswerPacks[matchingItem].questionsWrong = 0;

			}
			
			loggedAnswerPacks[matchingItem].loggedAnswers.Add(loggedAnswer);

			if(correct) loggedAnswerPacks[matchingItem].questionsCorrect += 1;

			if(!correct) loggedAnswerPacks[matchingItem].questionsWrong += 1;
			
		}else{	
			
			LoggedAnswerPack loggedAnswerPack = new LoggedAnswerPack();
			loggedAnswerPack.loggedAnswers.Add(loggedAnswer);
			loggedAnswerPack.packageId = packageId;

			// A new pack starts with a count of 1 in exactly one of the two counters.
			if(correct) loggedAnswerPack.questionsCorrect = 1;
			
			if(!correct) loggedAnswerPack.questionsWrong = 1;
		
			loggedAnswerPacks.Add(loggedAnswerPack);
		}
	}

	public static LoggedAnswerPack GetAnswerLogPackId(int packageId){
		for (int i = 0; i < loggedAnswerPacks.Count; i++) {
			if(loggedAnswerPacks[i].packageId == packageId){
				return loggedAnswerPacks[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Prints every pack as a tree. The last answer of each pack gets "\-" instead of "|-".
	/// </summary>
	public static void GetAnswerLog(){

		string answerLog = string.Empty;

		for (int n = 0; n < loggedAnswerPacks.Count; n++) {

			answerLog = answerLog + "|- Logged Answer Pack: "+loggedAnswerPacks[n].packageId+"\n";

			for (int m = 0; m < loggedAnswerPacks[n].loggedAnswers.Count; m++) {

				answerLog = answerLog + (m == loggedAnswerPacks[n].loggedAnswers.Count-1 ? "     \\- ":"     |- ");

				answerLog = answerLog + "Question "+loggedAnswerPacks[n].loggedAnswers[m].questionId;

				answerLog = answerLog + " was "+(loggedAnswerPacks[n].loggedAnswers[m].correct ? "correct" : "incorrect");

				answerLog = answerLog + " (Entry:"+loggedAnswerPacks[n].loggedAnswers[m].answerId+" Corr:"+loggedAnswerPacks[n].loggedAnswers[m].correctAnswerId+")";

				answerLog = answerLog +"\n";
			}

		}
		
		Debug.Log(answerLog+"\n");
	}
	// ======================================== Debug

	// Clean the garbage and cache
	
	public static void Collect(){
		Resources.UnloadUnusedAssets ();
		GC.Collect();
		
		Log ("Collecting Garbage");
	}

	// This function gives a log with the given message.
	
	public static void Log(string message){
		
		// Messages without a source are labelled "Game Controller".
		GameController.Log ("Game Controller",message);
		
	}
	
	public static void Log(string source, string message){
		
		// Unity rich text shows the source in bold on its own line.
		Debug.Log ("<b>"+source+":</b>\n " + message);
		
	}

}
