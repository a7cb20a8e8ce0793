using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Each test begins from a fresh engine with the scene table registered, and reaches the game's
// server stand-in, started once on a free port, through http_proxy.
public abstract class GameTest {

	protected static readonly string root;
	protected static readonly List<string> serverOutput = new List<string>();
	static readonly string baseUrl = GameController.baseUrl;

	static GameTest() {
		root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root);
		ProcessStartInfo start = new ProcessStartInfo("python3", "-u stubs/gameserver.py stubs/gameserver tests/data") {
			WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true
		};
		Process server = Process.Start(start);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.StandardOutput.ReadLine());
		server.ErrorDataReceived += (sender, e) => { lock (serverOutput) serverOutput.Add(e.Data); };
		server.BeginErrorReadLine();
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
	}

	protected GameTest() {
		Engine.Reset();
		GameController.baseUrl = baseUrl;
		GameController.LoadSceneValues.active = false;
		GameController.questionEntryd = false;
		GameController.loggedAnswerPacks.Clear();
		InternetChecker.checkDone = false;
		Scenes.Register();
	}

	protected static string Level { get { return Application.loadedLevelName; } }

	protected static void Start(string scene) {
		Application.LoadLevel(scene);
		Scenes.Settle();
	}

	// The loader scene, as the start reaches it: the managers, then the intro.
	protected static void Boot() {
		Start("_GameLoader");
	}

	protected static void Go(string scene) {
		GameController.LoadScene(scene);
		Scenes.Settle();
	}

	// Downloads the free pack from the package list, up to its first question.
	protected static void Download() {
		Boot();
		Go("PackageSelect");
		Click("Button_Pack_0");
	}

	// Answers every question of the free pack with one click each.
	protected static void Answer(params string[] buttons) {
		PlayerPrefs.SetInt("useconfirm", 0);
		Download();
		foreach (string button in buttons) Click("Button_" + button);
	}

	protected static void Click(string name, int n = 1) {
		Assert.True(Scenes.Click(name, n), "nothing clickable is named " + name);
		Scenes.Settle();
	}

	protected static void Press(KeyCode key) {
		Input.keysDown.Add(key);
		Scenes.Settle();
	}

	protected static void Tap() {
		Input.mouseDown = true;
		Scenes.Settle();
	}

	protected static void RunUntil(Func<bool> done) {
		for (int i = 0; i < 900 && !done(); i++) {
			Thread.Sleep(2);
			Engine.Frame(Scenes.frameLength);
		}
		Assert.True(done());
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static string Text(string name) { return Get<UILabel>(name).text; }

	protected static string[] Texts(string name) {
		return UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.name == name).Select(l => l.text).ToArray();
	}

	protected static bool Logged(string part) { return Engine.log.Any(l => l.Contains(part)); }
}
