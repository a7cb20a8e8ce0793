/*
 * Makes one of three answer buttons, registered in static slots a, b and c, pick an answer in two
 * clicks. The first click tints the button green; a second click on the same button submits it to
 * GameController. On the answer screen the buttons become display-only. The static slots are
 * filled in Start, and OnClick reads all three.
 */
using UnityEngine;

[AddComponentMenu("Nimbus Games/AnswerButton")]
public class AnswerButton : MonoBehaviour {

	public enum ButtonID { a, b, c } 
	public ButtonID buttonID;
	public static AnswerButton a, b, c;
	public bool confirming;

	public void Start(){

		// On the answer screen the click, sound and scale components are removed and this script
		// is disabled, but the button still registers its static slot below.
		if(GameController.LoadSitationValues.isAnswerScreen){
			Destroy(gameObject.GetComponent<BoxCollider>());
			Destroy(gameObject.GetComponent<UIPlaySound>());
			Destroy(gameObject.GetComponent<UIButtonScale>());
			Destroy(gameObject.GetComponent<UIButton>());
			enabled = false;
		}

		switch(buttonID){
			case ButtonID.a: 
				a = this;
				break;
			case ButtonID.b: 
				b = this;
				break;
			case ButtonID.c: 
				c = this;
				break;
		}
	}

	public void OnClick(){
		if(!GameController.questionEntryd) {
			// A stored "useconfirm" of 0 turns off the confirm step, so the first click submits at
			// once.
			if(PlayerPrefs.HasKey("useconfirm") && PlayerPrefs.GetInt("useconfirm") == 0) {
				confirming = true;
			}
			// A second click on the button already marked confirming submits its answer. Setting
			// questionEntryd blocks any further clicks.
			if(confirming) {
				a.confirming = false;
				b.confirming = false;
				c.confirming = false;
				GameController.questionEntryd = true;
				switch(buttonID){
					case ButtonID.a: 
						GameController.QuestionEntry(1);
						break;
					case ButtonID.b: 
						GameController.QuestionEntry(2);
						break;
					case ButtonID.c: 
						GameController.QuestionEntry(3);
						break;
				}
			}
			// Clearing all three marks and whitening all three sprites makes the click that
			// follows move the green mark from any other button to this one.
			a.confirming = false;
			b.confirming = false;
			c.confirming = false;
			a.GetComponentInChildren<UISprite>().color = Color.white;
			b.GetComponentInChildren<UISprite>().color = Color.white;
			// The sprite on c is checked for null before use, so c may have none.
			if(c.GetComponentInChildren<UISprite>() != null) {
				c.GetComponentInChildren<UISprite>().color = Color.white;
			}
			if(!confirming) {
				confirming = true;
				GetComponentInChildren<UISprite>().color = new Color (0.5f, 1f, 0.5f, 1f);
			}
		}
	}
}
