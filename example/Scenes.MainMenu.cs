// The start's MainMenu scene: MainMenuController with everything it reads, the name keyboard, the large dialog,
// the options (Preferences) popup and the stats popup.
using UnityEngine;
using static SceneKit;

public static partial class Scenes {
	static void RegisterMainMenu() {
		Player.RegisterScene("MainMenu", MainMenu);
	}

	static void MainMenu() {
		// Objects made first are awoken first: the stats popup and the check box are awoken before the controller, which hides them.
		GameObject stats = Obj("StatsPopup"), check = Obj("checkBoxRef");
		GameObject root = Obj("RootGameObject");
		Transform r = root.transform;
		MainMenuController mm = root.AddComponent<MainMenuController>();

		// The four modes, each a button to its handler; the title and the scenery.
		mm.brainGame = Mode(mm, "brainGame", "BrainGameClick", r);
		mm.timeChallenge = Mode(mm, "timeChallenge", "TimeChallengeClick", r);
		mm.followMyLead = Mode(mm, "followMyLead", "FollowMyLeadClick", r);
		mm.wordFinder = Mode(mm, "wordFinder", "WordFinderClick", r);
		mm.backdrop = Add<BackdropController>("backdrop", r).gameObject;
		mm.backdrop.GetComponent<BackdropController>().rotaionSpeed = 5f;

		// The button panel: name (tap on iPad, click elsewhere, each showing the welcome text), exit, rules, scores, options.
		Transform panel = (mm.buttonPanel = Obj("buttonPanel", r)).transform;
		mm.tapNameButtonGO = Button(mm, "NameChangeOptionButtonPressed", panel).gameObject;
		Add<SpriteText>("WelcomeText", mm.tapNameButtonGO.transform);
		mm.clickNameButtonGO = Button(mm, "NameChangeOptionButtonPressed", panel).gameObject;
		Add<SpriteText>("WelcomeText", mm.clickNameButtonGO.transform);
		mm.exitButtonGO = Button(mm, "ExitButtonPressed", panel).gameObject;
		mm.rulesButtonGO = Button(mm, "RulesClick", panel).gameObject;
		mm.scoresButtonGO = Button(mm, "StatsPopupClick", panel).gameObject;
		mm.optionsButtonGO = Button(mm, "PreferencesButtonClick", panel).gameObject;

		// The large dialog: exit (yes/no), time limit (selector and play) or resume (yes/no), and the return button beside it.
		Transform dialog = (mm.largeDialogBoxGO = Obj("largeDialogBoxGO", r)).transform;
		Obj("LargeGreenDialog", dialog);
		Transform exit = (mm.largeDialogExitContainer = Obj("largeDialogExitContainer", dialog)).transform;
		Label("ExitText", "ARE YOU SURE YOU WANT TO EXIT?", exit);
		Button(mm, "LargeDialogYesButtonPress", exit);
		Button(mm, "LargeDialogNoButtonPress", exit);
		Transform time = (mm.largeDialogSelectTimeContiner = Obj("largeDialogSelectTimeContiner", dialog)).transform;
		Label("TimeLimitText", "SELECT A TIME LIMIT", time);
		OIStringScrollControl selector = mm.timeLimitSelectorControl = Add<OIStringScrollControl>("timeLimitSelectorControl", time);
		selector.stringOptions = new[] { "5 MINUTES", "10 MINUTES", "15 MINUTES", "30 MINUTES" };
		selector.valueOptions = new[] { 5, 10, 15, 30 };
		Fill(selector, selector.transform);
		Button(mm, "LargeDialogPlayButtonPress", time);
		Transform resume = (mm.largeDialogResumeContainer = Obj("largeDialogResumeContainer", dialog)).transform;
		Label("ResumeText", "RESUME YOUR SAVED GAME?", resume);
		Button(mm, "LargeDialogYesResumeButtonPress", resume);
		Button(mm, "LargeDialogNoResumeButtonPress", resume);
		mm.returnButton = Button(mm, "ReturnButtonPressed", r);

		// The name keyboard: the entry boxes and cursor on top, the keys below.
		Transform keyboard = (mm.keyboardGO = Obj("keyboardGO", r)).transform;
		Transform nameDisplay = Obj("NameDisplay", Obj("KeyboardTop", keyboard).transform).transform;
		for (int i = 1; i <= MainMenuController.NUM_CHARS_NAME; i++) Add<PackedSprite>("Character_" + i, nameDisplay);
		Add<PackedSprite>("Cursor", nameDisplay);
		Transform keys = Obj("KeyboardBack", keyboard).transform;
		for (char c = 'A'; c <= 'Z'; c++) Button(mm, "KeyPressed" + c, keys);
		foreach (string k in new[] { "Space", "Clear", "Enter" }) Button(mm, "KeyPressed" + k, keys);

		BuildPreferences(mm, r, check);
		mm.statsPopupRef = BuildStatsPopup(mm, r, stats);
		Fill(mm, r);
	}

	/// <summary>The options popup: sliders, full-screen check box, clear high scores with its yes/no, the social buttons and close.</summary>
	static void BuildPreferences(MainMenuController mm, Transform parent, GameObject check) {
		Preferences prefs = mm.prefPopupRef = Add<Preferences>("prefPopupRef", parent);
		Transform p = prefs.transform;
		prefs.backgroundMusicRef = mm.backgroundAudioSource = Add<AudioSource>("backgroundAudioSource", parent);
		Transform controls = (mm.prefControlsContinerGO = Obj("prefControlsContinerGO", p)).transform;
		prefs.soundFXSlider = Slider(prefs, "soundFXSlider", "SoundEffectsVolumeChange", controls);
		mm.prefSoundFXSliderGO = prefs.soundFXSlider.gameObject;
		prefs.musicSlider = Slider(prefs, "musicSlider", "MusicVolumeChange", controls);
		mm.prefMusicSliderGO = prefs.musicSlider.gameObject;
		Transform full = (mm.prefFullScreenContainerGO = Obj("prefFullScreenContainerGO", controls)).transform;
		Label("FullScreenText", "FULL SCREEN", full);
		check.transform.parent = full;
		check.AddComponent<UIButton>();
		prefs.checkBoxRef = check.AddComponent<OICheckBox>();

		Transform clear = (mm.prefClearScoresContainerGO = Obj("prefClearScoresContainerGO", p)).transform;
		mm.prefClearScoresButtonGO = Button(mm, "PrefClearScoresClicked", clear).gameObject;
		mm.prefClearLocalScoresButtonGO = Button(mm, "PrefClearScoresClicked", clear).gameObject;
		mm.prefClearScoresButtonMasterGO = mm.prefClearScoresButtonGO;
		mm.prefAreYouSureTextGO = Label("prefAreYouSureTextGO", "ARE YOU SURE?", clear).gameObject;
		mm.prefHighScoresClearedTextGO = Label("prefHighScoresClearedTextGO", "HIGH SCORES CLEARED", clear).gameObject;
		Transform yn = (mm.prefYNButtonContainerGO = Obj("prefYNButtonContainerGO", clear)).transform;
		Button(mm, "PrefYesClearClick", yn);
		Button(mm, "PrefNoClearClick", yn);

		Transform social = (mm.prefSocialMediaContainerGO = Obj("prefSocialMediaContainerGO", p)).transform;
		mm.prefGCButtonGO = SocialButton(mm, "PrefsGameCenterButtonPress", social);
		mm.prefFBButtonGO = SocialButton(mm, "PrefsFacebookButtonPress", social);
		mm.prefTwitterButtonGO = SocialButton(mm, "PrefsTwitterButtonPress", social);
		Button(mm, "PrefCloseButtonClicked", p);
	}

	static GameObject Mode(MonoBehaviour mm, string field, string handler, Transform parent) {
		GameObject go = Obj(field, parent);
		Button(mm, handler, go.transform);
		return go;
	}

	static SpriteText Label(string name, string text, Transform parent) {
		SpriteText st = Add<SpriteText>(name, parent);
		st.Text = text;
		return st;
	}

	static UISlider Slider(MonoBehaviour script, string name, string method, Transform parent) {
		UISlider s = Add<UISlider>(name, parent);
		s.scriptWithMethodToInvoke = script;
		s.methodToInvoke = method;
		return s;
	}

	/// <summary>A social sign-in button with its status text and logged-in graphic (frame 0 in, 1 out).</summary>
	static GameObject SocialButton(MonoBehaviour mm, string handler, Transform parent) {
		GameObject b = Button(mm, handler, parent).gameObject;
		Add<SpriteText>("LoggedInStatusText", b.transform);
		Add<PackedSprite>("LoggedInStatusGraphic", b.transform);
		return b;
	}
}
