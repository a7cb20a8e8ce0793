/*
 * Drives the app's start, menus, package list, downloads, questions and popups through helpers
 * inherited from GameTest. Each test then checks what those helpers expose: the current level
 * name, label texts, sprite names, PlayerPrefs keys and lines in the engine log. Scenes.Run and
 * Scenes.Settle advance the engine by time, so the asserts between them observe states part-way
 * through a fade or a load. Downloaded questions, package names and server messages depend on the
 * base URL, which some tests switch to the offline or message hosts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs as the start runs them: J1 to J8, J10 and J11 of shared/JOBS.md, and the rules they rest on.
public class StartTests : GameTest {

	/// <summary>
	/// Reads the tag sprite of the pack button at list position pack. Positions start at 0, so
	/// Tag(1) is the second button, whose info shows server id 2.
	/// </summary>
	static string Tag(int pack) {
		return Get<DownloadBundleButton>("Button_Pack_" + pack).targets.packtagsprite.spriteName;
	}

	[Fact]
	public void J1_online_the_loader_and_the_intro_load_and_a_tap_opens_the_language_choice() {
		Start("ServerConnecter");
		Assert.Equal("Intro", Level);
		Assert.NotNull(Find("_GameBuilder"));
		Tap();
		Assert.Equal("LanguageSelectScreen", Level);
	}

	[Fact]
	public void J1_offline_the_popup_retries_the_check_or_continues_without_internet() {
		GameController.baseUrl = "http://offline.example/appfiles";
		Start("ServerConnecter");
		Assert.Equal(new[] { "Opnieuw", "Doorgaan" }, new[] { Text("Label_EntryA"), Text("Label_EntryB") });
		Click("Button_EntryA");
		// Two matching log lines: the popup opened for the first failed check and again after
		// Opnieuw retried it, and the level stays on ServerConnecter.
		Assert.Equal(2, Engine.log.Count(l => l.Contains("Opening question popup")));
		Assert.Equal("ServerConnecter", Level);
		Click("Button_EntryB");
		Assert.Equal("Intro", Level);
	}

	[Fact]
	public void J2_a_language_button_saves_its_language_switches_the_texts_and_opens_the_main_menu() {
		Start("ServerConnecter");
		Tap();
		Assert.Equal(new[] { "Kies Nederlands", "Choose English" }, Texts("Lable_Buttontext"));
		// Index 2 picks the second cloned language button, the English one, in the order Texts
		// lists their labels; it saves language 1.
		Click("Button_Language(Clone)", 2);
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Equal("Yes", LanguageManager.GetText("yes"));
		Assert.Equal("MainMenu", Level);
		// Language 1 also switches the base URL to the _en file set.
		Assert.Equal("http://www.gameserver.example/appfiles_en/", GameController.GetBaseUrl());
	}

	[Fact]
	public void J3_with_a_saved_language_the_intro_opens_the_main_menu_and_the_tutorial_only_once() {
		// A saved language lets the tap skip the language choice.
		PlayerPrefs.SetInt("language", 0);
		Start("ServerConnecter");
		Tap();
		Assert.Equal("MainMenu", Level);
		Assert.NotNull(Find("TutorailScreen"));
		Click("Button_Close");
		Assert.Equal("MainMenu", Level);
		Assert.Null(Find("TutorailScreen"));
	}

	[Fact]
	public void J4_a_scene_loads_behind_the_loading_screen_while_the_sounds_fade() {
		Boot();
		GameController.LoadScene("PackageSelect");
		// After 0.2 s the loading screen is up and the music has faded below full volume; Settle
		// then finishes the load.
		Scenes.Run(0.2f);
		Assert.NotNull(Find("LoadingScreen"));
		Assert.True(AudioBox.GetBox("Music").volume < 1);
		Scenes.Settle();
		Assert.Equal("PackageSelect", Level);
		Press(KeyCode.Escape);
		Assert.Equal("MainMenu", Level);
	}

	[Fact]
	public void J4_a_second_load_is_refused_and_a_scene_not_in_the_build_ends_in_the_oops_popup() {
		Boot();
		// The missing scene's load is still active, so the second call is refused and logged. The
		// failed load then leaves Intro with the Oops popup and clears the active flag.
		GameController.LoadScene("NoSuchScene");
		GameController.LoadScene("MainMenu");
		Scenes.Settle();
		Assert.True(Logged("Can't load 'MainMenu'"));
		Assert.Equal("Intro", Level);
		Assert.StartsWith("Oops!", Text("Label_Message"));
		Assert.False(GameController.LoadSceneValues.active);
	}

	[Fact]
	public void J5_the_package_list_shows_a_button_per_server_package_and_in_detail_mode_its_id() {
		Boot();
		Go("PackageSelect");
		// Names carry their list number, and Tag(0) shows that the first pack is free.
		Assert.Equal(new[] { "1. Voorrangsregels", "2. Verkeersborden", "3. Snelweg" }, Texts("Label_Name"));
		Assert.Equal("Drie vragen over voorrang", Texts("Label_Info")[0]);
		Assert.Equal("ui_packtag_free", Tag(0));
		Assert.Equal("ui_packimage_2", Get<DownloadBundleButton>("Button_Pack_1").targets.packimgsprite.spriteName);
		// Only numbered pack buttons exist, and no message label appears when the packages load.
		Assert.Null(Find("Button_Pack"));
		Assert.Null(Find("Label_PackageMessage"));
		// Detail mode swaps the info text for the server id and pack version, spelled as the
		// screen shows it.
		PlayerPrefs.SetInt("detailmode", 1);
		Go("PackageSelect");
		Assert.Equal("Server ID : 2\nPack Verion : 1", Texts("Label_Info")[1]);
	}

	[Fact]
	public void J5_a_server_message_or_no_connection_shows_a_text_instead_of_the_packages() {
		Boot();
		// This host answers with a maintenance text, which replaces every pack name. The offline
		// host instead shows the packagesloadingfailed text.
		GameController.baseUrl = "http://message.example/appfiles";
		Go("PackageSelect");
		Assert.StartsWith("De server is in onderhoud.", Text("Label_PackageMessage"));
		Assert.Empty(Texts("Label_Name"));
		GameController.baseUrl = "http://offline.example/appfiles";
		Go("PackageSelect");
		Assert.Equal(LanguageManager.GetText("packagesloadingfailed"), Text("Label_PackageMessage"));
	}

	[Fact]
	public void J6_a_purchased_pack_is_tagged_a_soon_pack_opens_a_popup_and_a_free_one_downloads_once() {
		// Set before Boot, so pack id 2, the second button, starts with the update tag.
		PlayerPrefs.SetInt("purchased_2", 1);
		Boot();
		Go("PackageSelect");
		Assert.Equal("ui_packtag_update", Tag(1));
		Click("Button_Pack_2");
		Assert.Equal("Binnenkort beschikbaar", Text("Label_Message"));
		// The second click still returns true, but only one download request is logged.
		Assert.True(Scenes.Click("Button_Pack_0", 1));
		// One frame lets the download screen appear.
		Engine.Frame(Scenes.frameLength);
		Assert.NotNull(Find("DownloadScreen"));
		Assert.True(Scenes.Click("Button_Pack_0", 1));
		Assert.Equal(1, Engine.log.Count(l => l.Contains("Request for downloading")));
	}

	[Fact]
	public void J6_an_unpaid_pack_does_not_download() {
		Boot();
		Go("PackageSelect");
		Click("Button_Pack_1");
		// The unpaid pack only records id 2 as being bought; nothing downloads and the list stays
		// open.
		Assert.Equal(2, GameController.currentlypurchasingpackid);
		Assert.False(Logged("Request for downloading"));
		Assert.Equal("PackageSelect", Level);
	}

	[Fact]
	public void J7_a_download_shows_its_progress_caches_the_bundle_and_opens_the_first_question() {
		Boot();
		Go("PackageSelect");
		Assert.True(Scenes.Click("Button_Pack_0", 1));
		// Runs until the scene load after the download begins; one more frame shows a full slider
		// and the extracting text.
		RunUntil(() => GameController.LoadSceneValues.active);
		Engine.Frame(Scenes.frameLength);
		Assert.Equal(1, Get<UISlider>("Slider").sliderValue);
		Assert.Equal(LanguageManager.GetText("packageextracting"), Text("Label_Detail"));
		Scenes.Settle();
		Assert.True(GameController.DownloadAssetBundleValues.useXML);
		Assert.Equal("QuestionScreen", Level);
		Assert.Equal("Wie heeft voorrang op een kruispunt zonder borden?", Text("Label_Question"));
		Assert.Equal("Verkeer van rechts", Text("Label_B"));
		// Back on the list, the cached pack is tagged installed.
		Go("PackageSelect");
		Assert.Equal("ui_packtag_installed", Tag(0));
	}

	[Fact]
	public void J7_a_failed_download_opens_the_oops_popup_over_the_package_list() {
		Boot();
		Go("PackageSelect");
		// A bundle that cannot be found ends in the Oops popup, with no download screen, over the
		// package list.
		GameController.DownloadAssetBundle("http://downloads.example/GameServer/AppPackages/Missing.unity3d", "http://downloads.example/Missing.xml", 1, 1);
		Scenes.Settle();
		Assert.Equal("Oops! Er is iets fout gegaan...", Text("Label_Message"));
		Assert.Null(Find("DownloadScreen"));
		Assert.Equal("PackageSelect", Level);
	}

	[Fact]
	public void J8_the_first_click_highlights_the_second_logs_and_scores_the_answer_and_the_next_question_follows() {
		Download();
		Click("Button_B");
		// The first click only dims the answer to highlight it and logs nothing. The second logs
		// answer id 2 as correct and moves on.
		Assert.Equal(0.5f, Find("Button_B").GetComponentInChildren<UISprite>().color.r);
		Assert.Empty(GameController.loggedAnswerPacks);
		Click("Button_B");
		GameController.LoggedAnswerPack pack = GameController.GetAnswerLogPackId(1);
		Assert.Equal(2, pack.loggedAnswers[0].answerId);
		Assert.Equal(1, pack.questionsCorrect);
		Assert.Equal("Mag je een tram rechts inhalen?", Text("Label_Question"));
		Assert.False(Logged("couldn't be loaded"));
	}

	[Fact]
	public void J8_with_useconfirm_0_one_click_answers_and_the_last_question_leads_to_the_result() {
		// Three A answers score false, true, false, so two are wrong, and the third leads to the
		// result screen.
		Answer("A", "A", "A");
		GameController.LoggedAnswerPack pack = GameController.GetAnswerLogPackId(1);
		Assert.Equal(new[] { false, true, false }, pack.loggedAnswers.Select(a => a.correct));
		Assert.Equal(2, pack.questionsWrong);
		Assert.Equal("ResultScreen", Level);
	}

	[Fact]
	public void J10_a_popup_shows_its_texts_and_fades_out_when_closed() {
		GameController.OpenPopup("Hallo", "Ok");
		Scenes.Settle();
		Assert.Equal(new[] { "Hallo", "Ok" }, new[] { Text("Label_Message"), Text("Label_Okay") });
		UISprite background = Get<UISprite>("Background");
		Assert.Equal(1, background.alpha);
		Assert.True(Scenes.Click("Button_Okay", 1));
		// After 0.1 s the background is part-way faded; 0.2 s later the popup is gone.
		Scenes.Run(0.1f);
		Assert.InRange(background.alpha, 0.01f, 0.99f);
		Scenes.Run(0.2f);
		Assert.Null(Find("PopupMessage"));
	}

	[Fact]
	public void J10_a_question_popup_hides_a_one_letter_answer_replaces_the_old_one_and_sends_its_actions() {
		Boot();
		GameController.OpenQuesitonPopup("Eerste", "A", "Nee", "ClearPrefs", "ToggleDebug");
		Scenes.Settle();
		// A one-letter answer text hides its button.
		Assert.Null(Find("Button_EntryA"));
		GameController.OpenQuesitonPopup("Tweede", "Ja", "Nee", "ClearPrefs", "ToggleDebug");
		Scenes.Settle();
		// The second question popup replaces the first. Its B button sends ToggleDebug, which
		// shows the debug view.
		Assert.Single(Object.FindObjectsOfType<PopupQuestionScreenController>());
		Click("Button_EntryB");
		Assert.True(DebugViewController.instance.visible);
		GameController.OpenTopMenu();
		Scenes.Settle();
		Click("Button_Restart");
		Assert.Equal("Wil je dit scherm opnieuw laden?", Text("Label_Ask"));
		Click("Button_EntryA");
		// Yes on the restart question reloads the Intro scene.
		Assert.True(Logged("Loading scene 'Intro'"));
	}

	[Fact]
	public void J11_the_top_menu_opens_once_and_its_buttons_send_their_messages() {
		Boot();
		Go("MainMenu");
		// Pressing Menu twice still leaves a single top menu.
		Press(KeyCode.Menu);
		Press(KeyCode.Menu);
		Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "TopMenu");
		Click("Button_ClearCache");
		Assert.Equal(LanguageManager.GetText("cacheisemptyd"), Text("Label_Message"));
		Click("Button_Okay");
		Click("Button_DebugMenu");
		Assert.StartsWith("Toegang geweigerd.", Text("Label_Message"));
		Click("Button_Okay");
		// Without debug mode the debug menu is refused; with it set, the DebugMenu scene opens,
		// and ClearPrefs later removes the key.
		PlayerPrefs.SetInt("debugmode", 1);
		Click("Button_DebugMenu");
		Assert.Equal("DebugMenu", Level);
		Click("Button_FontTest");
		Assert.StartsWith("abcdefghijklmnopqrstuvwxyz", Text("Label_Message"));
		Click("Button_ClearPrefs");
		Assert.False(PlayerPrefs.HasKey("debugmode"));
	}

	[Fact]
	public void J11_the_facebook_page_unlocks_the_pack_being_bought() {
		Boot();
		Go("PackageSelect");
		Click("Button_Pack_1");
		GameController.OpenTopMenu();
		Scenes.Settle();
		Click("Button_AskFacebookPage");
		// Yes opens the Facebook page and marks pack 2, picked just before, as purchased.
		Click("Button_EntryA");
		Assert.True(Logged("OpenURL: fb://profile/"));
		Assert.Equal(1, PlayerPrefs.GetInt("purchased_2"));
		Assert.Equal("ui_packtag_update", Tag(1));
	}

	[Fact]
	public void J11_the_back_key_asks_to_stop_the_exam_and_yes_returns_to_the_package_list() {
		Download();
		// The back key during a question asks whether to stop; yes goes back to the package list.
		Press(KeyCode.Escape);
		Assert.Equal(LanguageManager.GetText("areyousuretostop"), Text("Label_Ask"));
		Click("Button_EntryA");
		Assert.Equal("PackageSelect", Level);
	}
}
