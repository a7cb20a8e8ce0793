// Stand-in for the Google Analytics client component (the service is not rebuilt): it logs what it
// would send.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;
	public string appVersion;

	public void Awake() { instance = this; }
	public void LogEvent(string category, string action) { Debug.Log("GoogleAnalytics event: " + category + " / " + action); }
	public void LogScreen(string title) { Debug.Log("GoogleAnalytics screen: " + title); }
}
