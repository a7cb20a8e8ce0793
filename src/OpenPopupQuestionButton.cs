/*
 * Opens a two-answer question popup through GameController with the set message, answer labels and
 * actions. A click does this, and so do the Android Menu, Home or back (Escape) keys when their
 * flags are set.
 */
using UnityEngine;

[AddComponentMenu("Nimbus Games/OpenPopupQuestionButton")]
public class OpenPopupQuestionButton : MonoBehaviour {

	[System.Serializable]
	public class AndroidButtons{
		public bool menu;
		public bool home;
		public bool back;
	}
	public string message;
	public string answerA;
	public string answerB;
	public string actionA;
	public string actionB;
	public AndroidButtons androidButtons;

	/// <summary>
	/// Each key that is enabled and pressed this frame calls OnClick, which opens the same popup as
	/// a tap.
	/// </summary>
	public void Update () {
		if(androidButtons.menu && Input.GetKeyDown(KeyCode.Menu)){
			OnClick();
		}
		if(androidButtons.home && Input.GetKeyDown(KeyCode.Home)){
			OnClick();
		}
		if(androidButtons.back && Input.GetKeyDown(KeyCode.Escape)){
			OnClick();
		}
	}

	public void OnClick () {
		GameController.OpenQuesitonPopup(message, answerA, answerB, actionA, actionB);
	}
}
