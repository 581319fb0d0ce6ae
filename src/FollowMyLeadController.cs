/*
 * Runs one timed round of a word game: after a warm-up it slides the side buttons in and plays a
 * four-step countdown. It then repeatedly picks a target word, has fmlControls present it, and
 * waits for the player to build it on the board or pass. Submitting, passing and spinning wheels
 * all lock input through SetGameInteractionStatus, and generalTimer or animation callbacks unlock
 * it, so most flows are chains of callbacks rather than straight-line code. The round ends when
 * found plus passed words reach the level's count, or when the stopwatch runs out; either way the
 * stats popup opens, and from it the player resumes, reloads or leaves. Shared state includes the
 * stopwatch, allowSideButtonInput, the dialog and stats flags, and three relogin flags that tie
 * the stats-screen sharing buttons to asynchronous login events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FollowMyLeadController : BaseGameModeController
{

	private const float BUTTON_TRANSLATION_SPEED = 0.5f;
	private const float BUTTON_ANIMATION_DELAY = 0.2f;
	/// <summary>
	/// Seconds the dialog box takes to slide on or off; also used as the music fade time when Yes
	/// is pressed.
	/// </summary>
	private const float DBoxDuration = 0.4f;											
	/// <summary>
	/// Seconds for the stats popup to slide in either direction.
	/// </summary>
	private const float statsDuration = 0.4f;
	
	/// <summary>
	/// Each panel item below has a destination X (its on-screen slot; Y and Z stay as laid out in
	/// the scene), an intro delay, an exit delay and a slide duration. The delays stagger the items
	/// so they arrive one after another.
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
	
	public PackedSprite fader;
	private GameObject faderGO;
	/// <summary>
	/// The fader sits at the back Z normally and moves to the front Z only while a Facebook post
	/// dialog is open.
	/// </summary>
	private Vector3 faderBackPosition = new Vector3( 0, 0, -7.3f );
	private Vector3 faderFrontPosition = new Vector3( 0, 0, -13f );
	
	/// <summary>
	/// Runs the word presentation and pass sequences; it is ticked every frame from Update.
	/// </summary>
	private FMLControls fmlControls;
	
	public StatsPopup statsPopupRef;
	private GameObject statsPopupGO;
	
	public AudioSource[] bgMusicArray;
	/// <summary>
	/// Stays null until the first track starts, which keeps Update from chaining music during the
	/// warm-up.
	/// </summary>
	private AudioSource currentAudioSource;
	/// <summary>
	/// A shuffled permutation of indices into bgMusicArray; bgMusicIndex is the next position to
	/// play from it.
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
	public AudioSource lostPointsAS;	
	public AudioSource popoutSoundAS;

	public UIButton exitButton;
	public UIButton newGameButton;
	public UIButton passButton;
	public UIButton clearButton;
	public UIButton enterButton;
	public UIButton whizzButton;
	public UIButton statsButton;
		
	public PackedSprite countdownDisplay;
	private GameObject countdownDisplayGO;
	private Vector3[] countdownPositions;		
	public PackedSprite levelCompletedDisplay;
	private GameObject levelCompletedDisplayGO;
	public PackedSprite timesUpDisplay;	
	private GameObject timesUpDisplayGO;
	
	public BoxCollider colliderBlocker;			//the purpose of this collider is to block any clicks before the game starts and after it ends
	private GameObject colliderBlockerGO;
	
	/// <summary>
	/// inAWhizz is true while wheels spin. inAStats is set when the stats popup opens, and the
	/// social and leaderboard login callbacks check it before acting.
	/// </summary>
	public bool inAWhizz;
	public bool inAHint;
	public bool inAStats;
	
	public PointsAwardController pointsAwardController;
	
	public SpriteText scoreST;
	public SpriteText playerWordDisplayST;
	public SpriteText stopWatchST;
	public SpriteText topScoringWordST;
	public SpriteText numWordsFoundST;
	
	public PackedSprite wordLengthPS;
	public PackedSprite findAnXLetterWordPS;
	
	public GameObject dialogBoxGO;
	/// <summary>
	/// True only between the dialog finishing its slide-in and the first Yes or No press, so
	/// presses during either slide are ignored.
	/// </summary>
	private bool dialogInputActive;
	private bool miniDialogInputActive;
	private DialogBoxMode dialogBoxMode;										//this stores the reason the dialog box is appearing
	private GameObject dialogButtonPanelContainerGO;									//this contains the two panels with yes and no buttons on
	private GameObject dialogReturnMainMenuGO;	
	private GameObject dialogNewGameTextGO;
	/// <summary>
	/// Indexed by (int)DialogBoxMode, so it holds entries only for NewLevel and ReturnMainMenu.
	/// </summary>
	private Vector3[] dialogButtonPanelPositions;

	private Vector3 DBoxLeftPos;											
	private Vector3 DBoxMidPos;
	private Vector3 DBoxRightPos;
	
	/// <summary>
	/// White at 0.77 alpha, the tint FaderOn fades up to and FaderOff fades down from.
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
	private Vector3 passButtonStartPos;
	private Vector3 passButtonEndPos;
	private Vector3 clearButtonStartPos;
	private Vector3 clearButtonEndPos;
	private Vector3 enterButtonStartPos;
	private Vector3 enterButtonEndPos;
	private Vector3 whizzButtonStartPos;
	private Vector3 whizzButtonEndPos;
	private Vector3 statsButtonStartPos;
	private Vector3 statsButtonEndPos;
	
	private GameObject exitButtonGO;
	private GameObject newGameButtonGO;
	private GameObject passButtonGO;
	private GameObject clearButtonGO;
	private GameObject enterButtonGO;
	private GameObject whizzButtonGO;
	private GameObject statsButtonGO;
	private GameObject scorePanelGO;
	
	/// <summary>
	/// False whenever the board is locked; every side-panel button handler checks it first.
	/// </summary>
	private bool allowSideButtonInput;
	
	private PlayersGame playersGame;
	private OICounter scoreCounter;
	public StopWatchDisplayEx stopWatch;
	
	public enum DialogBoxMode
	{
		NewLevel,
		ReturnMainMenu,
		Len
	};
	
	public enum State										//these are the delegate states
	{
		InitialFrame,
		Wait
	};
	
	private State sceneState;
	private OITimer generalTimer;
	
	private Level level;
	/// <summary>
	/// Length of the level's longest word; submitting a word of exactly this length plays an extra
	/// sound.
	/// </summary>
	private int longestWordAvailable;
	
	private enum StatsCloseMode {Continue, MainMenu, NewGame, Len};
	/// <summary>
	/// Set by whichever stats button was pressed and read by StatsFinishedOff once the popup has
	/// slid away.
	/// </summary>
	private StatsCloseMode statsCloseMode;
	
	/// <summary>
	/// Target word chosen by PresentNewWordToFind and checked by SubmitWord and the pass path.
	/// </summary>
	private WordData currentWordToFind;
	
	/// <summary>
	/// Number of wheels whose whizz callback has not yet arrived.
	/// </summary>
	private int numWheelsToSpin;
	
	/// <summary>
	/// Counted down once per frame by InitialFrame; setup runs on the frame it reaches exactly
	/// zero, so it needs a positive start value.
	/// </summary>
	private int InitialFrameGameWarmUp = Globals.INIT_FRAME_WARMUP;
	
	/// <summary>
	/// Each flag is set when a sharing or leaderboard action first had to request a login. The
	/// matching login event finishes the action only if its flag is still set, and each stats close
	/// button clears all three.
	/// </summary>
	private bool showGameCentreOnReLogIn;
	private bool showFacebookRelogin;
	private bool showTwitterRelogin;
	
	/// <summary>
	/// Mirrors the last OnApplicationPause value; PlayNewMusic does nothing while it is true.
	/// </summary>
	private bool paused;

	new public void Awake()
	{
		// The events are attached through their type names, so they are static; OnDisable detaches
		// them again so they stop calling into this controller once it is gone.
		RegisterPrime31EventListeners();
		base.Awake();
	}
	
	
	// Use this for initialization
	new public void Start ()
	{
		// gameMode must be set before base.Start and before the level and the stats popup are set
		// up, because both receive it.
		gameMode = GameMode.FollowMyLead;				
		base.Start();

		faderGO = fader.transform.gameObject;
		// The fader starts hidden and at the back; FaderOn reactivates it.
		faderGO.active = false;
		faderOnCol = new Color( 1f, 1f, 1f, 0.77f );
		SetFaderToBack();
		
		scoreCounter = new OICounter( scoreST );
		generalTimer = new OITimer();
		
		sceneState = State.InitialFrame;
		
		//now pick up all the transform positions from the objects
		exitButtonGO = exitButton.transform.gameObject;
		// Start positions are read from the scene layout. End positions keep Y and Z and replace
		// only X with the on-screen destination, so every item slides horizontally.
		Vector3 gameObjectPosition = exitButtonGO.transform.localPosition;
		exitButtonStartPos = new Vector3( gameObjectPosition.x,  gameObjectPosition.y,  gameObjectPosition.z );
		exitButtonEndPos = new Vector3( exitButtonDestX,  gameObjectPosition.y,  gameObjectPosition.z );
		
		newGameButtonGO = newGameButton.transform.gameObject;
		gameObjectPosition = newGameButtonGO.transform.localPosition;
		newGameButtonStartPos = new Vector3( gameObjectPosition.x,  gameObjectPosition.y,  gameObjectPosition.z );
		newGameButtonEndPos = new Vector3( exitButtonDestX,  gameObjectPosition.y,  gameObjectPosition.z );
		
		// The score panel is the parent of the score text, so sliding it moves the score display
		// as a whole.
		scorePanelGO = scoreST.transform.parent.gameObject;
		gameObjectPosition = scorePanelGO.transform.localPosition;
		scorePanelGOStartPos = new Vector3( gameObjectPosition.x,  gameObjectPosition.y,  gameObjectPosition.z );
		scorePanelGOEndPos = new Vector3( scorePanelGODestX,  gameObjectPosition.y,  gameObjectPosition.z );
		
		passButtonGO = passButton.transform.gameObject;
		gameObjectPosition = passButtonGO.transform.localPosition;
		passButtonStartPos = new Vector3( gameObjectPosition.x,  gameObjectPosition.y,  gameObjectPosition.z );
		passButtonEndPos = new Vector3( passButtonDestX,  gameObjectPosition.y,  gameObjectPosition.z );
		
		clearButtonGO = clearButton.transform.gameObject;
		gameObjectPosition = clearButtonGO.transform.localPosition;
		clearButtonStartPos = new Vector3( gameObjectPosition.x,  gameObjectPosition.y,  gameObjectPosition.z );
		clearButtonEndPos = new Vector3( clearButtonDestX,  gameObjectPosition.y,  gameObjectPosition.z );
		
		enterButtonGO = enterButton.transform.gameObject;
		gameObjectPosition = enterButtonGO.transform.localPosition;
		enterButtonStartPos = new Vector3( gameObjectPosition.x,  gameObjectPosition.y,  gameObjectPosition.z );
		enterButtonEndPos = new Vector3( enterButtonDestX,  gameObjectPosition.y,  gameObjectPosition.z );
				
		whizzButtonGO = whizzButton.transform.gameObject;
		gameObjectPosition = whizzButtonGO.transform.localPosition;
		whizzButtonStartPos = new Vector3( gameObjectPosition.x,  gameObjectPosition.y,  gameObjectPosition.z );
		whizzButtonEndPos = new Vector3( whizzButtonDestX,  gameObjectPosition.y,  gameObjectPosition.z );
		inAWhizz = false;
		
		statsButtonGO = statsButton.transform.gameObject;
		gameObjectPosition = statsButtonGO.transform.localPosition;
		statsButtonStartPos = new Vector3( gameObjectPosition.x,  gameObjectPosition.y,  gameObjectPosition.z );
		statsButtonEndPos = new Vector3( statsButtonDestX,  gameObjectPosition.y,  gameObjectPosition.z );
		
		countdownDisplay.PlayAnim( 0 );
		
		dialogBoxMode = DialogBoxMode.NewLevel;					// new game starts off as default setting
				
		// These child names must exist under the dialog box; otherwise Find returns null and the
		// gameObject access throws.
		dialogButtonPanelContainerGO = dialogBoxGO.transform.Find( "Buttons" ).gameObject;
		dialogNewGameTextGO = dialogBoxGO.transform.Find( "NewGameText" ).gameObject;
		dialogReturnMainMenuGO = dialogBoxGO.transform.Find( "ReturnMainMenuText" ).gameObject;
		dialogInputActive = false;
		

		gameObjectPosition = dialogBoxGO.transform.localPosition;
		// The dialog enters from X 7.8, rests at 0 and leaves to -7.8, keeping its scene Y and Z.
		DBoxRightPos = new Vector3( 7.8f,  gameObjectPosition.y,  gameObjectPosition.z );
		DBoxMidPos = new Vector3( 0,  gameObjectPosition.y,  gameObjectPosition.z );
		DBoxLeftPos = new Vector3( -7.8f,  gameObjectPosition.y,  gameObjectPosition.z );
		
		dialogButtonPanelPositions = new Vector3[2];
		dialogButtonPanelPositions[(int) DialogBoxMode.NewLevel] = new Vector3( 0.17f, -0.04f, -2f );					// the magic numbers are the offsets we need to apply to the panel to have it under the message
		dialogButtonPanelPositions[(int) DialogBoxMode.ReturnMainMenu] = new Vector3( 0.17f, -0.04f, -2f );		
				
		statsPopupGO = statsPopupRef.transform.gameObject;
		gameObjectPosition = statsPopupGO.transform.localPosition;
		// Same pattern for the stats popup: it enters from 9.3, rests at -0.06 and leaves to -9.3.
		statsPopupRightPos = new Vector3( 9.3f,  gameObjectPosition.y,  gameObjectPosition.z );
		statsPopupMidPos = new Vector3( -0.06f,  gameObjectPosition.y,  gameObjectPosition.z );
		statsPopupLeftPos = new Vector3( -9.3f,  gameObjectPosition.y,  gameObjectPosition.z );
		
		countdownDisplayGO = countdownDisplay.transform.gameObject;
		gameObjectPosition = countdownDisplayGO.transform.localPosition;
		// One position per countdown frame 0 to 3; SetCountdownFrame moves the sprite to the entry
		// for the frame it shows.
		countdownPositions = new Vector3[4];
		countdownPositions[0] = new Vector3( -1.12f, 1.30f,  gameObjectPosition.z );
		countdownPositions[1] = new Vector3( -1.11f, 1.30f,  gameObjectPosition.z );
		countdownPositions[2] = new Vector3( -0.97f, 1.28f,  gameObjectPosition.z );
		countdownPositions[3] = new Vector3( -1.98f, 1.31f,  gameObjectPosition.z );	
		
		levelCompletedDisplayGO = levelCompletedDisplay.transform.gameObject;
		timesUpDisplayGO = timesUpDisplay.transform.gameObject;
		colliderBlockerGO = colliderBlocker.transform.gameObject;
				
		BlankDisplays();
		
		// Order matters here. The level needs the board, and playersGame first takes the saved
		// time limit. SetupLevel may then overwrite that limit (the editor path sets 5), and only
		// after that does the stopwatch read playersGame.timeLimitMinutes.
		level = new Level( boardRef as Board );
		playersGame = new PlayersGame( SaveGame.GetPlayersName(), 1 );
		playersGame.timeLimitMinutes = SaveGame.timeLimit;
		SetupLevel();
		SetupBGMusic();
			
		statsPopupRef.Setup( gameMode, playersGame );
		
		stopWatch = new StopWatchDisplayEx( stopwatchFlashOnAS );
		// Counts down from the time limit and calls TimeUp when it runs out.
		stopWatch.Setup( stopWatchST, StopWatchDisplay.WATCH_TYPE.COUNT_DOWN, playersGame.timeLimitMinutes, 0f, TimeUp );
		stopWatch.SetupFlash( 29, 0.2f );
		
		fmlControls = new FMLControls();
		fmlControls.Init( this, boardRef, wordLengthPS, findAnXLetterWordPS );
		
		// Rejections reported by the points controller play the not-submitted sound.
		pointsAwardController.WordNotSubmittedCallBack = WordNotSubmittedSound;
		pointsAwardController.SetIndexes( 10, 11, 12, 13, -1, 14 );						//these are the numbers of the points display that get brought to the front
	}

	// Update is called once per frame
	new public void Update ()
	{
		base.Update();

		// Only InitialFrame has work here; in Wait the scene is driven entirely by the timers and
		// callbacks ticked below.
		switch ( sceneState )												// general game flow controller
		{
		case State.InitialFrame:
			InitialFrame();
			break;
		}
		
		// These helpers advance only when ticked here, so the score count-up, the stopwatch and
		// every generalTimer callback depend on Update running.
		scoreCounter.OIUpdate();
		stopWatch.OIUpdate();
		generalTimer.OIUpdate();
		
		fmlControls.OIUpdate();
		
		// When a track ends, the next one in the shuffled order starts, so tracks chain for the
		// whole round.
		if ( currentAudioSource != null && !currentAudioSource.isPlaying )
		{
			PlayNewMusic();
		}
	}
	
	public void OnApplicationQuit()
	{
		AllSave();
	}
	
	public void OnApplicationPause( bool pauseStatus )									// called on iPad when the iPad needs to be shut down urgently (eg. after it has recived phone call) so you need to store the data instead of on app quit
	{
		if ( Globals.isIpad ) { AllSave(); }
		// PlayNewMusic reads this and refuses to start a track while paused, so the play order
		// does not advance during suspension.
		paused = pauseStatus;
	}

	public void OnDisable()																// called everytime the script gets disabled and destroyed     only nessary here to cleanup the event listeners.
	{
		DeRegisterPrime31EventListeners();
	}
	
	private bool CanShowGCOnEvent()
	{
		// The leaderboard reopens after a login only if the stats popup is open and showing its
		// leaderboard icon.
		return inAStats && statsPopupRef.IsGameCentreIconActiveAndShowing();
	}
	
	private void GameCenterPlayerAuthenticated()
	{
		// The flag is reset whatever the outcome, so one login shows the leaderboard at most once.
		if ( showGameCentreOnReLogIn && CanShowGCOnEvent() )
		{
			GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard( GameCenterLeaderboardTimeScope.AllTime, statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr() );
		}
		showGameCentreOnReLogIn = false;
	}
	
	private void GameCenterPlayerFailedToAuthenticate( string error )
	{
		showGameCentreOnReLogIn = false;
	}
	
	private void GameCenterPlayerLoggedOut() // iOS 4.1 and up only
	{
	}

	private void FacebookLogin()
	{
		// Finishes a Facebook post that was waiting for login, but only if the stats popup is
		// still open.
		if ( showFacebookRelogin && inAStats )
		{
			showFacebookRelogin = false;
			
			PostToFB();
		}
	}

	
	private void FacebookLoginFailed( string error )
	{
		showFacebookRelogin = false;
	}
	
	private void FacebookDidLogOut()
	{
		showFacebookRelogin = false;
	}
	
	/// <summary>
	/// Every outcome of the post dialog moves the fader back, undoing the SetFaderToFront in
	/// PostToFB.
	/// </summary>
	private void FacebokDialogCompleted()
	{
		SetFaderToBack();
	}
	
	private void FacebookDialogDidntComplete()
	{
		SetFaderToBack();
	}
	
	private void FacebookDialogFailed( string error )
	{
		SetFaderToBack();
	}

	private void TwitterLogin()
	{
		if ( showTwitterRelogin && inAStats )
		{
			showTwitterRelogin = false;
			PostToTwitter();
		}
	}

	
	private void TwitterLoginFailed( string error )
	{
		// Only a Twitter login failure shows an alert; Facebook and leaderboard failures just drop
		// the pending action.
		showTwitterRelogin = false;
		EtceteraBinding.showAlertWithTitleMessageAndButton( Globals.TW_LOGIN_FAILED_TITLE, Globals.TW_LOGIN_FAILED_MSG, Globals.TW_LOGIN_FAILED_BUTTON ); 
	}
	
	
	private void TwitterRequestDidFinishEvent( object result )
	{
		showTwitterRelogin = false;
	}
	
	
	private void TwitterRequestDidFailEvent( string error )
	{
		showTwitterRelogin = false;
	}

	/// <summary>
	/// The credentials come from the two-field prompt opened by StatsTwitterButtonPress. The flag
	/// is set before login so that TwitterLogin can finish the post when the login event arrives.
	/// </summary>
	private void TwitterCredentialsEntered( string username, string password )
	{
		showTwitterRelogin = true;
		TwitterBinding.login( username, password );
	}
	
	/// <summary>
	/// Handles the TWEET/CANCEL alert that PostToTwitter shows when the native composer is
	/// unavailable. This listener receives every alert button, so anything other than TWEET is
	/// ignored.
	/// </summary>
	private void TwitterAlertButtonClicked( string button )
	{
		if ( button.Equals( "TWEET" ) )
		{
			TwitterBinding.postStatusUpdate( statsPopupRef.GetTwitterDescriptionText() );
		}
	}

	
	private void RegisterPrime31EventListeners()
	{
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
	
	/// <summary>
	/// Must mirror RegisterPrime31EventListeners line for line; a handler added there but not
	/// removed here stays attached.
	/// </summary>
	private void DeRegisterPrime31EventListeners()
	{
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
	
	public override Level GetLevel()
	{
		return level;
	}
	
	public override void SetPlayerWordDisplay( string word )
	{
		playerWordDisplayST.Text = word;
	}
	
	/// <summary>
	/// SubmitWord calls this once the board has validated the word against the target. It scores
	/// the word, clears the board, and then either ends the level or schedules the next target
	/// after 0.5 s.
	/// </summary>
	public override void WordSubmitted( WordData word, Segment[] wordSegList )
	{
		// The word is marked submitted before it is added to the player's record.
		word.submitted = true;
		bool isTopScoringWord;
		
		//first try to add the word to the list of words found in the playersGame - This object is mainly here to assist with any persistance that may be needed
			playersGame.AddWordFound( word, out isTopScoringWord );

			statsPopupRef.SubmitWord( word );

			// The displayed score counts up from its current value to the new total rather than
			// jumping.
			scoreCounter.SetUpIntervalCount( scoreCounter.GetCurrentValue(), playersGame.score, 1f, 0.05f );		// do counts up to new score
			numWordsFoundST.Text = playersGame.numWordsFoundSB.ToString();
									
			// The points pop-up appears 0.6 units above the word's last segment, at index wordLen
			// - 1; for a 5-letter word that is wordSegList[4].
			pointsAwardController.StartNewAnimation( word.points, word.word, wordSegList[word.wordLen - 1].transform.TransformPoint( new Vector3( 0f, 0.6f, 0f ) ) );
			
			if ( isTopScoringWord )
			{
				topScoringWordST.Text = word.word;
			}

			WordSubmittedSound( word.wordLen );
			
			// Clearing riveted letters and unlocking all wheels leaves a blank board for the next
			// target.
			ClearWord( true, true );
			
			if ( AllWordsUsedUp() )
			{
				LevelCompleted();
			}
			else
			{
				// Input stays locked, because PresentNewWordToFind locks it and only
				// LastLetterPresentedCallback unlocks it again.
				generalTimer.Setup( 0.5f, true, 1, null, PresentNewWordToFind );
			}
	}
	
	public override void WordSubmitionFailedUnknownWord( string wordStr, Segment[] wordSegList )
	{
	}
	
	public override void WordSubmitionFailedRepeatedWord( string wordStr, Segment[] wordSegList )
	{
	}

	
	/// <summary>
	/// Classifies a click by testing the board's gesture checks in a fixed order, and the first
	/// match wins, so reordering the checks changes what a click means. A rivet click skips every
	/// check and just rivets the segment.
	/// </summary>
	public void DealWithSegmentClickFollow( Segment seg, bool rivet )
	{
		Segment divertationSeg;
		bool isValidAction = true;
		
		if ( rivet )
		{
			boardRef.AddToWordRivet( seg );
		}
		//determine if the player is submitting a word by double clicking the word in the word area
		else if ( boardRef.UserWishesToSubmitWordFollow( seg ) )
		{
			// SubmitWord gives its own feedback, so no click sound plays.
			isValidAction = false;
			SubmitWord( false );
		}
		//determine if the player is dbl clicking to clear the word
		else if ( boardRef.UserWishesToClearWord( seg ) )
		{
			boardRef.RemoveAllNonRiveted();
		}
		//determine if the word is being diverted
		else if ( ( divertationSeg = boardRef.UserWishesToRedivertWordRiveted( seg ) ) != null )
		{
			boardRef.DivertWord( divertationSeg, seg );
		}
		//determine if the player is shortening the word
		else if ( boardRef.UserWishesToShortenWord( seg ) )
		{
			boardRef.ShortenWordRiveted( seg );
		}
		//determine if the user is selectiong another word that can substitute the one in process
		else if ( boardRef.UserWishesToStartNewWord( seg ) )
		{
			// A click that would start a different word is ignored.
			isValidAction = false;
		}
		//determine if the user is adding a letter to the current word
		else if ( boardRef.UserWishesToAddLetterToWord( seg ) )
		{
			boardRef.AddToWord( seg );
		}
		else if ( ! seg.riveted )
		{
			isValidAction = false;
		}
		
		if ( isValidAction )
		{
			// The pitch rises with the segment's position in the word; see SegClickSound.
			SegClickSound( boardRef.GetSegPosInWord( seg ) );
		}
	}

	public override void DealWithSegmentClick( Segment seg )
	{
		// Ordinary clicks never rivet.
		DealWithSegmentClickFollow( seg, false );
	}
	
//	this checks how many words the player has had a chance to find, the total of the players words found and passes can be totalled and compared to the level
	private bool AllWordsUsedUp()
	{
		// For example, a level with 12 non-banned words is used up after 9 found and 3 passed.
		return ( ( playersGame.numWordsFound + playersGame.numPasses ) == level.numNonBannedWordsInALevel );
	}
	
	/// <summary>
	/// Stopwatch callback at zero. The final score goes to the leaderboard before the end sequence
	/// starts.
	/// </summary>
	private void TimeUp()
	{
		statsPopupRef.SaveFinalScoreToGameCenter();
		
		TimeUpSound();
		stopWatch.StopFlashing();
		
		// Locks the board. Because TimeStillLeft is now false, later callbacks that would unlock
		// it, such as the end of a presentation or a whizz, leave it locked.
		SetGameInteractionStatus( false );
		
		timesUpDisplay.SetColor( Color.clear );
		timesUpDisplayGO.active = true;
		EZAnimator.instance.Stop( timesUpDisplay );
		// Fades the message in from transparent over 0.2 s. TimesUpFinishedOn then waits 3 s
		// before a 0.2 s fade-out, after which the stats popup opens in game-over mode.
		FadeSprite.Do( timesUpDisplay, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, 0.2f, 0f, null, TimesUpFinishedOn );
	}
	
	private void TimesUpFinishedOn( EZAnimation anim )
	{
		FadeSprite.Do( timesUpDisplay, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.2f, 3f, null, TimesUpFinishedOff );
	}
	
	private void TimesUpFinishedOff( EZAnimation anim )
	{
		SetupStatsBeforeAnimOn();
		statsPopupRef.Activate( true, true );		// activate and gameover = true 
	}
	
	private void BlankDisplays()
	{
		topScoringWordST.Text = string.Empty;
		// Both counters show the base class's blank-zero text until the first score arrives.
		scoreST.Text = BLANK_ZERO_STRING;
		numWordsFoundST.Text = BLANK_ZERO_STRING;
	}
	
	private void SetupLevel()
	{
		// USER_WANTS_UNKNOWN loads the fixed level 501 with editor settings;
		// USER_WANTS_RANDOM_LEVEL takes the next level from the save.
		switch ( SaveGame.loadLevelMode )
		{
			case SaveGame.USER_WANTS_UNKNOWN: 
				EditorLoadLevel( 501 );
				break;

			case SaveGame.USER_WANTS_RANDOM_LEVEL:
				SetupARandomLevel();
				break;
		}
		// Read after loading so that WordSubmittedSound can recognise a longest word.
		longestWordAvailable = level.GetLongestWordLength();
	}
	
	void EditorLoadLevel( int levelNumToLoad )
	{
		// Overrides the saved limit with 5 minutes; Start reads the limit only after this runs.
		playersGame.timeLimitMinutes = 5;
		playersGame.playersName = "EDITORTC";
		playersGame.levelNumber = levelNumToLoad;	
		level.LoadLevelFromFile( playersGame, gameMode );
	}
	
	void SetupARandomLevel()
	{
		playersGame.levelNumber = SaveGame.GetNextLevelToPlayAndSave();
		level.LoadLevelFromFile( playersGame, gameMode );
		// The GUID is built from the player name and the level number, so it can only be made once
		// the level number is set.
		playersGame.guidStr = GarraniaGUID.GetGUID( playersGame.playersName, playersGame.levelNumber );
	}
	
	/// <summary>
	/// true puts every panel item at its scene start position, false at its on-screen end position.
	/// </summary>
	private void ResetButtonPositions( bool startPositions )
	{
		if ( startPositions )
		{
			exitButtonGO.transform.localPosition = exitButtonStartPos;
			scorePanelGO.transform.localPosition = scorePanelGOStartPos;
			newGameButtonGO.transform.localPosition = newGameButtonStartPos;
			passButtonGO.transform.localPosition = passButtonStartPos;
			clearButtonGO.transform.localPosition = clearButtonStartPos;
			enterButtonGO.transform.localPosition = enterButtonStartPos;
			whizzButtonGO.transform.localPosition = whizzButtonStartPos;
			statsButtonGO.transform.localPosition = statsButtonStartPos;
		}
		else
		{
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
	
	private void SetInitialVisibilityStatuses()
	{
		// Everything starts hidden with input blocked; the countdown and the intro bring pieces
		// back as needed.
		countdownDisplayGO.active = false;
		levelCompletedDisplayGO.active = false;
		timesUpDisplayGO.active = false;
		SetGameInteractionStatus( false );
		HideDialogBox();
		HideStatsPopup();
	}
	
	/// <summary>
	/// true removes the click-blocking collider and allows side buttons. false raises the blocker,
	/// refuses side buttons and detaches board input; enabling does not reattach board input here.
	/// </summary>
	private void SetGameInteractionStatus( bool tf )
	{
		colliderBlockerGO.active = !tf;
		allowSideButtonInput = tf;
		
		if ( !tf ) { boardRef.DetatchBoardInput(); }
	}
	
	private void SetCountdownFrame( int frameNum )
	{
		// Frame 3, the last digit, gets the high sound; frames 0 to 2 get the low one.
		if ( frameNum == 3 )									// count number 4
		{
			CountdownHighSound();
		}
		else
		{
			CountdownLowSound();
		}
		
		countdownDisplayGO.transform.localPosition = countdownPositions[frameNum];
		countdownDisplay.SetCurFrame( frameNum );
	}
	
	private void UpdateCountdownDisplay( int count )
	{
		// The frame index is 5 - count: a count of 4 gives frame 1, 3 gives frame 2, and 2 gives
		// frame 3. A count of 1 or less starts play and fades the countdown out over 0.2 s.
		if ( count > 1 )
		{
			int nextFrame = 5 - count;
			SetCountdownFrame( nextFrame );
		}
		else
		{
			StartGamePlay();
			FadeSprite.Do( countdownDisplay, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.2f, 0f, null, HideCountdownCallBack );
		}
	}
	
	private void StartCountDownDisplay()
	{
		countdownDisplayGO.active = true;
		SetCountdownFrame( 0 );
		generalTimer.Setup( 1f, true, 4, UpdateCountdownDisplay );			// repeat timer 4 times.  1st time at 1 sec 2nd at 2 sec etc
	}
	
	private void HideCountdownCallBack( EZAnimation anim )
	{
		countdownDisplayGO.active = false;
	}
		
	/// <summary>
	/// Ends the round early once every word is used. The TimeStillLeft guard keeps it from running
	/// after TimeUp has already started the game-over sequence.
	/// </summary>
	public void LevelCompleted()
	{
		if ( stopWatch.TimeStillLeft() )
		{
			LevelCompletedSound();
			
			stopWatch.StopTimer();
			SetGameInteractionStatus( false );
			
			levelCompletedDisplay.SetColor( Color.clear );
			levelCompletedDisplayGO.active = true;			
			EZAnimator.instance.Stop( levelCompletedDisplay );
			// Same sequence as the time-up message: 0.2 s in, a 3 s wait, 0.2 s out, then the
			// game-over stats.
			FadeSprite.Do( levelCompletedDisplay, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, 0.2f, 0f, null, LevelCompletedFinishedOn );
		}
	}
	
	private void LevelCompletedFinishedOn( EZAnimation anim )
	{
		FadeSprite.Do( levelCompletedDisplay, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 0.2f, 3f, null, LevelCompletedFinishedOff );
	}
	
	private void LevelCompletedFinishedOff( EZAnimation anim )
	{
		SetupStatsBeforeAnimOn();
		statsPopupRef.Activate( true, true );		// activate and gameover = true 
	}
	
	private void StartIntroAnimation()
	{
		// Music, button reset, countdown and button slide-in all start together; the countdown's
		// timer later starts play.
		PlayNewMusic();
		ResetButtonPositions( true );
		StartCountDownDisplay();
		IntroducePanelButtons( true );
	}
	
	/// <summary>
	/// Slides each item from start to end with cubicOut. The delays stagger arrival: enter at 0 s;
	/// exit, new game, clear and whizz at 0.2 s; pass and stats at 0.4 s. The score panel slides
	/// only when asked.
	/// </summary>
	private void IntroducePanelButtons( bool introduceScore )
	{
		if ( introduceScore ) 
		{
			AnimatePosition.Do( scorePanelGO, EZAnimation.ANIM_MODE.To, scorePanelGOEndPos, EZAnimation.cubicOut, scorePanelGODuration, scorePanelGODelay);
		}
		AnimatePosition.Do( exitButtonGO, EZAnimation.ANIM_MODE.To, exitButtonEndPos, EZAnimation.cubicOut, exitButtonDuration, exitButtonDelay );
		AnimatePosition.Do( newGameButtonGO, EZAnimation.ANIM_MODE.To, newGameButtonEndPos, EZAnimation.cubicOut, newGameButtonDuration, newGameButtonDelay );
		AnimatePosition.Do( passButtonGO, EZAnimation.ANIM_MODE.To, passButtonEndPos, EZAnimation.cubicOut, passButtonDuration, passButtonDelay );
		AnimatePosition.Do( clearButtonGO, EZAnimation.ANIM_MODE.To, clearButtonEndPos, EZAnimation.cubicOut, clearButtonDuration, clearButtonDelay );
		AnimatePosition.Do( enterButtonGO, EZAnimation.ANIM_MODE.To, enterButtonEndPos, EZAnimation.cubicOut, enterButtonDuration, enterButtonDelay );
		AnimatePosition.Do( whizzButtonGO, EZAnimation.ANIM_MODE.To, whizzButtonEndPos, EZAnimation.cubicOut, whizzButtonDuration, whizzButtonDelay );
		AnimatePosition.Do( statsButtonGO, EZAnimation.ANIM_MODE.To, statsButtonEndPos, EZAnimation.cubicOut, statsButtonDuration, statsButtonDelay );
	}
	
	/// <summary>
	/// Reverse of IntroducePanelButtons, using cubicIn and the Out delays, so enter leaves last at
	/// 0.4 s; the score panel stays in place.
	/// </summary>
	private void RemovePanelButtons()
	{
		AnimatePosition.Do( exitButtonGO, EZAnimation.ANIM_MODE.To, exitButtonStartPos, EZAnimation.cubicIn, exitButtonDuration, exitButtonDelayOut );
		AnimatePosition.Do( newGameButtonGO, EZAnimation.ANIM_MODE.To, newGameButtonStartPos, EZAnimation.cubicIn, newGameButtonDuration, newGameButtonDelayOut );
		AnimatePosition.Do( passButtonGO, EZAnimation.ANIM_MODE.To, passButtonStartPos, EZAnimation.cubicIn, passButtonDuration, passButtonDelayOut );
		AnimatePosition.Do( clearButtonGO, EZAnimation.ANIM_MODE.To, clearButtonStartPos, EZAnimation.cubicIn, clearButtonDuration, clearButtonDelayOut );
		AnimatePosition.Do( enterButtonGO, EZAnimation.ANIM_MODE.To, enterButtonStartPos, EZAnimation.cubicIn, enterButtonDuration, enterButtonDelayOut );
		AnimatePosition.Do( whizzButtonGO, EZAnimation.ANIM_MODE.To, whizzButtonStartPos, EZAnimation.cubicIn, whizzButtonDuration, whizzButtonDelayOut );
		AnimatePosition.Do( statsButtonGO, EZAnimation.ANIM_MODE.To, statsButtonStartPos, EZAnimation.cubicIn, statsButtonDuration, statsButtonDelayOut );
	}
	
	private void StartScene()
	{
		// With a loader present, the intro waits for the loader's 0.2 s fade; otherwise it starts
		// at once.
		if ( sceneLoader != null )
		{
			sceneLoader.HideLoaderFadeOut( 0f, 0.2f, StartIntroAnimation );
		}
		else
		{
			StartIntroAnimation();
		}
	}
	
	private void InitialFrame()
	{
		// Pre-decrement: with a warm-up value of 3, the block runs on the third call.
		if ( ( --InitialFrameGameWarmUp ) == 0 )
		{
			RandomiseWheelPositions();
			
			GC.Collect();
			// Switching to Wait stops Update from calling InitialFrame again.
			sceneState = State.Wait;

			SetInitialVisibilityStatuses();
			
			// Waits out the rest of one second since loading began: if 0.3 s have passed, the
			// delay is 0.7 s.
			generalTimer.Setup( ( 1f - ( Time.time - SceneLoader.loadInitTimeStamp ) ), true, 1, null, StartScene );
		}
	}
	
	private void StartGamePlay()
	{
		// The stopwatch must start before the first target is picked, because PresentNewWordToFind
		// picks nothing once time is out.
		stopWatch.Start();
		PresentNewWordToFind();
	}
	
	/// <summary>
	/// Called when a target's presentation ends; it unlocks input only if time remains.
	/// </summary>
	public void LastLetterPresentedCallback()
	{
		if ( stopWatch.TimeStillLeft() )
		{
			SetGameInteractionStatus( true );
		}
	}
	
	/// <summary>
	/// Called when the pass reveal ends; it scores the pass only if time remains.
	/// </summary>
	public void LastLetterPresentedRevealCallback()
	{
		if ( stopWatch.TimeStillLeft() )
		{
			SubmitPassedWord( currentWordToFind );
		}
	}
	
	/// <summary>
	/// Books the current target as passed. It is flagged passed and submitted, recorded through
	/// AddWord_WF_FML, shown as negative points above the last current segment, and followed 1 s
	/// later by PassClearWordTimer.
	/// </summary>
	private void SubmitPassedWord( WordData word )
	{
		if ( stopWatch.TimeStillLeft() )
		{
			currentWordToFind.passed = true;		// makes sure word is added correctly
			currentWordToFind.submitted = true;
			playersGame.AddWord_WF_FML( word );
			
			statsPopupRef.SubmitWord( word );
			
			scoreCounter.SetUpIntervalCount( scoreCounter.GetCurrentValue(), playersGame.score, 1f, 0.05f );		// do counts up to new score
			
			pointsAwardController.StartNewAnimation( -word.points, word.word, boardRef.GetCurrentWordSegs()[word.wordLen - 1].transform.TransformPoint( new Vector3( 0f, 0.6f, 0f) ) );
									
			LostPointsSound();

			generalTimer.Setup( 1f, true, 1, null, PassClearWordTimer );
		}
	}
	
	private void PassClearWordTimer()
	{
		// Same ending as WordSubmitted: clear the board and unlock the wheels, then finish the
		// level or present the next target after 0.5 s.
		ClearWord( true, true );
		if ( AllWordsUsedUp() )
		{
			LevelCompleted();
		}
		else
		{
			generalTimer.Setup( 0.5f, true, 1, null, PresentNewWordToFind );
		}
	}
	
	private void PresentNewWordToFind()
	{
		// Input is locked first and stays locked if time is out, because nothing is presented
		// then.
		SetGameInteractionStatus( false );
		
		if ( stopWatch.TimeStillLeft() )
		{
			// Values up to 8 pick hint word 0, 9 picks hint word 1, and anything higher picks hint
			// word 2, so index 0 covers most of the range.
			int rand = OIUtils.GetRandomNumber( 1, 10 );
			if ( rand <= 8 )
			{
				currentWordToFind = level.GetHintWord( 0 );
			}
			else if ( rand <= 9 )
			{
				currentWordToFind = level.GetHintWord( 1 );
			}
			else
			{
				currentWordToFind = level.GetHintWord( 2 );
			}
			
			fmlControls.NewPresent( currentWordToFind );
		}
	}
			
	/*	DIALOG BOX POPUP    ************************************************/
	private void HideDialogBox()
	{
		// Deactivating recursively also hides both message texts, so the next ShowDialogBox shows
		// only the one it turns on.
		dialogBoxGO.SetActiveRecursively( false );
	}
	
	// button callbacks
	private void PrepareAndReturnToMainMenu()
	{
		// Saves the high-score tables before leaving the scene.
		AllSave();
		ReturnToMainMenu();
	}
	
	private void DialogBoxReturnToMainMenu( EZAnimation anim )
	{
		PrepareAndReturnToMainMenu();
	}
	
	private void DialogBoxReloadLevel( EZAnimation anim )
	{
		ReloadLevel();
	}
	
	private void DialogBoxNoFunction( EZAnimation anim )
	{
		// After No, the dialog hides and play resumes; the button that opened the dialog had
		// stopped the stopwatch.
		HideDialogBox();
		SetGameInteractionStatus( true );
		stopWatch.Start();
	}
		
	private void ShowDialogBox( DialogBoxMode mode )
	{	
		// Dims the screen and activates the box, its buttons and the text for this mode. It then
		// slides the box in from the right over DBoxDuration; Yes and No work only once
		// DialogBoxOnFinished runs.
		FaderOn( 0f, 0.4f );
		SwipeOnSound();												// wobble sound
		// Cancels any slide still running so it cannot overwrite the position reset below.
		EZAnimator.instance.Stop( dialogBoxGO );
		
		dialogBoxMode = mode;
		
		dialogBoxGO.active = true;
		dialogButtonPanelContainerGO.SetActiveRecursively( true );
		if ( mode == DialogBoxMode.NewLevel )
		{
			dialogNewGameTextGO.active = true;
		}
		else if ( mode == DialogBoxMode.ReturnMainMenu )
		{
			dialogReturnMainMenuGO.active = true;
		}
		
		// The mode doubles as an index into the two-entry position array.
		dialogButtonPanelContainerGO.transform.localPosition = dialogButtonPanelPositions[(int) dialogBoxMode];
		
		dialogBoxGO.transform.localPosition = DBoxRightPos;				
		AnimatePosition.Do( dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxMidPos, EZAnimation.cubicOut, DBoxDuration, 0f, null, DialogBoxOnFinished );
	}
	
	private void DialogBoxOnFinished( EZAnimation anim )
	{
		dialogInputActive = true;
	}
	
	private void DialogBoxYesPressed()
	{
		// Cleared at the end, so a second press while the box slides out does nothing.
		if ( dialogInputActive )
		{
			EZAnimator.instance.Stop( dialogBoxGO );
			SwipeOffSound();
			
			// Yes slides the box off to the left, and its completion callback then reloads the
			// level or saves and returns to the main menu. The music fades over the same 0.4 s.
			if ( dialogBoxMode == DialogBoxMode.NewLevel )
			{
				FaderOff( 0f, 0.4f );
				AnimatePosition.Do( dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxReloadLevel );
			}
			else if ( dialogBoxMode == DialogBoxMode.ReturnMainMenu )
			{
				FaderOff( 0f, 0.4f );
				AnimatePosition.Do( dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxReturnToMainMenu );
			}
			FadeOffSound( DBoxDuration );
			
			dialogInputActive = false;
		}
	}
	
	private void DialogBoxNoPressed()
	{
		if ( dialogInputActive )
		{
			SwipeOffSound();
			FaderOff( 0f, 0.4f );
			EZAnimator.instance.Stop( dialogBoxGO );
			AnimatePosition.Do( dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxNoFunction );
			
			dialogInputActive = false;
		}
	}

	
	/*	END OF    DIALOG BOX POPUP    ************************************************/

	
	private void ExitGameButtonPress()
	{
		if ( allowSideButtonInput && stopWatch.TimeStillLeft() )
		{
			// Stops the clock so the dialog does not use up play time; No restarts it.
			stopWatch.StopTimer();
			ShowDialogBox( DialogBoxMode.ReturnMainMenu );
			SetGameInteractionStatus( false );
		}
	}

	
	private void NewGameButtonPress()						// this now needs to show a YES / NO dialog
	{
		if ( allowSideButtonInput && stopWatch.TimeStillLeft() )
		{
			stopWatch.StopTimer();
			ShowDialogBox( DialogBoxMode.NewLevel );
			SetGameInteractionStatus( false );
		}
	}
	
	private void ClearWordButtonPress()
	{
		if ( allowSideButtonInput && stopWatch.TimeStillLeft() && boardRef.WordCanBeShortenedRivetPrinciple() )
		{	
			ClearWordSound();
			// Both flags are false, so riveted letters and wheel locks survive, unlike the full
			// clear after a submission.
			ClearWord( false, false );
		}
	}
	
	private void ClearWord( bool clearRiveted, bool unlockWheels )
	{
		// clearRiveted decides whether riveted letters go too; unlockWheels frees every wheel
		// afterwards.
		boardRef.ClearWordRiveted( clearRiveted );
		if ( unlockWheels )
		{
			boardRef.UnlockAllWheels();
		}
	}
	
	private void SubmitWordPress()
	{
		// Only words of three or more letters are sent for checking.
		if ( allowSideButtonInput && stopWatch.TimeStillLeft() && boardRef.GetCurrentWordLength() > 2 && boardRef.WordCanBeShortenedRivetPrinciple() )
		{
			SubmitWord( false );
		}
	}
	
	private void SubmitWord( bool autoSubmit )
	{
		WordData wordDataToCheck = null;
		// The board checks the current word against the target. Success goes to WordSubmitted, and
		// each known failure shows its message 0.6 units left of and above the last segment; any
		// other result gives no feedback.
		int checkCondition = boardRef.CheckWordValidityFML( currentWordToFind, ref wordDataToCheck );
		
		if ( checkCondition == Level.SUBMIT_STATE_WORD_SUBMITTED )
		{
			WordSubmitted( wordDataToCheck, boardRef.GetCurrentWordSegs() );
		}
		else if ( checkCondition == Level.SUBMIT_STATE_WORD_ALREADY_SUBMITTED )
		{
			pointsAwardController.StartNewSingleGFxAnimation( PointsAwardController.WORD_ALREADY_SUBMITTED, boardRef.GetCurrentString(), boardRef.GetLastSegsTransform().TransformPoint( new Vector3( -0.6f, 0.6f, 0f ) ) );
		}
		else if ( checkCondition == Level.SUBMIT_STATE_WORD_INCORRECT_LEN )
		{
			pointsAwardController.StartNewSingleGFxAnimation( PointsAwardController.WORD_WRONG_LENGTH, boardRef.GetCurrentString(), boardRef.GetLastSegsTransform().TransformPoint( new Vector3( -0.6f, 0.6f, 0f ) ) );
		}
		else if ( checkCondition == Level.SUBMIT_STATE_WORD_NOT_FOUND )
		{
			pointsAwardController.StartNewSingleGFxAnimation( PointsAwardController.WORD_UNKNWON, boardRef.GetCurrentString(), boardRef.GetLastSegsTransform().TransformPoint( new Vector3( -0.6f, 0.6f, 0f ) ) );
		}
	}
	
	private void WhizzPress()
	{
		// Locks input and marks the whizz before spinning; FMLWheelWizzFinished undoes both once
		// the last wheel stops.
		if ( allowSideButtonInput && stopWatch.TimeStillLeft() )
		{
			MenuSpinButtonSound();
			SetGameInteractionStatus( false );
			inAWhizz = true;
			WhizzFMLWheels();
		}
	}
	
	public override void SingleWheelFinishedWhizzing()			// this function is needed for non speedblitz games 
	{
	}
	
	public void WhizzFMLWheels()
	{
		// Letters on unlocked wheels are dropped first, because those wheels are about to change.
		boardRef.ClearWordNotOnLockedWheels();

		//now switch on all wheels in play and run the sound every time one stops & listens for when noe stops !!!
		numWheelsToSpin = 0;
		for( int i = 0; i < Board.NUM_WHEELS; i++ )
		{
			if ( ! boardRef.wheelScripts[ i ].locked )
			{
				// The counter rises before each spin so the callbacks can count it back down.
				numWheelsToSpin++;
				boardRef.WhizzWheelAndCallback( i, FMLWheelWizzFinished );			// note using a call back
			}
		}
		
		// checks to see if there are any wheels at all left spinning, if there are not then call the function itself
		if ( numWheelsToSpin == 0 )
		{
			// If every wheel is locked, no callback will ever arrive, so the callback is called
			// once directly, as for one wheel, so the "all stopped" branch below re-enables input.
			numWheelsToSpin = 1;
			FMLWheelWizzFinished();
		}		
	}
	
	private void FMLWheelWizzFinished()
	{
		// Each stopping wheel lowers the count and passes the number still spinning to the stop
		// sound. With 3 wheels the calls pass 2, 1, then 0, and only the call with 0 ends the
		// whizz.
		WheelSpinStopSound( --numWheelsToSpin );						// decrement by 1 as variable is sound that a wheel is STILL spinning whereas this callback has stopped
		if ( numWheelsToSpin == 0 )
		{
			inAWhizz = false;
			if ( stopWatch.TimeStillLeft() )
			{
				SetGameInteractionStatus( true );
			}
		}
	}
	
	private void PassButtonPress()
	{
		if ( allowSideButtonInput && stopWatch.TimeStillLeft() )
		{
			// Locks input and hands the pass sequence to fmlControls.
			SetGameInteractionStatus( false );
			fmlControls.StartPass();
		}
	}
	
	private void SetupStatsBeforeAnimOn()
	{
		// Shared by every way of opening stats: it locks input, stops the watch, marks the stats
		// state, stores the watch's current time in playersGame and slides the popup in.
		SetGameInteractionStatus( false );
		stopWatch.StopTimer();
		inAStats = true;
		playersGame.saveTime = stopWatch.GetCurrentTimeSeconds();
		AnimateStatsOn();
	}
	
	private void StatsPress()
	{
		if ( allowSideButtonInput && stopWatch.TimeStillLeft() )
		{
			SetupStatsBeforeAnimOn();
			statsPopupRef.Activate( false, true );						//false = no game over, send score to gamecentre = true
		}
	}
	
	private void AnimateStatsOn()
	{
		SwipeOnSound();
		// The popup restarts from the right each time and slides to the middle while the fader
		// comes up. Its buttons work only once StatsOnAnimationFinished runs.
		statsPopupGO.transform.localPosition = statsPopupRightPos;
		EZAnimator.instance.Stop( statsPopupGO );
		AnimatePosition.Do( statsPopupGO, EZAnimation.ANIM_MODE.To, statsPopupMidPos, EZAnimation.cubicOut, statsDuration, 0f, null, StatsOnAnimationFinished );
		FaderOn( 0f, 0.4f );
	}
	
	private void StatsOnAnimationFinished( EZAnimation anim )
	{
		// The popout sound plays only when the popup reports that it showed a popout.
		if ( statsPopupRef.ShowPopout() )
		{
			PlayPopoutSound();
		}
		statsPopupRef.buttonsAvailable = true;
	}
	
	private void AnimateStatsOff( bool fadeOff, bool fadeSoundOff )
	{
		SwipeOffSound();
		// Buttons are disabled before the slide, so repeated presses during it are ignored.
		// fadeOff lowers the fader, and fadeSoundOff fades the music when the player is leaving
		// the round.
		statsPopupRef.buttonsAvailable = false;
		statsPopupGO.transform.localPosition = statsPopupMidPos;
		EZAnimator.instance.Stop( statsPopupGO );
		AnimatePosition.Do( statsPopupGO, EZAnimation.ANIM_MODE.To, statsPopupLeftPos, EZAnimation.cubicIn, statsDuration, 0f, null, StatsFinishedOff );
		if ( fadeOff )
		{
			FaderOff( 0f, 0.4f );
		}
		if ( fadeSoundOff )
		{
			FadeOffSound( 0.4f );
		}
	}
	
	private void StatsFinishedOff( EZAnimation anim )
	{
		HideStatsPopup();
		
		// Runs once the popup has left: Continue restarts the watch and input, MainMenu saves and
		// leaves, and NewGame saves and reloads.
		if ( statsCloseMode == StatsCloseMode.Continue )
		{
			stopWatch.Start();
			SetGameInteractionStatus( true );
		}
		else if ( statsCloseMode == StatsCloseMode.MainMenu )
		{
			PrepareAndReturnToMainMenu();
		}
		else if ( statsCloseMode == StatsCloseMode.NewGame )
		{
			AllSave();
			ReloadLevel();
		}
	}
	
	private void HideStatsPopup()
	{
		statsPopupRef.Deactivate();
	}
	
	private void StatsCloseButtonPress()
	{
		if ( statsPopupRef.buttonsAvailable )
		{
			// Every close button cancels pending logins, so a late login event cannot open a share
			// or leaderboard view; Continue keeps the music playing.
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false;
			statsCloseMode = StatsCloseMode.Continue;
			AnimateStatsOff( true, false );
		}
	}
	
	private void StatsNewGameButtonPress()
	{
		if ( statsPopupRef.buttonsAvailable )
		{
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false;
			statsCloseMode = StatsCloseMode.NewGame;
			AnimateStatsOff( true, true );
		}
	}
	
	private void StatsMainMenuButtonPress()
	{
		if ( statsPopupRef.buttonsAvailable )
		{
			showTwitterRelogin = false;
			showFacebookRelogin = false;
			showGameCentreOnReLogIn = false;
			statsCloseMode = StatsCloseMode.MainMenu;
			AnimateStatsOff( true, true );
		}
	}
	
	private void StatsGameCentreButtonPress()
	{
		if ( statsPopupRef.buttonsAvailable )
		{
			if ( GameCenterBinding.isGameCenterAvailable() )
			{
				// If the player is not signed in, authentication is requested instead, and
				// GameCenterPlayerAuthenticated shows the leaderboard when it succeeds.
				if ( GameCenterBinding.isPlayerAuthenticated() )
				{
					showGameCentreOnReLogIn = false;
					GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard( GameCenterLeaderboardTimeScope.AllTime, statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr() );
				}
				else
				{
					showGameCentreOnReLogIn = true;
					GameCenterBinding.authenticateLocalPlayer();
				}
			}
			else
			{
				EtceteraBinding.showAlertWithTitleMessageAndButton( Globals.GC_POPUP_TITLE, Globals.GC_NOT_AVAIL_TEXT, "OK" );
			}
		}
	}
	
	private void SetFaderToFront()
	{
		// Used for the Facebook post dialog; any outcome of that dialog moves the fader back.
		faderGO.transform.localPosition = faderFrontPosition;
	}
	
	private void SetFaderToBack()
	{
		faderGO.transform.localPosition = faderBackPosition;
	}
	
	private void PostToFB()
	{
		SetFaderToFront();
		// The description key is removed first so the add always stores the current stats text
		// rather than clashing with the previous post's entry.
		Globals.faceBookPostHT.Remove( "description" );
		Globals.faceBookPostHT.Add( "description", statsPopupRef.GetFacebookDescriptionText() );
		FacebookBinding.showPostMessageDialogWithOptions( Globals.faceBookPostHT );
	}
	
	private void StatsFacebookButtonPress()
	{
		if ( statsPopupRef.buttonsAvailable )
		{
			if ( FacebookBinding.isLoggedIn() )
			{
				PostToFB();
			}
			else
			{
				// The post waits for the facebookLogin event, which calls PostToFB if this flag is
				// still set.
				FacebookBinding.login();
				showFacebookRelogin = true;
			}
		}
	}
	
	private void PostToTwitter()
	{
		// Uses the native composer when available; otherwise shows an alert whose TWEET button
		// posts through TwitterAlertButtonClicked.
		if ( TwitterBinding.isTweetSheetSupported() && TwitterBinding.canUserTweet() )
		{
			TwitterBinding.showTweetComposer( statsPopupRef.GetTwitterDescriptionText(), null );
		}
		else
		{
			EtceteraBinding.showAlertWithTitleMessageAndButtons( Globals.TW_POPUP_TITLE, statsPopupRef.GetTwitterDescriptionText(), "TWEET", "CANCEL" );
		}
	}
	
	private void StatsTwitterButtonPress()
	{
		if ( statsPopupRef.buttonsAvailable )
		{
			if ( TwitterBinding.isLoggedIn() )
			{
				PostToTwitter();
			}
			else
			{
				// When not logged in, asks for credentials; TwitterCredentialsEntered logs in, and
				// TwitterLogin then posts.
				EtceteraBinding.showPromptWithTwoFields( Globals.TW_LOGIN_TITLE, Globals.TW_LOGIN_MSG, Globals.TW_LOGIN_USERNAME_TEXT, Globals.TW_LOGIN_PASSWORD_TEXT, false );
			}
		}
	}
	
	private void FaderOn( float delay, float duration )
	{
		// Always starts from fully clear and fades to faderOnCol with circOut; stopping first
		// cancels a fade still in progress.
		faderGO.active = true;
		fader.SetColor( Color.clear );
		EZAnimator.instance.Stop( fader );
		FadeSprite.Do( fader, EZAnimation.ANIM_MODE.To, faderOnCol, EZAnimation.circOut, duration, delay, null, FaderFinishedOn );
	}
	
	private void FaderOff( float delay, float duration )
	{
		// Starts from faderOnCol even if a fade-in was cut short, fades to clear, and
		// FaderFinishedOff then deactivates the fader.
		EZAnimator.instance.Stop( fader );
		fader.SetColor( faderOnCol );
		FadeSprite.Do( fader, EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.circIn, duration, delay, null, FaderFinishedOff );
	}
	
	private void FaderFinishedOn(EZAnimation anim)
	{
	}

	private void FaderFinishedOff(EZAnimation anim)
	{
		faderGO.active = false;
	}
	
	
	private void AllSave()
	{
		SaveHighScores();
	}
	
	private void SaveHighScores()
	{
		// Updates the popup's periodic data, then saves its tables.
		statsPopupRef.UpdatePeriodicData( false );
		statsPopupRef.SaveTables();
	}

	
	private void FadeOffSound( float time )
	{
		// Fades the current track's volume to zero over the given seconds.
		FadeAudio.Do( currentAudioSource, EZAnimation.ANIM_MODE.To, 0f, EZAnimation.linear, time );
	}
	
	// SOUND FUNCTIONS
	public void SegClickSound( int wordLen )
	{
		// Pitch rises 0.03 per step from 0.85: position 5 gives 0.85 + 15/100 = 1.0. wordLen * 3
		// is an integer, but dividing by a float keeps the fraction.
		segClickAS.pitch = ( 0.85f + ( wordLen * 3 / 100f ) );
		segClickAS.Play();
	}
	
	public void WordSubmittedSound( int wordLen )
	{
		wordSubmittedAS.pitch = ( 0.85f + ( wordLen * 3 / 100f ) );
		wordSubmittedAS.Play();
		
		// An extra sound plays for a word as long as the level's longest.
		if ( wordLen == longestWordAvailable )
		{
			longWordSubmittedAS.Play();
		}
	}
	
	public void WordNotSubmittedSound( int type )
	{
		wordNotSubmittedAS.Play();
	}
	
	public void MenuSpinButtonSound()
	{
		// A random pitch from 0.85 up to at most 1.15, adding 0 to 30 hundredths.
		menuSpinButtonAS.pitch = 0.85f + ( OIUtils.GetRandomNumber( 0, 30 ) / 100f );
		menuSpinButtonAS.Play();
	}
	
	private void SwipeOnSound()
	{
		swipeSoundAS.Play();
	}
	
	private void SwipeOffSound()
	{
		swipeSoundAS.Play();
	}
	
	private void ClearWordSound()
	{
		// Clearing reuses the segment click at the pitch for length 1, which is 0.88.
		SegClickSound( 1 );
	}
	
	private void LevelCompletedSound()
	{
		levelCompletedAS.Play();
	}
	
	private void CountdownLowSound()
	{
		countdownLowAS.Play();
	}
	
	private void CountdownHighSound()
	{
		countdownHighAS.Play();
	}
	
	private void TimeUpSound()
	{
		timeUpAS.Play();
	}
	
	private void LostPointsSound()
	{
		lostPointsAS.Play();
	}
	
	private void PlayPopoutSound()
	{
		popoutSoundAS.Play();
	}
	
	private void SetupBGMusic()
	{
		// Fills the order array with 0 to n-1 and sets each track to ignore the listener volume,
		// then shuffles; for three tracks a shuffle such as 2, 0, 1 sets the play order.
		bgMusicOrderArray = new int[bgMusicArray.Length];
		for ( int i = 0; i < bgMusicOrderArray.Length; i++ )
		{
			bgMusicArray[i].ignoreListenerVolume = true;
			bgMusicOrderArray[i] = i;
		}
		
		OIUtils.RandomiseArray( bgMusicOrderArray );
		
		bgMusicIndex = 0;					// set it ready to play a new piece....  
	}
	
	private void PlayNewMusic()
	{
		if ( paused ) { return; }
		
		// Needs at least one track. bgMusicIndex walks the shuffled order and wraps to 0,
		// repeating the same order: with 2, 0, 1 the tracks play 2, 0, 1, 2 and so on.
		currentAudioSource = bgMusicArray[bgMusicOrderArray[bgMusicIndex]];
		OISound.PlayBGMusic( currentAudioSource, true );
		
		if ( ++bgMusicIndex == bgMusicArray.Length )
		{
			bgMusicIndex = 0;					// repeat the array from the start once we have finnished the current run through
		}
	}
}
