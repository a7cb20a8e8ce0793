using UnityEngine;
using System;

	/* This is the script that manageges the Popup Screening
	 * This file gets called by the BubbleButton or the GameController, 
	 * fades the scene in or out, and sends the message.
	 * 
	 * PopupController v2
	 */ 

[AddComponentMenu("Example Studio/PopupScreenController")]

public class PopupScreenController : MonoBehaviour {

	[Serializable] public class Targets{
		public PreTween[] tweens;
		public UIFader[] faders;
		public UIFader background;
		public UILabel message;
		public UILabel okay;
	}
	public Targets targets;

	// Start anything

	public void Start () {
		
		targets.message.text = GameController.PopupValues.message;
		targets.okay.text = GameController.PopupValues.okay;

	}

	// This function gets called by the buttons, fades the scene of

	public void Close(){
			for (int i = 0; i < targets.tweens.Length; i++) {
				targets.tweens[i].Reverse();
			}
				
			for (int i = 0; i < targets.faders.Length; i++) {
				// These faders use their default time. Only the background fade is fixed at 0.2
				// seconds.
				targets.faders[i].Return();
			}

			targets.background.Return (0.2f);
		


		// The delay matches the background fade.
		Destroy (gameObject, 0.2f);
	}

}
