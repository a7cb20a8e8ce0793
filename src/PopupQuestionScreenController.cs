using UnityEngine;
using System;

	/* This is the script that manageges the Question Popup Screening
	 * This file gets called by the BubbleButton or the GameController, 
	 * fades the scene in or out, and sends the message.
	 * 
	 * PopupController V2
	 */ 

[AddComponentMenu("Example Studio/PopupQuestionScreenController")]

public class PopupQuestionScreenController : MonoBehaviour {

	[Serializable] public class Targets{
		public UIFader[] faders;
		public UILabel a;
		public UILabel b;
		public UILabel message;
		public GameObject buttonAContainer;
	}
	public Targets targets;

	// Start anything

	public void Start () {
		
		// Only one question popup exists at a time. The older one is destroyed and this one takes
		// the name, so the next popup can find it.
		GameObject oldPopup = GameObject.Find ("PopupQuestion");
	
		if(oldPopup != null && oldPopup != gameObject){
			Destroy (oldPopup);
		}
		gameObject.name = "PopupQuestion";

		targets.message.text = GameController.PopupQuestionValues.message;
		targets.a.text = GameController.PopupQuestionValues.a;
		targets.b.text = GameController.PopupQuestionValues.b;

		// Button A is hidden when its text is shorter than 2 characters.
		if(GameController.PopupQuestionValues.a.Length < 2){
			targets.buttonAContainer.SetActive(false);
		}

	}

	// This function gets called by the buttons, fades the scene of

	public void Close(){

		foreach(UIFader fader in targets.faders){
			fader.Return(0.2f);
		}

		// The delay matches the 0.2-second fade.
		Destroy (gameObject, 0.2f);
	}


	public void EntryA(){
		GameController.ReciveMessage (GameController.PopupQuestionValues.actionA);
		Close ();
	}

	public void EntryB(){
		// The callers shown here pass an empty actionB, which matches no message, so B only closes
		// the popup.
		GameController.ReciveMessage (GameController.PopupQuestionValues.actionB);
		Close ();
	}

}
