using UnityEngine;

	/* This is the script that manageges the main menu screen.
	 * The script checks for the first time loading of the mainmenu
	 * and adds the tutorail screen 
	 */ 

[AddComponentMenu("Example Studio/MainMenuScreenController")]
public class MainMenuScreenController : MonoBehaviour {

	public void Start () {

		if(PlayerPrefs.GetInt ("tutorail1watched") != 1){ // If the first tutorail wasn't watched
		
			// The flag is set before the tutorial loads, so the tutorial opens at most once.
			PlayerPrefs.SetInt ("tutorail1watched",1);// Stet that the tutorail hase been watched

			Application.LoadLevelAdditiveAsync ("TutorailScreen");
			Destroy(gameObject);

		}

	}
}
