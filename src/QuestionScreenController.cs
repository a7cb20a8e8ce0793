using UnityEngine;
using System.Xml;

	/* This is the script that manages the question screen.
	 * It loads the situation of the current question and fills in
	 * the question and its answers from the questions of the package.
	 */ 

[AddComponentMenu("Nimbus Games/QuestionScreenController")]

public class QuestionScreenController : MonoBehaviour {

	[System.Serializable] public class AudioTargets{
		public AudioSource blinker;
	}
	[System.Serializable] public class Targets{
		public UILabel question;
		public UILabel[] answers;
	}
	public AudioTargets audioTargets;
	public Targets targets;

	public static QuestionScreenController instance;

	public void Awake () {
		instance = this;
	}

	public void Start () {

		int packageId = GameController.LoadSitationValues.packageId;
		int currentQuestion = GameController.LoadSitationValues.currentQuestion;

		Application.LoadLevelAdditive("Situation_"+packageId+"_"+currentQuestion);

		if(GameController.DownloadAssetBundleValues.useXML){

			XmlNode question = GameController.DownloadAssetBundleValues.packageQuestionsXML.SelectSingleNode("//question[@id='"+currentQuestion+"']");
			XmlNodeList answers = question.SelectNodes("answer");

			targets.question.text = question["text"].InnerText;

			for (int i = 0; i < targets.answers.Length; i++) {
				targets.answers[i].text = answers[i].InnerText;
			}

			int correct = int.Parse(question.Attributes["correct"].Value);

			GameController.SituationValues.situationCorrectAnswer = correct;
			GameController.SituationValues.quesitionType = int.Parse(question.Attributes["type"].Value);

			if(GameController.LoadSitationValues.isAnswerScreen){ // Mark the correct answer, and the given one when it was wrong
				int answered = GameController.GetAnswerLogPackId(packageId).loggedAnswers[currentQuestion-1].answerId;

				if(answered != correct){
					targets.answers[answered-1].color = new Color(1f, 0.5f, 0.5f, 1f);
				}
				targets.answers[correct-1].color = new Color(0.5f, 1f, 0.5f, 1f);
			}
		}
	}
}
