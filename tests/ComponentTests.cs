using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J9 and J12 to J18 of shared/JOBS.md, where the scene table places each component, and the rules they rest on.
public class ComponentTests : GameTest {

	[Fact]
	public void J9_the_review_shows_each_answer_with_the_correct_one_marked_and_goes_back_before_the_first() {
		// The answer log checked below shows what these three clicks record: B as entry 2 and C as
		// entry 3, against correct answers 2, 1 and 3, so only question 2 is wrong.
		Answer("B", "B", "C");
		Click("Button_Review");
		Assert.Equal("Wie heeft voorrang op een kruispunt zonder borden?", Text("Label_Question"));
		// In the review the answer buttons have no BoxCollider, so they take no clicks.
		Assert.Null(Get<BoxCollider>("Button_A"));
		Click("Button_Next");
		// Question 2 logged entry 2 against correct answer 1; the test reads the red channel of
		// Label_A's colour and the green channel of Label_B's, and expects 0.5 for each.
		Assert.Equal(new[] { 0.5f, 0.5f }, new[] { Get<UILabel>("Label_A").color.r, Get<UILabel>("Label_B").color.g });
		// The first Previous goes back to question 1; the second goes before the first question
		// and returns to ResultScreen.
		Click("Button_Previous");
		Click("Button_Previous");
		Assert.Equal("ResultScreen", Level);
		// The pack is numbered 1 because GameTest's constructor clears loggedAnswerPacks before
		// every test.
		GameController.GetAnswerLog();
		Assert.True(Logged("|- Logged Answer Pack: 1\n     |- Question 1 was correct (Entry:2 Corr:2)\n     |- Question 2 was incorrect (Entry:2 Corr:1)\n     \\- Question 3 was correct (Entry:3 Corr:3)"));
	}

	[Fact]
	public void J9_the_review_of_wrong_answers_skips_the_correct_ones_up_to_the_last() {
		Answer("B", "B", "C");
		Click("Button_ReviewWrong");
		// The review of wrong answers opens on question 2, the only wrong one. Question 3 was
		// correct, so Next after it leaves the review.
		Assert.Equal("Mag je een tram rechts inhalen?", Text("Label_Question"));
		Click("Button_Next");
		Assert.Equal("ResultScreen", Level);
	}

	[Fact]
	public void J12_redeem_codes_turn_on_debug_mode_unlock_a_pack_and_are_listed_in_a_popup() {
		// Both codes act in one call, and the popup lists each code followed by ", ", the last one
		// included.
		GameController.RedeemCode(new[] { "debugger", "pack7" });
		Scenes.Settle();
		Assert.Equal(1, PlayerPrefs.GetInt("debugmode"));
		Assert.Equal(1, PlayerPrefs.GetInt("purchased_7"));
		Assert.Equal("Code(s) Redeemed:\ndebugger, pack7, ", Text("Label_Message"));
	}

	[Fact]
	public void J13_the_visible_debug_view_shows_the_log_newest_first_with_error_marks_and_reports_errors() {
		Boot();
		Debug.Log("eerste melding");
		Debug.LogError("tweede melding");
		Engine.Frame(Scenes.frameLength);
		// The first frame runs while the debug view is hidden, and it draws no labels.
		Assert.Empty(GUI.drawn);
		DebugViewController.instance.visible = true;
		Engine.Frame(Scenes.frameLength);
		// The log text is the fifth label drawn. The range check needs the error line at index 0
		// or later and no later than the first message, which is older, so a missing first message
		// (index -1) also fails the test.
		string content = GUI.drawn[4];
		Assert.InRange(content.IndexOf("ERROR ----> tweede melding"), 0, content.IndexOf("eerste melding"));
		// LogError is also sent to the GoogleAnalytics stub, which writes the event to the engine
		// log.
		Assert.True(Logged("GoogleAnalytics event: Error Log / COMPILE: tweede melding"));
	}

	[Fact]
	public void J13_a_log_is_posted_to_the_log_server() {
		Boot();
		DebugViewController.instance.StartCoroutine(DebugViewController.instance.WriteToLogServer("hallo logserver"));
		RunUntil(() => { lock (serverOutput) return serverOutput.Contains("pushlog: hallo logserver"); });
	}

	[Fact]
	public void J14_sounds_play_and_stop_by_name_or_1_based_index_and_follow_the_toggles() {
		Boot();
		// GetBox takes a name or a 1-based index: 2 gives the click source. The music source is
		// already playing right after Boot.
		AudioSource music = AudioBox.GetBox("music"), click = AudioBox.GetBox(2);
		Assert.True(music.isPlaying);
		Assert.Same(click, AudioBox.GetBox("Click"));
		AudioBox.StopAllAudio();
		AudioBox.PlayAudio(1);
		Assert.True(music.isPlaying);
		Assert.False(click.isPlaying);
		// The name lookup finds the click source whether it is written "Click" or "CLICK".
		AudioBox.PlayAudio("CLICK");
		Assert.True(click.isPlaying);
		AudioBox.StopAudio(2);
		Assert.False(click.isPlaying);
		AudioBox.PlayAudio(3);
		AudioBox.PlayAudio(0);
		// Indices 3 and 0 both fall outside the two sources and each logs one "Out of range" line,
		// so the count is 2.
		Assert.Equal(2, Engine.log.Count(l => l.Contains("Out of range")));
		AudioBox.ToggleBackgroundMusic();
		AudioBox.PlayAudio("Music");
		Assert.False(music.isPlaying);
		// Turning music back on starts it again at once, while PlayAudio("Music") with music
		// turned off did nothing.
		AudioBox.ToggleBackgroundMusic();
		Assert.True(music.isPlaying);
		AudioBox.ToggleSoundeffects();
		AudioBox.PlayAudio(2);
		// With sound effects turned off, PlayAudio(2) leaves the click source silent.
		Assert.False(click.isPlaying);
	}

	[Fact]
	public void J15_the_main_menu_shows_the_advert_of_its_id_and_fetches_it_again_after_its_interval() {
		PlayerPrefs.SetInt("tutorail1watched", 1);
		Boot();
		Go("MainMenu");
		Renderer advert = Find("Advert").renderer;
		Texture2D shown = (Texture2D)advert.material.textures["_MainTex"];
		Assert.Equal(File.ReadAllBytes(Path.Combine(root, "stubs/gameserver/www.gameserver.example/appfiles/adverts/1.png")), shown.bytes);
		Assert.True(advert.enabled);
		Scenes.Run(30);
		Scenes.Settle();
		// After 30 seconds the advert is fetched again and a new texture replaces the old one. The
		// old one now compares equal to null, as a destroyed Object does.
		Assert.NotSame(shown, advert.material.textures["_MainTex"]);
		Assert.True(shown == null);
	}

	[Fact]
	public void J15_an_advert_without_an_interval_is_fetched_once() {
		Boot();
		// This advert is built by hand with no interval set, so two seconds later it still shows
		// the same texture.
		GameObject advert = new GameObject("Advert");
		advert.AddComponent<MeshRenderer>();
		advert.AddComponent<AdvertisementTextureController>().advertisementID = 1;
		Scenes.Settle();
		Texture shown = advert.renderer.material.textures["_MainTex"];
		Scenes.Run(2);
		Scenes.Settle();
		Assert.Same(shown, advert.renderer.material.textures["_MainTex"]);
	}

	static Include MakeInclude(string sceneName, bool additive, bool async, bool destroyAfterLoad) {
		// The settings are set before the Include's Start runs on a later frame, so they apply to
		// the first load.
		Include include = new GameObject("Include").AddComponent<Include>();
		include.sceneName = sceneName;
		include.settings.additive = additive;
		include.settings.async = async;
		include.settings.destroyAfterLoad = destroyAfterLoad;
		return include;
	}

	[Fact]
	public void J16_include_loads_its_scene_after_the_delay_as_its_settings_say() {
		Application.LoadLevel("_GameLoader");
		Scenes.Run(0.15f);
		// Intro is not loaded yet after 0.15 s but is by 0.3 s, so the loader's include delay
		// falls between the two.
		Assert.Equal("_GameLoader", Level);
		Scenes.Run(0.15f);
		Assert.Equal("Intro", Level);
		Include additive = MakeInclude("TopMenu", true, false, true);
		Include additiveAsync = MakeInclude("DebugMenu", true, true, false);
		Scenes.Settle();
		Assert.NotNull(Find("TopMenu"));
		Assert.NotNull(Find("DebugMenu"));
		// The include with destroyAfterLoad is gone, so it converts to false; the other one
		// remains.
		Assert.False(additive);
		Assert.True(additiveAsync);
		// Without additive, the scene replaces the loaded level, even when loaded async.
		MakeInclude("ResultScreen", false, true, false);
		Scenes.Settle();
		Assert.Equal("ResultScreen", Level);
	}

	[Fact]
	public void J16_include_from_url_downloads_a_bundle_and_loads_its_scene_behind_the_dominos_screen() {
		Boot();
		Go("ResultScreen");
		Click("Button_Packages");
		Assert.True(Logged("Loading Screen:</b>\n Loading complete!"));
		// Dominos becomes loadable because the WWW stub's assetBundle adds each line of the
		// downloaded bundle file to Engine.bundleScenes.
		Assert.True(Application.CanStreamedLevelBeLoaded("Dominos"));
		Assert.DoesNotContain(Engine.log, l => l.Contains("couldn't be loaded") || l.Contains("Not Found"));
		Assert.Equal("PackageSelect", Level);
	}

	[Fact]
	public void J17_a_popup_fades_and_tweens_in_from_its_position_and_scale_and_back_when_closed() {
		GameController.OpenPopup("Hallo", "Ok");
		Engine.Frame(Scenes.frameLength);
		Transform window = Find("Window").transform;
		UILabel message = Get<UILabel>("Label_Message");
		// After one frame the From tweens have already applied their start values: the window is
		// at y -2 and the message is fully transparent.
		Assert.Equal(new Vector3(0, -2, 0), window.position);
		Assert.Equal(0, message.alpha);
		Scenes.Run(0.5f);
		Assert.Equal(Vector3.zero, window.position);
		Assert.Equal(Vector3.one, window.localScale);
		Assert.Equal(1, message.alpha);
		Assert.True(Scenes.Click("Button_Okay", 1));
		Scenes.Run(0.15f);
		// 0.15 s after Okay the window is partway back toward y -2 and the text partway faded, so
		// closing is neither instant nor skipped.
		Assert.InRange(window.position.y, -1.99f, -0.01f);
		Assert.InRange(message.alpha, 0.01f, 0.99f);
	}

	[Fact]
	public void J17_an_unmoved_menu_makes_its_button_bounce_and_fade_with_distance_and_a_moved_one_does_not() {
		PlayerPrefs.SetInt("tutorail1watched", 1);
		Boot();
		Go("MainMenu");
		Transform play = Find("Button_Play").transform;
		RunUntil(() => Get<UISprite>("Button_Play").alpha < 0.8f);
		// The button is below 0.8 alpha while it is more than 40 units up, so it fades as it moves
		// away.
		Assert.True(play.localPosition.y > 40);
		Scenes.Run(1.2f);
		// By 1.2 s later the bounce is over and the button is back at its rest position.
		Assert.Equal(Vector3.zero, play.localPosition);
		// With the panel moved away from its place, the button stays still for each of the next
		// 120 frames.
		Find("MenuPanel").transform.position = new Vector3(100, 0, 0);
		for (int i = 0; i < 120; i++) {
			Engine.Frame(Scenes.frameLength);
			Assert.Equal(Vector3.zero, play.localPosition);
		}
	}

	[Fact]
	public void J18_the_logo_turns_at_its_speed_and_the_background_follows_the_tilt() {
		Boot();
		Transform logo = Find("Logo").transform;
		float angle = logo.eulerAngles.z, time = Time.time;
		Scenes.Run(1);
		// The logo turns 90 degrees for each second of game time; the check allows 2 decimal
		// places.
		Assert.Equal(90 * (Time.time - time), logo.eulerAngles.z - angle, 2);
		PlayerPrefs.SetInt("tutorail1watched", 1);
		Go("MainMenu");
		Input.acceleration = new Vector3(0.5f, 0.2f, 0);
		Engine.Frame(Scenes.frameLength);
		// A single frame is enough for the background to reach its full angles, x 2 and y 5, for a
		// tilt of x 0.5 and y 0.2.
		Assert.Equal(new Vector3(2, 5, 0), Find("MenuBackground").transform.localEulerAngles);
	}

	[Fact]
	public void J18_the_list_camera_follows_its_two_markers_and_the_texture_follows_a_transforming_object() {
		Boot();
		Go("PackageSelect");
		Camera list = Get<Camera>("ListCamera");
		// Rect is compared with its == operator, which needs all four fields to match exactly.
		Assert.True(list.rect == new Rect(0.125f, 0.25f, 0.75f, 0.5f));
		Assert.Equal(0.5f, list.orthographicSize);
		Application.isPlaying = false;
		GameObject tool = new GameObject("Tool");
		// Since sharedMaterial is set, the stub's material getter returns this same instance, so
		// the assertions read what the transformer wrote.
		Material material = tool.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		TextureTransformer2 transformer = tool.AddComponent<TextureTransformer2>();
		transformer.startTransforming = true;
		tool.transform.position = new Vector3(0.2f, 0.3f, 0);
		tool.transform.localScale = new Vector3(2, 3, 1);
		// A zero-length frame runs the updates without moving time. The texture offset takes
		// position (0.2, 0.3) and the texture scale takes localScale (2, 3).
		Engine.Frame(0);
		Assert.Equal(new[] { 0.2f, 0.3f, 2, 3 }, new[] { material.offsets["_MainTex"].x, material.offsets["_MainTex"].y, material.scales["_MainTex"].x, material.scales["_MainTex"].y });
		transformer.stopTransforming = true;
		Engine.Frame(0);
		tool.transform.position = Vector3.one;
		Engine.Frame(0);
		// After stopTransforming has taken effect, moving the object no longer changes the offset.
		Assert.Equal(0.2f, material.offsets["_MainTex"].x);
	}
}
