using UnityEngine;

	/* This is the script that manageges the intro screen.
	 * this file checks for the animation and triggers the next scene.
	 */ 

[AddComponentMenu("Example Studio/IntroScreenController")]

public class IntroSceneController : MonoBehaviour {

	public Animation anitimer;

	public bool done = false;

	public bool startedtransition = false;

	public void Update () {

		if(done && !startedtransition){
			
			if(LanguageManager.IsThereALanguageSet()){
				// The 2 is the minimal loading time in seconds.
				GameController.LoadScene("MainMenu",2);
			}else{
				GameController.LoadScene("LanguageSelectScreen",2);
			}
			
			startedtransition = true;
		}

		// Passing the animation

		if(Input.touchCount > 0 || Input.GetMouseButtonDown(0)){

			if(LanguageManager.IsThereALanguageSet()){
				GameController.LoadScene("MainMenu",2);
			}else{
				GameController.LoadScene("LanguageSelectScreen",2);
			}
			
			startedtransition = true;
		}

	}

}
