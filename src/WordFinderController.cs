/*
 * Runs one timed word-finding round. A target word is typed out at the top of the screen, and the
 * player must spell that exact word on the board before the stopwatch runs out. Start caches
 * references and slide positions and loads the level. Update counts down a few warm-up frames,
 * then a one-second timer, then the loader fade, the intro slide-in and a 3-2-1 countdown, and
 * only after that starts the stopwatch and shows the first word. Each found or passed word leads
 * to the next random word until found plus passed words equal the level's word count, or time runs
 * out. Either ending opens the stats popup, and its buttons, the new-game and exit dialogs, and
 * social sharing all lead back through the fader, the collider blocker and the shared stopwatch.
 */
using UnityEngine;

/// <summary>
/// The board calls the overrides below (segment clicks, wheel whizz and hint completion), and
/// GetLevel hands the board this controller's Level.
/// </summary>
public class WordFinderController : BaseGameModeController {
	#region CONSTS
	// button animation stuff
	private const float BUTTON_TRANSLATION_SPEED = 0.5f;
	private const float BUTTON_ANIMATION_DELAY = 0.2f;

	/// <summary>
	/// One duration shared by the dialog box slide, its fader fade and the music fade when a dialog
	/// choice leaves the scene.
	/// </summary>
	private const float DBoxDuration = 0.4f;
	private const float statsDuration = 0.4f;

	/// <summary>
	/// Each side element has a destination x, an in-delay, an out-delay and a duration. Only x
	/// changes between the start and end positions; y and z are taken from where the object sits in
	/// the scene.
	/// </summary>
	private const float exitButtonDestX = -4.52f;
	private const float exitButtonDelay = 0.2f;
	private const float exitButtonDelayOut = 0.2f;
	private const float exitButtonDuration = 0.5f;
	
	private const float scorePanelGODestX = -4.36f;
	private const float scorePanelGODelay = 0f;
	private const float scorePanelGODuration = 0.5f;

	private const float newGameButtonDestX = -4.52f;
	private const float newGameButtonDelay = 0.2f;
	private const float newGameButtonDelayOut = 0.2f;
	private const float newGameButtonDuration = 0.5f;

	private const float passButtonDestX = 4.58f;
	private const float passButtonDelay = 0.4f;
	private const float passButtonDuration = 0.5f;
	private const float passButtonDelayOut = 0f;

	private const float clearButtonDestX = 4.58f;
	private const float clearButtonDelay = 0.2f;
	private const float clearButtonDelayOut = 0.2f;
	private const float clearButtonDuration = 0.5f;

	private const float enterButtonDestX = 4.31f;
	private const float enterButtonDelay = 0f;
	private const float enterButtonDelayOut = 0.4f;
	private const float enterButtonDuration = 0.5f;

	private const float whizzButtonDestX = 4.58f;
	private const float whizzButtonDelay = 0.2f;
	private const float whizzButtonDelayOut = 0.2f;
	private const float whizzButtonDuration = 0.5f;

	private const float statsButtonDestX = 4.58f;
	private const float statsButtonDelay = 0.4f;
	private const float statsButtonDelayOut = 0f;
	private const float statsButtonDuration = 0.5f;
	#endregion
	
	
	#region GD_VARS
	// fader
	public PackedSprite fader;
	/// <summary>
	/// The fader's GameObject is only active while a fade is running or the fader is shown.
	/// FaderFinishedOff turns it off again.
	/// </summary>
	private GameObject faderGO;

	// stats popup
	public StatsPopup statsPopupRef;
	private GameObject statsPopupGO;

	// sounds
	public AudioSource[] bgMusicArray;
	private AudioSource currentAudioSource;
	/// <summary>
	/// A shuffled permutation of indexes into bgMusicArray. bgMusicIndex walks through it and
	/// wraps, so tracks repeat in the same shuffled order.
	/// </summary>
	private int[] bgMusicOrderArray;
	private int bgMusicIndex;
	
	public AudioSource segClickAS;
	public AudioSource wordSubmittedAS;
	public AudioSource wordNotSubmittedAS;
	public AudioSource longWordSubmittedAS;
	public AudioSource swipeSoundAS;
	public AudioSource menuSpinButtonAS;
	public AudioSource clearWordAS;
	public AudioSource levelCompletedAS;
	public AudioSource countdownLowAS;
	public AudioSource countdownHighAS;
	public AudioSource timeUpAS;
	public AudioSource stopwatchFlashOnAS;
	public AudioSource keyPressAS;
	public AudioSource keyPress2AS;
	public AudioSource findWordFlashAS;
	public AudioSource lostPointsAS;
	public AudioSource popoutSoundAS;

	// exit button
	public UIButton exitButton;

	// new game button
	public UIButton newGameButton;
	
	// pass button
	public UIButton passButton;
	
	// clear button
	public UIButton clearButton;
	
	// enter button
	public UIButton enterButton;

	// whizz button
	public UIButton whizzButton;

	// stats button
	public UIButton statsButton;
	
	// countdown display
	public PackedSprite countdownDisplay;
	private GameObject countdownDisplayGO;
	/// <summary>
	/// Per-frame local positions for the countdown sprite, indexed by frame number 0 to 3, so each
	/// digit frame sits where it should.
	/// </summary>
	private Vector3[] countdownPositions;
	
	public PackedSprite levelCompletedDisplay;
	private GameObject levelCompletedDisplayGO;

	public PackedSprite timesUpDisplay;
	private GameObject timesUpDisplayGO;

	
	/// <summary>
	/// While its GameObject is active, this collider sits over the play area.
	/// SetGameInteractionStatus switches it on whenever input is disabled.
	/// </summary>
	public BoxCollider colliderBlocker;
	private GameObject colliderBlockerGO;	// blocks raying
	
	/// <summary>
	/// These public flags record which overlay action is in progress. inAStats also gates the
	/// social relogin handlers.
	/// </summary>
	public bool inAWhizz;
	
	public bool inAHint;
	
	public bool inAStats;

	public bool inAPass;
	
	public PointsAwardController pointsAwardController;
	
	
	// SpriteTexts
	public SpriteText scoreST;
	public SpriteText playerWordDisplayST;
	public SpriteText stopWatchST;
	public SpriteText findThisWordST;
	public SpriteText numWordsFoundST;
	
	// dialog box
	public GameObject dialogBoxGO;
	private bool dialogInputActive;		// true if in front of other main menu buttons and open for accepting input
	private bool miniDialogInputActive;	// true is in front of other main menu buttons but is not accepting input because another dialog box is open
	private DialogBoxMode dialogBoxMode;
	private GameObject dialogButtonPanelContainerGO;
	private GameObject dialogReturnMainMenuGO;
	private GameObject dialogNewGameTextGO;
	/// <summary>
	/// Indexed by (int)DialogBoxMode, so it must hold one entry per mode before Len.
	/// </summary>
	private Vector3[] dialogButtonPanelPositions;
	private Vector3 DBoxLeftPos;
	private Vector3 DBoxMidPos;
	private Vector3 DBoxRightPos;

	// FADER
	private Vector3 faderBackPosition = new Vector3(0f, 0f, -7.3f);
	/// <summary>
	/// The fader sits at z -7.3 normally and moves to z -13 while the Facebook dialog is shown.
	/// </summary>
	private Vector3 faderFrontPosition = new Vector3(0f, 0f, -13f);
	/// <summary>
	/// The fader fades to white at 0.77 alpha, not to full white, so the scene stays partly visible
	/// behind dialogs and stats.
	/// </summary>
	private Color faderOnCol;
	
	// STATS
	private Vector3 statsPopupLeftPos, statsPopupMidPos, statsPopupRightPos;
	
	// EXIT BUTTON
	private Vector3 exitButtonStartPos;
	private Vector3 exitButtonEndPos;

	// SCORE PANEL
	private Vector3 scorePanelGOStartPos;
	private Vector3 scorePanelGOEndPos;
	
	// NEW GAME BUTTON
	private Vector3 newGameButtonStartPos;
	private Vector3 newGameButtonEndPos;
	
	// PASS BUTTON
	private Vector3 passButtonStartPos;
	private Vector3 passButtonEndPos;
	
	// CLEAR BUTTON
	private Vector3 clearButtonStartPos;
	private Vector3 clearButtonEndPos;
	
	// ENTER BUTTON
	private Vector3 enterButtonStartPos;
	private Vector3 enterButtonEndPos;
	
	// WHIZZ BUTTON
	private Vector3 whizzButtonStartPos;
	private Vector3 whizzButtonEndPos;

	// STATS BUTTON
	private Vector3 statsButtonStartPos;
	private Vector3 statsButtonEndPos;
	
	// BUTTON GO's NEEDED
	private GameObject exitButtonGO;
	private GameObject newGameButtonGO;
	private GameObject passButtonGO;
	private GameObject clearButtonGO;
	private GameObject enterButtonGO;
	private GameObject whizzButtonGO;
	private GameObject statsButtonGO;
	private GameObject scorePanelGO;
	
	
	// should buttons being accepting input
	private bool allowSideButtonInput;
	
	// WORD FINDER INTERFACE
	
	private int wheelWhizCounter;
	
	// MISC.
	private PlayersGame playersGame;
	private OICounter scoreCounter;
	private StopWatchDisplayEx stopWatch;		// implements timer for flashing digits when running out
	private State sceneState;
	private OITimer generalTimer;
	private Level level;
	/// <summary>
	/// Cached by SetupLevel; a submitted word of exactly this length plays the extra long-word
	/// sound.
	/// </summary>
	private int longestWordAvailable;
	
	/// <summary>
	/// Set by the stats popup buttons before the slide-off, and read by StatsFinishedOff once the
	/// slide ends to choose continue, main menu or new game.
	/// </summary>
	private StatsCloseMode statsCloseMode;
	
	private TypeOutSpriteText textAnimator;
	
	/// <summary>
	/// The word the player must spell now. It is replaced by PresentNewWordToFind and is compared,
	/// hinted and passed against by the button handlers.
	/// </summary>
	private WordData currentWordToFind;
	#endregion
	
	#region PRIME31_SOCIAL
	// bool to sow gc popup as login was triggered in this screen
	private bool showGameCentreOnReLogIn;
	/// <summary>
	/// Each relogin flag is set when the player asked to share or view the leaderboard while logged
	/// out. The matching login event only acts while its flag is set, and every stats close button
	/// clears all three flags.
	/// </summary>
	private bool showFacebookRelogin;
	private bool showTwitterRelogin;
	/// <summary>
	/// Mirrors the last OnApplicationPause state so PlayNewMusic starts no track while the app is
	/// paused.
	/// </summary>
	private bool paused;
	#endregion
	
	#region TEMP_GFX_INIT_FRAMES
	/// <summary>
	/// Counts frames down in InitialFrame; the intro begins on the frame that brings it to zero.
	/// </summary>
	private new int InitialFrameGameWarmUp = Globals.INIT_FRAME_WARMUP;
	#endregion
		
	#region SCENE_VOIDS
	/// <summary>
	/// The social listeners are added here and removed in OnDisable, so every += below needs a
	/// matching -= in DeRegisterPrime31EventListeners.
	/// </summary>
	public void Awake() {
		RegisterPrime31EventListeners();
		
		base.Awake();
	}
	
	// Use this for initialization
	public void Start() {
		// have to call base.start between awake and start because of ordering thing
		gameMode = GameMode.WordFinder;
		// gameMode must be set before base.Start runs, and the base start must run before the
		// board reference is used below.
		base.Start();
		
		// The board calls TimedOut to ask whether the stopwatch has run out.
		boardRef.ControllerTimedOutFunction = TimedOut;
		
		// text animator for word at top
		textAnimator = new TypeOutSpriteText();
		// Typing the target word calls TypeCallback for each character, then flashes it and calls
		// TypeFlashCallBack, then TypeOutFinished, which re-enables input.
		textAnimator.SetupTypeOut(findThisWordST, 0.2f, TypeCallback, null,
								  0.25f, 8, TypeFlashCallBack, TypeOutFinished);
		
		// setup fader
		faderGO = fader.transform.gameObject;
		faderGO.active = false;
		faderOnCol = new Color(1f, 1f, 1f, 0.77f);
		
		SetFaderToBack();

		// counter
		scoreCounter = new OICounter(scoreST);

		// timer
		generalTimer = new OITimer();
		
		// Update drives InitialFrame from this state until the warm-up count reaches zero.
		sceneState = State.InitialFrame;

		// set button start and end positions
		
		// exit button
		exitButtonGO = exitButton.transform.gameObject;
		Vector3 tempPosition = exitButtonGO.transform.localPosition;
		// Start positions are the scene positions, with the element off to the side. End positions
		// change only x to the on-screen value.
		exitButtonStartPos = new Vector3(tempPosition.x, tempPosition.y, tempPosition.z);
		exitButtonEndPos = new Vector3(exitButtonDestX, tempPosition.y, tempPosition.z);

		// new game button
		newGameButtonGO = newGameButton.transform.gameObject;
		tempPosition = newGameButtonGO.transform.localPosition;
		newGameButtonStartPos = new Vector3(tempPosition.x, tempPosition.y, tempPosition.z);
		newGameButtonEndPos = new Vector3(newGameButtonDestX, tempPosition.y, tempPosition.z);
		
		// score panel
		scorePanelGO = scoreST.transform.parent.transform.gameObject;
		tempPosition = scorePanelGO.transform.localPosition;
		scorePanelGOStartPos = new Vector3(tempPosition.x, tempPosition.y, tempPosition.z);
		scorePanelGOEndPos = new Vector3(scorePanelGODestX, tempPosition.y, tempPosition.z);
		
		// pass button
		passButtonGO = passButton.transform.gameObject;
		tempPosition = passButtonGO.transform.localPosition;
		passButtonStartPos = new Vector3(tempPosition.x, tempPosition.y, tempPosition.z);
		passButtonEndPos = new Vector3(passButtonDestX, tempPosition.y, tempPosition.z);
		
		// clear button
		clearButtonGO = clearButton.transform.gameObject;
		tempPosition = clearButtonGO.transform.localPosition;
		clearButtonStartPos = new Vector3(tempPosition.x, tempPosition.y, tempPosition.z);
		clearButtonEndPos = new Vector3(clearButtonDestX, tempPosition.y, tempPosition.z);
		
		// enter button
		enterButtonGO = enterButton.transform.gameObject;
		tempPosition = enterButtonGO.transform.localPosition;
		enterButtonStartPos = new Vector3(tempPosition.x, tempPosition.y, tempPosition.z);
		enterButtonEndPos = new Vector3(enterButtonDestX, tempPosition.y, tempPosition.z);
		
		// whizz button
		whizzButtonGO = whizzButton.transform.gameObject;
		tempPosition = whizzButtonGO.transform.localPosition;
		whizzButtonStartPos = new Vector3(tempPosition.x, tempPosition.y, tempPosition.z);
		whizzButtonEndPos = new Vector3(whizzButtonDestX, tempPosition.y, tempPosition.z);
		inAWhizz = false;
		
		// stats button
		statsButtonGO = statsButton.transform.gameObject;
		tempPosition = statsButtonGO.transform.localPosition;
		statsButtonStartPos = new Vector3(tempPosition.x, tempPosition.y, tempPosition.z);
		statsButtonEndPos = new Vector3(statsButtonDestX, tempPosition.y, tempPosition.z);

		// dialog box
		dialogBoxMode = DialogBoxMode.NewLevel;
		// The child objects are looked up by name, so renaming "Buttons", "NewGameText" or
		// "ReturnMainMenuText" in the scene breaks this lookup.
		dialogButtonPanelContainerGO = dialogBoxGO.transform.Find("Buttons").gameObject;
		dialogNewGameTextGO = dialogBoxGO.transform.Find("NewGameText").gameObject;
		dialogReturnMainMenuGO = dialogBoxGO.transform.Find("ReturnMainMenuText").gameObject;
		dialogInputActive = false;

		tempPosition = dialogBoxGO.transform.localPosition;
		// The dialog enters from x 7.8, rests at x 0 and leaves to x -7.8, keeping its own y and
		// z.
		DBoxRightPos = new Vector3(7.8f, tempPosition.y, tempPosition.z);
		DBoxMidPos = new Vector3(0f, tempPosition.y, tempPosition.z);
		DBoxLeftPos = new Vector3(-7.8f, tempPosition.y, tempPosition.z);

		dialogButtonPanelPositions = new Vector3[2];
		dialogButtonPanelPositions[0] = new Vector3(0.17f, -0.04f, -2f);		// one button middle
		dialogButtonPanelPositions[1] = new Vector3(0.17f, -0.04f, -2f);		// 2 buttons left and righy
		
		// stats popup
		statsPopupGO = statsPopupRef.transform.gameObject;
		
		// positions
		tempPosition = statsPopupGO.transform.localPosition;
		statsPopupRightPos = new Vector3(9.3f, tempPosition.y, tempPosition.z);
		statsPopupMidPos = new Vector3(-0.06f, tempPosition.y, tempPosition.z);
		statsPopupLeftPos = new Vector3(-9.3f, tempPosition.y, tempPosition.z);	

		// countdown
		countdownDisplay.PlayAnim(0);
		countdownDisplayGO = countdownDisplay.transform.gameObject;
		tempPosition = countdownDisplayGO.transform.localPosition;
		// Four frames, matching the frame numbers SetCountdownFrame receives.
		countdownPositions = new Vector3[4];
		countdownPositions[0] = new Vector3(-1.12f, 1.3f, tempPosition.z);
		countdownPositions[1] = new Vector3(-1.11f, 1.3f, tempPosition.z);
		countdownPositions[2] = new Vector3(-0.97f, 1.28f, tempPosition.z);
		countdownPositions[3] = new Vector3(-1.98f, 1.31f, tempPosition.z);

		// level completed display
		levelCompletedDisplayGO = levelCompletedDisplay.transform.gameObject;
		
		// out of time display
		timesUpDisplayGO = timesUpDisplay.transform.gameObject;

		// collider blocker
		colliderBlockerGO = colliderBlocker.transform.gameObject;
		
		// clear SpriteTexts
		BlankDisplays();

		// The level wraps the board and is filled from file by SetupLevel, which runs after
		// playersGame exists because the load reads its level number.
		level = new Level(boardRef);
		
		// setup playersGame
		playersGame = new PlayersGame(SaveGame.GetPlayersName(), 1);
		// The saved time limit is set here, but the editor path in SetupLevel overwrites it with 5
		// minutes. The stopwatch is configured after SetupLevel so it uses the final value.
		playersGame.timeLimitMinutes = SaveGame.timeLimit;

		// setup level either taken from playerdefs or randomly generated if none left
		SetupLevel();

		// musifc
		SetupBGMusic();
		
		// statsPop up
		statsPopupRef.Setup(gameMode, playersGame);
		
		// points award thingy
		pointsAwardController.WordNotSubmittedCallBack = WordNotSubmittedSound;
		pointsAwardController.SetIndexes(10, 12, -1, -1, 11, -1);

		// stopwatch
		stopWatch = new StopWatchDisplayEx(stopwatchFlashOnAS);
		// The stopwatch counts down from the time limit, in minutes, and calls TimeUp when it
		// reaches the end.
		stopWatch.Setup(stopWatchST, StopWatchDisplay.WATCH_TYPE.COUNT_DOWN, playersGame.timeLimitMinutes, 0f, TimeUp);
		stopWatch.SetupFlash(29, 0.2f);	// 29 seconds remaining start flashing
	}
	
	// Update is called once per frame
	public void Update() {
		// The state switch only has work in InitialFrame. The per-frame updates below run in every
		// state, because the counters, timers and typing all advance only when their OIUpdate is
		// called.
		base.Update();

		switch (sceneState) {
		case State.InitialFrame:
			InitialFrame();
			break;
		case State.Wait:		// wait for fader fadeoff and scene to come in amin
			break;
		default:
			break;
		}
		
		scoreCounter.OIUpdate();
		stopWatch.OIUpdate();
		generalTimer.OIUpdate();
		textAnimator.OIUpdate();
		
		// checks if music has finnished
		if(currentAudioSource != null && !currentAudioSource.isPlaying) {
			// When the current track stops, the next one in the shuffle starts. While paused,
			// PlayNewMusic returns at once, so this check repeats every frame until play resumes.
			PlayNewMusic();
		}
	}
	
	#region SAVING
	// save on application quit
	public void OnApplicationQuit() {
		// Quitting saves the high score tables through the same path used when leaving the scene.
		AllSave();
	}

	/// <summary>
	/// Saving on pause happens only when Globals.isIpad is set. The paused flag is recorded on
	/// every platform.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus) { // only works on mobile - even tho it's builtin monobehaivour function
		// pausing app
		if(Globals.isIpad) {
			AllSave();
		}
		paused = pauseStatus;
	}
	#endregion
	
	/// <summary>
	/// Removing the handlers from the static managers keeps their events from calling into this
	/// controller after it is disabled.
	/// </summary>
	public void OnDisable() {
		DeRegisterPrime31EventListeners();
	}
	#endregion
	
	#region PRIME31_SOCIAL
	// gamecenter 
	private bool CanShowGCOnEvent() {
		// The leaderboard is reopened after a login only while the stats popup is up and showing
		// its Game Center icon.
		return inAStats && statsPopupRef.IsGameCentreIconActiveAndShowing();
	}
	
	/// <summary>
	/// The leaderboard is shown only if this screen asked for the login. The flag is then cleared
	/// either way, so a later authentication does not reopen it.
	/// </summary>
	private void GameCenterPlayerAuthenticated() {
		if(showGameCentreOnReLogIn && CanShowGCOnEvent()) {
			GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr());	
		}
			
		showGameCentreOnReLogIn = false;
	}
	
	private void GameCenterPlayerFailedToAuthenticate(string error) {
		showGameCentreOnReLogIn = false;
	}
	
	private void GameCenterPlayerLoggedOut() {
	}
	
	// facebook
	private void FacebookLogin() {	// once logged in re-attempt posting
		// The post is retried only if this screen started the login and the stats popup is still
		// up. The flag is cleared first, so a second login event does not post again.
		if(showFacebookRelogin && inAStats) {
			showFacebookRelogin = false;
			PostToFB();
		}
	}
	
	private void FacebookLoginFailed(string error) {
		showFacebookRelogin = false;
	}
	
	private void FacebookDidLogOut() {
		showFacebookRelogin = false;
	}
	
	/// <summary>
	/// PostToFB moved the fader to the front; each dialog outcome puts it back.
	/// </summary>
	private void FacebokDialogCompleted() {
		// fader is suppoed to be on at this stage
		SetFaderToBack();
	}
	
	private void FacebookDialogDidntComplete() {	// when they post then hit the home button < facebook dialog UI returns this though - doesn't take u back to the app
		SetFaderToBack();
	}
	
	private void FacebookDialogFailed(string error) {
		SetFaderToBack();
	}
	
	// twitter
	private void TwitterLogin() {		// was called after posting status update TwitterBinding.login
		if(showTwitterRelogin && inAStats) {
			showTwitterRelogin = false;
			PostToTwitter();
		}
	}
	
	private void TwitterLoginFailed(string error) {
		showTwitterRelogin = false;
		// A failed login clears the retry flag and tells the player with an alert built from the
		// Globals title, message and button text.
		EtceteraBinding.showAlertWithTitleMessageAndButton(Globals.TW_LOGIN_FAILED_TITLE, Globals.TW_LOGIN_FAILED_MSG, Globals.TW_LOGIN_FAILED_BUTTON);
	}
	
	private void TwitterRequestDidFinishEvent(object result) {
		showTwitterRelogin = false;
	}
	
	private void TwitterRequestDidFailEvent(string error) {
		showTwitterRelogin = false;
	}
	
	private void TwitterCredentialsEntered(string username, string password) {
		// called after text input is completed
		showTwitterRelogin = true;
		// The flag is set before the login call, so TwitterLogin knows to post once the login
		// event arrives.
		TwitterBinding.login(username, password);
	}
	
	// Alert with buttons
	private void TwitterAlertButtonClicked(string button) {
		// This handler receives clicks from any alert. Only the button labelled "TWEET", from the
		// fallback alert in PostToTwitter, posts the status text.
		if(button.Equals("TWEET")) {
			TwitterBinding.postStatusUpdate(statsPopupRef.GetTwitterDescriptionText());
		}
	}
	
	// SOCIAL
	private void RegisterPrime31EventListeners() {
		//////////////////////////////////////////////////////////////////////////////////////////////
		// Game Center																				//
		//////////////////////////////////////////////////////////////////////////////////////////////
		GameCenterManager.playerAuthenticated += GameCenterPlayerAuthenticated;
		// Twitter credentials come from the two-field prompt shown by StatsTwitterButtonPress,
		// which leads to TwitterCredentialsEntered, then login, then TwitterLogin, then
		// PostToTwitter.
		GameCenterManager.playerFailedToAuthenticate += GameCenterPlayerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut += GameCenterPlayerLoggedOut;
		
		//////////////////////////////////////////////////////////////////////////////////////////////
		// Facebook																					//
		//////////////////////////////////////////////////////////////////////////////////////////////
		SocialNetworkingManager.facebookLogin += FacebookLogin;
		SocialNetworkingManager.facebookLoginFailed += FacebookLoginFailed;
		SocialNetworkingManager.facebookDidLogoutEvent += FacebookDidLogOut;
		SocialNetworkingManager.facebookDialogCompleted += FacebokDialogCompleted;
		SocialNetworkingManager.facebookDialogDidntComplete += FacebookDialogDidntComplete;
		SocialNetworkingManager.facebookDialogFailed += FacebookDialogFailed;
		
		//////////////////////////////////////////////////////////////////////////////////////////////
		// Twitter																					//
		//////////////////////////////////////////////////////////////////////////////////////////////
		SocialNetworkingManager.twitterLogin += TwitterLogin;
		SocialNetworkingManager.twitterLoginFailed += TwitterLoginFailed;
		SocialNetworkingManager.twitterRequestDidFinishEvent += TwitterRequestDidFinishEvent;
		SocialNetworkingManager.twitterRequestDidFailEvent += TwitterRequestDidFailEvent;
		EtceteraManager.alertButtonClicked += TwitterAlertButtonClicked;
		EtceteraManager.twoFieldPromptTextEntered += TwitterCredentialsEntered;	// this is creditentials entered by user
	}
	
	private void DeRegisterPrime31EventListeners() {
		//////////////////////////////////////////////////////////////////////////////////////////////
		// Game Center																				//
		//////////////////////////////////////////////////////////////////////////////////////////////
		GameCenterManager.playerAuthenticated -= GameCenterPlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate -= GameCenterPlayerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut -= GameCenterPlayerLoggedOut;
		
		//////////////////////////////////////////////////////////////////////////////////////////////
		// Facebook																					//
		//////////////////////////////////////////////////////////////////////////////////////////////
		SocialNetworkingManager.facebookLogin -= FacebookLogin;
		SocialNetworkingManager.facebookLoginFailed -= FacebookLoginFailed;
		SocialNetworkingManager.facebookDidLogoutEvent -= FacebookDidLogOut;
		SocialNetworkingManager.facebookDialogCompleted -= FacebokDialogCompleted;
		SocialNetworkingManager.facebookDialogDidntComplete -= FacebookDialogDidntComplete;
		SocialNetworkingManager.facebookDialogFailed -= FacebookDialogFailed;
		
		//////////////////////////////////////////////////////////////////////////////////////////////
		// Twitter																					//
		//////////////////////////////////////////////////////////////////////////////////////////////
		SocialNetworkingManager.twitterLogin -= TwitterLogin;
		SocialNetworkingManager.twitterLoginFailed -= TwitterLoginFailed;
		SocialNetworkingManager.twitterRequestDidFinishEvent -= TwitterRequestDidFinishEvent;
		SocialNetworkingManager.twitterRequestDidFailEvent -= TwitterRequestDidFailEvent;
		EtceteraManager.alertButtonClicked -= TwitterAlertButtonClicked;
		EtceteraManager.twoFieldPromptTextEntered -= TwitterCredentialsEntered;	// this is creditentials entered by user
	}
	#endregion
	
	#region INPUT_AND_UPDATES
	public override Level GetLevel() {
		return level;
	}
	
	public override void SetPlayerWordDisplay(string word) {
		playerWordDisplayST.Text = word;
	}
	
	/// <summary>
	/// Called only from SubmitWord after the board's word matched the target. It marks the word,
	/// adds its points, counts the score up to the new total over one second, and shows the points
	/// just above the last letter's segment.
	/// </summary>
	public override void WordSubmitted(WordData word, Segment[] wordSegList) {
		word.submitted = true;
		
		// get points and submit updates to game logic
		bool isTopScoringWord;
		// The top-scoring flag is not used here. Completion is decided below by AllWordsUsedUp.
		playersGame.AddWordFound(word, out isTopScoringWord);
		
		// submit the word to the crossword selct section - tho not needed for wf
		statsPopupRef.SubmitWord(word);
		
		// points updates - score text and points award text at top of word
		scoreCounter.SetUpIntervalCount(scoreCounter.GetCurrentValue(), playersGame.score, 1f, 0.05f);
		// wordSegList[word.wordLen - 1] is the segment of the word's final letter, and the points
		// pop up 0.6 units above it.
		numWordsFoundST.Text = playersGame.numWordsFoundSB.ToString();
		pointsAwardController.StartNewAnimation(word.points,
												word.word,
												wordSegList[word.wordLen - 1].transform.TransformPoint(new Vector3(0f, 0.6f, 0f)));

		// play sounds
		WordSubmittedSound(word.wordLen);
		
		// Completion is checked before choosing a new word. On the last word the board is cleared
		// and the level-completed sequence runs instead.
		if (AllWordsUsedUp()) {
			ClearWord();
			LevelCompleted();
		} else {
			// random word to find
			PresentNewWordToFind();
		}
	}
	
	#region THESE ARE IMPLEMENTED BUT NOT USED BY WF < BUT NEEDED FOR COMPILE
	public override void WordSubmitionFailedUnknownWord(string wordStr,
														Segment[] wordSegList) {
		
	}
	
	public override void WordSubmitionFailedRepeatedWord(string wordStr,
														 Segment[] wordSegList) {
		
	}
	#endregion
	
	/// <summary>
	/// The checks run in a fixed order: submit, clear, redivert, shorten, start new, then add
	/// letter. A click that matches an earlier gesture never reaches the later ones. A click that
	/// matches none does nothing and plays no sound.
	/// </summary>
	public override void DealWithSegmentClick(Segment seg) {
		// possibilities:
		if (boardRef.UserWishesToSubmitWord(seg)) {
			// word submit;			
			SubmitWord();
		} else if (boardRef.UserWishesToClearWord(seg)) {
			// clear word
			SegClickSound(1);	// play same as single letter click
			ClearWord();
		} else {
			// TEST FINDTHEWORD
			Segment redivertSeg;
			// The redivert test is told whether the current word already has the target's length.
			// Adding a letter is also limited by the target length, so the player's word cannot
			// grow past it.
			if((redivertSeg = boardRef.UserWishesToRedivertWord_TEST(seg, boardRef.GetCurrentWordLength() == currentWordToFind.wordLen)) != null) {
				boardRef.DivertWord(redivertSeg, seg);
				SegClickSound(boardRef.GetCurrentWordLength());
			} else if(boardRef.UserWishesToShortenWord(seg)) {
				boardRef.ShortenWord(seg);
				SegClickSound(boardRef.GetCurrentWordLength());
			} else if(boardRef.UserWishesToStartNewWord(seg)) {
				boardRef.StartNewWord(seg);
				SegClickSound(boardRef.GetCurrentWordLength());
			} else if(boardRef.UserWishesToAddLetterToWord(seg, currentWordToFind.wordLen)) {
				boardRef.AddToWord(seg);
				SegClickSound(boardRef.GetCurrentWordLength());
			}
		}
	}
	
	/// <summary>
	/// The final score is sent to Game Center before anything else. Input is then disabled and the
	/// stopwatch's flashing stops.
	/// </summary>
	private void TimeUp() {
		statsPopupRef.SaveFinalScoreToGameCenter();
		
		TimeUpSound();
		stopWatch.StopFlashing();
		SetGameInteractionStatus(false);
		
		// display
		timesUpDisplay.SetColor(Color.clear);
		timesUpDisplayGO.active = true;
		EZAnimator.instance.Stop(timesUpDisplay);
		// Time-up sequence: fade the banner in over 0.2 s, then TimesUpFinishedOn fades it out
		// over 0.2 s after a 3 s hold, then TimesUpFinishedOff opens the stats.
		FadeSprite.Do(timesUpDisplay, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, 0.2f, 0f, null, TimesUpFinishedOn);
	}
	
	private void TimesUpFinishedOn(EZAnimation anim) {
		FadeSprite.Do(timesUpDisplay, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.2f, 3f, null, TimesUpFinishedOff);
	}
	
	private void TimesUpFinishedOff(EZAnimation anim) {
		// Opening the popup with Activate(true, true) here differs from the stats button, which
		// uses Activate(false, true) during play.
		SetupStatsBeforeAnimOn();
		statsPopupRef.Activate(true, true);
	}


	private void BlankDisplays() {
		findThisWordST.text = string.Empty;
		scoreST.Text = BLANK_ZERO_STRING;
		numWordsFoundST.Text = BLANK_ZERO_STRING;
	}
	
	private void SetupLevel() {
		// Only two load modes load a level. Any other value leaves the level as constructed, yet
		// the longest word length is still read from it below.
		switch(SaveGame.loadLevelMode) {
		case SaveGame.USER_WANTS_UNKNOWN:
			// The unknown mode loads fixed level 500 with a 5-minute limit and a fixed player
			// name, and no GUID is made.
			EditorLoadLevel(500);
			break;
		case SaveGame.USER_WANTS_RANDOM_LEVEL:
			SetupARandomLevel();
			break;
		default:
			break;
		}
		
		longestWordAvailable = level.GetLongestWordLength();
	}
	
	private void EditorLoadLevel(int levelNumToLoad) {
		playersGame.timeLimitMinutes = 5;
		playersGame.playersName = "EDITORWF";
		playersGame.levelNumber = levelNumToLoad;
		
		level.LoadLevelFromFile(playersGame, gameMode);
	}
	
	private void SetupARandomLevel() {
		// Takes the next level number from the save data, which also stores the advance, then
		// loads that level. The GUID is built from the player name and the level number.
		playersGame.levelNumber = SaveGame.GetNextLevelToPlayAndSave();

		level.LoadLevelFromFile(playersGame, gameMode);
		
		playersGame.guidStr = GarraniaGUID.GetGUID(playersGame.playersName, playersGame.levelNumber);
	}
	
	/// <summary>
	/// Snaps every side element, including the score panel, with no animation. The intro uses true
	/// to put them off-screen before sliding them in.
	/// </summary>
	private void ResetButtonPositions(bool startPositions) {	// bool is false for close positions
		if (startPositions) {
			exitButtonGO.transform.localPosition = exitButtonStartPos;
			scorePanelGO.transform.localPosition = scorePanelGOStartPos;
			newGameButtonGO.transform.localPosition = newGameButtonStartPos;
			passButtonGO.transform.localPosition = passButtonStartPos;
			clearButtonGO.transform.localPosition = clearButtonStartPos;
			enterButtonGO.transform.localPosition = enterButtonStartPos;
			whizzButtonGO.transform.localPosition = whizzButtonStartPos;
			statsButtonGO.transform.localPosition = statsButtonStartPos;
		} else {
			exitButtonGO.transform.localPosition = exitButtonEndPos;
			scorePanelGO.transform.localPosition = scorePanelGOEndPos;
			newGameButtonGO.transform.localPosition = newGameButtonEndPos;
			passButtonGO.transform.localPosition = passButtonEndPos;
			clearButtonGO.transform.localPosition = clearButtonEndPos;
			enterButtonGO.transform.localPosition = enterButtonEndPos;
			whizzButtonGO.transform.localPosition = whizzButtonEndPos;
			statsButtonGO.transform.localPosition = statsButtonEndPos;
		}

	}
	
	private void SetInitialVisibilityStatuses() {
		// Before the intro, input is blocked, and the countdown, level-completed banner, time-up
		// banner, dialog and stats are all hidden.
		SetGameInteractionStatus(false);
		countdownDisplayGO.active = false;
		levelCompletedDisplayGO.active = false;
		timesUpDisplayGO.active = false;
		
		HideDialogBox();
		HideStatsPopup();
	}
	
	private void SetGameInteractionStatus(bool tf) {
		// Disabling input also detaches the board's input. Enabling it does not reattach anything
		// here; it only lifts the blocker and the side-button gate.
		colliderBlockerGO.active = !tf;
		allowSideButtonInput = tf;
		if(!tf)
			boardRef.DetatchBoardInput();
	}
	
	private void SetCountdownFrame(int frameNum) {
		// Frame 3 plays the high countdown sound; frames 0, 1 and 2 play the low one.
		if(frameNum == 3) {
			CountdownHighSound();
		} else {
			CountdownLowSound();
		}
		
		countdownDisplayGO.transform.localPosition = countdownPositions[frameNum];	
		countdownDisplay.SetCurFrame(frameNum);
	}
	
	private void UpdateCountdownDisplay(int count) {
		// Counts above 1 map to frame 5 - count, so counts 4, 3 and 2 give frames 1, 2 and 3.
		// Count 1 starts play and fades the countdown sprite out.
		if (count > 1) {
			SetCountdownFrame(5 - count);
		} else {	// scene intro has finnished, allow game input
			StartGamePlay();
			FadeSprite.Do(countdownDisplay, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.2f, 0f, null, HideCountdownCallBack);
		}
	}
	
	private void StartCountDownDisplay() {
		countdownDisplayGO.active = true;
		SetCountdownFrame(0);
		
		// The timer ticks every second up to 4 times and passes each count to
		// UpdateCountdownDisplay. Frame 0 is already showing from the line above.
		generalTimer.Setup(1f, true, 4, UpdateCountdownDisplay);
	}
	
	private void HideCountdownCallBack(EZAnimation anim) {
		countdownDisplayGO.active = false;
	}
	
	public void LevelCompleted() {
		// Nothing happens once time is out, so only a finish with time left gets the banner, sound
		// and stop. The sequence is the same as in TimeUp: fade in, hold 3 s, fade out, then
		// stats.
		if (stopWatch.TimeStillLeft()) {
			LevelCompletedSound();
			
			stopWatch.StopTimer();
			SetGameInteractionStatus(false);
	
			// display
	
			levelCompletedDisplay.SetColor(Color.clear);
			levelCompletedDisplayGO.active = true;
			EZAnimator.instance.Stop(levelCompletedDisplay);
			FadeSprite.Do(levelCompletedDisplay, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, 0.2f, 0f, null, LevelCompletedFinishedOn);
		}
	}
	
	private void LevelCompletedFinishedOn(EZAnimation anim) {
		FadeSprite.Do(levelCompletedDisplay, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.2f, 3f, null, LevelCompletedFinishedOff);
	}
	
	private void LevelCompletedFinishedOff(EZAnimation anim) {
		SetupStatsBeforeAnimOn();
		statsPopupRef.Activate(true, true);
	}
	
	/// <summary>
	/// Resetting to start positions before IntroducePanelButtons makes every element slide in from
	/// the side, whatever state it was left in.
	/// </summary>
	private void StartIntroAnimation() {
		PlayNewMusic();
		ResetButtonPositions(true);
		
		StartCountDownDisplay();
		IntroducePanelButtons(true);
	}
	
	private void IntroducePanelButtons(bool introduceScore) {
		if(introduceScore) {
			AnimatePosition.Do(scorePanelGO, EZAnimation.ANIM_MODE.To, scorePanelGOEndPos, EZAnimation.cubicOut, scorePanelGODuration, scorePanelGODelay);
		}
		// The staggered delays (0, 0.2 and 0.4 s) make the buttons arrive one after another with a
		// cubic ease-out.
		AnimatePosition.Do(exitButtonGO, EZAnimation.ANIM_MODE.To, exitButtonEndPos, EZAnimation.cubicOut, exitButtonDuration, exitButtonDelay);
		AnimatePosition.Do(newGameButtonGO, EZAnimation.ANIM_MODE.To, newGameButtonEndPos, EZAnimation.cubicOut, newGameButtonDuration, newGameButtonDelay);
		AnimatePosition.Do(passButtonGO, EZAnimation.ANIM_MODE.To, passButtonEndPos, EZAnimation.cubicOut, passButtonDuration, passButtonDelay);
		AnimatePosition.Do(clearButtonGO, EZAnimation.ANIM_MODE.To, clearButtonEndPos, EZAnimation.cubicOut, clearButtonDuration, clearButtonDelay);
		AnimatePosition.Do(enterButtonGO, EZAnimation.ANIM_MODE.To, enterButtonEndPos, EZAnimation.cubicOut, enterButtonDuration, enterButtonDelay);
		AnimatePosition.Do(whizzButtonGO, EZAnimation.ANIM_MODE.To, whizzButtonEndPos, EZAnimation.cubicOut, whizzButtonDuration, whizzButtonDelay);
		AnimatePosition.Do(statsButtonGO, EZAnimation.ANIM_MODE.To, statsButtonEndPos, EZAnimation.cubicOut, statsButtonDuration, statsButtonDelay);
	}
	
	private void RemovePanelButtons() {	// for close mode, hence 3 args not 4
		// Each out-delay reverses its in-delay, for example enter 0 in and 0.4 out, pass 0.4 in
		// and 0 out, so the buttons leave in the reverse of their arrival order.
		AnimatePosition.Do(exitButtonGO, EZAnimation.ANIM_MODE.To, exitButtonStartPos, EZAnimation.cubicIn, exitButtonDuration, exitButtonDelayOut);
		AnimatePosition.Do(newGameButtonGO, EZAnimation.ANIM_MODE.To, newGameButtonStartPos, EZAnimation.cubicIn, newGameButtonDuration, newGameButtonDelayOut);
		AnimatePosition.Do(passButtonGO, EZAnimation.ANIM_MODE.To, passButtonStartPos, EZAnimation.cubicIn, passButtonDuration, passButtonDelayOut);
		AnimatePosition.Do(clearButtonGO, EZAnimation.ANIM_MODE.To, clearButtonStartPos, EZAnimation.cubicIn, clearButtonDuration, clearButtonDelayOut);
		AnimatePosition.Do(enterButtonGO, EZAnimation.ANIM_MODE.To, enterButtonStartPos, EZAnimation.cubicIn, enterButtonDuration, enterButtonDelayOut);
		AnimatePosition.Do(whizzButtonGO, EZAnimation.ANIM_MODE.To, whizzButtonStartPos, EZAnimation.cubicIn, whizzButtonDuration, whizzButtonDelayOut);
		AnimatePosition.Do(statsButtonGO, EZAnimation.ANIM_MODE.To, statsButtonStartPos, EZAnimation.cubicIn, statsButtonDuration, statsButtonDelayOut);
	}
	
	private void StartScene() {
		if (sceneLoader != null) {
			// With a scene loader, the intro waits for the loader's 0.2 s fade-out. Without one,
			// it starts at once.
			sceneLoader.HideLoaderFadeOut(0f, 0.2f, StartIntroAnimation);
		} else {	// temp if don't have loader attached so debug scene can be run
			StartIntroAnimation();
		}
	}
	
	private void InitialFrame() {
		// The pre-decrement means the body runs on exactly the frame where the warm-up count
		// reaches zero, and the state change below stops it from running again.
		if (--InitialFrameGameWarmUp == 0) {
			// INIT SHUFFLE OF WHEELS
			RandomiseWheelPositions();
			
			// collect garbage - there's a noticeable lagspike in the middle timer on my iphone after the 4 main frames which I destroy
			System.GC.Collect();
			
			sceneState = State.Wait;

			SetInitialVisibilityStatuses();
			// The delay tops up to one second since the scene load started. For example, if 0.3 s
			// have passed since SceneLoader.loadInitTimeStamp, StartScene runs after 0.7 s.
			generalTimer.Setup(1f - (Time.time - SceneLoader.loadInitTimeStamp), true, 1, null, StartScene);	// small delay 1 sec
		}
	}

	private void StartGamePlay() {
		// The stopwatch starts as soon as the countdown ends, so typing the first word already
		// uses time.
		stopWatch.Start();
		PresentNewWordToFind();
	}
	
	private void HideDialogBox() {
		// SetActiveRecursively(false) hides both text objects. ShowDialogBox turns on only the one
		// for the current mode, which keeps the two texts from showing together.
		dialogBoxGO.SetActiveRecursively(false);
	}
	
	private void PrepareAndReturnToMainMenu() {
		AllSave();	// save high scores
		ReturnToMainMenu();
	}
	
	private void DialogBoxReturnToMainMenu(EZAnimation anim) {
		PrepareAndReturnToMainMenu();
	}
	
	private void DialogBoxReloadLevel(EZAnimation anim) {
		AllSave();
		ReloadLevel();
	}
	
	private void DialogBoxNoFunction(EZAnimation anim) {
		HideDialogBox();

		SetGameInteractionStatus(true);
		stopWatch.Start();
	}
	
	// new game/exit game dialog boxes
	
	private void ShowDialogBox(DialogBoxMode mode) {		// dialogBoxMiddlePos
		FaderOn(0f, DBoxDuration);	// fadeon - needs to be above highscore and playgame button so can't use share bg
		SwipeOnSound();
		EZAnimator.instance.Stop(dialogBoxGO);
		dialogBoxMode = mode;
		
		// set active state and text
		dialogBoxGO.active = true;
		dialogButtonPanelContainerGO.SetActiveRecursively(true);

		switch(mode) {
		case DialogBoxMode.NewLevel:
			dialogNewGameTextGO.active = true;
			break;
		case DialogBoxMode.ReturnMainMenu:
			dialogReturnMainMenuGO.active = true;
			break;
		default:
			break;
		}
		
		// The button panel position comes from the mode's index in dialogButtonPanelPositions.
		dialogButtonPanelContainerGO.transform.localPosition = dialogButtonPanelPositions[(int)dialogBoxMode];
		dialogBoxGO.transform.localPosition = DBoxRightPos;
		// The dialog slides from right to middle. Its buttons take no input until
		// DialogBoxOnFinished sets dialogInputActive.
		AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxMidPos, EZAnimation.cubicOut, DBoxDuration, 0f, null, DialogBoxOnFinished);
	}

	private void DialogBoxOnFinished(EZAnimation anim) {
		dialogInputActive = true;
	}
	
	private void DialogBoxYesPressed() {
		// The active flag is cleared at the end, so repeated presses during the slide-off are
		// ignored.
		if (dialogInputActive) {
			EZAnimator.instance.Stop(dialogBoxGO);
			SwipeOffSound();
			
			// Both choices fade the fader and the music and slide the dialog out to the left. Only
			// the end callback differs: reload the level, or return to the main menu.
			if(dialogBoxMode == DialogBoxMode.NewLevel) {
				FaderOff(0f, DBoxDuration);
				AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxReloadLevel);
			} else if(dialogBoxMode == DialogBoxMode.ReturnMainMenu) {
				FaderOff(0f, DBoxDuration);
				AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxReturnToMainMenu);
			}
			
			FadeOffSound(DBoxDuration);
			dialogInputActive = false;
		}
	}
	
	private void DialogBoxNoPressed() {
		// Cancelling hides the dialog after its slide. DialogBoxNoFunction then re-enables input
		// and restarts the stopwatch that the side button stopped.
		if (dialogInputActive) {
			SwipeOffSound();
			
			FaderOff(0f, DBoxDuration);
			EZAnimator.instance.Stop(dialogBoxGO);
			AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxNoFunction);
			
			dialogInputActive = false;
		}
	}
	
	// SIDE BUTTONS CALLBACKS
	private void ExitGameButtonPress() {
		// Exit and new game stop the stopwatch before the dialog opens, so time does not run while
		// the player decides.
		if (allowSideButtonInput && stopWatch.TimeStillLeft()) {
			stopWatch.StopTimer();
			ShowDialogBox(DialogBoxMode.ReturnMainMenu);
			SetGameInteractionStatus(false);
		}
	}
	
	private void NewGameButtonPress() {
		if (allowSideButtonInput && stopWatch.TimeStillLeft()) {
			stopWatch.StopTimer();
			ShowDialogBox(DialogBoxMode.NewLevel);
			SetGameInteractionStatus(false);
			
		}
	}
	
	private void ClearWordButtonPress() {
		// Clearing needs a non-empty word, and the sound is played before the board clears.
		if (allowSideButtonInput && stopWatch.TimeStillLeft() && boardRef.GetCurrentWordLength() > 0) {
			ClearWordSound();
			ClearWord();
		}
	}
	
	private void ClearWord() {
		boardRef.ClearWord();
	}

	private void SubmitWordPress() {
		// The button submits only words of three or more letters. The board's own submit gesture
		// in DealWithSegmentClick has no such length check.
		if (allowSideButtonInput && stopWatch.TimeStillLeft() && boardRef.GetCurrentWordLength() > 2) {
			SubmitWord();
		}
	}
	
	private void SubmitWord() {
		// Only the current target word is accepted. Any other string gets the doesn't-match
		// graphic, placed up and to the left of the last selected segment.
		if(boardRef.WordMatchesWordDisplayed(currentWordToFind.word)) {
			WordSubmitted(currentWordToFind, boardRef.GetCurrentWordSegs());
		} else {
			pointsAwardController.StartNewSingleGFxAnimation(PointsAwardController.WORD_DOESNT_MATCH, boardRef.GetCurrentString(), boardRef.GetLastSegsTransform().TransformPoint(new Vector3(-0.6f, 0.6f, 0f)));
		}
	}

	private void WhizzPress() {
		// Input stays blocked while the wheels spin. The board reports each stopped wheel through
		// SingleWheelFinishedWhizzing.
		if (allowSideButtonInput && stopWatch.TimeStillLeft()) {
			MenuSpinButtonSound();
			SetGameInteractionStatus(false);
			
			inAWhizz = true;
			wheelWhizCounter = 0;
			boardRef.WhizzWheels();	// callback is SingleWheelFinishedWhizzing
		}
	}
	
	public override void SingleWheelFinishedWhizzing() {
		WheelSpinStopSound(wheelWhizCounter);
		
		// wheelWhizCounter was reset to 0 by WhizzPress. Input returns only when all
		// Board.NUM_WHEELS wheels have reported and time is still left.
		if (++wheelWhizCounter == Board.NUM_WHEELS) {
			inAWhizz = false;
			if (stopWatch.TimeStillLeft())
				SetGameInteractionStatus(true);
		}
	}
	
	private bool TimedOut() {
		return !stopWatch.TimeStillLeft();
	}
	
	private void PassButtonPress() {
		if (allowSideButtonInput && stopWatch.TimeStillLeft()) {
			// The board animates the target word as a hint and then calls HintFinished, which
			// submits the word as passed.
			SetGameInteractionStatus(false);
			boardRef.HintWord(currentWordToFind);	// callback is SingleWheelFinishedHinting
			inAPass = true;
		}
	}
	
	public override void HintFinished() {
		SubmitPassedWord(currentWordToFind);
	}
	
	private void SubmitPassedWord(WordData word) {
		if (stopWatch.TimeStillLeft()) {
			// A passed word is marked both passed and submitted. Its points come off the score, so
			// the award shows -word.points.
			currentWordToFind.passed = true;
			currentWordToFind.submitted = true;
			
			// get points DEFCTED and submit updates to game logic - DON'T WANT TO LEVELCOMPLETED
			playersGame.AddWord_WF_FML(word);
			
			// submit the word to the crossword selct section - tho not needed for wf
			statsPopupRef.SubmitWord(word);
			
			// points updates - score text and points award text at top of word
			scoreCounter.SetUpIntervalCount(scoreCounter.GetCurrentValue(), playersGame.score, 1f, 0.05f);
			pointsAwardController.StartNewAnimation(-word.points,
													word.word,
													boardRef.GetCurrentWordSegs()[word.wordLen - 1].transform.TransformPoint(new Vector3(0f, 0.6f, 0f)));
			
			// word didn't submit sound
			LostPointsSound();
			
			// After the penalty, the word is cleared 0.75 s later and the next word is shown 1.25
			// s after that, a 2 s gap in all.
			generalTimer.Setup(0.75f, true, 1, null, PassClearWordTimer);
		}
	}
	
	private void PassClearWordTimer() {
		ClearWord();
		// The target text is blanked at once so the passed word does not linger during the 1.25 s
		// wait.
		findThisWordST.Text = string.Empty;
		if (AllWordsUsedUp()) {
			LevelCompleted();
		} else {
			generalTimer.Setup(1.25f, true, 1, null, PresentNewWordToFind);
		}
	}
	
	private bool AllWordsUsedUp() {
		// Found words and passes are counted together. For example, a level of 12 words finishes
		// after 9 finds and 3 passes. The equality test relies on the two counts never jumping
		// past the total.
		return (playersGame.numWordsFound + playersGame.numPasses) == level.numNonBannedWordsInALevel;
	}
	
	private void SetupStatsBeforeAnimOn() {
		// Shared by the time-up, level-completed and stats-button paths: block input, freeze the
		// stopwatch and record its time in playersGame.saveTime.
		SetGameInteractionStatus(false);
		stopWatch.StopTimer();
		inAStats = true;
		
		playersGame.saveTime = stopWatch.GetCurrentTimeSeconds();	
		
		AnimateStatsOn();
	}
	
	private void StatsPress() {
		if (allowSideButtonInput && stopWatch.TimeStillLeft()) {
			SetupStatsBeforeAnimOn();
			statsPopupRef.Activate(false, true);
		}
	}
	
	private void AnimateStatsOn() {
		SwipeOnSound();
		// The popup is placed at the right position first, so it always slides in from the right,
		// even if it was left mid-animation.
		statsPopupGO.transform.localPosition = statsPopupRightPos;
		
		EZAnimator.instance.Stop(statsPopupGO);
		AnimatePosition.Do(statsPopupGO, EZAnimation.ANIM_MODE.To, statsPopupMidPos, EZAnimation.cubicOut, statsDuration, 0f, null, StatsOnAnimationFinished);
		FaderOn(0f, statsDuration);
	}
	
	private void StatsOnAnimationFinished(EZAnimation anim) {
		// The popout sound plays only when the popup reports it is showing a popout. Buttons
		// become available only after the slide finishes.
		if(statsPopupRef.ShowPopout()) {
			PlayPopoutSound();
		}
		
		statsPopupRef.buttonsAvailable = true;
	}
	
	private void AnimateStatsOff(bool fadeOff, bool fadeSoundOff) {
		SwipeOffSound();
		
		// Buttons are disabled at the start of the slide-off, so a second close press cannot start
		// another slide.
		statsPopupRef.buttonsAvailable = false;
		
		statsPopupGO.transform.localPosition = statsPopupMidPos;

		EZAnimator.instance.Stop(statsPopupGO);
		AnimatePosition.Do(statsPopupGO, EZAnimation.ANIM_MODE.To, statsPopupLeftPos, EZAnimation.cubicIn, statsDuration, 0f, null, StatsFinishedOff);
		
		if(fadeOff)
			FaderOff(0f, statsDuration);
		
		if(fadeSoundOff)
			FadeOffSound(statsDuration);
	}
	
	private void StatsFinishedOff(EZAnimation anim) {
		HideStatsPopup();
		
		// Continue restarts the stopwatch and input. Main menu and new game both save first, then
		// leave or reload.
		if(statsCloseMode == StatsCloseMode.Continue) {
			stopWatch.Start();
			SetGameInteractionStatus(true);
		} else if(statsCloseMode == StatsCloseMode.MainMenu) {
			PrepareAndReturnToMainMenu();
		} else if(statsCloseMode == StatsCloseMode.NewGame) {
			AllSave();
			ReloadLevel();
		}
	}
	
	private void HideStatsPopup() {
		statsPopupRef.Deactivate();
	}
	
	private void StatsCloseButtonPress() {	// continue button
		// The social flags are cleared so that a login finishing after the popup closes does not
		// post or open the leaderboard.
		if (statsPopupRef.buttonsAvailable) {
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false;
			
			statsCloseMode = StatsCloseMode.Continue;
			AnimateStatsOff(true, false);
		}
	}
	
	private void StatsNewGameButtonPress() {
		if (statsPopupRef.buttonsAvailable) {			
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false;
			
			statsCloseMode = StatsCloseMode.NewGame;
			AnimateStatsOff(true, true);
		}
	}
	
	private void StatsMainMenuButtonPress() {
		if (statsPopupRef.buttonsAvailable) {
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false;
			
			statsCloseMode = StatsCloseMode.MainMenu;
			AnimateStatsOff(true, true);
		}
	}
	
	private void StatsGameCentreButtonPress() {
		if (statsPopupRef.buttonsAvailable) {
			// If the player is not signed in, the leaderboard waits for
			// GameCenterPlayerAuthenticated, with showGameCentreOnReLogIn set as the request
			// marker.
			if(GameCenterBinding.isGameCenterAvailable()) {
				if(GameCenterBinding.isPlayerAuthenticated()) {
					showGameCentreOnReLogIn = false;
					GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr());		
				} else {
					showGameCentreOnReLogIn = true;
					GameCenterBinding.authenticateLocalPlayer();
				}
			} else {
				EtceteraBinding.showAlertWithTitleMessageAndButton(Globals.GC_POPUP_TITLE, Globals.GC_NOT_AVAIL_TEXT, "OK");
			}
		}
	}
	
	private void SetFaderToFront() {
		faderGO.transform.localPosition = faderFrontPosition;
	}
	
	private void SetFaderToBack() {
		faderGO.transform.localPosition = faderBackPosition;
	}
	
	private void PostToFB() {
		// The fader moves in front of the scene while the Facebook dialog is up. The dialog's
		// result callbacks move it back.
		SetFaderToFront();
		
		// using FBDialogs, this is what facebook untorch plugin was coded
		Globals.faceBookPostHT.Remove("description");
		// The old description is removed before Add, so Add never meets a key that is already in
		// the table.
		Globals.faceBookPostHT.Add("description", statsPopupRef.GetFacebookDescriptionText());
		
		FacebookBinding.showPostMessageDialogWithOptions(Globals.faceBookPostHT);
	}
	
	private void StatsFacebookButtonPress() {
		if(statsPopupRef.buttonsAvailable) {
			if(FacebookBinding.isLoggedIn()) {
				PostToFB();
			} else {
				FacebookBinding.login();
				// The retry flag lets FacebookLogin post once the login event arrives.
				showFacebookRelogin = true;
			}
		}
	}

	private void PostToTwitter() {
		// The native tweet composer is used when available. Otherwise an alert with TWEET and
		// CANCEL is shown, and TwitterAlertButtonClicked posts directly.
		if(TwitterBinding.isTweetSheetSupported() && TwitterBinding.canUserTweet()) {
			TwitterBinding.showTweetComposer(statsPopupRef.GetTwitterDescriptionText());	// default ios tweet popup - TWeets from the user's profile
		} else {
			EtceteraBinding.showAlertWithTitleMessageAndButtons(Globals.TW_POPUP_TITLE, statsPopupRef.GetTwitterDescriptionText(), "TWEET", "CANCEL");
		}
	}	
	
	private void StatsTwitterButtonPress() {
		if(statsPopupRef.buttonsAvailable) {
			if(TwitterBinding.isLoggedIn()) {
				PostToTwitter();
			} else {
				// A logged-out player gets a username and password prompt, whose entry reaches
				// TwitterCredentialsEntered.
				EtceteraBinding.showPromptWithTwoFields(Globals.TW_LOGIN_TITLE, Globals.TW_LOGIN_MSG, Globals.TW_LOGIN_USERNAME_TEXT, Globals.TW_LOGIN_PASSWORD_TEXT, false);
			}
		}
	}
	#endregion
	
	
	#region FADER/BLOCKER
	private void FaderOn(float delay, float duration) {
		// The fade always starts from clear, and any running fader animation is stopped first, so
		// overlapping requests do not fight over the color.
		faderGO.active = true;
		fader.SetColor(Color.clear);
		EZAnimator.instance.Stop(fader);
		FadeSprite.Do(fader, EZAnimation.ANIM_MODE.To, faderOnCol, EZAnimation.circOut, duration, delay, null, FaderFinishedOn);
	}
	
	private void FaderOff(float delay, float duration) {
		EZAnimator.instance.Stop(fader);
		// The fade-off starts from the full fader color, whatever the current value, and ends by
		// deactivating the fader.
		fader.SetColor(faderOnCol);
		FadeSprite.Do(fader, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.circIn, duration, delay, null, FaderFinishedOff);
	}
	
	private void FaderFinishedOn(EZAnimation anim) {
	}
	
	private void FaderFinishedOff(EZAnimation anim) {
		faderGO.active = false;
	}
	#endregion
	

	
	#region SINGLE_LETTERS_INPUT_INTERFACE
	private void PresentNewWordToFind() {
		// Input stays disabled while the new word types out, and TypeOutFinished re-enables it.
		// The board word is cleared so the player starts fresh.
		SetGameInteractionStatus(false);
		ClearWord();
		
		inAPass = false;
		
		if (stopWatch.TimeStillLeft()) {
			// Roll 1 to 8 picks hint word type 0, roll 9 picks type 1, and anything higher picks
			// type 2.
			int randomNum = OIUtils.GetRandomNumber(1, 10);
			if (randomNum <= 8) {	// 8/10 chance of normal word
				currentWordToFind = level.GetHintWord(0);
			} else if (randomNum <= 9) {		// 1/10 chance of bonus frenzy
				currentWordToFind = level.GetHintWord(1);
			} else {	// 1/10 chance of rare bonus word
				currentWordToFind = level.GetHintWord(2);
			}
			
			KeypressSound();

			// Typing starts only if time is left, so after time-up the target text stays as it
			// was.
			textAnimator.StartNewType(currentWordToFind.word);
		}
	}
	
	/// <summary>
	/// Input comes back after typing only if time remains, so a word that finishes typing after
	/// time-up stays locked.
	/// </summary>
	private void TypeOutFinished() {
		if (stopWatch.TimeStillLeft()) {
			SetGameInteractionStatus(true);
		}
	}
	
	public void TypeCallback(int count) {
		KeypressSound();
	}
	
	public void TypeFlashCallBack(int count) {
		// Only odd flash counts play the sound, so it sounds on every other flash.
		if((count & 1) != 0) {
			FindWordFlashSound();
		}
	}
	#endregion
	
	#region SAVING_STUFF
	/// <summary>
	/// Saving means updating the periodic stats and then writing the high score tables.
	/// </summary>
	private void AllSave() {
		SaveHighScores();
	}
	
	private void SaveHighScores() {
		statsPopupRef.UpdatePeriodicData(false);
		statsPopupRef.SaveTables();
	}
	#endregion
	
	#region SOUNDS
	private void FadeOffSound(float time) {
		FadeAudio.Do(currentAudioSource, EZAnimation.ANIM_MODE.To, 0f, EZAnimation.linear, time);
	}

	
	public void SegClickSound(int wordLen) {	//0,0 - 1.95
		// Pitch rises 0.03 per letter from a base of 0.85. For example, wordLen 5 gives 0.85 +
		// 15/100 = 1.0. The integer product is divided by 100f, so the result is a float.
		segClickAS.pitch = 0.85f + ((wordLen * 3) / 100f);
		segClickAS.Play();
	}
	
	public void WordSubmittedSound(int wordLen) {//0,0 - 1.95
		wordSubmittedAS.pitch = 0.85f + ((wordLen * 3) / 100f);
		wordSubmittedAS.Play();
		
		// The extra sound plays only for a word exactly as long as the level's longest word.
		if(wordLen == longestWordAvailable)
			longWordSubmittedAS.Play();
	}
	
	public void WordNotSubmittedSound(int type) {	//type == 0 no word, 1 repeat word, 2, bouns word already submitted, 3 invalid word
		wordNotSubmittedAS.Play();
	}
	
	public void MenuSpinButtonSound() {	//0 - 0.3
		// Adds a random pitch offset of up to 0.30 on top of 0.85, so repeated presses do not
		// sound identical.
		menuSpinButtonAS.pitch = 0.85f + (OIUtils.GetRandomNumber(0, 30) / 100f);
		menuSpinButtonAS.Play();
	}
	
	public void KeypressSound() {
		// Two key sources take turns, so fast typing can overlap two clicks. If both are already
		// playing, the keypress is dropped.
		if(!keyPressAS.isPlaying) {
			keyPressAS.pitch = 0.85f + (OIUtils.GetRandomNumber(0, 30) / 100f);
			keyPressAS.Play();
		} else if(!keyPress2AS.isPlaying) {
			keyPress2AS.pitch = 0.85f + (OIUtils.GetRandomNumber(0, 30) / 100f);
			keyPress2AS.Play();
		}
	}
	
	private void SwipeOnSound() {
		swipeSoundAS.Play();
	}
	
	private void SwipeOffSound() {
		swipeSoundAS.Play();
	}
	
	private void ClearWordSound() {
		SegClickSound(1);
	}
	
	private void LevelCompletedSound() {
		levelCompletedAS.Play();
	}
	
	private void CountdownLowSound() {
		countdownLowAS.Play();
	}
	
	private void CountdownHighSound() {
		countdownHighAS.Play();
	}
	
	private void TimeUpSound() {
		timeUpAS.Play();
	}
	
	private void FindWordFlashSound() {
		findWordFlashAS.Play();
	}

	private void LostPointsSound() {
		lostPointsAS.Play();
	}
	
	private void PlayPopoutSound() {
		popoutSoundAS.Play();
	}

	
	/// <summary>
	/// Sets up the BGM.
	/// </summary>
	private void SetupBGMusic() {
		// music
		// get random order for bgmusic
		bgMusicOrderArray = new int[bgMusicArray.Length];
		// The order array starts as the identity 0..n-1 and is shuffled below. Music sources
		// ignore the listener volume, so AudioListener volume changes do not affect them.
		for(int i=0; i<bgMusicOrderArray.Length; ++i) {
			bgMusicArray[i].ignoreListenerVolume = true;
			bgMusicOrderArray[i] = i;
		}
		
		OIUtils.RandomiseArray(bgMusicOrderArray);
		bgMusicIndex = 0;
	}
	
	private void PlayNewMusic() {
		// Returning while paused leaves currentAudioSource unchanged. Update keeps calling this
		// until the app resumes.
		if(paused) {
			return;
		}
		
		// The index advances after each track and wraps to 0 at the end of the shuffle.
		// bgMusicArray must hold at least one source.
		currentAudioSource = bgMusicArray[bgMusicOrderArray[bgMusicIndex]];
		OISound.PlayBGMusic(currentAudioSource, true);
		
		if(++bgMusicIndex == bgMusicArray.Length) {
			bgMusicIndex = 0;
		}
	}
	#endregion
	
	
	/// <summary>
	/// InitialFrame runs the warm-up countdown. Wait covers everything after it, with the rest of
	/// the flow driven by timers and callbacks.
	/// </summary>
	public enum State {
		InitialFrame, Wait
	}
	
	/// <summary>
	/// The mode values index dialogButtonPanelPositions. Len equals the number of modes, 2.
	/// </summary>
	public enum DialogBoxMode {
		NewLevel, ReturnMainMenu, Len
	}
	
	/// <summary>
	/// Selects what StatsFinishedOff does once the popup has slid off. Len counts the three real
	/// modes.
	/// </summary>
	private enum StatsCloseMode {
		Continue, MainMenu, NewGame, Len
	}
}
