using UnityEngine;
using System.Collections;

	/* This is the script of the first scene.
	 * It checks the connection to the server once and loads the game,
	 * or asks the player what to do when there is no internet.
	 */ 

[AddComponentMenu("Example Studio/InternetChecker")]

public class InternetChecker : MonoBehaviour {

	public static bool checkDone = false;

	public IEnumerator Start () {

		if(!checkDone){

			WWW check = new WWW(GameController.baseUrl);

			yield return check;

			checkDone = true;

			if(check.error != null){ // We are offline
				GameController.OpenQuesitonPopup("Er is geen internetverbinding.\n\nProbeer het opnieuw of ga door zonder internet.", "Opnieuw", "Doorgaan", "RetryInternet", "ContinueWithoutInternet");
				yield break;
			}
		}

		Application.LoadLevel("_GameLoader");
	}
}
