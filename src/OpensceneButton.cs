/*
 * Loads sceneName through GameController with the set delay and the dominos-screen choice. A click
 * starts it, and so do the Android Menu, Home or back (Escape) keys when their flags are set.
 */
using UnityEngine;

[AddComponentMenu("Nimbus Games/OpensceneButton")]
public class OpensceneButton : MonoBehaviour {

	[System.Serializable]
	public class AndroidButtons{
		public bool menu;
		public bool home;
		public bool back;
	}
	public string sceneName;
	public int delay;
	public bool useDominosScreen;
	public AndroidButtons androidButtons;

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
		GameController.LoadScene(sceneName, delay, useDominosScreen);	
	}
}
