/*
 * Runs one round of the word-wheel game. Awake picks a resumed, editor or random level and caches
 * every panel position. InitialFrame then waits out a warm-up count, after which a timer starts
 * the side-panel slide-in and a countdown that turns on input and the stopwatch. During play the
 * board reports clicks and word outcomes through the overrides, which update the score, sounds and
 * level-complete check. Side buttons open the dialog box or the stats popup; both stop the
 * stopwatch, block the board through SetGameInteractionStatus and resume or leave the scene from
 * their slide-off callbacks. Social sign-ins return through event handlers that act only when a
 * matching request flag is set, and AllSave writes high scores and the resumable game on exits and
 * quits.
 */
using UnityEngine;
using System;

/// <summary>
/// The public flags inAWhizz, inAHint and inAStats are raised here while a whizz, a hint or the
/// stats popup is in progress; the social login handlers read inAStats to decide whether to act.
/// </summary>
public class BrainGameController : BaseGameModeController {

	#region Consts
	/// <summary>
	/// Seconds for the dialog box and stats popup slides. FaderOn and FaderOff are given the same
	/// durations so the dim layer and the panel finish together.
	/// </summary>
	private const float DBoxDuration = 0.4f;
	private const float statsDuration = 0.4f;

	// positions
	private const float exitButtonDestX = -4.52f;
	/// <summary>
	/// For each panel item, DestX is the on-screen x it slides to, Delay staggers the slide-in,
	/// DelayOut staggers the slide-out and Duration is the slide time. The score panel and enter
	/// button lead in at 0 and help and stats follow at 0.4. On the way out the order reverses:
	/// help and stats leave at 0 and enter leaves at 0.4.
	/// </summary>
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
		
	private const float helpButtonDestX = 4.58f;
	private const float helpButtonDelay = 0.4f;
	private const float helpButtonDuration = 0.5f;
	private const float helpButtonDelayOut = 0f;
	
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
	
	private const float BUTTON_TRANSLATION_SPEED = 0.5f;
	
	/// <summary>
	/// Passed as the second argument to sceneLoader.HideLoaderFadeOut in StartScene, before the
	/// intro animation is started.
	/// </summary>
	private const float BUTTON_ANIMATION_DELAY = 0.2f;

	#endregion


	public PackedSprite fader; //packed sprite
	private GameObject faderGO;

	public StatsPopup statsPopupRef; //Statd popup ref
	private GameObject statsPopupGO;
	
	// audio
	public AudioSource[] bgMusicArray;
	/// <summary>
	/// Stays null until the first PlayNewMusic call, so Update does not try to restart music before
	/// the intro begins.
	/// </summary>
	private AudioSource currentAudioSource;
	/// <summary>
	/// A shuffled permutation of indexes into bgMusicArray, for example [2,0,1] for three tracks.
	/// bgMusicIndex walks through it and wraps to 0, so the same shuffled order repeats.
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
	public AudioSource popoutSoundAS;

	// Panel Buttons
	public UIButton exitButton; //UI Buttons.
	public UIButton newGameButton;
	public UIButton helpButton;
	public UIButton clearButton;
	public UIButton enterButton;
	public UIButton whizzButton;
	public UIButton statsButton;

	public PackedSprite countdownDisplay;
	private GameObject countdownDisplayGO;
	/// <summary>
	/// One local position per countdown frame 0 to 3, indexed by the frame number in
	/// SetCountdownFrame; each frame sits at a slightly different x and y.
	/// </summary>
	private Vector3 [] countdownPositions;
	
	public PackedSprite levelCompletedDisplay;
	private GameObject levelCompletedDisplayGO;
	
	/// <summary>
	/// Its GameObject is active whenever game interaction is switched off, and inactive while play
	/// is allowed.
	/// </summary>
	public BoxCollider colliderBlocker;
	private GameObject colliderBlockerGO;
	
	// Other stuff
	public bool inAWhizz;
	public bool inAHint;
	public bool inAStats; 
	public PointsAwardController pointsAwardController;
	
	// Text UI
	public SpriteText scoreST;
	public SpriteText playerWordDisplayST;
	public SpriteText stopWatchST;
	public SpriteText topScoringWordST;
	public SpriteText numWordsFoundST;

	// diaglogBox
	public GameObject dialogBoxGO;
	/// <summary>
	/// True only between the dialog box finishing its slide-in and the first Yes or No press, so
	/// taps during a slide, or a second tap, are ignored.
	/// </summary>
	private bool dialogInputActive;
	private bool miniDialogInputActive;
	/// <summary>
	/// The values double as indexes into dialogButtonPanelPositions: NewLevel is 0, ReturnMainMenu
	/// is 1 and HelpWarning is 2. Len (3) has no entry there.
	/// </summary>
	public enum DialogBoxMode { NewLevel, ReturnMainMenu, HelpWarning, Len };
	private DialogBoxMode dialogBoxMode;
	private GameObject dialogButtonPanelContainerGO;
	private GameObject dialogReturnMainMenuGO;
	private GameObject dialogNewGameTextGO;			
	private GameObject dialogHelpContainerGO;
	private Vector3[] dialogButtonPanelPositions;
	/// <summary>
	/// Once true, HintPress goes straight to UseHint and no longer shows the HelpWarning dialog.
	/// </summary>
	private bool shownHelpDialogBefore;
	/// <summary>
	/// Once set, found words are no longer passed to the stats popup and SaveHighScores skips
	/// UpdatePeriodicData.
	/// </summary>
	private bool playerHasUsedAHintThisGame;

	//positions
	private Vector3 DBoxLeftPos;
	private Vector3 DBoxMidPos;
	private Vector3 DBoxRightPos;
	/// <summary>
	/// SetFaderToFront moves the fader from z -7.30 to z -13 before the Facebook post dialog opens,
	/// and the three Facebook dialog callbacks move it back.
	/// </summary>
	private Vector3 faderBackPosition = new Vector3(0.00f, 0.00f, -7.30f);
	private Vector3 faderFrontPosition = new Vector3(0.00f, 0.00f, -13f);
	
	/// <summary>
	/// The target colour of a fade-in: white at alpha 0.77, so the board remains partly visible
	/// behind a dialog or the stats popup.
	/// </summary>
	private Color faderOnCol;
	
	private Vector3 statsPopupLeftPos;
	private Vector3 statsPopupMidPos;
	private Vector3 statsPopupRightPos;
	
	private Vector3 exitButtonStartPos;
	private Vector3 exitButtonEndPos;
	
	private Vector3 scorePanelGOStartPos;
	private Vector3 scorePanelGOEndPos;
	
	private Vector3 newGameButtonStartPos;
	private Vector3 newGameButtonEndPos;
	
	private Vector3 helpButtonStartPos;
	private Vector3 helpButtonEndPos;
	
	private Vector3 clearButtonStartPos;
	private Vector3 clearButtonEndPos;
	
	private Vector3 enterButtonStartPos;
	private Vector3 enterButtonEndPos;
	
	private Vector3 whizzButtonStartPos;
	private Vector3 whizzButtonEndPos;
	
	private Vector3 statsButtonStartPos;
	private Vector3 statsButtonEndPos;
	
	//objs
	private GameObject exitButtonGO;
	private GameObject newGameButtonGO;
	private GameObject helpButtonGO;
	private GameObject clearButtonGO;
	private GameObject enterButtonGO;
	private GameObject whizzButtonGO;
	private GameObject statsButtonGO;
	private GameObject scorePanelGO;
	
	/// <summary>
	/// Every side-panel press handler checks this first. Only SetGameInteractionStatus sets it.
	/// </summary>
	private bool allowSideButtonInput;
	
	// Wheels
	private int wheelWhizCounter;
	
	// Level
	private PlayersGame playersGame;
	private OICounter scoreCounter;
	private StopWatchDisplay stopWatch;
	public enum State { InitialFrame, Wait }
	/// <summary>
	/// Starts as InitialFrame, and Update calls InitialFrame every frame until it switches to Wait.
	/// No shown code leaves Wait.
	/// </summary>
	private State sceneState;
	private OITimer generalTimer;
	private Level level;
	private int longestWordAvailable;

	// Stats
	private enum StatsCloseMode {Continue, MainMenu, NewGame, Len}
	/// <summary>
	/// Set by whichever stats popup button was pressed and read by StatsFinishedOff once the
	/// slide-off ends.
	/// </summary>
	private StatsCloseMode statsCloseMode;

	/// <summary>
	/// Decremented once per frame by InitialFrame, which acts only when the result is exactly zero,
	/// so it must start at 1 or more.
	/// </summary>
	private int InitialFrameGameWarmUp = Globals.INIT_FRAME_WARMUP;
	
	/// <summary>
	/// These request flags are set when a sign-in is started from the stats popup. The matching
	/// login handler posts or shows the leaderboard only while its flag is set, and every stats
	/// close button clears all three.
	/// </summary>
	private bool showGameCentreOnReLogIn = false;
	private bool showFacebookRelogin = false;
	private bool showTwitterRelogin = false;
	
	
	/// <summary>
	/// Written by OnApplicationPause; PlayNewMusic does nothing while it is true.
	/// </summary>
	private bool paused; //if game is paused from multitasking.
	
	#region Awake
	/// <summary>
	/// Runs before Start. Event listeners are registered first and removed in OnDisable. SetupLevel
	/// runs here and may replace playersGame, which is why Start, not Awake, hands playersGame to
	/// statsPopupRef.
	/// </summary>
	public void Awake() {
		RegisterPrime31EventListeners();
		gameMode = GameMode.BrainGame;
		base.Awake();
			
		faderGO = fader.transform.gameObject;
		faderGO.active = false;
		faderOnCol = new Color(1f, 1f, 1f, 0.77f);
		SetFaderToBack();
		
		scoreCounter = new OICounter(scoreST);
		stopWatch = new StopWatchDisplay();
		// Counts up from 0. The resume path calls Setup again with the saved time.
		stopWatch.Setup(stopWatchST, StopWatchDisplay.WATCH_TYPE.COUNT_UP, 0, -1, null);
		generalTimer = new OITimer();
		sceneState = State.InitialFrame;
	
		// button panel positions
		exitButtonGO = exitButton.transform.gameObject;
		// Start positions are where the items sit in the scene. End positions copy y and z and
		// replace only x with the DestX constant, so, for example, the exit button slides to x
		// -4.52 at its scene height.
		Vector3 originalPos = exitButtonGO.transform.localPosition;
		exitButtonStartPos = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		exitButtonEndPos = new Vector3(exitButtonDestX, originalPos.y, originalPos.z);
	
		newGameButtonGO = newGameButton.transform.gameObject;
		originalPos = newGameButtonGO.transform.localPosition;
		newGameButtonStartPos = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		newGameButtonEndPos = new Vector3(newGameButtonDestX, originalPos.y, originalPos.z);
		
			
		scorePanelGO = scoreST.transform.parent.gameObject;
		originalPos = scorePanelGO.transform.localPosition;
		scorePanelGOStartPos = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		scorePanelGOEndPos = new Vector3(scorePanelGODestX, originalPos.y, originalPos.z);
				
		helpButtonGO = helpButton.transform.gameObject;
		originalPos = helpButtonGO.transform.localPosition;
		helpButtonStartPos = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		helpButtonEndPos = new Vector3(helpButtonDestX, originalPos.y, originalPos.z);
	
		clearButtonGO = clearButton.transform.gameObject;
		originalPos = clearButtonGO.transform.localPosition;
		clearButtonStartPos = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		clearButtonEndPos = new Vector3(clearButtonDestX, originalPos.y, originalPos.z);
	
		enterButtonGO = enterButton.transform.gameObject;
		originalPos = enterButtonGO.transform.localPosition;
		enterButtonStartPos = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		enterButtonEndPos = new Vector3(enterButtonDestX, originalPos.y, originalPos.z);
	
		whizzButtonGO = whizzButton.transform.gameObject;
		originalPos = whizzButtonGO.transform.localPosition;
		whizzButtonStartPos = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		whizzButtonEndPos = new Vector3(whizzButtonDestX, originalPos.y, originalPos.z);
		inAWhizz = false; 
		
		statsButtonGO = statsButton.transform.gameObject;
		originalPos = statsButtonGO.transform.localPosition;
		statsButtonStartPos = new Vector3(originalPos.x, originalPos.y, originalPos.z);
		statsButtonEndPos = new Vector3(statsButtonDestX, originalPos.y, originalPos.z);
		
		countdownDisplay.PlayAnim(0);
		
		dialogBoxMode = DialogBoxMode.NewLevel;
		// Transform.Find returns null for a missing child, so each named child must exist under
		// dialogBoxGO or reading .gameObject throws.
		dialogButtonPanelContainerGO = dialogBoxGO.transform.Find("Buttons").gameObject;
		dialogNewGameTextGO = dialogBoxGO.transform.Find("NewGameText").gameObject;
		dialogReturnMainMenuGO = dialogBoxGO.transform.Find("ReturnMainMenuText").gameObject;
		dialogHelpContainerGO = dialogBoxGO.transform.Find("UsingHelpContainer").gameObject;
		dialogInputActive = false;
		shownHelpDialogBefore = false;
		playerHasUsedAHintThisGame = false;
		
		// Positions
		originalPos = dialogBoxGO.transform.localPosition;
		// The dialog box waits off-screen right at x 7.80, slides to 0 and leaves to the left at
		// -7.80, keeping its scene y and z.
		DBoxRightPos = new Vector3(7.80f, originalPos.y, originalPos.z);
		DBoxMidPos = new Vector3(0.0f, originalPos.y, originalPos.z);
		DBoxLeftPos = new Vector3(-7.80f, originalPos.y, originalPos.z);
		
		dialogButtonPanelPositions = new Vector3[3];
		dialogButtonPanelPositions[0] = new Vector3(0.17f, -0.04f, -2.0f);
		dialogButtonPanelPositions[1] = new Vector3(0.17f, -0.04f, -2.0f);
		// The HelpWarning button panel sits lower (y -0.85) than the panels of the other two modes
		// (y -0.04).
		dialogButtonPanelPositions[2] = new Vector3(0.17f, -0.85f, -2.0f);
		
		statsPopupGO = statsPopupRef.transform.gameObject;
		originalPos = statsPopupGO.transform.localPosition;
		// The stats popup follows the same pattern as the dialog box, entering from x 9.3,
		// centring at -0.06 and leaving to -9.3.
		statsPopupRightPos = new Vector3(9.3f, originalPos.y, originalPos.z);
		statsPopupMidPos = new Vector3(-0.06f, originalPos.y, originalPos.z);
		statsPopupLeftPos = new Vector3(-9.3f, originalPos.y, originalPos.z);
		
		countdownDisplayGO = countdownDisplay.transform.gameObject;
		originalPos = countdownDisplayGO.transform.localPosition;
		countdownPositions = new Vector3[4];
		countdownPositions[0] = new Vector3(-1.12f, 1.30f, originalPos.z);
		countdownPositions[1] = new Vector3(-1.11f, 1.30f, originalPos.z);
		countdownPositions[2] = new Vector3(-0.97f, 1.28f, originalPos.z);
		countdownPositions[3] = new Vector3(-1.98f, 1.31f, originalPos.z);
		
		levelCompletedDisplayGO = levelCompletedDisplay.transform.gameObject;
		colliderBlockerGO = colliderBlocker.transform.gameObject;
		
		// The displays are blanked before the level is set up so that the resume path can fill
		// them through ResumeSetupDisplays.
		BlankDisplays();
		
		level = new Level(boardRef);
		
		// Created with the current player name and loadLevelMode. SetupAResumeLevel may replace it
		// with a fresh object.
		playersGame = new PlayersGame(SaveGame.GetPlayersName(), SaveGame.loadLevelMode);
		
		SetupLevel();
		SetupBGMusc();
	}
	#endregion
		
	#region Start
	/// <summary>
	/// On a resume, wheel i is rotated to savedWheelPos[i]. The loop length comes from
	/// savedWheelPos, so it must not exceed the number of wheelScripts. Any other game type gets
	/// random wheel positions.
	/// </summary>
	public void Start() {
		base.Start();
		if(playersGame.gameType == SaveGame.USER_WANTS_RESUME_LEVEL) {
			for(int i = 0; i < playersGame.savedWheelPos.Length; i++) {
				boardRef.wheelScripts[i].RotateToPosition(playersGame.savedWheelPos[i], false, 0.0f, null);
			}
		}
		else { //spin each wheel randomly ready to player
			RandomiseWheelPositions();
		}
		// By now playersGame is final, so the popup receives the same object that later saves use.
		statsPopupRef.Setup(gameMode, playersGame);
		pointsAwardController.WordNotSubmittedCallBack = WordNotSubmittedSound;
		pointsAwardController.SetIndexes(10, -1, 11, 12, -1, -1); 
	}
	#endregion
	

	#region Update
	public void Update() {
		base.Update();
		
		switch(sceneState) {
			case State.InitialFrame:
				InitialFrame();
			break;
		}
		// The score counter, stopwatch and generalTimer advance only through these per-frame
		// calls. generalTimer drives both the start delay and the countdown.
		scoreCounter.OIUpdate();
		stopWatch.OIUpdate();
		generalTimer.OIUpdate();
		// When the current track stops, the next shuffled track is started. While paused,
		// PlayNewMusic does nothing, so the check repeats every frame until play resumes.
		if(currentAudioSource != null) {
			if(currentAudioSource.isPlaying == false){
				PlayNewMusic();
			}
		}
	}
	#endregion
	
	#region OnApplicationQuit
	public void OnApplicationQuit() {		
		AllSave();
	}
	#endregion OnApplicationQuit
	
	#region OnApplicationPause
	public void OnApplicationPause(bool pauseStatus) {//ONLY iPAD - when user navigates out off app, via home button or something, need to pause game.
		// Saves only when Globals.isIpad is set, but the paused flag is stored on every platform.
		if(Globals.isIpad) {
			AllSave();
		}
		paused = pauseStatus;
	}
	#endregion OnApplicationPause
	
	#region OnDisable
	public void OnDisable () {
		DeRegisterPrime31EventListeners();	
	}	
	#endregion OnDisable
	
	#region PRIME 31 SOCIAL CALLBACKS
	/// <summary>
	/// Every += here has a matching -= in DeRegisterPrime31EventListeners; a handler added to one
	/// method needs adding to the other.
	/// </summary>
	private void RegisterPrime31EventListeners() {
		GameCenterManager.playerAuthenticated += GameCenterPlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate += GameCenterPlayerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut += GameCenterPlayerLoggedOut;
		
		SocialNetworkingManager.facebookLogin += FacebookLogin;
		SocialNetworkingManager.facebookLoginFailed += FacebookLoginFailed;
		SocialNetworkingManager.facebookDidLogoutEvent += FacebookDidLogOut;
		
		SocialNetworkingManager.facebookDialogCompleted += FacebokDialogCompleted;
		SocialNetworkingManager.facebookDialogDidntComplete += FacebookDialogDidntComplete;
		SocialNetworkingManager.facebookDialogFailed += FacebookDialogFailed;
		
		SocialNetworkingManager.twitterLogin += TwitterLogin;
		SocialNetworkingManager.twitterLoginFailed += TwitterLoginFailed;
		SocialNetworkingManager.twitterRequestDidFinishEvent += TwitterRequestDidFinishEvent;
		SocialNetworkingManager.twitterRequestDidFailEvent += TwitterRequestDidFailEvent;
				
		EtceteraManager.alertButtonClicked += TwitterAlertButtonClicked;
		EtceteraManager.twoFieldPromptTextEntered += TwitterCredentialsEntered;
		
	}

	private void DeRegisterPrime31EventListeners() {
		GameCenterManager.playerAuthenticated -= GameCenterPlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate -= GameCenterPlayerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut -= GameCenterPlayerLoggedOut;

		SocialNetworkingManager.facebookLogin -= FacebookLogin;
		SocialNetworkingManager.facebookLoginFailed -= FacebookLoginFailed;
		SocialNetworkingManager.facebookDidLogoutEvent -= FacebookDidLogOut;
		
		SocialNetworkingManager.facebookDialogCompleted -= FacebokDialogCompleted;
		SocialNetworkingManager.facebookDialogDidntComplete -= FacebookDialogDidntComplete;
		SocialNetworkingManager.facebookDialogFailed -= FacebookDialogFailed;
		
		SocialNetworkingManager.twitterLogin -= TwitterLogin;
		SocialNetworkingManager.twitterLoginFailed -= TwitterLoginFailed;
		SocialNetworkingManager.twitterRequestDidFinishEvent -= TwitterRequestDidFinishEvent;
		SocialNetworkingManager.twitterRequestDidFailEvent -= TwitterRequestDidFailEvent;
					
		EtceteraManager.alertButtonClicked -= TwitterAlertButtonClicked;
		EtceteraManager.twoFieldPromptTextEntered -= TwitterCredentialsEntered;
	}

	/// <summary>
	/// The leaderboard is shown after a login only if the stats popup is open and reports its Game
	/// Center icon as active and showing.
	/// </summary>
	private bool CanShowGCOnEvent() {
		return inAStats && statsPopupRef.IsGameCentreIconActiveAndShowing();	
	}
	/// <summary>
	/// The flag is cleared whether or not the leaderboard was shown, so a later unrelated
	/// authentication does not open it.
	/// </summary>
	private void GameCenterPlayerAuthenticated() {
		if(showGameCentreOnReLogIn) {
			bool showLB = CanShowGCOnEvent();
			if(showLB) { 
				GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr());
			}
		}	
		showGameCentreOnReLogIn = false;
	}	
	private void GameCenterPlayerFailedToAuthenticate(string error) {
		showGameCentreOnReLogIn = false;
	}	
	private void GameCenterPlayerLoggedOut() {
		
	}
	
	// Facebook
	private void FacebookLogin() {
		if(showFacebookRelogin) {
			if(inAStats) { 
				showFacebookRelogin = false;
				PostToFB();
			}
		}		
	}
	private void FacebookLoginFailed(string error) {
		showFacebookRelogin = false;
	}
	private void FacebookDidLogOut() {
		showFacebookRelogin = false;
	}
	/// <summary>
	/// All three Facebook dialog outcomes move the fader back, undoing SetFaderToFront in PostToFB.
	/// </summary>
	private void FacebokDialogCompleted() {
		SetFaderToBack();
	}
	private void FacebookDialogDidntComplete() {
		SetFaderToBack();
	}
	private void FacebookDialogFailed(string error) {
		SetFaderToBack();
	}	
	
	// Twitter
	private void TwitterLogin() {
		if(showTwitterRelogin)  {
			if(inAStats) { 
				showTwitterRelogin = false;
				PostToTwitter();
			}				
		}
	}	
	
	private void TwitterLoginFailed(string error) {
		showTwitterRelogin = false;
		EtceteraBinding.showAlertWithTitleMessageAndButton(Globals.TW_LOGIN_FAILED_TITLE, Globals.TW_LOGIN_FAILED_MSG, Globals.TW_LOGIN_FAILED_BUTTON);
	}
	private void TwitterRequestDidFinishEvent(object result) {
		showTwitterRelogin = false;
	}
	private void TwitterRequestDidFailEvent(string error) {
		showTwitterRelogin = false;
	}
	/// <summary>
	/// Reached from the two-field prompt shown by StatsTwitterButtonPress. The flag is set before
	/// login so that TwitterLogin posts once the login succeeds.
	/// </summary>
	private void TwitterCredentialsEntered(string username, string password) { 
		showTwitterRelogin = true;
		TwitterBinding.login(username, password);
	}		
		/// <summary>
		/// Only a button labelled TWEET, the label that PostToTwitter's fallback alert uses, posts
		/// the status text. CANCEL and any other label do nothing.
		/// </summary>
		private void TwitterAlertButtonClicked(string button) {
		if(button.Equals("TWEET")) {
			TwitterBinding.postStatusUpdate(statsPopupRef.GetTwitterDescriptionText());
		}
	}
	#endregion PRIME 31 SOCIAL CALLBACKS
	
	#region simple get functions
	public override Level GetLevel() {
		return level;
	}
	#endregion
	
	
	#region Defs for BoardController Callbacks
	
	//called whenever the text string changes (wheels rolling as well as letters being added).
	public override void SetPlayerWordDisplay(string word){
		playerWordDisplayST.Text = word;
	}
	
	//only call back when the player makes valid word on wheels.
	public override void WordSubmitted(WordData word, Segment[] wordSegList) {
		// AddWordFound reports through newHighScoreFlg whether this word is now the top scorer,
		// which decides whether topScoringWordST changes.
		word.submitted = true;
		bool newHighScoreFlg;
		playersGame.AddWordFound(word, out newHighScoreFlg);
		if(!playerHasUsedAHintThisGame) {
			statsPopupRef.SubmitWord(word); //only add info if not using hints. hints are stored seperatly in revealData
		}
		// The score display counts from the value it currently shows up to the new total, instead
		// of jumping.
		scoreCounter.SetUpIntervalCount(scoreCounter.GetCurrentValue(), playersGame.score, 1f, 0.05f, null, null, null);
		if(newHighScoreFlg) {
			 topScoringWordST.Text = word.word;
		}
		numWordsFoundST.Text = playersGame.numWordsFoundSB.ToString();		
		// The points animation is anchored 0.6 units above the word's last segment, at index
		// wordLen-1 (for example 4 for a five-letter word), converted from that segment's space to
		// world space.
		pointsAwardController.StartNewAnimation(word.points, word.word, wordSegList[word.wordLen-1].transform.TransformPoint(new Vector3(0.0f, 0.6f, 0.0f))); 	// anim is spinny stuff
		WordSubmittedSound(word.wordLen);
		// The level ends when the found-word count equals the number of non-banned words. This is
		// checked after every successful submission.
		if(playersGame.numWordsFound == level.numNonBannedWordsInALevel) {
			LevelCompleted();
		}
	}	
	public override void WordSubmitionFailedUnknownWord(string wordStr, Segment[] wordSegList){
		// WORD_UNKNWON and WORD_ALREADY_SUBMITTED are different values, so the points animation can
		// tell an unknown word from a repeated one. Both anchor to the last letter's segment.
		pointsAwardController.StartNewSingleGFxAnimation(PointsAwardController.WORD_UNKNWON, wordStr, wordSegList[wordStr.Length-1].transform.TransformPoint(new Vector3(-0.6f, 0.6f, 0.0f)));
	}
	public override void WordSubmitionFailedRepeatedWord(string wordStr, Segment[] wordSegList) {
		pointsAwardController.StartNewSingleGFxAnimation(PointsAwardController.WORD_ALREADY_SUBMITTED, wordStr, wordSegList[wordStr.Length-1].transform.TransformPoint(new Vector3(-0.6f, 0.6f, 0.0f)));
	}
	#endregion
	
	#region user input for word creation
	//deals with any clicks on wheels
	public override void DealWithSegmentClick(Segment seg) {
		// The checks run in a fixed order and the first match wins, so submit beats clear, and
		// redivert beats shorten, start and add. Each editing branch plays the click sound after
		// the board changes, so the pitch follows the new word length; clearing always uses length
		// 1.
		if(boardRef.UserWishesToSubmitWord(seg)) {
			SubmitWord();
		} 
		else if(boardRef.UserWishesToClearWord(seg)) {
			SegClickSound(1);
   			ClearWord();
		}
		else {
			Segment wordEndSeg;
			if((wordEndSeg = boardRef.UserWishesToRedivertWord(seg)) != null) {
				boardRef.DivertWord(wordEndSeg, seg);
				SegClickSound(boardRef.GetCurrentWordLength());
			} 
			else if(boardRef.UserWishesToShortenWord(seg)) {
				boardRef.ShortenWord(seg);
				SegClickSound(boardRef.GetCurrentWordLength());
			}
			else if(boardRef.UserWishesToStartNewWord(seg)) {
				boardRef.StartNewWord(seg);
				SegClickSound(boardRef.GetCurrentWordLength());
			} 
			else if(boardRef.UserWishesToAddLetterToWord(seg)) {
				boardRef.AddToWord(seg);
				SegClickSound(boardRef.GetCurrentWordLength());
			}
		}
	}

	#endregion user input for word creation
	
	#region Game Play Code
	/// <summary>
	/// Resets the top word, score and word-count texts to their blank states.
	/// </summary>
	private void BlankDisplays() {
		topScoringWordST.Text = string.Empty;
		scoreST.Text = BLANK_ZERO_STRING;
		numWordsFoundST.Text = BLANK_ZERO_STRING;
	}
	
	/// <summary>
	/// Picks how the level is loaded from SaveGame.loadLevelMode. USER_WANTS_UNKNOWN loads level 1
	/// under the name EDITOR. longestWordAvailable is read after the chosen branch and is used by
	/// WordSubmittedSound.
	/// </summary>
	private void SetupLevel() {
		switch(SaveGame.loadLevelMode) {
			case SaveGame.USER_WANTS_UNKNOWN:
				EditorLoadLevel(1);
				break;
			case SaveGame.USER_WANTS_RESUME_LEVEL:
				SetupAResumeLevel();
				break;
			case SaveGame.USER_WANTS_RANDOM_LEVEL:
				SetupARandomLevel();
				break;
		}
		longestWordAvailable = level.GetLongestWordLength();
	}
	
	/// <summary>
	/// A resume is kept only when the disk load succeeds, the saved data version matches
	/// Level.GetDataFileVersion and the level is not already complete. If any check fails, the
	/// displays are blanked, the mode becomes random, and a fresh PlayersGame gets a new random
	/// level.
	/// </summary>
	private void SetupAResumeLevel() {
		bool resumeLevelSetupBool = false;
		if(SaveGame.LoadGameFromDisk(playersGame)) {
			level.LoadLevelFromFile(playersGame, GameMode.BrainGame);
			if(Level.GetDataFileVersion() == playersGame.dataVersionLoaded) {
				resumeLevelSetupBool = true;
				// Non-empty saved hint indexes mean hints were used, so the warning dialog is
				// skipped and later words stay out of the stats and high-score tables.
				if(playersGame.resumeWordsSuggestedIndexes.Length > 0) {
					playerHasUsedAHintThisGame = true;
					shownHelpDialogBefore = true;
				}
				// The resume index arrays are dropped once the resumed state has been applied.
				playersGame.resumeWordsFoundIndexes = null;
				playersGame.resumeWordsSuggestedIndexes = null;
				playersGame.ResumeSetupDisplays(scoreCounter, topScoringWordST, numWordsFoundST);
				// The stopwatch restarts counting up from saveTime divided by 60, so a saved 150
				// becomes 2.5.
				stopWatch.Setup(stopWatchST, StopWatchDisplay.WATCH_TYPE.COUNT_UP, (float)(playersGame.saveTime/60d), -1, null);
			}
		}
		// This check runs even when the load failed, against whatever the level holds at that
		// point.
		if(playersGame.numWordsFound >= level.numNonBannedWordsInALevel) {
			resumeLevelSetupBool = false;	
		}
		if(resumeLevelSetupBool == false) {
			BlankDisplays();
			SaveGame.loadLevelMode = SaveGame.USER_WANTS_RANDOM_LEVEL;
			playersGame = new PlayersGame(SaveGame.GetPlayersName(), SaveGame.loadLevelMode);
			SetupARandomLevel();
		}
	}
	
	/// <summary>
	/// Tags the game with the fixed name EDITOR and the given level number, then derives guidStr
	/// from both after loading.
	/// </summary>
	private void EditorLoadLevel(int levelNumToLoad) { 
		playersGame.playersName = "EDITOR";
		playersGame.levelNumber = levelNumToLoad;
		level.LoadLevelFromFile(playersGame, GameMode.BrainGame);
		playersGame.guidStr = GarraniaGUID.GetGUID(playersGame.playersName, playersGame.levelNumber);
	}
	
	/// <summary>
	/// SaveGame chooses the level number and records it. guidStr is derived from the player name
	/// and that number after loading.
	/// </summary>
	private void SetupARandomLevel() {
		playersGame.levelNumber = SaveGame.GetNextLevelToPlayAndSave();
		level.LoadLevelFromFile(playersGame, GameMode.BrainGame);
		playersGame.guidStr = GarraniaGUID.GetGUID(playersGame.playersName, playersGame.levelNumber);
	}
	#endregion
	
	#region Positions - scene fly Ins and outs
	/// <summary>
	/// true snaps every item to its scene start position and false to its on-screen end position.
	/// Both branches move the same eight objects.
	/// </summary>
	private void ResetButtonPositions(bool startPositions) {
		if(startPositions) {
			exitButtonGO.transform.localPosition = exitButtonStartPos;
			scorePanelGO.transform.localPosition = scorePanelGOStartPos;
			newGameButtonGO.transform.localPosition = newGameButtonStartPos;
			helpButtonGO.transform.localPosition = helpButtonStartPos;
			clearButtonGO.transform.localPosition = clearButtonStartPos;
			enterButtonGO.transform.localPosition = enterButtonStartPos;
			whizzButtonGO.transform.localPosition = whizzButtonStartPos;
			statsButtonGO.transform.localPosition = statsButtonStartPos;
		}
		else {
			exitButtonGO.transform.localPosition = exitButtonEndPos;
			scorePanelGO.transform.localPosition = scorePanelGOEndPos;
			newGameButtonGO.transform.localPosition = newGameButtonEndPos;
			helpButtonGO.transform.localPosition = helpButtonEndPos;
			clearButtonGO.transform.localPosition = clearButtonEndPos;
			enterButtonGO.transform.localPosition = enterButtonEndPos;
			whizzButtonGO.transform.localPosition = whizzButtonEndPos;
			statsButtonGO.transform.localPosition = statsButtonEndPos;
		}
	}
	
	/// <summary>
	/// Puts the scene in its pre-intro state: countdown and level banner hidden, input blocked,
	/// dialog box and stats popup closed.
	/// </summary>
	private void SetInitialVisibilityStatuses() {
		countdownDisplayGO.active = false;
		levelCompletedDisplayGO.active = false;
		SetGameInteractionStatus(false);
		HideDialogBox();
		HideStatsPopup();
	}
	
	/// <summary>
	/// false turns the collider blocker on, blocks side buttons and detaches board input. true
	/// turns the blocker off and allows side buttons, but board input is not reattached here.
	/// </summary>
	private void SetGameInteractionStatus(bool tf) {
		colliderBlockerGO.active = !tf;
		allowSideButtonInput = tf;
		if(!tf) {
			boardRef.DetatchBoardInput();
		}
	}
	
	/// <summary>
	/// frameNum must be 0 to 3 to index countdownPositions. Frame 3 plays the high tone and every
	/// other frame plays the low tone.
	/// </summary>
	private void SetCountdownFrame(int frameNum) {
		if(frameNum == 3) {
			CountdownHighSound();
		}
		else {
			CountdownLowSound();
		}
		countdownDisplayGO.transform.localPosition = countdownPositions[frameNum];
		countdownDisplay.SetCurFrame(frameNum);
	}
	
	/// <summary>
	/// The frame is 5 minus count, so count 4 shows frame 1 and count 2 shows frame 3 with the high
	/// tone. A count of 1 or less starts play and fades the countdown out over 0.2 seconds.
	/// </summary>
	private void UpdateCountdownDisplay(int count) {
		if(count > 1) {
			SetCountdownFrame(5 - count);			
		}
		else {
			StartGamePlay();
			FadeSprite.Do(countdownDisplay, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.20f, 0f, null, HideCountdownCallBack);
		}
	}
		
	/// <summary>
	/// Frame 0 is shown at once with its low tone. The timer is set up for 1-second steps, with 4
	/// as its count, calling UpdateCountdownDisplay.
	/// </summary>
	private void StartCountDownDisplay() {
		countdownDisplayGO.active = true;
		SetCountdownFrame(0);
		generalTimer.Setup(1f, true, 4, UpdateCountdownDisplay, null);
	}
	
	private void HideCountdownCallBack(EZAnimation anim) {
		countdownDisplayGO.active = false;
	}
	
	/// <summary>
	/// Stops the clock, blocks input and fades the level-complete banner in from clear over 0.2
	/// seconds. Any running animation on the banner is stopped first so that an earlier fade cannot
	/// override this one.
	/// </summary>
	public void LevelCompleted() {
		LevelCompletedSound();
		stopWatch.StopTimer();
		SetGameInteractionStatus(false);		
		levelCompletedDisplay.SetColor(Color.clear);
		levelCompletedDisplayGO.active = true;
		EZAnimator.instance.Stop(levelCompletedDisplay);
		FadeSprite.Do(levelCompletedDisplay, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, 0.2f, 0f, null, LevelCompletedFinishedOn);
	}
	
	private void LevelCompletedFinishedOn(EZAnimation anim) {
		// The banner holds for a 3-second delay, then fades out over 0.2 seconds.
		FadeSprite.Do(levelCompletedDisplay, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.2f, 3.00f, null, LevelCompletedFinishedOff);
	}
	
	/// <summary>
	/// Opens the stats popup through the same setup as the stats button, but with Activate(true,
	/// true) instead of StatsPress's hint-dependent flag.
	/// </summary>
	private void LevelCompletedFinishedOff(EZAnimation anim) {
		SetupStatsBeforeAnimOn();
		statsPopupRef.Activate(true, true);
	}
	
	/// <summary>
	/// Panel button intro.
	/// </summary>
	private void StartIntroAnimation() {
		// Items are snapped to their start positions before sliding in. The countdown and the
		// first music track start in the same frame as the slide.
		ResetButtonPositions(true);
		StartCountDownDisplay();
		IntroducePanelButtons(true, true);
		PlayNewMusic();
	}
	
	/// <summary>
	/// Panel button intro.
	/// </summary>
	private void IntroducePanelButtons(bool introduceScore, bool introduceHint) {	
		// Each item slides to its end position with cubicOut easing, staggered by its Delay
		// constant. The score panel and help button move only when asked.
		AnimatePosition.Do(exitButtonGO, EZAnimation.ANIM_MODE.To, exitButtonEndPos, EZAnimation.cubicOut, exitButtonDuration, exitButtonDelay, null, null);
		if(introduceScore) {
			AnimatePosition.Do(scorePanelGO, EZAnimation.ANIM_MODE.To, scorePanelGOEndPos, EZAnimation.cubicOut, scorePanelGODuration, scorePanelGODelay, null, null);
		}
		AnimatePosition.Do(newGameButtonGO, EZAnimation.ANIM_MODE.To, newGameButtonEndPos, EZAnimation.cubicOut, newGameButtonDuration, newGameButtonDelay, null, null);
		if(introduceHint) {
			AnimatePosition.Do(helpButtonGO, EZAnimation.ANIM_MODE.To, helpButtonEndPos, EZAnimation.cubicOut, helpButtonDuration, helpButtonDelay, null, null);
		}
		AnimatePosition.Do(clearButtonGO, EZAnimation.ANIM_MODE.To, clearButtonEndPos, EZAnimation.cubicOut, clearButtonDuration, clearButtonDelay, null, null);
		AnimatePosition.Do(enterButtonGO, EZAnimation.ANIM_MODE.To, enterButtonEndPos, EZAnimation.cubicOut, enterButtonDuration, enterButtonDelay, null, null);
		AnimatePosition.Do(whizzButtonGO, EZAnimation.ANIM_MODE.To, whizzButtonEndPos, EZAnimation.cubicOut, whizzButtonDuration, whizzButtonDelay, null, null);
		AnimatePosition.Do(statsButtonGO, EZAnimation.ANIM_MODE.To, statsButtonEndPos, EZAnimation.cubicOut, statsButtonDuration, statsButtonDelay, null, null);
	}
	
	/// <summary>
	/// Panel button outro.
	/// </summary>
	private void RemovePanelButtons(bool removeHint) {
		AnimatePosition.Do(exitButtonGO, EZAnimation.ANIM_MODE.To, exitButtonStartPos, EZAnimation.cubicIn, exitButtonDuration, exitButtonDelayOut, null, null);
		AnimatePosition.Do(newGameButtonGO, EZAnimation.ANIM_MODE.To, newGameButtonStartPos, EZAnimation.cubicIn, newGameButtonDuration, newGameButtonDelayOut, null, null);
		if(removeHint) {
			AnimatePosition.Do(helpButtonGO, EZAnimation.ANIM_MODE.To, helpButtonStartPos, EZAnimation.cubicIn, helpButtonDuration, helpButtonDelayOut, null, null);
		}
		AnimatePosition.Do(clearButtonGO, EZAnimation.ANIM_MODE.To, clearButtonStartPos, EZAnimation.cubicIn, clearButtonDuration, clearButtonDelayOut, null, null);
		AnimatePosition.Do(enterButtonGO, EZAnimation.ANIM_MODE.To, enterButtonStartPos, EZAnimation.cubicIn, enterButtonDuration, enterButtonDelayOut, null, null);
		AnimatePosition.Do(whizzButtonGO, EZAnimation.ANIM_MODE.To, whizzButtonStartPos, EZAnimation.cubicIn, whizzButtonDuration, whizzButtonDelayOut, null, null);
		AnimatePosition.Do(statsButtonGO, EZAnimation.ANIM_MODE.To, statsButtonStartPos, EZAnimation.cubicIn, statsButtonDuration, statsButtonDelayOut, null, null);		
	}
	
	/// <summary>
	/// Slides only the help button, without delay: on moves it to its on-screen position and off
	/// moves it back to its start position.
	/// </summary>
	private void AnimateHintButton(bool on) {
		if(on) {
			AnimatePosition.Do(helpButtonGO, EZAnimation.ANIM_MODE.To, helpButtonEndPos, EZAnimation.cubicIn, helpButtonDuration, 0, null, null);
		}
		else {
			AnimatePosition.Do(helpButtonGO, EZAnimation.ANIM_MODE.To, helpButtonStartPos, EZAnimation.cubicOut, helpButtonDuration, 0, null, null);		
		}
	}
	
	/// <summary>
	/// With a scene loader, the intro starts from the loader's fade-out callback; without one, it
	/// starts at once.
	/// </summary>
	private void StartScene() {
		if(sceneLoader != null) {
			sceneLoader.HideLoaderFadeOut(0f, BUTTON_ANIMATION_DELAY, StartIntroAnimation);
		}
		else {
			StartIntroAnimation();	
		}
	}
	
	/// <summary>
	/// Once the warm-up count reaches zero, this runs a single garbage collection, hides the
	/// overlays and schedules StartScene. The delay is 1 minus the time since
	/// SceneLoader.loadInitTimeStamp, so 0.3 seconds already spent gives 0.7, placing the start
	/// about a second after loading began.
	/// </summary>
	private void InitialFrame() {		
		if(--InitialFrameGameWarmUp == 0) {
			System.GC.Collect();
			sceneState = State.Wait;
			SetInitialVisibilityStatuses();
			generalTimer.Setup((1.00f - (Time.time - SceneLoader.loadInitTimeStamp)), true, 1, null, StartScene);
		}
	}

	/// <summary>
	/// Called from the last countdown step. It is the first point where board input and side
	/// buttons are allowed.
	/// </summary>
	private void StartGamePlay() {
		SetGameInteractionStatus(true);
		stopWatch.Start();
	}
	#endregion
	
	#region Dialog Box - our basic in Game In between stage popup.
	//Dialog Box - For returning to main menu.
	private void HideDialogBox() {
		dialogBoxGO.SetActiveRecursively(false);
	}
	/// <summary>
	/// Saves before leaving so the game can be resumed.
	/// </summary>
	private void PrepareAndReturnToMainMenu() {
		AllSave();
		ReturnToMainMenu();		
	}
	private void DialogBoxReturnToMainMenu(EZAnimation anim) {
		PrepareAndReturnToMainMenu();
	}
	/// <summary>
	/// The No path, after the slide-off: close the box, give back input and restart the clock.
	/// </summary>
	private void DialogBoxNoFunction(EZAnimation anim) {
		HideDialogBox();
		SetGameInteractionStatus(true);
		stopWatch.Start();
	}	
	private void DialogBoxHintWordFinished(EZAnimation anim) {
		statsPopupRef.UpdatePeriodicData(true); //need to do before hint is called
		HideDialogBox();
		stopWatch.Start();
		UseHint();
	}
	
	//Dialog Box - Basic Layout.
	private void ShowDialogBox(DialogBoxMode mode){
		// Starts the dim fade, activates the root and the button panel, turns on only the chosen
		// mode's text, then slides in from the right. Input opens only when DialogBoxOnFinished
		// runs.
		FaderOn(0, DBoxDuration);
		SwipeOnSound();
		EZAnimator.instance.Stop(dialogBoxGO);
		dialogBoxMode = mode;
		dialogBoxGO.active = true;
		dialogButtonPanelContainerGO.SetActiveRecursively(true);
		switch(mode){
			case DialogBoxMode.NewLevel:
				dialogNewGameTextGO.active = true;
				break;
			case DialogBoxMode.HelpWarning:
				dialogHelpContainerGO.SetActiveRecursively(true);
				break;
			case DialogBoxMode.ReturnMainMenu:
				dialogReturnMainMenuGO.active = true;
				break;
		}
		// The button panel height depends on the mode, indexed by its enum value.
		dialogButtonPanelContainerGO.transform.localPosition = dialogButtonPanelPositions[(int)dialogBoxMode];
		dialogBoxGO.transform.localPosition = DBoxRightPos;
		AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxMidPos, EZAnimation.cubicOut, DBoxDuration, 0.00f, null, DialogBoxOnFinished);
	}
	
	private void DialogBoxOnFinished(EZAnimation anim) {
		dialogInputActive = true;
	}
	
	//Dialog Box - New Level
	private void DialogOffReleoadRandomLevel(EZAnimation anim) {
		SaveGame.loadLevelMode = SaveGame.USER_WANTS_RANDOM_LEVEL;
		ReloadLevel();
	}
	
	//Dialog Box - Yes or No button infomation (static on base class)
	private void DialogBoxYesPressed() {			
		// Each mode slides the box out to the left with its own completion callback. NewLevel and
		// ReturnMainMenu also fade the music over 0.4 seconds; HelpWarning keeps the music and
		// marks the warning as seen.
		if(dialogInputActive == true){
			EZAnimator.instance.Stop(dialogBoxGO);
			SwipeOffSound();
			if(dialogBoxMode == DialogBoxMode.NewLevel) {
				FadeOffSound(0.40f);
				FaderOff(0, DBoxDuration);
				AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0, null, DialogOffReleoadRandomLevel);
			}
			else if(dialogBoxMode == DialogBoxMode.ReturnMainMenu) {
				FadeOffSound(0.40f);
				FaderOff(0, DBoxDuration);
				AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0, null, DialogBoxReturnToMainMenu);
			}
			else if(dialogBoxMode == DialogBoxMode.HelpWarning) {
				shownHelpDialogBefore = true;
				FaderOff(0, DBoxDuration);
				AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0, null, DialogBoxHintWordFinished);
			}
			dialogInputActive = false;
		}
	}	
	
	private void DialogBoxNoPressed() {
		// Whatever the mode, No slides the box away and resumes play through DialogBoxNoFunction.
		if(dialogInputActive == true){
			SwipeOffSound();
			FaderOff(0, DBoxDuration);
			EZAnimator.instance.Stop(dialogBoxGO);
			AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0, null, DialogBoxNoFunction);
			dialogInputActive = false;
		}
	}	
	#endregion Dialog Box
	
	#region Button Callbacks
	//Panel buttons.
	private void ExitGameButtonPress() {
		// The clock stops before the dialog opens and input is blocked right after, until a Yes or
		// No callback decides what happens next.
		if(allowSideButtonInput) {
			stopWatch.StopTimer();
			ShowDialogBox(DialogBoxMode.ReturnMainMenu);
			SetGameInteractionStatus(false);
		}
	}

	private void NewGameButtonPress() {
		if(allowSideButtonInput) {
			stopWatch.StopTimer();
			ShowDialogBox(DialogBoxMode.NewLevel);
			SetGameInteractionStatus(false);
		}
	}

	private void ClearWordButtonPress() {
		// Acts only when letters are selected. ClearWord is shared with the segment-click clear
		// path, which plays its own sound.
		if(allowSideButtonInput && boardRef.GetCurrentWordLength() > 0) {
			ClearWordSound();
			ClearWord();
		}
	}
	private void ClearWord() {
		boardRef.ClearWord();
	}
	private void SubmitWordPress() {
		if(allowSideButtonInput) {
			// The enter button needs at least three letters. The segment-click submit path calls
			// SubmitWord without this check.
			if(boardRef.GetCurrentWordLength() > 2) {
				SubmitWord();	
			}
		}
	}
	private void SubmitWord() {
		boardRef.SubmitCurrentWord();
	}	
	private void WhizzPress() {
		// Input stays blocked until every wheel reports through SingleWheelFinishedWhizzing.
		if(allowSideButtonInput) {
			MenuSpinButtonSound();
			SetGameInteractionStatus(false);
			inAWhizz = true;
			wheelWhizCounter = 0;
			boardRef.WhizzWheels();
		}
	}	
	public override void SingleWheelFinishedWhizzing() { //boardRef.WhizzWheels --> call back from board controller.
		// The sound receives the count before it is incremented, so the first wheel to stop passes
		// 0.
		WheelSpinStopSound(wheelWhizCounter);
		// Every wheel has reported once the count reaches Board.NUM_WHEELS.
		if(++wheelWhizCounter == Board.NUM_WHEELS) {
			inAWhizz = false;
			SetGameInteractionStatus(true);
		}
	}

	private void UseHint() {
		// The pre-hint snapshot is saved before the hint flag is set and a hint word is requested
		// from the level.
		inAHint = true;
		SavePreRevealedState();
		playerHasUsedAHintThisGame = true;
		HintWord(level.GetHintWord(OIUtils.GetRandomNumber(0, 2)));
	}	
	
	//need to save the user stats before they use the hint, just incase they dont quit properly and save state isnt called properly.
	private void SavePreRevealedState() {
		// revealUsed latches on the first hint, so the snapshot of score, word count, total length
		// and top word index is taken only once per game.
		if(playersGame.revealUsed == false) {
			playersGame.revealUsed = true;
			if(playersGame.topScoringWordFound != null) {
				playersGame.highestScoringWordPreRevealIndex = playersGame.topScoringWordFound.listIndex;
			}
			playersGame.scorePreReveal = playersGame.score;
			playersGame.numWordsFoundPreReveal = playersGame.numWordsFound;
			playersGame.totalLenAllWordsPreReveal = playersGame.totalLenAllWordsFound;
			SavePlayersGame();
		}
	}
	
	private void HintPress() {
		// Input is blocked at once. The first hint of a game shows the HelpWarning dialog with the
		// clock stopped; later hints go straight to UseHint.
		if(allowSideButtonInput) {
			SetGameInteractionStatus(false);
			if(shownHelpDialogBefore) {
				UseHint();
			}
			else {
				stopWatch.StopTimer();
				ShowDialogBox(DialogBoxMode.HelpWarning);
			}
		}	
	}
	
	private void HintWord(WordData word) {
		if(word != null) {
			playersGame.AddWordAsSuggested(word, true); //need to save before board call, as board calls AddWordFound, in game state its saved as a submitted word already.
			boardRef.HintWord(word);
		}
		else {
			// No hint word is left: the help button slides away, revealUsed is set and play
			// resumes immediately.
			AnimateHintButton(false);
			playersGame.revealUsed = true;
			HintFinished();
		}
	}
	public override void HintFinished() {
		inAHint = false;
		SetGameInteractionStatus(true);
	}

	/// <summary>
	/// Stats popout or fly on
	/// </summary>
	private void SetupStatsBeforeAnimOn() {
		// Blocks input, stops the clock and records its time in saveTime before the popup slides
		// in.
		SetGameInteractionStatus(false);
		stopWatch.StopTimer();
		inAStats = true;
		playersGame.saveTime = stopWatch.GetCurrentTimeSeconds();
		AnimateStatsOn();
	}
	
	private void StatsPress() {
		if(allowSideButtonInput) {
			SetupStatsBeforeAnimOn();
			// The second argument is false once a hint has been used this game.
			statsPopupRef.Activate(false, !playerHasUsedAHintThisGame);
		}		
	}
	/// <summary>
	/// The popup is snapped to its right-hand start and any running slide is stopped before it
	/// moves to the middle, with the fader fading in alongside.
	/// </summary>
	private void AnimateStatsOn(){
		SwipeOnSound();
		statsPopupGO.transform.localPosition = statsPopupRightPos;
		EZAnimator.instance.Stop(statsPopupGO);
		AnimatePosition.Do (statsPopupGO, EZAnimation.ANIM_MODE.To, statsPopupMidPos, EZAnimation.cubicOut, statsDuration, 0.00f, null, StatsOnAnimationFinished);
		FaderOn(0, statsDuration); }
	private void StatsOnAnimationFinished(EZAnimation anim) {
		// The popup's buttons are enabled only after the slide-in ends, and the popout sound plays
		// only when ShowPopout returns true.
		if(statsPopupRef.ShowPopout()) {
			PlayPopoutSound();
		}
		statsPopupRef.buttonsAvailable = true;
	}

	private void AnimateStatsOff(bool fadeOff){
		// Buttons are disabled before the slide-out so that a second press during the exit is
		// ignored. The new-game path passes false, leaving the fader up while the level reloads.
		inAStats = false;
		SwipeOffSound();
		statsPopupRef.buttonsAvailable = false;
		statsPopupGO.transform.localPosition = statsPopupMidPos;
		EZAnimator.instance.Stop(statsPopupGO);
		AnimatePosition.Do (statsPopupGO, EZAnimation.ANIM_MODE.To, statsPopupLeftPos, EZAnimation.cubicIn, statsDuration, 0.00f, null, StatsFinishedOff);
		if(fadeOff) {
			FaderOff(0, statsDuration);
		}
	}
	private void StatsFinishedOff(EZAnimation anim) {		
		HideStatsPopup();
		// Acts on the button that closed the popup: continue restarts the clock and input, main
		// menu saves and leaves, and new game saves and reloads a random level.
		switch(statsCloseMode) {
			case StatsCloseMode.Continue:
				stopWatch.Start();
				SetGameInteractionStatus(true);
				break;
			case StatsCloseMode.MainMenu:
				PrepareAndReturnToMainMenu();
				break;
			case StatsCloseMode.NewGame:
				AllSave();
				DialogOffReleoadRandomLevel(null);
				break;
		}
	}
	
	private void HideStatsPopup() {
		statsPopupRef.Deactivate();
	}
	
	//StatsPopup buttons.
	private void StatsCloseButtonPress() {
		// Each close button clears all three pending social requests, so a login that completes
		// later does not post or open anything.
		if(statsPopupRef.buttonsAvailable) {
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false;
			statsCloseMode = StatsCloseMode.Continue;
			AnimateStatsOff(true);
		}
	}
	private void StatsNewGameButtonPress() {
		if(statsPopupRef.buttonsAvailable) { 
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false; 
			statsCloseMode = StatsCloseMode.NewGame;
			AnimateStatsOff(false);
		}
	}
	private void StatsMainMenuButtonPress() {
		if(statsPopupRef.buttonsAvailable) {
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false; 
			statsCloseMode = StatsCloseMode.MainMenu;
			AnimateStatsOff(true);
		}
	}
	
	//GAME CENTRE
	private void StatsGameCentreButtonPress() {
		if(statsPopupRef.buttonsAvailable) { 
			// An authenticated player sees the all-time leaderboard for the current table at once.
			// Otherwise authentication starts, and GameCenterPlayerAuthenticated shows the
			// leaderboard if stats is still open.
			if(GameCenterBinding.isGameCenterAvailable()) {
				if(GameCenterBinding.isPlayerAuthenticated()) {
					showGameCentreOnReLogIn = false;
					GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr());
				}
				else {
					showGameCentreOnReLogIn = true;
					GameCenterBinding.authenticateLocalPlayer();
				}
			}	
			else {
				EtceteraBinding.showAlertWithTitleMessageAndButton(Globals.GC_POPUP_TITLE, Globals.GC_NOT_AVAIL_TEXT, "OK");
			}
		}
	}	
	//FB and TWITTER
	private void SetFaderToFront() {
		faderGO.transform.localPosition = faderFrontPosition;
	}
	private void SetFaderToBack() {
		faderGO.transform.localPosition = faderBackPosition;
	}
	
	private void PostToFB() {
		SetFaderToFront();
		// Hashtable.Add throws when the key already exists, so the old description is removed
		// first.
		Globals.faceBookPostHT.Remove("description");
		Globals.faceBookPostHT.Add("description", statsPopupRef.GetFacebookDescriptionText());
		FacebookBinding.showPostMessageDialogWithOptions(Globals.faceBookPostHT);		
	}
	private void StatsFacebookButtonPress() {
		if(statsPopupRef.buttonsAvailable) { 
			if(FacebookBinding.isLoggedIn()) {
				PostToFB();
			}
			else {
				// After the login call, FacebookLogin posts when the login event arrives while
				// stats is open.
				FacebookBinding.login();
				showFacebookRelogin = true;
			}
		}
	}
	
	private void PostToTwitter() {
		// Uses the tweet composer when it is available. Otherwise an alert with TWEET and CANCEL
		// buttons is shown, and TwitterAlertButtonClicked handles it.
		if(TwitterBinding.isTweetSheetSupported() && TwitterBinding.canUserTweet()) {
			TwitterBinding.showTweetComposer(statsPopupRef.GetTwitterDescriptionText(), null);
		}
		else {	
			EtceteraBinding.showAlertWithTitleMessageAndButtons(Globals.TW_POPUP_TITLE, statsPopupRef.GetTwitterDescriptionText(), "TWEET", "CANCEL");
		}
	}
	
	private void StatsTwitterButtonPress() {
		if(statsPopupRef.buttonsAvailable) { 
			if(TwitterBinding.isLoggedIn()) {
				PostToTwitter();
			}
			else {
				// Not logged in: a two-field prompt asks for credentials, and
				// TwitterCredentialsEntered continues the flow.
				EtceteraBinding.showPromptWithTwoFields(Globals.TW_LOGIN_TITLE, Globals.TW_LOGIN_MSG, Globals.TW_LOGIN_USERNAME_TEXT, Globals.TW_LOGIN_PASSWORD_TEXT, false);
			}
        }
	}
	#endregion
	
	#region Board Fader
	private void FaderOn(float delay, float duration) {
		// FaderOn always starts from clear and FaderOff from faderOnCol, each after stopping any
		// running fade, so a half-finished fade cannot complete later and override the new one.
		// FaderFinishedOff deactivates the fader.
		faderGO.active = true;
		fader.SetColor(Color.clear);
		EZAnimator.instance.Stop(fader);
		FadeSprite.Do(fader, EZAnimation.ANIM_MODE.To, faderOnCol, EZAnimation.circOut, duration, delay, null, FaderFinishedOn);
	}
	private void FaderOff(float delay, float duration) {
		EZAnimator.instance.Stop(fader);
		fader.SetColor(faderOnCol);
		FadeSprite.Do(fader, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.circIn, duration, delay, null, FaderFinishedOff);
	}
	private void FaderFinishedOn(EZAnimation anim) {

	}
	private void FaderFinishedOff(EZAnimation anim) {
		faderGO.active = false;
	}
	# endregion
	
	#region Save and Load Code
	private void AllSave() {
		// High scores are saved first, then the resumable game.
		SaveHighScores();
		SavePlayersGame();
	}
	private void SavePlayersGame() {
		// An unfinished level saves each wheel's position and the clock time. A completed level
		// deletes the save so it cannot be resumed.
		if(playersGame.numWordsFound < level.numNonBannedWordsInALevel) {
			for(int i = 0; i < Board.NUM_WHEELS; i++) {
				playersGame.savedWheelPos[i] = boardRef.wheelScripts[i].GetWheelPosition();
			}
			playersGame.saveTime = stopWatch.GetCurrentTimeSeconds();
			SaveGame.SaveGameToDisk(playersGame);
		}
		else {
			SaveGame.DeleteSave();	
		}
	}
	private void SaveHighScores() {
		// Periodic data is added only when no hint was used, but the tables are saved either way.
		if(playerHasUsedAHintThisGame == false) { //dont add shtuff to high scores if used hints.
			statsPopupRef.UpdatePeriodicData(true);
		}
		statsPopupRef.SaveTables();
	}
	#endregion
	
	#region Audio
	private void SetupBGMusc() {
		bgMusicOrderArray = new int[bgMusicArray.Length];
		for(int i = 0; i < bgMusicOrderArray.Length; i++) {
			// ignoreListenerVolume keeps the music level independent of the AudioListener volume.
			bgMusicArray[i].ignoreListenerVolume = true;
			bgMusicOrderArray[i] = i;
		}
		OIUtils.RandomiseArray(bgMusicOrderArray);
		bgMusicIndex = 0;
	}
		
	private void PlayNewMusic() {
		if(paused == false) {
			// Plays the track at the current shuffled position and moves on, wrapping at the end
			// of the list.
			currentAudioSource = bgMusicArray[bgMusicOrderArray[bgMusicIndex]];
			OISound.PlayBGMusic(currentAudioSource, true);
			if(++bgMusicIndex == bgMusicArray.Length){
				bgMusicIndex = 0;
			}
		}
	}	
	
	private void FadeOffSound(float time){
		// Fades the current track's volume to 0 over time seconds.
		FadeAudio.Do(currentAudioSource ,EZAnimation.ANIM_MODE.To , 0f, EZAnimation.linear, time ,0.00f ,null, null);
	}

	public void SegClickSound(int wordLen){
		// Pitch rises 0.03 per letter from 0.85, so one letter gives 0.88 and five letters give
		// 1.0.
		segClickAS.pitch = (0.85f + ((float)wordLen*3)/100.0f );
		segClickAS.Play();
	}

	public void WordSubmittedSound(int wordLen){
		wordSubmittedAS.pitch = (0.85f + ((float)wordLen*3)/100.0f );
		wordSubmittedAS.Play();
		// The extra sound plays only when the word length equals the level's longest available
		// word.
		if(wordLen == longestWordAvailable){
			longWordSubmittedAS.Play();
		}
	}
	
	//all wordnotsubmitted sounds are same right now
	public void WordNotSubmittedSound(int type){
		wordNotSubmittedAS.Play();
	}
	
	public void MenuSpinButtonSound(){
		// Pitch is 0.85 plus a random number from OIUtils.GetRandomNumber(0, 30) divided by 100,
		// so 0 gives 0.85 and 15 gives 1.0.
		menuSpinButtonAS.pitch = (0.85f + (float)(OIUtils.GetRandomNumber(0, 30))/100 );
		menuSpinButtonAS.Play();
	}
	
	private void SwipeOnSound() {
		swipeSoundAS.Play();
	}

	private void SwipeOffSound() {
		// Uses the same source as SwipeOnSound.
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
	
	private void PlayPopoutSound() {
		popoutSoundAS.Play();
	}
	
	#endregion
}
