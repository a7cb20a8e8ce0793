// The start: it does the engine's part. It registers the scene table, loads the first scene and runs
// frames, taking one command a line from standard input. After each command it runs frames until no
// load or download is pending (the log lines are printed as they come), then prints the scene, the
// text of every active label and the names of the clickable objects.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	const string usage = "commands: click NAME [N], key Escape|Menu|Home, tap, wait SECONDS, quit";

	public static void Main() {
		Console.WriteLine(usage);
		Scenes.Register();
		Application.LoadLevel("ServerConnecter");
		Scenes.Settle();
		Show();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0] : string.Empty;
			Console.WriteLine("> " + line);
			if (command == "quit") return;
			if (command == "click" && words.Length > 1) {
				if (!Scenes.Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1)) Console.WriteLine("nothing clickable is named " + words[1]);
			} else if (command == "key" && words.Length > 1) {
				Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			} else if (command == "tap") {
				Input.mouseDown = true;
				Input.touchCount = 1;
			} else if (command == "wait" && words.Length > 1) {
				Scenes.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			} else {
				Console.WriteLine(usage);
				continue;
			}
			Scenes.Settle();
			Show();
		}
	}

	static void Show() {
		Console.WriteLine("== scene " + Application.loadedLevelName);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.text != string.Empty)) {
			Color c = label.color;
			string marked = c.r < 1 || c.g < 1 || c.b < 1 ? " (colour " + c.r + " " + c.g + " " + c.b + ")" : string.Empty;
			Console.WriteLine("   " + label.name + ": " + label.text.Replace("\n", " / ") + marked);
		}
		Console.WriteLine("   clickable: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<BoxCollider>().Select(c => c.name)));
	}
}
