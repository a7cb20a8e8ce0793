// The scene table: for each scene the scripts load, the code that makes its objects and components,
// named as the scripts look them up and with their targets wired. There are no scene files; art is
// left blank. Shared by the start program and the tests.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// Each builder below runs inside Engine.Load, which holds back the Awake calls of every component
/// added during the build until the builder returns, so each field set here is in place before a
/// script's Awake reads it. AddComponent has already filled public strings, arrays and
/// [Serializable] class fields with defaults, which is why builders assign into nested target
/// objects without creating them.
/// </summary>
public static class Scenes {

	/// <summary>
	/// At 30 frames per game second, Settle's cap of 1800 frames is 60 seconds, and a busy frame
	/// sleeps (int)(1000f / 30) = 33 milliseconds.
	/// </summary>
	public const float frameLength = 1f / 30;

	/// <summary>
	/// AddScene keeps one builder per name, the last one registered. Loading a name that is neither
	/// here nor among the bundle scenes only logs an error and leaves the current scene in place.
	/// </summary>
	public static void Register() {
		Engine.AddScene("ServerConnecter", () => Make("InternetChecker").AddComponent<InternetChecker>());
		Engine.AddScene("_GameLoader", GameLoader);
		Engine.AddScene("Intro", Intro);
		Engine.AddScene("LanguageSelectScreen", LanguageSelectScreen);
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("TutorailScreen", () => Open("Button_Close", "MainMenu", Make("TutorailScreen")).androidButtons.back = true);
		Engine.AddScene("PackageSelect", PackageSelect);
		Engine.AddScene("DownloadScreen", DownloadScreen);
		Engine.AddScene("QuestionScreen", QuestionScreen);
		Engine.AddScene("ResultScreen", ResultScreen);
		Engine.AddScene("PopupMessage", PopupMessage);
		Engine.AddScene("PopupQuestion", PopupQuestion);
		Engine.AddScene("TopMenu", TopMenu);
		Engine.AddScene("DebugMenu", DebugMenu);
		Engine.AddScene("LoadingScreen", () => LoadingScreen("LoadingScreen"));
		// Dominos is a child of the DominosScreen root, so the next non-additive load removes it
		// with that root, and Engine.Step then ends its coroutines; that is the destruction the
		// Frame comment refers to.
		Engine.AddScene("DominosScreen", () => Make("Dominos", LoadingScreen("DominosScreen")).AddComponent<IncludeFromUrl>());
	}

	// ======================================== Running

	// Runs frames for the given time.
	public static void Run(float seconds) {
		// For example, 1 second runs about 30 frames, and float rounding of the running sum can
		// add one. A zero or negative time runs none.
		for (float time = 0; time < seconds; time += frameLength) Frame();
	}

	// Runs frames until no load or download has been pending for half a second (at most a minute).
	public static void Settle() {
		float quiet = 0;
		// Busy state is read before each frame, so a load queued during a frame resets the quiet
		// count on the next pass. About 15 idle frames in a row end the loop.
		// GameController.LoadSceneValues.active counts as busy too.
		for (int i = 0; i < 1800 && quiet < 0.5f; i++) {
			quiet = Engine.Busy || GameController.LoadSceneValues.active ? 0 : quiet + frameLength;
			Frame();
		}
	}

	// While a load or download is pending a frame takes its real length, so game time does not outrun a
	// download: the Dominos screen's bundle must arrive before that screen is destroyed.
	static void Frame() {
		if (Engine.Busy) Thread.Sleep((int)(frameLength * 1000));
		Engine.Frame(frameLength);
	}

	// Gives the n-th active object of that name with a BoxCollider OnClick, as a tap on an NGUI button does.
	public static bool Click(string name, int n) {
		// Order follows Engine.objects in creation order, then component order, over active
		// objects only. Names match exactly, so n = 2 picks the second object of that name. An n
		// of 1 or less gives the first, since Skip with zero or a negative count skips nothing.
		BoxCollider button = UnityEngine.Object.FindObjectsOfType<BoxCollider>().Where(c => c.name == name).Skip(n - 1).FirstOrDefault();
		if (button == null) return false;
		// With a null value only parameterless OnClick methods match, and every component of the
		// object that has one runs. DontRequireReceiver means an object with no OnClick still
		// makes Click return true.
		button.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// ======================================== Scenes

	static void GameLoader() {
		GameObject builder = Make("_GameBuilder");
		builder.AddComponent<_GameBuilder>();
		// The list must be set here. LanguageManager.Awake, deferred until this builder returns,
		// indexes languageList with activeLanguage: 0, Nederlands, unless PlayerPrefs holds
		// "language". The empty array that Serialize gives would throw there. Each textFile must
		// name a file under Resources/Languages beside the program.
		builder.AddComponent<LanguageManager>().languageList = new[] {
			new LanguageManager.LanguageDetails { name = "Nederlands", urlSuffix = string.Empty, listInLanguageSelect = true, textFile = "Nederlands" },
			new LanguageManager.LanguageDetails { name = "English", urlSuffix = "_en", listInLanguageSelect = true, textFile = "English" }
		};
		builder.AddComponent<GoogleAnalytics>().appVersion = "1.0";
		AudioBox audioBox = builder.AddComponent<AudioBox>();
		audioBox.audioClips.Add(new AudioBox.AudioClips { name = "Music", sourceFile = new AudioClip(), audioType = AudioBox.AudioTypes.backgroundMusic, loop = true, playOnAwake = true });
		audioBox.audioClips.Add(new AudioBox.AudioClips { name = "Click", sourceFile = new AudioClip(), audioType = AudioBox.AudioTypes.soundEffect });
		builder.AddComponent<DebugViewController>();
		// Include is a root object outside the _GameBuilder object, which _GameBuilder.Awake
		// keeps, so the next non-additive load removes Include.
		Include include = Make("Include").AddComponent<Include>();
		include.sceneName = "Intro";
		include.settings.delay = 0.2f;
	}

	static void Intro() {
		GameObject intro = Make("Intro");
		intro.AddComponent<IntroSceneController>().anitimer = intro.AddComponent<Animation>();
		Make("Logo", intro).AddComponent<RotateAround>().speed = new Vector3(0, 0, 90);
	}

	static void LanguageSelectScreen() {
		GameObject screen = Make("LanguageSelect");
		GameObject button = Button("Button_Language", screen);
		Label("Lable_Buttontext", button);
		// The target string equals the name of the root object made above, as it does for the two
		// popups below.
		Bubble(button, "LanguageSelect", "SelectLanguage");
		screen.AddComponent<LanguageSelectController>().targets.defaultLanguageButton = button;
	}

	static void MainMenu() {
		Make("MainMenu").AddComponent<MainMenuScreenController>();
		GameObject panel = Make("MenuPanel");
		GameObject play = Button("Button_Play", panel);
		OpensceneButton open = play.AddComponent<OpensceneButton>();
		open.sceneName = "PackageSelect";
		GetAttensionController attention = play.AddComponent<GetAttensionController>();
		attention.checkIfMoved = panel;
		attention.doMotionAfter = 3;
		UIFadeOnDistance fade = play.AddComponent<UIFadeOnDistance>();
		fade.sprite = play.AddComponent<UISprite>();
		fade.multiplier = 0.005f;
		// Every button helper makes an object with a BoxCollider, so the button shows in Program's
		// clickable list under this name and Scenes.Click can reach it.
		Message("Button_TopMenu", "OpenTopMenu", panel).androidButtons.menu = true;
		GameObject advert = Make("Advert", panel);
		advert.AddComponent<MeshRenderer>().enabled = false;
		AdvertisementTextureController advertTexture = advert.AddComponent<AdvertisementTextureController>();
		advertTexture.advertisementID = 1;
		advertTexture.interval = 30;
		Make("MenuBackground").AddComponent<ParalaxEffect>().factor = new Vector3(10, 10, 0);
	}

	static void PackageSelect() {
		Make("UICamera").AddComponent<Camera>();
		GameObject screen = Make("PackageSelect");
		GameObject list = Make("PackageList", screen);
		GameObject template = Button("Button_Pack", list);
		DownloadBundleButton bundleButton = template.AddComponent<DownloadBundleButton>();
		bundleButton.targets.label = Label("Label_Name", template);
		bundleButton.targets.info = Label("Label_Info", template);
		bundleButton.targets.packtagsprite = Make("Sprite_Tag", template).AddComponent<UISprite>();
		bundleButton.targets.packimgsprite = Make("Sprite_Image", template).AddComponent<UISprite>();
		PackageScreenController controller = screen.AddComponent<PackageScreenController>();
		controller.targets.packageButtonContainer = template;
		controller.targets.label_message = Label("Label_PackageMessage", screen);
		GameObject viewport = Make("ListCamera", screen);
		viewport.AddComponent<Camera>();
		UIViewport listViewport = viewport.AddComponent<UIViewport>();
		// The list and its corners start at the origin, so TopLeft is at (-0.5, 0.5, 0) and
		// BottomRight at (0.5, -0.5, 0) in world space as well.
		listViewport.topLeft = Make("TopLeft", list).transform;
		listViewport.topLeft.localPosition = new Vector3(-0.5f, 0.5f, 0);
		listViewport.bottomRight = Make("BottomRight", list).transform;
		listViewport.bottomRight.localPosition = new Vector3(0.5f, -0.5f, 0);
		Open("Button_Back", "MainMenu", screen).androidButtons.back = true;
	}

	static void DownloadScreen() {
		GameObject screen = Make("DownloadScreen");
		DownloadScreenController controller = screen.AddComponent<DownloadScreenController>();
		controller.targets.progressSlider = Make("Slider", screen).AddComponent<UISlider>();
		controller.targets.detailLabel = Label("Label_Detail", screen);
	}

	static void QuestionScreen() {
		GameObject screen = Make("QuestionScreen");
		QuestionScreenController controller = screen.AddComponent<QuestionScreenController>();
		controller.audioTargets.blinker = screen.AddComponent<AudioSource>();
		controller.targets.question = Label("Label_Question", screen);
		// QuestionScreenController.Start fills as many labels as this array holds from the
		// question's answer nodes. On the answer screen it indexes them with 1-based answer ids
		// (id - 1), so the ids must run from 1 to 3.
		controller.targets.answers = new UILabel[3];
		for (int i = 0; i < 3; i++) {
			// "ABC"[i] is a char, and string plus char gives "Button_A", "Button_B" and "Button_C"
			// for i = 0, 1 and 2.
			GameObject button = Button("Button_" + "ABC"[i], screen);
			button.AddComponent<AnswerButton>().buttonID = (AnswerButton.ButtonID)i;
			button.AddComponent<UIButton>();
			button.AddComponent<UIPlaySound>();
			button.AddComponent<UIButtonScale>();
			Make("Sprite", button).AddComponent<UISprite>();
			controller.targets.answers[i] = Label("Label_" + "ABC"[i], button);
		}
		GameObject blinker = Make("Blinker", screen);
		blinker.AddComponent<Light>();
		blinker.AddComponent<BlinkerController>();
		Message("Button_Stop", "AskForStopExam", screen).androidButtons.back = true;
		Message("Button_Previous", "ToPrevAnswer", screen);
		Message("Button_Next", "ToNextAnswer", screen);
	}

	static void ResultScreen() {
		GameObject screen = Make("ResultScreen");
		Message("Button_Review", "StartResultView", screen);
		Message("Button_ReviewWrong", "StartResultViewWrong", screen);
		Open("Button_Packages", "PackageSelect", screen).useDominosScreen = true;
	}

	static void PopupMessage() {
		GameObject popup = Make("PopupMessage");
		PopupScreenController controller = popup.AddComponent<PopupScreenController>();
		controller.targets.background = Fader(Make("Background", popup), 0.2f);
		// The background's UISprite goes on the same object that carries the 0.2-second fader.
		controller.targets.background.gameObject.AddComponent<UISprite>();
		GameObject window = Make("Window", popup);
		controller.targets.tweens = new[] { TweenIn(window) };
		controller.targets.message = Label("Label_Message", window);
		GameObject okay = Button("Button_Okay", window);
		Bubble(okay, "PopupMessage", "Close");
		controller.targets.okay = Label("Label_Okay", okay);
		controller.targets.faders = new[] { Fader(controller.targets.message.gameObject, 0.3f), Fader(controller.targets.okay.gameObject, 0.3f) };
	}

	static void PopupQuestion() {
		GameObject popup = Make("PopupQuestion");
		PopupQuestionScreenController controller = popup.AddComponent<PopupQuestionScreenController>();
		GameObject window = Make("Window", popup);
		TweenIn(window);
		controller.targets.message = Label("Label_Ask", window);
		// buttonAContainer is the clickable button object itself, and its label is made as its
		// child.
		controller.targets.buttonAContainer = Button("Button_EntryA", window);
		Bubble(controller.targets.buttonAContainer, "PopupQuestion", "EntryA");
		controller.targets.a = Label("Label_EntryA", controller.targets.buttonAContainer);
		GameObject buttonB = Button("Button_EntryB", window);
		Bubble(buttonB, "PopupQuestion", "EntryB");
		controller.targets.b = Label("Label_EntryB", buttonB);
		controller.targets.faders = new[] { Fader(controller.targets.message.gameObject, 0.3f) };
	}

	static void TopMenu() {
		GameObject menu = Make("TopMenu");
		// Each button is named after the message it sends, so "ClearCache" gives
		// Button_ClearCache, which sends "ClearCache".
		foreach (string message in new[] { "ClearCache", "ToggleDebug", "ClearPrefs", "DebugMenu", "AskFacebookPage" }) Message("Button_" + message, message, menu);
		OpenPopupQuestionButton restart = Button("Button_Restart", menu).AddComponent<OpenPopupQuestionButton>();
		restart.message = "Wil je dit scherm opnieuw laden?";
		restart.answerA = "Ja";
		restart.answerB = "Nee";
		restart.actionA = "ReloadCurrentScene";
	}

	static void DebugMenu() {
		GameObject menu = Make("DebugMenu");
		Message("Button_FontTest", "FontTest", menu);
		Message("Button_ClearPrefs", "ClearPrefs", menu);
		Open("Button_Back", "MainMenu", menu).androidButtons.back = true;
	}

	static GameObject LoadingScreen(string name) {
		GameObject screen = Make(name);
		GameObject background = Make("Background", screen);
		background.AddComponent<UISprite>();
		screen.AddComponent<LoadingScreenController>().targets.faders = new[] { Fader(background, 0.3f) };
		// CameraCollider gets no BoxCollider, so despite its name it is not listed as clickable.
		Make("CameraCollider", screen);
		return screen;
	}

	// ======================================== Parts

	static GameObject Make(string name, GameObject parent = null) {
		// new GameObject appends the object to Engine.objects with a Transform as its first
		// component, so creation order here is the order that FindObjectsOfType and Click see.
		GameObject made = new GameObject(name);
		// Setting the parent keeps the new object's world position, the origin, so its
		// localPosition becomes minus the parent's position. Every parent in this file is still at
		// the origin when children are added, which leaves it zero.
		if (parent != null) made.transform.parent = parent.transform;
		return made;
	}

	static GameObject Button(string name, GameObject parent) {
		GameObject button = Make(name, parent);
		// In this file only objects made through Button get a BoxCollider.
		button.AddComponent<BoxCollider>();
		return button;
	}

	static UILabel Label(string name, GameObject parent) {
		return Make(name, parent).AddComponent<UILabel>();
	}

	static void Bubble(GameObject button, string target, string method) {
		BubbleButton bubble = button.AddComponent<BubbleButton>();
		bubble.gameObjectName = target;
		bubble.methodName = method;
	}

	static MessageGameControllerButton Message(string name, string message, GameObject parent) {
		MessageGameControllerButton button = Button(name, parent).AddComponent<MessageGameControllerButton>();
		// The component is returned so that callers can set further fields on it, such as the
		// Android button flags.
		button.message = message;
		return button;
	}

	static OpensceneButton Open(string name, string sceneName, GameObject parent) {
		OpensceneButton button = Button(name, parent).AddComponent<OpensceneButton>();
		button.sceneName = sceneName;
		return button;
	}

	static UIFader Fader(GameObject target, float duration) {
		UIFader fader = target.AddComponent<UIFader>();
		fader.to = 1;
		fader.duration = duration;
		return fader;
	}

	static PreTween TweenIn(GameObject window) {
		PreTween tween = window.AddComponent<PreTween>();
		tween.useTweenFromPosition = true;
		// Both popups share these settings: a 0.3-second position tween using (0, -2, 0) with
		// easeOutBounce, and a 0.2-second scale tween using (0.5, 0.5, 1).
		tween.positionDuration = 0.3f;
		tween.valuesTweenFromPosition = new Vector3(0, -2, 0);
		tween.easetypeTweenFromPosition = iTween.EaseType.easeOutBounce;
		tween.useTweenFromScale = true;
		tween.scaleDuration = 0.2f;
		tween.valuesTweenFromScale = new Vector3(0.5f, 0.5f, 1);
		return tween;
	}
}
