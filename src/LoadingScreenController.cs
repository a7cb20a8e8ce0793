using UnityEngine;
using System.Collections;

	/* This is the script that manageges the Loading Screen
	 * This file is likely to be implemented somewhere in the GameController,
	 * but due to simplicity issues it is seperated from the games controller.
	 */ 

[AddComponentMenu("Example Studio/LoadingScreenController")]

public class LoadingScreenController : MonoBehaviour {

	[System.Serializable] public class Targets{
		public UIFader[] faders;
	}
	public Targets targets;

	public AudioSource[] audioSources;

	// Fade-in and update values.

	public IEnumerator Start () {
		
		// Keeps this loader alive while LoadLevelAsync replaces the scene it was added to.
		DontDestroyOnLoad (gameObject); // Keeps the Loader Down Stroying, so the animation isn't ruined

		GameController.Log("Loading Screen", "Started Loading...");

		audioSources = FindObjectsOfType<AudioSource> ();

		GameController.Collect ();

		yield return new WaitForSeconds (0.3f); // Wait for fade-in

		// Waits for the scene named in LoadSceneValues to finish loading.
		yield return Application.LoadLevelAsync (GameController.LoadSceneValues.sceneName);

		// This wait starts only after the load finishes, so it adds to the loading time.
		yield return new WaitForSeconds (GameController.LoadSceneValues.minimalLoadingTime); // Wait minimal loading time

		if(Application.loadedLevelName != GameController.LoadSceneValues.sceneName){ // If the scene isn't corectly loaded show a error message.
			GameController.OpenPopup("Oops! Er is iets fout gegaan...","Ga door");
		}

		Destroy (GameObject.Find ("CameraCollider")); // Destroy the culling mask

		foreach(UIFader fader in targets.faders){ // Fade the menu in
			fader.Return(0.2f);
		}

		GameController.questionEntryd = false; // Reset the answer locker

		// This must be reached, otherwise GameController.LoadScene refuses every later request.
		GameController.LoadSceneValues.active = false; // Opens the load lock

		GameController.Log("Loading Screen", "Loading complete!");

		// The one-second delay lets the 0.2-second fade finish first.
		Destroy (gameObject, 1f); // Destroy the loadscreen

	}

	public void Update () {


		if(audioSources != null){
			for (int i = 0; i < audioSources.Length; i++) {
				if(audioSources[i] != null){
					if(audioSources[i].volume > 0){
						// Divides the volume by 1.3 every frame: 1, then 0.77, then 0.59. The
						// volume gets close to zero but is never set to zero.
						audioSources[i].volume = audioSources[i].volume/1.3f;
					}
				}
			}
		}


	}
}
