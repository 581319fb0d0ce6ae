/*
 * Runs a timed word-finding round. It loads a level, plays a warm-up and a countdown, then lets
 * the player build words on a board until a count-down stopwatch runs out or every non-banned word
 * is found. Accepted words update a PlayersGame record, the score displays and the stats popup.
 * The side buttons, a yes/no dialog box and the stats popup each stop the stopwatch and block
 * board input through SetGameInteractionStatus. Most steps are chained through animation-finished
 * callbacks, so each runs only when the previous slide or fade ends. Game Center, Facebook and
 * Twitter events are hooked in Awake and unhooked in OnDisable, and background tracks loop in a
 * shuffled order.
 */
using UnityEngine;

// Controls all of the game thingies.
public class TimeChallengeController : BaseGameModeController
{
		/// <summary>
		/// Overlay that dims the board behind the dialog box and stats popup. FaderOn fades it from
		/// clear to faderOnCol, and FaderOff fades it back to clear and then deactivates it.
		/// </summary>
		public PackedSprite fader;
		private GameObject faderGO;
		/// <summary>
		/// Two depths for the fader. PostToFB moves it to the front z of -13 while the Facebook
		/// post dialog is open, and each Facebook dialog result handler moves it back to -7.3.
		/// </summary>
		private Vector3 faderBackPosition = new Vector3(0f, 0f, -7.3f);
		private Vector3 faderFrontPosition = new Vector3(0f, 0f, -13f);
		private Color faderOnCol;
	
		public StatsPopup statsPopupRef;
		private GameObject statsPopupGO;

		/// <summary>
		/// Background tracks. SetupBGMusic makes each one ignore the listener volume and shuffles
		/// their play order.
		/// </summary>
		public AudioSource[] bgMusicArray;
		/// <summary>
		/// Track now playing. It stays null until StartIntroAnimation first calls PlayNewMusic, so
		/// Update starts no music during the warm-up.
		/// </summary>
		private AudioSource currentAudioSource;
		/// <summary>
		/// Shuffled permutation of indexes into bgMusicArray. bgMusicIndex walks through it and
		/// wraps back to 0, so one shuffled order repeats for the whole scene.
		/// </summary>
		private int[] bgMusicOrderArray;
		private int bgMusicIndex;

		// Sounds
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
		public AudioSource popoutSoundAS;

		private const float BUTTON_TRANSLATION_SPEED = 0.5f;
		private const float BUTTON_ANIMATION_DELAY = 0.2f;

		public UIButton exitButton, newGameButton, clearButton, enterButton, whizzButton, statsButton;

		private const float DBoxDuration = 0.4f;
		private const float statsDuration = 0.4f;

		/// <summary>
		/// On-screen x for each panel item. Start keeps the item's editor position as its
		/// off-screen start and builds the end from this x with the same y and z, so items slide
		/// only sideways. Delay staggers the slide-in and DelayOut the slide-out, in seconds.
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

		private Vector3 exitButtonStartPos, exitButtonEndPos;
		private Vector3 scorePanelGOStartPos, scorePanelGOEndPos;
		private Vector3 newGameButtonStartPos, newGameButtonEndPos;
		private Vector3 clearButtonStartPos, clearButtonEndPos;
		private Vector3 enterButtonStartPos, enterButtonEndPos;
		private Vector3 whizzButtonStartPos, whizzButtonEndPos;
		private Vector3 statsButtonStartPos, statsButtonEndPos;

		private GameObject exitButtonGO,
		newGameButtonGO, helpButtonGO, clearButtonGO, enterButtonGO, whizzButtonGO, statsButtonGO, scorePanelGO;

		public PackedSprite countdownDisplay;
		private GameObject countdownDisplayGO;
		/// <summary>
		/// One local position per countdown frame, 0 to 3, with z kept from the scene.
		/// SetCountdownFrame indexes it by frame number, so a frame above 3 has no entry.
		/// </summary>
		private Vector3[] countdownPositions;

		public PackedSprite levelCompletedDisplay;
		private GameObject levelCompletedDisplayGO;

		public PackedSprite timesUpDisplay;
		private GameObject timesUpDisplayGO;
		
		public BoxCollider colliderBlocker; //dictates when the user can interact with the board.
		private GameObject colliderBlockerGO;
		/// <summary>
		/// Gate checked by every side-button handler here. SetGameInteractionStatus sets it
		/// together with the collider blocker.
		/// </summary>
		private bool allowSideButtonInput;
		
		/// <summary>
		/// True from WhizzPress until the last wheel reports that it has stopped.
		/// </summary>
		public bool inAWhizz;
		/// <summary>
		/// Number of wheels that have stopped during the current whizz. WhizzPress resets it to 0.
		/// </summary>
		private int wheelWhizCounter;
		public bool inAHint;
		/// <summary>
		/// Set when the stats popup is brought on. The Facebook and Twitter login handlers and
		/// CanShowGCOnEvent act only while it is set.
		/// </summary>
		public bool inAStats;
		
		private PlayersGame playersGame; //set up at start of scene to link the player with this game

		//Display Counters
		public PointsAwardController pointsAwardController;
		private OICounter scoreCounter;
		private StopWatchDisplayEx stopWatch;
		public SpriteText scoreST, playerWordDisplayST, stopWatchST, topScoringWordST, numWordsFoundST;

		// Messaging
		public GameObject dialogBoxGO;
		/// <summary>
		/// True only between the end of the dialog slide-in and the first Yes or No press, so
		/// presses made during a slide are ignored.
		/// </summary>
		private bool dialogInputActive;
		private bool miniDialogInputActive;
		/// <summary>
		/// Mode of the dialog on screen. DialogBoxYesPressed reads it to choose between reloading
		/// the level and returning to the menu.
		/// </summary>
		private DialogBoxMode dialogBoxMode;
		private GameObject dialogButtonPanelContainerGO;
		private GameObject dialogReturnMainMenuGO;
		private GameObject dialogNewGameTextGO;
		/// <summary>
		/// Button panel position for each DialogBoxMode, indexed by the mode's integer value.
		/// </summary>
		private Vector3[] dialogButtonPanelPositions;
		/// <summary>
		/// The dialog box slides in from the right (x 7.8) to the middle (x 0) and leaves to the
		/// left (x -7.8), keeping its scene y and z.
		/// </summary>
		private Vector3 DBoxLeftPos, DBoxMidPos, DBoxRightPos;

		// Level objects
		private Level level;
		/// <summary>
		/// Length of the level's longest word. WordSubmittedSound plays an extra sound when a word
		/// of exactly this length is submitted.
		/// </summary>
		private int longestWordAvailable;
		
		//Timers
		private OITimer generalTimer; //Used for the initial warm-up and game countdown
		/// <summary>
		/// Only InitialFrame has per-frame work in Update. In Wait, control passes to timer and
		/// animation callbacks.
		/// </summary>
		private State sceneState;

		//Stats Popup positions
		private Vector3 statsPopupLeftPos, statsPopupMidPos, statsPopupRightPos;
		/// <summary>
		/// Chosen by the stats close buttons and acted on by StatsFinishedOff once the popup has
		/// slid off.
		/// </summary>
		private StatsCloseMode statsCloseMode;

		/// <summary>
		/// Pending-action flags. A button press that needs a login first sets one, and the matching
		/// login event runs the action only if the flag is still set. Failures, logouts and the
		/// stats close buttons clear them.
		/// </summary>
		bool showGameCentreOnReLogIn;
		bool showFacebookRelogin;
		bool showTwitterRelogin;
		
		/// <summary>
		/// Last pause state from OnApplicationPause. PlayNewMusic starts no track while it is true.
		/// </summary>
		bool paused;
		
		////////////////////////////////
		//Enumerators
		
		//This is used for the warm up to allow all assets to start coming alive (in particular the stats callback) before the game's frame 
		//logic gets involved
		private int InitialFrameGameWarmUp = Globals.INIT_FRAME_WARMUP;
		
		public enum State
		{
				InitialFrame,
				Wait
		}
		
		/// <summary>
		/// Len counts the real modes and is not a valid index into dialogButtonPanelPositions,
		/// which holds two entries.
		/// </summary>
		public enum DialogBoxMode
		{
				NewLevel,
				ReturnMainMenu,
				Len
		};
		
		/// <summary>
		/// How play continues after the stats popup closes. Len is not a mode that StatsFinishedOff
		/// acts on.
		/// </summary>
		private enum StatsCloseMode
		{
				Continue,
				MainMenu,
				NewGame,
				Len
		};		
		

		/// <summary>
		/// Hooks the Game Center, social networking and alert events before the base Awake runs.
		/// OnDisable removes the same handlers.
		/// </summary>
		public void Awake() {
			RegisterPrime31EventListeners();
			base.Awake();	
		}
		

		/// <summary>
		/// Builds scene state in a fixed order: first the fader and counters, then panel and popup
		/// positions read from the scene layout, then the level, player record, music and
		/// stopwatch.
		/// </summary>
		public void Start()
		{
				// gameMode is set before base.Start, and it is passed to statsPopupRef.Setup and
				// to level loading below.
				gameMode = GameMode.TimeChallenge;
				base.Start();
		
				faderGO = fader.transform.gameObject;
				faderGO.active = false;
				faderOnCol = new Color(1f, 1f, 1f, 0.77f);
				// The fader starts inactive and at the back depth.
				SetFaderToBack();

				scoreCounter = new OICounter(scoreST);
				generalTimer = new OITimer();
		
				sceneState = State.InitialFrame;
				
				//Set up button animation positions
				exitButtonGO = exitButton.transform.gameObject;
				// The start position is the item's editor position. The end keeps y and z and
				// takes the target x; for example, the exit button ends at x -4.52.
				Vector3 tmpVec = exitButtonGO.transform.localPosition;
				exitButtonStartPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
				exitButtonEndPos = new Vector3(exitButtonDestX, tmpVec.y, tmpVec.z);

				newGameButtonGO = newGameButton.transform.gameObject;
				tmpVec = newGameButtonGO.transform.localPosition;
				newGameButtonStartPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
				newGameButtonEndPos = new Vector3(newGameButtonDestX, tmpVec.y, tmpVec.z);
		
				// The score panel is the parent object of the score text, so the whole panel
				// slides.
				scorePanelGO = scoreST.transform.parent.gameObject;
				tmpVec = scorePanelGO.transform.localPosition;
				scorePanelGOStartPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
				scorePanelGOEndPos = new Vector3(scorePanelGODestX, tmpVec.y, tmpVec.z);
		
				clearButtonGO = clearButton.transform.gameObject;
				tmpVec = clearButtonGO.transform.localPosition;
				clearButtonStartPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
				clearButtonEndPos = new Vector3(clearButtonDestX, tmpVec.y, tmpVec.z);
						
				enterButtonGO = enterButton.transform.gameObject;
				tmpVec = enterButtonGO.transform.localPosition;
				enterButtonStartPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
				enterButtonEndPos = new Vector3(enterButtonDestX, tmpVec.y, tmpVec.z);
		
				whizzButtonGO = whizzButton.transform.gameObject;
				tmpVec = whizzButtonGO.transform.localPosition;
				whizzButtonStartPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
				whizzButtonEndPos = new Vector3(whizzButtonDestX, tmpVec.y, tmpVec.z);
						
				inAWhizz = false;
				
				statsButtonGO = statsButton.transform.gameObject;
				tmpVec = statsButtonGO.transform.localPosition;
				statsButtonStartPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
				statsButtonEndPos = new Vector3(statsButtonDestX, tmpVec.y, tmpVec.z);
		
				countdownDisplay.PlayAnim(0);
		
				//Set up dialog box object positions
				dialogBoxMode = DialogBoxMode.NewLevel;

				// Children are looked up by name. Transform.Find returns null when a name is
				// absent, and reading gameObject from that null then throws.
				dialogButtonPanelContainerGO = dialogBoxGO.transform.Find("Buttons").gameObject;
				dialogNewGameTextGO = dialogBoxGO.transform.Find("NewGameText").gameObject;
				dialogReturnMainMenuGO = dialogBoxGO.transform.Find("ReturnMainMenuText").gameObject;
				dialogInputActive = false;
		
				tmpVec = dialogBoxGO.transform.localPosition;
				DBoxRightPos = new Vector3(7.8f, tmpVec.y, tmpVec.z);
				DBoxMidPos = new Vector3(0f, tmpVec.y, tmpVec.z);
				DBoxLeftPos = new Vector3(-7.8f, tmpVec.y, tmpVec.z);
						
				// Both modes use the same panel position.
				dialogButtonPanelPositions = new Vector3[2];
				dialogButtonPanelPositions[(int)DialogBoxMode.NewLevel] = new Vector3(0.17f, -0.04f, -2f);
				dialogButtonPanelPositions[(int)DialogBoxMode.ReturnMainMenu] = new Vector3(0.17f, -0.04f, -2f);
				
				statsPopupGO = statsPopupRef.transform.gameObject;
				tmpVec = statsPopupGO.transform.localPosition;
				// The stats popup enters from x 9.3 to x -0.06 and leaves to x -9.3, keeping its
				// scene y and z.
				statsPopupRightPos = new Vector3(9.3f, tmpVec.y, tmpVec.z);
				statsPopupMidPos = new Vector3(-0.06f, tmpVec.y, tmpVec.z);
				statsPopupLeftPos = new Vector3(-9.3f, tmpVec.y, tmpVec.z);
		
				//Countdown display position
				countdownDisplayGO = countdownDisplay.transform.gameObject;
				tmpVec = countdownDisplayGO.transform.localPosition;

				countdownPositions = new Vector3[4];
				countdownPositions[0] = new Vector3(-1.12f, 1.3f, tmpVec.z);
				countdownPositions[1] = new Vector3(-1.11f, 1.3f, tmpVec.z);
				countdownPositions[2] = new Vector3(-0.97f, 1.28f, tmpVec.z);
				countdownPositions[3] = new Vector3(-1.98f, 1.31f, tmpVec.z);

				levelCompletedDisplayGO = levelCompletedDisplay.transform.gameObject;
				timesUpDisplayGO = timesUpDisplay.transform.gameObject;
				colliderBlockerGO = colliderBlocker.transform.gameObject;

				// Text fields start blank until the first word is scored.
				BlankDisplays();
		
				level = new Level(boardRef);
				// A new player record for the saved player name. Its time limit comes from the
				// saved setting.
				playersGame = new PlayersGame(SaveGame.GetPlayersName(), 1);
				playersGame.timeLimitMinutes = SaveGame.timeLimit;
		
				// SetupLevel must run before the stopwatch is built: the editor path overrides
				// timeLimitMinutes to 5, and the stopwatch reads that value below.
				SetupLevel();
				SetupBGMusic();
				statsPopupRef.Setup(gameMode, playersGame);
				
				stopWatch = new StopWatchDisplayEx(stopwatchFlashOnAS);
				// Counts down from timeLimitMinutes minutes and 0 seconds, and calls TimeUp when
				// it runs out.
				stopWatch.Setup(stopWatchST, StopWatchDisplay.WATCH_TYPE.COUNT_DOWN, playersGame.timeLimitMinutes, 0, TimeUp);
				stopWatch.SetupFlash(30, 0.2f);
				
				// The points controller reports rejected words through WordNotSubmittedSound.
				pointsAwardController.WordNotSubmittedCallBack = WordNotSubmittedSound;
				pointsAwardController.SetIndexes(10, -1, 11, 12, -1, -1);
		}
		
		/// <summary>
		/// Runs the warm-up state and advances the score counter, stopwatch and general timer once
		/// per frame. It also starts the next background track when the current one ends.
		/// </summary>
		public void Update()
		{
				base.Update();
				switch(sceneState)
				{
						case State.InitialFrame:
							InitialFrame();
							break;
				}
				
				//Update any counters
				scoreCounter.OIUpdate();
				stopWatch.OIUpdate();
				generalTimer.OIUpdate();
				
				// This is null before the intro starts music. When a track finishes, PlayNewMusic
				// picks the next one in the shuffled order.
				if(currentAudioSource != null)
				{
					if(!currentAudioSource.isPlaying)
						PlayNewMusic();
				}
		}
		
		/// <summary>
		/// Saves the high score tables when the app quits.
		/// </summary>
		public void OnApplicationQuit()
		{
				AllSave();
		}	
		
		/// <summary>
		/// Saves only on iPad, but always records the pause state for the music logic.
		/// </summary>
		public void OnApplicationPause(bool pauseStatus)
		{
				if(Globals.isIpad)
					AllSave();
				paused = pauseStatus;
		}
	
		public void OnDisable() 
		{
			DeRegisterPrime31EventListeners();
		}
	
	
		///////////////////////
		// Prime31 Events
	
	
		bool CanShowGCOnEvent()
		{
			// Game Center events may show the leaderboard only while the stats popup is up and its
			// Game Center icon is active and showing.
			return inAStats && statsPopupRef.IsGameCentreIconActiveAndShowing();
		}

		/// <summary>
		/// Completes a leaderboard request that was waiting on login. The flag is cleared after any
		/// authentication, whether or not the board was shown, so a later login opens nothing.
		/// </summary>
		private void GameCenterPlayerAuthenticated() {  
			if(showGameCentreOnReLogIn && CanShowGCOnEvent())
			{
				GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime,
																																statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr());
			}
			showGameCentreOnReLogIn = false;
		}
		
		/// <summary>
		/// A failed login drops the pending leaderboard request.
		/// </summary>
		private void GameCenterPlayerFailedToAuthenticate(string error) {
			showGameCentreOnReLogIn = false;
		}
		
		private void GameCenterPlayerLoggedOut() {
		}
	
		
		/// <summary>
		/// Runs the post that StatsFacebookButtonPress deferred for login, and only while the stats
		/// popup is up. The flag is cleared first, so a repeated login event posts nothing.
		/// </summary>
		private void FacebookLogin()
		{
			if(showFacebookRelogin && inAStats)
			{
				showFacebookRelogin = false;
				PostToFB();
			}
		}
	
		void FacebookLoginFailed( string error )
		{
			showFacebookRelogin = false;
		}
		
		private void FacebookDidLogOut()
		{
			showFacebookRelogin = false;
		}

		/// <summary>
		/// Each Facebook dialog outcome (completed, not completed or failed) returns the fader to
		/// its back depth, undoing the move made by PostToFB.
		/// </summary>
		private void FacebokDialogCompleted()
		{
			SetFaderToBack();
		}
		
		private void FacebookDialogDidntComplete()
		{
			SetFaderToBack();
		}
		
		void FacebookDialogFailed( string error )
		{
			SetFaderToBack();
		}

		////////////////////////
		//Twitter Events
		private void TwitterLogin()
		{
			// Same deferred-post pattern as Facebook: it runs after the credentials from the
			// two-field prompt lead to a login.
			if(showTwitterRelogin && inAStats)
			{
				showTwitterRelogin = false;
				PostToTwitter();
			}
		}

		/// <summary>
		/// Drops the pending tweet and shows a login failure alert.
		/// </summary>
		void TwitterLoginFailed( string error )
		{
			showTwitterRelogin = false;
			EtceteraBinding.showAlertWithTitleMessageAndButton(Globals.TW_LOGIN_FAILED_TITLE, Globals.TW_LOGIN_FAILED_MSG, Globals.TW_LOGIN_FAILED_BUTTON);
		}		
		
		/// <summary>
		/// Any Twitter request result, success or failure, clears the pending tweet.
		/// </summary>
		void TwitterRequestDidFinishEvent( object result )
		{
			showTwitterRelogin = false;
		}
	
		void TwitterRequestDidFailEvent( string error )
		{
			showTwitterRelogin = false;
		}

		
		/// <summary>
		/// Called with the two values entered in the prompt. The flag is set before login so that
		/// the TwitterLogin event knows to post.
		/// </summary>
		void TwitterCredentialsEntered( string username, string password )
		{
			showTwitterRelogin = true;
			TwitterBinding.login(username, password);
		}

		/// <summary>
		/// The alert button event is not tied to one alert, so only a button labelled TWEET posts.
		/// The Game Center alert's OK button does nothing here.
		/// </summary>
		void TwitterAlertButtonClicked( string button )
		{
			if(button.Equals("TWEET"))
			{
				TwitterBinding.postStatusUpdate(statsPopupRef.GetTwitterDescriptionText());
			}
		}
	
		
	
		/// <summary>
		/// Each handler added here needs a matching removal in DeRegisterPrime31EventListeners.
		/// Otherwise it stays attached to these static events after this controller is disabled.
		/// </summary>
		void RegisterPrime31EventListeners()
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
	
		
		void DeRegisterPrime31EventListeners()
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



		///////////////////////////////////////
		//Base Game Mode Abstract Implementations
		
		public override Level GetLevel()
		{
			return level;
		}
		
		public override void SetPlayerWordDisplay(string word)
		{
				playerWordDisplayST.Text = word;
		}
	
		//Part of the public system - called by board
		public override void WordSubmitted(WordData word, Segment[] wordSegList)
		{
				word.submitted = true; //This might seem stupid, but the wordData object can be used elsewhere
				bool isNewTopScore;
				// isNewTopScore comes back true when this word becomes the best-scoring word,
				// which updates the top word text below.
				playersGame.AddWordFound(word, out isNewTopScore); 
				statsPopupRef.SubmitWord(word); 
				
				//Display Updates
				scoreCounter.SetUpIntervalCount(scoreCounter.GetCurrentValue(), playersGame.score, 1f, 0.05f, null, null, null);
	
				if(isNewTopScore)
				{
					topScoringWordST.Text = word.word;	
				}
				numWordsFoundST.Text = playersGame.numWordsFoundSB.ToString();
	
				// Sound stuff & animations
				pointsAwardController.StartNewAnimation(word.points, 
		                      word.word,
		                     wordSegList[word.wordLen - 1].transform.TransformPoint(new Vector3(0f, 0.6f, 0f)));
				WordSubmittedSound(word.wordLen);
				
				
				//Check for level end
				if(playersGame.numWordsFound == level.numNonBannedWordsInALevel)
				{
						LevelCompleted();
				}
		}
	
		/// <summary>
		/// Places a bubble 0.6 left and 0.6 up from the last typed segment, indexed by the string
		/// length. The word is not recorded anywhere.
		/// </summary>
		public override void WordSubmitionFailedUnknownWord(string wordStr, Segment[] wordSegList)
		{
				//No board feedback available, so do a quick bubble animaton and sound
				pointsAwardController.StartNewSingleGFxAnimation(PointsAwardController.WORD_UNKNWON, 
		                                                  wordStr,
		                                                 wordSegList[wordStr.Length - 1].transform.TransformPoint(new Vector3(-0.6f, 0.6f, 0f)));
		}
	
		public override void WordSubmitionFailedRepeatedWord(string wordStr, Segment[] wordSegList)
		{
				//No board feedback available, so do a quick bubble animaton and sound
				pointsAwardController.StartNewSingleGFxAnimation(PointsAwardController.WORD_ALREADY_SUBMITTED, 
		                                                  wordStr,
		                                                 wordSegList[wordStr.Length - 1].transform.TransformPoint(new Vector3(-0.6f, 0.6f, 0f)));
		}
		
		//Part of the public system - called from board infront of board collider
		public override void DealWithSegmentClick(Segment seg)
		{
				// Tests run in a fixed order: submit, clear, redivert, shorten, start new, add
				// letter; the first match wins. Each letter action then plays a click pitched by
				// the new word length; for example, a three-letter word gives pitch 0.94.
				if(boardRef.UserWishesToSubmitWord(seg))
				{
						SubmitWord();				
				}
				else if(boardRef.UserWishesToClearWord(seg))
				{
						SegClickSound(1);
						ClearWord();				
				}
				else
				{
						// UserWishesToRedivertWord returns the segment to divert from, or null
						// when the click is not a redirect.
						Segment s;
						if((s = boardRef.UserWishesToRedivertWord(seg)) != null)
						{
							boardRef.DivertWord(s, seg);
							SegClickSound(boardRef.GetCurrentWordLength());				
						}
						else if(boardRef.UserWishesToShortenWord(seg))
						{
							boardRef.ShortenWord(seg);
							SegClickSound(boardRef.GetCurrentWordLength());				
						}
						else if(boardRef.UserWishesToStartNewWord(seg))
						{
							boardRef.StartNewWord(seg);
							SegClickSound(boardRef.GetCurrentWordLength());				
						}
						else if(boardRef.UserWishesToAddLetterToWord(seg))
						{
							boardRef.AddToWord(seg);
							SegClickSound(boardRef.GetCurrentWordLength());				
						}
				}
		}
		
		//FSM Methods. These are triggered by stuff above through systems
		
		//Called from StopWatchDisplay on its delay callback
		private void TimeUp()
		{
				// Called when the stopwatch runs out. The final score goes to Game Center first.
				// Then board input is blocked and the time-up sprite fades in from clear over 0.2
				// seconds, chaining to TimesUpFinishedOn.
				statsPopupRef.SaveFinalScoreToGameCenter();

				TimeUpSound();
				stopWatch.StopFlashing();
				SetGameInteractionStatus(false);
				timesUpDisplay.SetColor(Color.clear);
				timesUpDisplayGO.active = true;
				// Stopping any running animation on the sprite keeps an older fade from overriding
				// this one.
				EZAnimator.instance.Stop(timesUpDisplay);
				FadeSprite.Do(timesUpDisplay, 
		              EZAnimation.ANIM_MODE.To,
		              Color.white,
		              EZAnimation.linear,
		              0.2f, 
		              0f,
		                  null,
		             TimesUpFinishedOn);		

		}
		
		//Called from TimesUpDisplay anim
		private void TimesUpFinishedOn(EZAnimation anim)
		{
				// Holds the message for 3 seconds, then fades it out over 0.2 seconds and chains
				// to TimesUpFinishedOff.
				FadeSprite.Do(timesUpDisplay, 
		              EZAnimation.ANIM_MODE.To,
		              Color.clear,
		              EZAnimation.linear,
		              0.2f, 
		              3f,
		                  null,
		             TimesUpFinishedOff);		

		}

		//Called from TimesUpDisplay anim
		private void TimesUpFinishedOff(EZAnimation anim)
		{
				// Brings on the stats popup with new high scores shown, the same ending as a
				// completed level.
				SetupStatsBeforeAnimOn();
				
				//Show stats
				statsPopupRef.Activate(true, true); //show new high scores
		}
	
	
	
		// Utility Procedures
		
		
		// Initialisation Methods
		
		private void BlankDisplays()
		{
				// Clears the top word and sets the score and word count to the blank zero text.
				topScoringWordST.Text = string.Empty;
				scoreST.Text = BLANK_ZERO_STRING;
				numWordsFoundST.Text = BLANK_ZERO_STRING;
		}

		private void SetupLevel()
		{
				// Unknown mode loads level 250 through the editor path, random mode loads the next
				// saved level, and any other mode loads nothing here. The longest word length is
				// read in every case.
				switch(SaveGame.loadLevelMode)
				{
						case SaveGame.USER_WANTS_UNKNOWN:
							EditorLoadLevel(250);
							break;
						case SaveGame.USER_WANTS_RANDOM_LEVEL:
							SetupARandomLevel();	
							break;
						default:
							break;
				}	
			longestWordAvailable = level.GetLongestWordLength();
		}
	
		/// <summary>
		/// Overrides the time limit, player name and level number on the player record before
		/// loading from file.
		/// </summary>
		private void EditorLoadLevel(int levelNumToLoad)
		{
				playersGame.timeLimitMinutes = 5;
				playersGame.playersName = "EDITORTC";
				playersGame.levelNumber = levelNumToLoad;				
				level.LoadLevelFromFile(playersGame, gameMode);
		}
	
		/// <summary>
		/// Takes the next level number (SaveGame saves the advance), loads that level, then builds
		/// the game id from the player name and that number.
		/// </summary>
		private void SetupARandomLevel()
		{
				playersGame.levelNumber = SaveGame.GetNextLevelToPlayAndSave();
				level.LoadLevelFromFile(playersGame, gameMode);
				playersGame.guidStr = GarraniaGUID.GetGUID(playersGame.playersName, playersGame.levelNumber);
		}		
		
		/// <summary>
		/// Snaps all seven panel items, without animating, to their off-screen start positions
		/// (true) or on-screen end positions (false).
		/// </summary>
		private void ResetButtonPositions(bool startPositions)
		{
				if(startPositions)
				{
						exitButtonGO.transform.localPosition = exitButtonStartPos;
						scorePanelGO.transform.localPosition = scorePanelGOStartPos;
						newGameButtonGO.transform.localPosition = newGameButtonStartPos;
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
						clearButtonGO.transform.localPosition = clearButtonEndPos;
						enterButtonGO.transform.localPosition = enterButtonEndPos;
						whizzButtonGO.transform.localPosition = whizzButtonEndPos;
						statsButtonGO.transform.localPosition = statsButtonEndPos;
				}
		}
	
		/// <summary>
		/// Hides the countdown, level-complete and time-up sprites, the dialog and the stats popup.
		/// It also blocks board input until the countdown ends.
		/// </summary>
		private void SetInitialVisibilityStatuses()
		{
				countdownDisplayGO.active = false;
				levelCompletedDisplayGO.active = false;
				timesUpDisplayGO.active = false;
				SetGameInteractionStatus(false);
				HideDialogBox();
				HideStatsPopup();
		}
	
		/// <summary>
		/// With false, it activates the collider blocker over the board, disables the side buttons
		/// and detaches board input. With true, it removes the blocker and enables the buttons but
		/// calls nothing on the board.
		/// </summary>
		private void SetGameInteractionStatus(bool tf)
		{
				colliderBlockerGO.active = !tf;
				allowSideButtonInput = tf;
				if(!tf)
				{
					boardRef.DetatchBoardInput();					
				}
		}
		
		//Sets a countdown display frame and plays the correct sound
		private void SetCountdownFrame(int frameNum)
		{
				// Frame 3 plays the high sound and frames 0 to 2 the low one. The frame number
				// also picks the position from countdownPositions, so frameNum must be 0 to 3.
				if(frameNum == 3)
				{
						CountdownHighSound();		
				}
				else
				{
						CountdownLowSound();		
				}
					countdownDisplayGO.transform.localPosition = countdownPositions[frameNum];
					countdownDisplay.SetCurFrame(frameNum);	
		}
		
		//Called from OI Timer countdown callback
		private void UpdateCountdownDisplay(int count)
		{
				// A count above 1 shows frame 5 - count; for example, count 4 shows frame 1 and
				// count 2 shows frame 3 with the high sound. Counts above 5 would index below 0.
				// At count 1 or less, play starts and the countdown fades out over 0.2 seconds.
				if(count > 1)
				{
						SetCountdownFrame(5 - count);
				}
				else
				{
						//Start timer
						StartGamePlay();
						
						//Fade off
						FadeSprite.Do(countdownDisplay, 
		              EZAnimation.ANIM_MODE.To,
		              Color.clear,
		              EZAnimation.linear,
		              0.2f, 
		              0f,
		                  null,
		             HideCountdownCallBack);		
				}
		}
		
		/// <summary>
		/// Shows frame 0 at once, then starts the general timer with UpdateCountdownDisplay as its
		/// per-count callback.
		/// </summary>
		private void StartCountDownDisplay()
		{
				countdownDisplayGO.active = true;
				SetCountdownFrame(0);
				generalTimer.Setup(1f, true, 4, UpdateCountdownDisplay, null);
		}
		
		//Called from anim finished callback
		private void HideCountdownCallBack(EZAnimation anim)
		{
				// Hides the countdown sprite once its fade-out ends.
				countdownDisplayGO.active = false;
		}
		
		//This method is called from the board once the level has ended.
		public void LevelCompleted()
		{
			// Acts only while the stopwatch still has time left. It stops the stopwatch, blocks
			// input and fades in the level-complete sprite over 0.2 seconds.
			if(stopWatch.TimeStillLeft())
			{
					LevelCompletedSound();
					stopWatch.StopTimer();
					SetGameInteractionStatus(false);
			
					levelCompletedDisplay.SetColor(Color.clear);
					levelCompletedDisplayGO.active = true;
					EZAnimator.instance.Stop(levelCompletedDisplay);
			
					FadeSprite.Do(levelCompletedDisplay, 
			              EZAnimation.ANIM_MODE.To,
			              Color.white,
			              EZAnimation.linear,
			              0.2f, 
			              0f,
			                  null,
			             LevelCompletedFinishedOn);		
			}
		}
		
		//Called from LevelCompletedDisplay anim
		private void LevelCompletedFinishedOn(EZAnimation anim)
		{
				// Holds the message for 3 seconds, fades it out over 0.2 seconds, then chains to
				// LevelCompletedFinishedOff.
				FadeSprite.Do(levelCompletedDisplay, 
		              EZAnimation.ANIM_MODE.To,
		              Color.clear,
		              EZAnimation.linear,
		              0.2f, 
		              3f,
		                  null,
		             LevelCompletedFinishedOff);		

		}
		
		//Called from LevelCompletedDisplay anim
		private void LevelCompletedFinishedOff(EZAnimation anim)
		{
				// Brings on the stats popup with new high scores shown.
				SetupStatsBeforeAnimOn();
				
				//Show stats
				statsPopupRef.Activate(true, true); //show new high scores
		}
	
	
		/////////////
		//FSM state methods
		//Start scene
		
		private void StartIntroAnimation() //callback after scene load
		{
				// Runs once the loader has faded. It snaps the panel items off-screen, starts the
				// countdown, slides the items in and starts the first music track.
				ResetButtonPositions(true);
				StartCountDownDisplay();
				IntroducePanelButtons(true);
				PlayNewMusic();
		}
		
		/// <summary>
		/// Slides each item to its end position with cubic ease-out over 0.5 seconds. The delays
		/// stagger them: enter at 0, the next four at 0.2 and stats at 0.4. The score panel moves
		/// only when introduceScore is true.
		/// </summary>
		private void IntroducePanelButtons(bool introduceScore)
		{						
				if(introduceScore)
					AnimatePosition.Do(scorePanelGO, EZAnimation.ANIM_MODE.To, scorePanelGOEndPos, EZAnimation.cubicOut, scorePanelGODuration, scorePanelGODelay, null, null);
				AnimatePosition.Do(exitButtonGO, EZAnimation.ANIM_MODE.To, exitButtonEndPos, EZAnimation.cubicOut, exitButtonDuration, exitButtonDelay, null, null);
				AnimatePosition.Do(newGameButtonGO, EZAnimation.ANIM_MODE.To, newGameButtonEndPos, EZAnimation.cubicOut, newGameButtonDuration, newGameButtonDelay, null, null);
				AnimatePosition.Do(clearButtonGO, EZAnimation.ANIM_MODE.To, clearButtonEndPos, EZAnimation.cubicOut, clearButtonDuration, clearButtonDelay, null, null);
				AnimatePosition.Do(enterButtonGO, EZAnimation.ANIM_MODE.To, enterButtonEndPos, EZAnimation.cubicOut, enterButtonDuration, enterButtonDelay, null, null);
				AnimatePosition.Do(whizzButtonGO, EZAnimation.ANIM_MODE.To, whizzButtonEndPos, EZAnimation.cubicOut, whizzButtonDuration, whizzButtonDelay, null, null);
				AnimatePosition.Do(statsButtonGO, EZAnimation.ANIM_MODE.To, statsButtonEndPos, EZAnimation.cubicOut, statsButtonDuration, statsButtonDelay, null, null);
		}

		/// <summary>
		/// Slides the six buttons back to their start positions with cubic ease-in. The score panel
		/// stays where it is.
		/// </summary>
		private void RemovePanelButtons()
		{
				AnimatePosition.Do(exitButtonGO, EZAnimation.ANIM_MODE.To, exitButtonStartPos, EZAnimation.cubicIn, exitButtonDuration, exitButtonDelayOut, null, null);
				AnimatePosition.Do(newGameButtonGO, EZAnimation.ANIM_MODE.To, newGameButtonStartPos, EZAnimation.cubicIn, newGameButtonDuration, newGameButtonDelayOut, null, null);
				AnimatePosition.Do(clearButtonGO, EZAnimation.ANIM_MODE.To, clearButtonStartPos, EZAnimation.cubicIn, clearButtonDuration, clearButtonDelayOut, null, null);
				AnimatePosition.Do(enterButtonGO, EZAnimation.ANIM_MODE.To, enterButtonStartPos, EZAnimation.cubicIn, enterButtonDuration, enterButtonDelayOut, null, null);
				AnimatePosition.Do(whizzButtonGO, EZAnimation.ANIM_MODE.To, whizzButtonStartPos, EZAnimation.cubicIn, whizzButtonDuration, whizzButtonDelayOut, null, null);
				AnimatePosition.Do(statsButtonGO, EZAnimation.ANIM_MODE.To, statsButtonStartPos, EZAnimation.cubicIn, statsButtonDuration, statsButtonDelayOut, null, null);
		}
		
		/// <summary>
		/// Fades the scene loader out when one exists and starts the intro when that fade ends;
		/// otherwise it starts the intro at once.
		/// </summary>
		private void StartScene()
		{
				if(sceneLoader != null)
				{
						sceneLoader.HideLoaderFadeOut(0f, 0.2f, StartIntroAnimation);			
				}
				else
				{
						StartIntroAnimation();
				}
		}
		
		/// <summary>
		/// Counts warm-up frames down. On the frame the counter reaches 0, the wheels are
		/// randomised, a garbage collection runs and state moves to Wait, so this runs only once.
		/// StartScene is timed for one second after the load began; for example, 0.3 seconds
		/// elapsed gives a 0.7-second wait.
		/// </summary>
		private void InitialFrame()
		{
				if(--InitialFrameGameWarmUp == 0)
				{
						RandomiseWheelPositions();
						System.GC.Collect();
						sceneState = State.Wait;
						SetInitialVisibilityStatuses();
						generalTimer.Setup(1f - (Time.time - SceneLoader.loadInitTimeStamp), true, 1, null, StartScene);				
				}
		}
		
		/// <summary>
		/// Unblocks input and starts the stopwatch when the countdown ends.
		/// </summary>
		private void StartGamePlay()
		{
				SetGameInteractionStatus(true);
				stopWatch.Start();
		}
	
		//Dialog Methods
		private void HideDialogBox()
		{
			// Turns off the box and all its children, including both mode texts, so ShowDialogBox
			// turns on only the current one.
			dialogBoxGO.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Saves the high scores before leaving the scene.
		/// </summary>
		private void PrepareAndReturnToMainMenu()
		{
				AllSave();
				ReturnToMainMenu();
		}
		
		/// <summary>
		/// These slide-off callbacks run the Yes outcomes only after the box has left the screen.
		/// </summary>
		private void DialogBoxReturnToMainMenu(EZAnimation anim)
		{
				PrepareAndReturnToMainMenu();
		}
		
		private void DialogBoxReloadLevel(EZAnimation anim)
		{
				ReloadLevel();
		}
		
		/// <summary>
		/// The No outcome hides the box and resumes play, restarting the stopwatch that the button
		/// press stopped.
		/// </summary>
		private void DialogBoxNoFunction(EZAnimation anim)
		{
				HideDialogBox();
				SetGameInteractionStatus(true);
				stopWatch.Start();
		}
		
		
		/// <summary>
		/// Fades in the overlay, sets the mode and its text, and places the button panel. It then
		/// slides the box in from the right; input opens when the slide ends.
		/// </summary>
		private void ShowDialogBox(DialogBoxMode mode)
		{
				FaderOn(0f, DBoxDuration);
				SwipeOnSound();
				EZAnimator.instance.Stop(dialogBoxGO);
				dialogBoxMode = mode;
				dialogBoxGO.active = true;
				dialogButtonPanelContainerGO.SetActiveRecursively(true);
				switch(mode)
				{
						case DialogBoxMode.NewLevel:
							dialogNewGameTextGO.active = true;
							break;
						case DialogBoxMode.ReturnMainMenu:
							dialogReturnMainMenuGO.active = true;
							break;
						default:
							break;
				}
				dialogButtonPanelContainerGO.transform.localPosition = dialogButtonPanelPositions[(int)dialogBoxMode];
				dialogBoxGO.transform.localPosition = DBoxRightPos;
				AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxMidPos, EZAnimation.cubicOut, DBoxDuration, 0f, null, DialogBoxOnFinished);
		}
		
		//After the dialogue box swipes on (for any mode, this will make it interactive.
		private void DialogBoxOnFinished(EZAnimation anim)
		{
				dialogInputActive = true;
		}		
		
		/// <summary>
		/// Ignored until the slide-in finishes. Slides the box off to the left while the overlay
		/// and music fade over 0.4 seconds, and the callback then reloads or returns to the menu.
		/// Input closes here, so a second press does nothing.
		/// </summary>
		private void DialogBoxYesPressed()
		{
				if(dialogInputActive)
				{
						EZAnimator.instance.Stop(dialogBoxGO);
						SwipeOffSound();
						switch(dialogBoxMode)
						{
								case DialogBoxMode.NewLevel:
									FaderOff(0f, DBoxDuration);
									AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxReloadLevel);
									break;
								case DialogBoxMode.ReturnMainMenu:
									FaderOff(0f, DBoxDuration);
									AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxReturnToMainMenu);
									break;
								default:
									break;
						}
						FadeOffSound(DBoxDuration);
						dialogInputActive = false;
				}		
		}
		
		/// <summary>
		/// Slides the box off without fading the music. DialogBoxNoFunction resumes play when the
		/// slide ends.
		/// </summary>
		private void DialogBoxNoPressed()
		{
				if(dialogInputActive)
				{
						SwipeOffSound();
						FaderOff(0f, DBoxDuration);
						EZAnimator.instance.Stop(dialogBoxGO);
						AnimatePosition.Do(dialogBoxGO, EZAnimation.ANIM_MODE.To, DBoxLeftPos, EZAnimation.cubicIn, DBoxDuration, 0f, null, DialogBoxNoFunction);
						dialogInputActive = false;
				}		
		}
		
		/// <summary>
		/// Allowed only with side input on and time left. The stopwatch stops before the dialog
		/// appears, so time does not run while the question is open.
		/// </summary>
		private void ExitGameButtonPress()
		{
				if(allowSideButtonInput && stopWatch.TimeStillLeft())
				{
						stopWatch.StopTimer();
						ShowDialogBox(DialogBoxMode.ReturnMainMenu);					
						SetGameInteractionStatus(false);
				}
		}
		
		/// <summary>
		/// Same as the exit button, but the dialog asks about starting a new level.
		/// </summary>
		private void NewGameButtonPress()
		{
				if(allowSideButtonInput && stopWatch.TimeStillLeft())
				{
						stopWatch.StopTimer();
						ShowDialogBox(DialogBoxMode.NewLevel);					
						SetGameInteractionStatus(false);
				}
		}
	
		/// <summary>
		/// Needs at least one selected letter.
		/// </summary>
		private void ClearWordButtonPress()
		{
				if(allowSideButtonInput && stopWatch.TimeStillLeft() && boardRef.GetCurrentWordLength() > 0)
				{
						ClearWordSound();
						ClearWord();
				}
		}

		private void ClearWord()
		{
				boardRef.ClearWord();
		}
		
		/// <summary>
		/// The Enter button needs a word of at least three letters. Submits from segment clicks in
		/// DealWithSegmentClick go straight to SubmitWord without this length check.
		/// </summary>
		private void SubmitWordPress()
		{
				if(allowSideButtonInput && stopWatch.TimeStillLeft() && boardRef.GetCurrentWordLength() > 2)
				{
						SubmitWord();
				}
		}
	
		/// <summary>
		/// Passes the current word to the board only while time remains.
		/// </summary>
		private void SubmitWord()
		{
				if(stopWatch.TimeStillLeft())
				{
						boardRef.SubmitCurrentWord();
				}
		}

		/// <summary>
		/// Blocks input, resets the stop counter and spins all wheels. Input comes back in
		/// SingleWheelFinishedWhizzing.
		/// </summary>
		private void WhizzPress()
		{
				if(allowSideButtonInput && stopWatch.TimeStillLeft())
				{
					MenuSpinButtonSound();
					SetGameInteractionStatus(false);
					inAWhizz = true;
					wheelWhizCounter = 0;
					boardRef.WhizzWheels();
				}
		}
		
		//Called back from wheel through board
		public override void SingleWheelFinishedWhizzing()
		{
				// Each stopped wheel plays a sound keyed by its 0-based stop order. When the count
				// reaches Board.NUM_WHEELS, the whizz ends, and input returns only if time
				// remains.
				WheelSpinStopSound(wheelWhizCounter);
				if(++wheelWhizCounter == Board.NUM_WHEELS)
				{
					inAWhizz = false;
					if(stopWatch.TimeStillLeft())
					{
						SetGameInteractionStatus(true);
					}
				}
		}
		
		/// <summary>
		/// Shared entry to the stats popup. It blocks input, stops the stopwatch, marks stats as
		/// showing, stores the stopwatch's current seconds in the player record, then slides the
		/// popup on.
		/// </summary>
		private void SetupStatsBeforeAnimOn()
		{
				SetGameInteractionStatus(false);
				stopWatch.StopTimer();
				inAStats = true;
				playersGame.saveTime = stopWatch.GetCurrentTimeSeconds();
				AnimateStatsOn();		
		}
		
		/// <summary>
		/// Opening stats mid-game pauses play. Closing with Continue resumes it.
		/// </summary>
		private void StatsPress()
		{
				if(allowSideButtonInput && stopWatch.TimeStillLeft())
				{
						SetupStatsBeforeAnimOn();
						
						//Show stats
						statsPopupRef.Activate(false, true); //don't show new high scores
				}
		}
		
		/// <summary>
		/// Places the popup at the right, stops any running slide, moves it to the middle and fades
		/// the overlay in over 0.4 seconds.
		/// </summary>
		private void AnimateStatsOn()
		{
				SwipeOnSound();
				statsPopupGO.transform.localPosition = statsPopupRightPos;
				EZAnimator.instance.Stop(statsPopupGO);
				AnimatePosition.Do(statsPopupGO, EZAnimation.ANIM_MODE.To, statsPopupMidPos, EZAnimation.cubicOut, statsDuration, 0f, null, StatsOnAnimationFinished);
				FaderOn(0f, statsDuration);
		}
		
		/// <summary>
		/// Plays the popout sound when ShowPopout reports true, then enables the popup's buttons.
		/// Every stats button handler checks that flag.
		/// </summary>
		private void StatsOnAnimationFinished(EZAnimation anim)
		{
				if(statsPopupRef.ShowPopout())
				{
					PlayPopoutSound();
				}
				statsPopupRef.buttonsAvailable = true;
		}
		
		/// <summary>
		/// Disables the popup buttons first, so no second close can start during the slide. The
		/// overlay and the music fade only when asked.
		/// </summary>
		private void AnimateStatsOff(bool fadeOff, bool fadeSoundOff)
		{
				SwipeOffSound();
				statsPopupRef.buttonsAvailable = false;
				statsPopupGO.transform.localPosition = statsPopupMidPos;
				EZAnimator.instance.Stop(statsPopupGO);
				AnimatePosition.Do(statsPopupGO, EZAnimation.ANIM_MODE.To, statsPopupLeftPos, EZAnimation.cubicIn, statsDuration, 0f, null, StatsFinishedOff);
				
				if(fadeOff)
				{
						FaderOff(0f, statsDuration);
				}
				
				if(fadeSoundOff)
				{
				FadeOffSound(statsDuration);
				}
		}
		
		/// <summary>
		/// Continue restarts the stopwatch and input, MainMenu saves and leaves, and NewGame saves
		/// and reloads.
		/// </summary>
		private void StatsFinishedOff(EZAnimation anim)
		{
				HideStatsPopup();
				switch(statsCloseMode)
				{		
						case StatsCloseMode.Continue:
							stopWatch.Start();
							SetGameInteractionStatus(true);
							break;
						case StatsCloseMode.MainMenu:
							PrepareAndReturnToMainMenu();
							break;
						case StatsCloseMode.NewGame:
							AllSave();
							ReloadLevel();
							break;		
						default:
							break;
				}
		}
		
		private void HideStatsPopup()
		{
				statsPopupRef.Deactivate();
		}
		
		/// <summary>
		/// Continue keeps the music playing and fades only the overlay. All pending social and Game
		/// Center actions are dropped.
		/// </summary>
		private void StatsCloseButtonPress()
		{
				if(statsPopupRef.buttonsAvailable)
				{
						showTwitterRelogin = false;
						showFacebookRelogin = false;
						showGameCentreOnReLogIn = false;
					
						statsCloseMode = StatsCloseMode.Continue;
						AnimateStatsOff(true, false);					
				}
		}
		
		/// <summary>
		/// A new game fades both the overlay and the music before StatsFinishedOff reloads the
		/// level.
		/// </summary>
		private void StatsNewGameButtonPress()
		{
				if(statsPopupRef.buttonsAvailable)
				{
						showTwitterRelogin = false;
						showFacebookRelogin = false;
						showGameCentreOnReLogIn = false;
						
						statsCloseMode = StatsCloseMode.NewGame;
						AnimateStatsOff(true, true);					
				}
				
		}
		
		private void StatsMainMenuButtonPress()
		{
				if(statsPopupRef.buttonsAvailable)
				{
						showTwitterRelogin = false;
						showFacebookRelogin = false;
						showGameCentreOnReLogIn = false;
						
						statsCloseMode = StatsCloseMode.MainMenu;
						AnimateStatsOff(true, true);					
				}
		}
		
		/// <summary>
		/// When Game Center is available and the player is signed in, the leaderboard opens at
		/// once. Otherwise sign-in starts and the request waits for GameCenterPlayerAuthenticated.
		/// Without Game Center, an alert is shown.
		/// </summary>
		void StatsGameCentreButtonPress()
		{
				if(statsPopupRef.buttonsAvailable)
				{
            if(GameCenterBinding.isGameCenterAvailable())
            {
                if(GameCenterBinding.isPlayerAuthenticated())
                {
                    showGameCentreOnReLogIn = false;
                    GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime,
                                                                                 statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr());
                }
                else
                {
                    showGameCentreOnReLogIn = true;
                    GameCenterBinding.authenticateLocalPlayer();
                }
        }
				else
				{
					EtceteraBinding.showAlertWithTitleMessageAndButton(
						Globals.GC_POPUP_TITLE,
						Globals.GC_NOT_AVAIL_TEXT,
	                     "OK"
					);			
				}
				}
		}
		
		private void SetFaderToFront()
		{
				faderGO.transform.localPosition = faderFrontPosition;
		}
		
		private void SetFaderToBack()
		{
				faderGO.transform.localPosition = faderBackPosition;
		}
		
		/// <summary>
		/// Moves the fader to the front, puts the stats popup's Facebook text into the shared post
		/// table as the description, then opens the post dialog.
		/// </summary>
		private void PostToFB()
		{
			SetFaderToFront();

			// Removing first means Add always meets an absent key, even when an earlier post left
			// a description.
			Globals.faceBookPostHT.Remove("description");
			Globals.faceBookPostHT.Add("description", statsPopupRef.GetFacebookDescriptionText());
			FacebookBinding.showPostMessageDialogWithOptions(Globals.faceBookPostHT);

		}		
		
		/// <summary>
		/// Posts at once when logged in. Otherwise it starts login and sets the flag, so
		/// FacebookLogin posts afterwards.
		/// </summary>
		void StatsFacebookButtonPress()
		{
				if(statsPopupRef.buttonsAvailable)
				{
						if(FacebookBinding.isLoggedIn())
						{
								PostToFB();
						}
						else
						{
								FacebookBinding.login();
								showFacebookRelogin = true;
						}
				}
		}
	
		/// <summary>
		/// Uses the tweet composer when it is supported and the user can tweet. Otherwise it shows
		/// an alert with TWEET and CANCEL, whose TWEET button posts through
		/// TwitterAlertButtonClicked.
		/// </summary>
		void PostToTwitter()
		{
			if(TwitterBinding.isTweetSheetSupported() && TwitterBinding.canUserTweet())
			{
				TwitterBinding.showTweetComposer(statsPopupRef.GetTwitterDescriptionText(), null);
			}
			else
			{
				EtceteraBinding.showAlertWithTitleMessageAndButtons(
					Globals.TW_POPUP_TITLE,
					statsPopupRef.GetTwitterDescriptionText(),
					"TWEET",
					"CANCEL"
				);		
			}			
		}
	
		/// <summary>
		/// When not logged in, it shows a two-field prompt, and the answer reaches
		/// TwitterCredentialsEntered.
		/// </summary>
		void StatsTwitterButtonPress()
		{
			if(statsPopupRef.buttonsAvailable)
			{
					if(TwitterBinding.isLoggedIn())
					{
							PostToTwitter();
					}
					else
					{
						EtceteraBinding.showPromptWithTwoFields(
							Globals.TW_LOGIN_TITLE,
							Globals.TW_LOGIN_MSG,
							Globals.TW_LOGIN_USERNAME_TEXT,
							Globals.TW_LOGIN_PASSWORD_TEXT,
							false
						);			
					}
			}
		}
	

		
		/// <summary>
		/// Activates the overlay, stops any running fade, then fades from clear to faderOnCol with
		/// circular ease-out.
		/// </summary>
		private void FaderOn(float delay, float duration)
		{
				faderGO.active = true;
				fader.SetColor(Color.clear);
				EZAnimator.instance.Stop(fader);
				FadeSprite.Do(fader, 
		              EZAnimation.ANIM_MODE.To,
		              faderOnCol,
		              EZAnimation.circOut,
		              duration, 
		              delay,
		                  null,
		             FaderFinishedOn);		
		}
		
		/// <summary>
		/// Stops any running fade, starts from faderOnCol, fades to clear with circular ease-in and
		/// deactivates the overlay when done.
		/// </summary>
		private void FaderOff(float delay, float duration)
		{
				EZAnimator.instance.Stop(fader);
				fader.SetColor(faderOnCol);
				FadeSprite.Do(fader, 
		              EZAnimation.ANIM_MODE.To,
		              Color.clear,
		              EZAnimation.circIn,
		              duration, 
		              delay,
		                  null,
		             FaderFinishedOff);		
		}
		
		
	
		private void FaderFinishedOn(EZAnimation anim)
		{

		}
		
		private void FaderFinishedOff(EZAnimation anim)
		{
				faderGO.active = false;
		}
		
		
		////////////////////////
		//Serialisation Methods

		private void AllSave()
		{
				SaveHighScores();
		}
		
		/// <summary>
		/// Updates the popup's periodic data and saves its tables. AllSave calls this.
		/// </summary>
		private void SaveHighScores()
		{
				statsPopupRef.UpdatePeriodicData(false);
				statsPopupRef.SaveTables();
		}


		////////////////////////
		//Sound Tings
		private void FadeOffSound(float time)
		{
			// Fades the current track's volume to 0 over the given number of seconds.
			FadeAudio.Do(currentAudioSource,                        // AudioSource
			             EZAnimation.ANIM_MODE.To,                  // mode
			             0.0f,                                      // target value
			             EZAnimation.linear,                        // interpolator. use one of the EaseType members or pass your own
			             time,                                       // duration (in seconds)
			             0.0f,                                       // initial delay (in seconds)
			             null,
			             null
			);		
		}
		
		/// <summary>
		/// Pitch rises 0.03 per letter from 0.85. wordLen * 3 is integer math before the float
		/// division; for example, 5 letters give 0.85 + 15/100 = 1.0.
		/// </summary>
		public void SegClickSound(int wordLen)
		{
				segClickAS.pitch = 0.85f + wordLen * 3 / 100f;
				segClickAS.Play();
		}
		
		/// <summary>
		/// Same pitch rule as SegClickSound, plus an extra sound when the word's length equals the
		/// level's longest word length.
		/// </summary>
		public void WordSubmittedSound(int wordLen)
		{
				wordSubmittedAS.pitch = 0.85f + wordLen * 3 / 100f;
				wordSubmittedAS.Play();
				if(wordLen == longestWordAvailable)
				{
						longWordSubmittedAS.Play();
				}				
		}				
		
		public void WordNotSubmittedSound(int type)
		{
				wordNotSubmittedAS.Play();
		}

		/// <summary>
		/// Random pitch of 0.85 plus GetRandomNumber(0, 30) hundredths.
		/// </summary>
		public void MenuSpinButtonSound()
		{
				menuSpinButtonAS.pitch = 0.85f + (OIUtils.GetRandomNumber(0, 30) / 100f);
				menuSpinButtonAS.Play();
		}
		
		/// <summary>
		/// The on and off swipes play the same source.
		/// </summary>
		private void SwipeOnSound()
		{
				swipeSoundAS.Play();	
		}
		
		private void SwipeOffSound()
		{
				swipeSoundAS.Play();	
		}
		
		/// <summary>
		/// Clearing reuses the click at a one-letter pitch, 0.88.
		/// </summary>
		private void ClearWordSound()
		{
				SegClickSound(1);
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
		
		private void PlayPopoutSound()
		{
				popoutSoundAS.Play();		
		}
		
		/// <summary>
		/// Builds the order 0 to n-1, then shuffles it. Playback starts at slot 0.
		/// </summary>
		private void SetupBGMusic()
		{
				//Set up tracks
				bgMusicOrderArray = new int[bgMusicArray.Length];
				for(int i = 0; i < bgMusicOrderArray.Length; ++i)
				{
						bgMusicArray[i].ignoreListenerVolume = true;
						bgMusicOrderArray[i] = i;
				}
				OIUtils.RandomiseArray(bgMusicOrderArray);
				bgMusicIndex = 0;
		}				
		
		/// <summary>
		/// Does nothing while paused. Otherwise it plays the track at the current shuffled slot,
		/// then advances with wraparound; for example, with 3 tracks the index goes 0, 1, 2, 0.
		/// </summary>
		private void PlayNewMusic()
		{
				if(paused)
					return;
			
				currentAudioSource = bgMusicArray[bgMusicOrderArray[bgMusicIndex]];
				OISound.PlayBGMusic(currentAudioSource, true);
				if(++bgMusicIndex == bgMusicArray.Length)
				{
						bgMusicIndex = 0;
				}
		}						
}
