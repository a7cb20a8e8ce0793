/*
 * Keeps an on-screen console of captured log messages. Start registers LogCatcher as Unity's log
 * callback. That callback stores errors, warnings and plain logs, and also sends errors to Google
 * Analytics. While visible is set, OnGUI draws the stored messages with the newest first, as white
 * text with a black outline. The static instance is set in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Nimbus Games/DebugViewController")]
public class DebugViewController : MonoBehaviour {

	private struct ConsoleMessage {
		public readonly string message;
		public readonly string stackTrace;
		public readonly LogType type;
		
		public ConsoleMessage (string message, string stackTrace, LogType type) {
			this.message = message;
			this.stackTrace = stackTrace;
			this.type = type;
		}
	}

	private List<ConsoleMessage> entries = new List<ConsoleMessage>();
	private GUIStyle styleFontBlack = new GUIStyle();
	private GUIStyle styleFontWhite = new GUIStyle();
	private GUIStyle styleFontRed = new GUIStyle();

	public static DebugViewController instance;
	[HideInInspector] public bool visible;

	public void Start () {
		instance = this;
		Application.RegisterLogCallback(LogCatcher);
	}
	
	/// <summary>
	/// The styles are set again on every GUI pass. The loop reads entries backwards, so with three
	/// messages the order drawn is 3, 2, 1. Each message is flattened to one line and followed by a
	/// blank line.
	/// </summary>
	public void OnGUI () {
		if(visible) {
			styleFontBlack.normal.textColor = Color.black;
			styleFontWhite.normal.textColor = Color.white;
			styleFontRed.normal.textColor = Color.red;
			styleFontBlack.fontSize = 11;
			styleFontWhite.fontSize = 11;
			styleFontRed.fontSize = 11;
			styleFontBlack.wordWrap = true;
			styleFontWhite.wordWrap = true;
			styleFontRed.wordWrap = true;
			string content = string.Empty;
			string complete = string.Empty;
			string errors = string.Empty;
			string contentBlack = string.Empty;
			for(int i=0; i < entries.Count; i++){
				ConsoleMessage entry = entries[entries.Count-1 - i];
				if (entry.type == LogType.Error) {
					// Only the white text gets the "ERROR ---->" prefix. The outline text under it
					// does not.
					content += "ERROR ----> " + entry.message.Replace(System.Environment.NewLine, " ");
				}
				else {
					content += entry.message.Replace(System.Environment.NewLine, " ");
				}
				contentBlack += entry.message.Replace(System.Environment.NewLine, " ");
				content += "\n\n";
				complete += "\n\n";
				errors += "\n\n";
				contentBlack += "\n\n";
			}
			// Four black copies, offset by one pixel diagonally, form an outline behind the white
			// text at (0, 0), so it stays readable on any background.
			GUI.Label(new Rect (1, 1, Screen.width, Screen.height),contentBlack, styleFontBlack);
			GUI.Label(new Rect (-1, 1, Screen.width, Screen.height),contentBlack, styleFontBlack);
			GUI.Label(new Rect (1, -1, Screen.width, Screen.height),contentBlack, styleFontBlack);
			GUI.Label(new Rect (-1, -1, Screen.width, Screen.height),contentBlack, styleFontBlack);
			GUI.Label(new Rect (0, 0, Screen.width, Screen.height),content, styleFontWhite);
			GUI.Label(new Rect (0, 0, Screen.width, Screen.height),complete, styleFontRed);
			GUI.Label(new Rect (0, 0, Screen.width, Screen.height),errors, styleFontRed);
		}
	}

	public void LogCatcher (string message, string stackTrace, LogType type){
		ConsoleMessage entry = new ConsoleMessage(message, stackTrace, type);
		// Only Error, Warning and Log types are kept. Other log types are dropped.
		if(entry.type == LogType.Error) {
			entries.Add(entry);
			GoogleAnalytics.instance.LogEvent("Error Log", "COMPILE: " + entry.message);
		}
		if(entry.type == LogType.Warning) {
			entries.Add(entry);
		}
		if(entry.type == LogType.Log) {
			entries.Add(entry);
		}
	}

	/// <summary>
	/// Posts the given text as the "log" form field to the debug log server and waits for the
	/// request to end.
	/// </summary>
	public IEnumerator WriteToLogServer (string log){
		string url = "http://nimbusgames.example/content/onlineunitydebug/pushlog.php";
		WWWForm f = new WWWForm();
		f.AddField("log", log);
		WWW w = new WWW(url, f);
		yield return w;
	}
}
