/*
 * Runs the game's main menu scene in Unity. It slides the game-mode tiles, title, background and
 * option buttons on and off with EZ tweens, and routes clicks to a name keyboard, a stats popup, a
 * preferences popup, or a large dialog used for exit, resume and time-limit choices. Most
 * transitions are chained: a click clears menuItemInputAllowed and stores the next step in
 * FunctionAfterOptionsAnimOut or FunctionAfterDialogAnimOut, and the completion callback of the
 * last outgoing tween invokes it. Each panel reopens its own input only when its on-screen tween
 * completes. Update runs a frame-count warm-up before the intro, ticks the shared timer and reads
 * the physical keyboard. Static social-platform events, registered in Awake and removed in
 * OnDisable, refresh the prefs buttons.
 */
using UnityEngine;
using System.Text;

public class MainMenuController : MonoBehaviour {
	#region anim constants
	/// <summary>
	/// Tile layout: DestY is the resting y each mode tile tweens to. Delay is its start delay on
	/// the first intro, and DelayRe is the shorter delay used when the menu is brought back after a
	/// popup. TCMenuDelayRe also serves as a timing value for the scene-loader calls and for the
	/// outgoing stagger in AnimateOutMenuOptions.
	/// </summary>
	private const float BGMenuDestY = -0.68f;
	private const float BGMenuDelay = 0.4f;
	private const float BGMenuDelayRe = 0.0f;
	private const float BGMenuDuration = 1.0f;
	
	private const float TCMenuDestY = -1.04f;
	private const float TCMenuDelay = 0.6f;
	private const float TCMenuDelayRe = 0.2f;
	private const float TCMenuDuration = 1.0f;
	
	private const float FMLMenuDestY = -0.68f;
	private const float FMLMenuDelay = 0.8f;
	private const float FMLMenuDelayRe = 0.4f;
	private const float FMLMenuDuration = 1.0f;
	
	private const float WFMenuDestY = -0.46f;
	private const float WFMenuDelay = 1.0f;
	private const float WFMenuDelayRe = 0.6f;
	private const float WFMenuDuration = 1.0f;
	
	/// <summary>
	/// The title, background, grass layers and button panel keep their editor x and z and only
	/// tween their y, between the editor position and these destinations.
	/// </summary>
	private const float titleDestY = 3.70f;
	private const float titleDelay = 0.0f;
	private const float titleDuration = 0.5f;
	
	private const float backgroundDestY = -1.74f;
	private const float backgroundDelay = 0.0f;
	private const float backgroundDuration = 1.5f;
	
	private const float foreGrassDestY = -3.31f;
	private const float foreGrassDelay = 0.8f;
	private const float foreGrassDuration = 1.5f;
	
	private const float grassHillDestY = -1.83f;
	private const float grassHillDelay = 0.8f;
	private const float grassHillDuration = 1.5f;
	
	private const float buttonPanelDestY = -3.50f;
	private const float buttonPanelDelay = 1.6f;
	/// <summary>
	/// Panel delay used when returning from a popup, 0.6 s sooner than the 1.6 s used on the first
	/// intro.
	/// </summary>
	private const float buttonPanelDelayReIntroduce = 1.0f;
	private const float buttonPanelDuration = 0.6f;
	
	/// <summary>
	/// The keyboard's top and bottom halves park off screen at these x values on opposite sides and
	/// meet at 0; the bottom half's offsets are slightly wider.
	/// </summary>
	private const float keyboardTopXLeft = -9.6f;
	private const float keyboardTopXMid = 0.0f;
	private const float keyboardTopXRight = 9.6f;
	
	private const float keyboardBotXLeft = -9.9f;
	private const float keyboardBotXMid = 0.0f;
	private const float keyboardBotXRight = 9.9f;

	private const float keyboardDuration = 0.4f;
	#endregion
	/// <summary>
	/// Capacity of the name keyboard. It sizes the entry boxes, the char buffer and the cursor x
	/// table, so all three must change together.
	/// </summary>
	public const int NUM_CHARS_NAME = 10;
	
	public GameObject timeChallenge;
	public GameObject brainGame;
	public GameObject wordFinder;		
	public GameObject followMyLead;
	
	public GameObject whizzWordsTitle;
	
	public GameObject background;
	public GameObject backdrop;
	public GameObject foreGrass;	
	public GameObject grassHill;
	
	public GameObject buttonPanel;
	public GameObject tapNameButtonGO;
	public GameObject clickNameButtonGO;
	public GameObject deviceNameButtonGO;
	
	public GameObject exitButtonGO;
	public GameObject rulesButtonGO;
	public GameObject scoresButtonGO;		
	public GameObject optionsButtonGO;
	
	public AudioSource backgroundAudioSource;
	
	/// <summary>
	/// Label inside whichever name button survives Awake's platform choice; SetWelcomeMessage
	/// writes to it.
	/// </summary>
	private SpriteText welcomeST;
	
	//board section
	public GameObject largeDialogBoxGO;
	public GameObject largeDialogSelectTimeContiner;
	public GameObject largeDialogExitContainer;
	public GameObject largeDialogResumeContainer;
	
	/// <summary>
	/// Background child of the large dialog. It is reactivated on each show because hiding the
	/// dialog deactivates it recursively.
	/// </summary>
	private GameObject		largeDialogBoxBGGO;
	
	public OIStringScrollControl 			timeLimitSelectorControl;
	public UIButton returnButton;
	private GameObject						returnButtonGO;
	#region large board consts
	/// <summary>
	/// The large dialog enters at the right x, rests at the middle and leaves to the left, so it
	/// always exits on the side opposite its entry.
	/// </summary>
	private const float largeDialogBoxLeftXPosition = -7.87f;
	private const float largeDialogBoxMidXPosition = 0;
	private const float largeDialogBoxRightXPosition = 7.87f;
	
	public enum LargeDialogBoxMode
	{
		Exit,
		SelectTimeLimit,
		ResumeGame,
		
		Len,
	}
	#endregion

	private Vector3 largeDialogBoxLeftPos;
	private Vector3 largeDialogBoxMidPos;
	private Vector3 largeDialogBoxRightPos;
	
	/// <summary>
	/// Mode of the dialog currently shown. SendOffLargeDialog reads it to decide whether the return
	/// button must also slide away.
	/// </summary>
	private LargeDialogBoxMode largeDialogBoxMode;

	/// <summary>
	/// The return button slides 0.65 units vertically between these two points: y -3.55 on screen
	/// and -4.2 off screen.
	/// </summary>
	private Vector3 returnButtonOnScreen;
	private Vector3 returnButtonOffScreen;
	
	//prefs section
	public Preferences 						prefPopupRef;
	private GameObject						prefPopupGO;
	public GameObject						prefControlsContinerGO;
	
	public GameObject						prefClearScoresContainerGO;
	public GameObject						prefClearScoresButtonGO;
	public GameObject						prefClearLocalScoresButtonGO;
	public GameObject						prefClearScoresButtonMasterGO;
	public GameObject						prefFullScreenContainerGO;
	
	public GameObject						prefAreYouSureTextGO;
	public GameObject						prefHighScoresClearedTextGO;
	public GameObject						prefYNButtonContainerGO;
	
	public GameObject 						prefSocialMediaContainerGO;
	public GameObject						prefMusicSliderGO;
	public GameObject						prefSoundFXSliderGO;
	public GameObject						prefGCButtonGO;
	public GameObject						prefFBButtonGO;
	public GameObject						prefTwitterButtonGO;
	/// <summary>
	/// Social status labels and icons. Awake looks them up only on iPad, so on other platforms they
	/// stay unassigned.
	/// </summary>
	private SpriteText 						prefGCText;
	private PackedSprite					prefGCLoggedInGraphic;
	private SpriteText 						prefFBText;
	private PackedSprite					prefFBLoggedInGraphic;
	private SpriteText 						prefTwitterText;
	private PackedSprite					prefTwitterLoggedInGraphic;
	//stats section
	public StatsPopup 						statsPopupRef;
	private GameObject						statsPopupGO;
	
	//no prefs or stats consts needed as they have been configured in the editor in the prefabs
	private Vector3 statsRightPos;
	private Vector3 statsMidPos;
	private Vector3 statsLeftPos;
	
	/// <summary>
	/// The prefs and stats popups follow the same right-to-middle-to-left path as the large dialog;
	/// Awake fills these from each popup's editor y and z.
	/// </summary>
	private Vector3 prefRightPos;
	private Vector3 prefMidPos;
	private Vector3 prefLeftPos;
	private float prefDuration;
	/// <summary>
	/// False while the prefs popup is moving or closed. Every prefs button handler checks it, so
	/// taps during a tween are ignored.
	/// </summary>
	private bool prefInteractionAllowed;	
	
	private float statsDuration;
	/// <summary>
	/// Same guard for the stats popup, set only when its entry tween completes.
	/// </summary>
	private bool statsInteractionAllowed;	
	
	//Sound section
	public AudioSource 						swipeSoundAS;
	public AudioSource						keyPressAS;
	
	public AudioSource						gameModePopupAS;
	public AudioSource						gameModeOffAS;
	
	public AudioSource 						clearHighScoresAS;
	public AudioSource						popoutSoundAS;
	
	//backdrop
	private BackdropController backdropControllerScript;	
	
	/// <summary>
	/// Start positions are each object's editor placement and serve as the off-screen point. End
	/// positions copy x and z and take the matching DestY constant.
	/// </summary>
	private Vector3 BGStartPos;
	private Vector3 BGEndPos;
	
	private Vector3 TCStartPos;
	private Vector3 TCEndPos;
	
	private Vector3 FMLStartPos;
	private Vector3 FMLEndPos;
	
	private Vector3 WFStartPos;
	private Vector3 WFEndPos;
	
	private Vector3 titleStartPos;
	private Vector3 titleEndPos;
	
	private Vector3 backgroundStartPos;
	private Vector3 backgroundEndPos;
	
	private Vector3 foreGrassStartPos;
	private Vector3 foreGrassEndPos;
	
	private Vector3 grassHillStartPos;
	private Vector3 grassHillEndPos;
	
	private Vector3 buttonPanelStartPos;
	private Vector3 buttonPanelEndPos;
	
	private GameObject splashScreenGO;
	private SceneLoader sceneLoader;				//released after use - its been made last man stand level
	
	//keyboard
	private Vector3 keyboardTopLeftPos;
	private Vector3 keyboardTopMidPos;
	private Vector3 keyboardTopRightPos;
	
	private Vector3 keyboardBotLeftPos;
	private Vector3 keyboardBotMidPos;
	private Vector3 keyboardBotRightPos;
	
	public GameObject keyboardGO;
	private GameObject keyboardTopGO;
	private GameObject keyboardBottomGO;
	/// <summary>
	/// Keyboard state: one sprite per name slot, the characters typed so far, and the slot the next
	/// key writes to.
	/// </summary>
	private PackedSprite[] keyboardEntryBoxes;
	private StringBuilder keyboardNameSB;
	private int keyboardInsertIndex;
	private PackedSprite keyboardCursorPS;
	private GameObject keyboardCursorGO;
	/// <summary>
	/// Fixed-size buffer of typed characters. ClearKeyboardName refills it with spaces, so slots
	/// past the insert index hold spaces.
	/// </summary>
	private char[] keyboardNameChars;
	
	/// <summary>
	/// Cursor x for each slot, spaced 0.83 units apart starting at -3.80; for example, slot 4 sits
	/// at -0.48.
	/// </summary>
	private static float[] keyboardCursorXPos = new float[NUM_CHARS_NAME] {-3.80f,-2.97f,-2.14f,-1.31f,-0.48f,0.35f,1.18f,2.01f,2.84f,3.67f};
	
	/// <summary>
	/// Shared timer ticked from Update. It handles the delayed scene start and later the name
	/// cursor blink, and KeyPressedEnter stops it.
	/// </summary>
	private OITimer generalTimer;
	
	/// <summary>
	/// Input gates for the menu tiles and option buttons, the name keyboard, the large dialog's
	/// buttons, and its return button. Each is cleared when its owner starts a transition and set
	/// again by a completion callback.
	/// </summary>
	private bool 							menuItemInputAllowed;
	private bool 							keyboardInputAllowed;
	private bool							largeDialogInputActive;
	private bool 							returnButtonInputAllowed;
	
	/// <summary>
	/// Set when the stats Game Center button triggers authentication, so that a successful login
	/// opens the leaderboard the player asked for.
	/// </summary>
	private bool showGameCentreOnReLogIn;
	
	/// <summary>
	/// Track which popup is open. inPrefs lets social callbacks refresh the prefs buttons only
	/// while they are visible, and inStats gates the post-login leaderboard.
	/// </summary>
	private bool inStats;
	private bool inPrefs;
	
	private State sceneState;
	
	public enum AlertType
	{
		LogoutTwitterConfirmation,
		LogoutFacebookConfirmation,
		GameCenterNotAvailableConfirmation,
		Unknown
	}
	/// <summary>
	/// Identifies which native alert is open, because every alert button reports through one shared
	/// event to WarningCallback.
	/// </summary>
	private AlertType alertType = AlertType.Unknown;
	
	/// <summary>
	/// Frames left before the intro may start; InitialFrame counts this down.
	/// </summary>
	private int InitialFrameGameWarmUp = Globals.INIT_FRAME_WARMUP;
	//start section
	private EZAnimation.CompletionDelegate FunctionAfterDialogAnimOut;
	private EZAnimation.CompletionDelegate FunctionAfterOptionsAnimOut;
	
	/// <summary>
	/// Update acts only in InitialFrame. Once the warm-up ends the state becomes DoNothing and
	/// stays there.
	/// </summary>
	private enum State
	{
		InitialFrame,
		DoNothing
	}
	
	/// <summary>
	/// Picks the platform's controls, caches child references and tween endpoints from the editor
	/// positions, and hides every panel. It then loads the last player and applies volumes and the
	/// welcome text.
	/// </summary>
	private void Awake()
	{
		RegisterPrime31EventListeners();
		
		// On iPad the tap name button and the local clear-scores button are kept and the others
		// destroyed. Later code reaches the kept ones only through deviceNameButtonGO and
		// prefClearScoresButtonMasterGO.
		if(Globals.isIpad)
		{
			// ipad
			deviceNameButtonGO = tapNameButtonGO;
			Destroy(clickNameButtonGO);
			
			prefClearScoresButtonMasterGO = prefClearLocalScoresButtonGO;
			Destroy(prefClearScoresButtonGO);
			
			Destroy(exitButtonGO);
			
			// center all buttons
			Vector3 offSet = new Vector3(1.58f, 0f, 0f);
			
			// With the exit button gone, the remaining three buttons move 1.58 units right to
			// re-centre the row.
			optionsButtonGO.transform.localPosition += offSet;
			scoresButtonGO.transform.localPosition += offSet;
			rulesButtonGO.transform.localPosition += offSet;
			
			// Each social button has a status text child and a status graphic child. Animation 0
			// is started here, and the prefs update methods later pick frame 0 for logged in and
			// frame 1 for logged out or unavailable.
			prefGCText = prefGCButtonGO.transform.FindChild("LoggedInStatusText").GetComponent<SpriteText>();
			prefGCLoggedInGraphic = prefGCButtonGO.transform.FindChild("LoggedInStatusGraphic").gameObject.GetComponent<PackedSprite>();
			prefGCLoggedInGraphic.PlayAnim(0);
			
			prefFBText = prefFBButtonGO.transform.FindChild("LoggedInStatusText").GetComponent<SpriteText>();
			prefFBLoggedInGraphic = prefFBButtonGO.transform.FindChild("LoggedInStatusGraphic").gameObject.GetComponent<PackedSprite>();
			prefFBLoggedInGraphic.PlayAnim(0);
			
			prefTwitterText = prefTwitterButtonGO.transform.FindChild("LoggedInStatusText").GetComponent<SpriteText>();
			prefTwitterLoggedInGraphic = prefTwitterButtonGO.transform.FindChild("LoggedInStatusGraphic").gameObject.GetComponent<PackedSprite>();
			prefTwitterLoggedInGraphic.PlayAnim(0);
		}
		else
		{
			// android / PC / Mac
			deviceNameButtonGO = clickNameButtonGO;
			// Android, PC and Mac keep the click name button, the full clear-scores button and the
			// exit button.
			Destroy(tapNameButtonGO);
			
			prefClearScoresButtonMasterGO = prefClearScoresButtonGO;
			Destroy(prefClearLocalScoresButtonGO);
		}
		
		welcomeST = deviceNameButtonGO.transform.GetComponentInChildren<SpriteText>();
		
		backdropControllerScript = backdrop.GetComponent<BackdropController>();
		
		// Cached while the dialog is still active; ShowLargeDialogBox reactivates it by this
		// reference after recursive hides.
		largeDialogBoxBGGO = largeDialogBoxGO.transform.FindChild("LargeGreenDialog").gameObject;
		
		//get game mode object positions
		Vector3 pos = brainGame.transform.localPosition;
		// Endpoints are captured here, before any tween moves the objects, so the editor layout
		// defines the off-screen start of each slide.
		BGStartPos = new Vector3(pos.x,pos.y,pos.z);
		BGEndPos = new Vector3(pos.x,BGMenuDestY,pos.z);
		
		pos = timeChallenge.transform.localPosition;
		TCStartPos = new Vector3(pos.x,pos.y,pos.z);
		TCEndPos = new Vector3(pos.x,TCMenuDestY,pos.z);
		
		pos = followMyLead.transform.localPosition;
		FMLStartPos = new Vector3(pos.x,pos.y,pos.z);
		FMLEndPos = new Vector3(pos.x,FMLMenuDestY,pos.z);
		
		pos = wordFinder.transform.localPosition;
		WFStartPos = new Vector3(pos.x,pos.y,pos.z);
		WFEndPos = new Vector3(pos.x,WFMenuDestY,pos.z);
		
		//get title positions
		pos = whizzWordsTitle.transform.localPosition;
		titleStartPos = new Vector3(pos.x,pos.y,pos.z);
		titleEndPos = new Vector3(pos.x,titleDestY,pos.z);

		//background positions
		pos = background.transform.localPosition;
		backgroundStartPos = new Vector3(pos.x,pos.y,pos.z);
		backgroundEndPos = new Vector3(pos.x,backgroundDestY,pos.z);

		pos = foreGrass.transform.localPosition;
		foreGrassStartPos = new Vector3(pos.x,pos.y,pos.z);
		foreGrassEndPos = new Vector3(pos.x,foreGrassDestY,pos.z);
		
		pos = grassHill.transform.localPosition;
		grassHillStartPos = new Vector3(pos.x,pos.y,pos.z);
		grassHillEndPos = new Vector3(pos.x,grassHillDestY,pos.z);
		
		//button panel position
		pos = buttonPanel.transform.localPosition;
		buttonPanelStartPos = new Vector3(pos.x,pos.y,pos.z);
		buttonPanelEndPos = new Vector3(pos.x,buttonPanelDestY,pos.z);
		
		returnButtonGO = returnButton.transform.gameObject;
		pos = returnButtonGO.transform.localPosition;
		// Hidden until a time-limit or resume dialog shows it.
		returnButtonOnScreen = new Vector3(4.8f,-3.55f,pos.z);
		returnButtonOffScreen = new Vector3(4.8f,-4.2f,pos.z);
		returnButtonGO.active = false;
		
		prefPopupGO = prefPopupRef.transform.gameObject;
		pos = prefPopupGO.transform.localPosition;
		// The prefs popup enters from x 9.3, rests at 0.06 and leaves to -9.3, keeping its editor
		// y and z.
		prefRightPos = new Vector3(9.3f,pos.y,pos.z);
		prefMidPos = new Vector3(0.06f,pos.y,pos.z);
		prefLeftPos = new Vector3(-9.3f,pos.y,pos.z);
		prefDuration = 0.4f;
		prefInteractionAllowed = false;
		
		//scores
		pos = largeDialogBoxGO.transform.localPosition;
		largeDialogBoxLeftPos = new Vector3(largeDialogBoxLeftXPosition,pos.y,pos.z);
		largeDialogBoxMidPos = new Vector3(largeDialogBoxMidXPosition,pos.y,pos.z);
		largeDialogBoxRightPos = new Vector3(largeDialogBoxRightXPosition,pos.y,pos.z);
		
		statsPopupGO = statsPopupRef.transform.gameObject;
		pos = statsPopupGO.transform.localPosition;
		statsRightPos = new Vector3(9.2f,pos.y,pos.z);
		statsMidPos = new Vector3(0.0f,pos.y,pos.z);
		statsLeftPos = new Vector3(-9.2f,pos.y,pos.z);
		statsDuration = 0.4f;
		statsInteractionAllowed = false;
		
		sceneState = State.InitialFrame;
		
		// The splash object from loading supplies the SceneLoader used for fades. Without it, the
		// menu falls back to direct SceneLoader.LoadLevel calls and starts immediately.
		splashScreenGO = GameObject.Find("LoadingPS");
		
		if(splashScreenGO != null)
			sceneLoader = splashScreenGO.GetComponent<SceneLoader>();	//last man stands for release
		else
			Debug.Log("Main menu - could not find scene loader script");

		// Keyboard children are found before the keyboard is hidden. The dialog, tiles and popups
		// then start inactive until their own show methods activate them.
		SetupKeyboard();
		SetKeyboardVisibility(false);
		
		largeDialogBoxGO.SetActiveRecursively(false);		
		
		brainGame.SetActiveRecursively(false);
		timeChallenge.SetActiveRecursively(false);
		followMyLead.SetActiveRecursively(false);
		wordFinder.SetActiveRecursively(false);
		
		generalTimer = new OITimer();
		
		// The last player must be loaded before ApplyPlayersPreferences and SetWelcomeMessage read
		// its volumes and name. Passing false leaves the current screen mode untouched at startup.
		SaveGame.EnsureLastPlayerFromFileLoaded();
		
		ApplyPlayersPreferences(false);
		SetWelcomeMessage();
		
		// Any click on the full-screen checkbox simply toggles the mode; the selected flag passed
		// to the callback is not consulted.
		prefPopupRef.checkBoxRef.userClickCallBack = FullScreenClickCallback;
		
		prefPopupGO.SetActiveRecursively(false);
		statsPopupGO.SetActiveRecursively(false);
		
		// Unity then plays the menu music without scaling it by AudioListener.volume.
		backgroundAudioSource.ignoreListenerVolume = true;
	}
	
	public void Update()
	{
		switch(sceneState)
		{
		case State.InitialFrame:
			InitialFrame();
			break;
		case State.DoNothing:
			break;
		}	
		
		// While the name keyboard takes input, physical keys type the name. Otherwise Shift+Escape
		// quits, and F toggles full screen and resyncs the prefs checkbox so it matches the new mode.
		if(keyboardInputAllowed)
			PhysicalKeyboardInputHandler();
		else if(Input.GetKey(KeyCode.LeftShift))
		{
			// Shift+Escape quits directly, bypassing the exit dialog.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
		}
		else if(Input.GetKeyDown(KeyCode.F))
		{
			ResolutionController.ToggleFullScreen(true);
			
			prefPopupRef.checkBoxRef.SetState(ResolutionController.screenFullScreen,false,true);
		}
		// The timer advances only here, so both the delayed start and the cursor blink depend on
		// Update running.
		generalTimer.OIUpdate();
	}
	
	public void OnDisable()
	{
		DeRegisterPrime31EventListeners();
	}
	#region GC FBand TW methods
	/// <summary>
	/// True only while the stats popup is open and showing its Game Center icon.
	/// </summary>
	private bool CanShowGCOnEvent()
	{
		return inStats && statsPopupRef.IsGameCentreIconActiveAndShowing();
	}
	
	/// <summary>
	/// Fires after any Game Center login. It opens the All Time leaderboard for the current stats
	/// tab only if the login came from the stats button and stats is still showing, then clears the
	/// request either way.
	/// </summary>
	private void MainMenuGameCenterPlayerAuthenticated()
	{
		if(showGameCentreOnReLogIn && CanShowGCOnEvent() )
		{
			GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime,statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr());
		}
		
		UpdateGameCenterButtonIfNeeded();
		showGameCentreOnReLogIn = false;
	}
	

    /// <summary>
    /// A failed login also clears the pending leaderboard request, so a later successful login
    /// started elsewhere does not open it.
    /// </summary>
    private void MainMenuGameCenterPlayerFailedToAuthenticate(string error)
    {	
		UpdateGameCenterButtonIfNeeded();
		showGameCentreOnReLogIn = false;
    }
	

    private void MainMenuGameCenterPlayerLoggedOut()
    {	
		UpdateGameCenterButtonIfNeeded();
    }
	

    /// <summary>
    /// Every Facebook event just refreshes the prefs button, which reads the login state and the
    /// cached user name itself.
    /// </summary>
    private void MainMenuFacebookLogin()
    {
		UpdateFacebookButtonIfNeeded();
    }
	

    private void MainMenuFacebookLoginFailed(string error)
    {
		UpdateFacebookButtonIfNeeded();
    }
	

    private void MainMenuFacebookDidLogoutEvent()
    {
		UpdateFacebookButtonIfNeeded();
    }
	

    private void MainMenuReceivedUsername(string username)
    {
		UpdateFacebookButtonIfNeeded();
    }
	

    private void MainMenuReceivedUsernameFailed(string error)
    {
		UpdateFacebookButtonIfNeeded();
    }
	
	private void TwitterLogin()
	{
		UpdateTwitterButtonIfNeeded();	
	}


	/// <summary>
	/// alertType is set to Unknown so that WarningCallback ignores the button press on this failure
	/// alert.
	/// </summary>
	private void TwitterLoginFailed( string error )
	{
		UpdateTwitterButtonIfNeeded();
		alertType = AlertType.Unknown;
		EtceteraBinding.showAlertWithTitleMessageAndButton( Globals.TW_LOGIN_FAILED_TITLE, Globals.TW_LOGIN_FAILED_MSG, Globals.TW_LOGIN_FAILED_BUTTON );
	}

	
	private void TwitterRequestDidFinishEvent(object result)
	{
		UpdateTwitterButtonIfNeeded();
	}
	

	private void TwitterRequestDidFailEvent(string error)
	{
		UpdateTwitterButtonIfNeeded();
	}
	
	
	/// <summary>
	/// Receives the two-field prompt opened by PrefsTwitterButtonPress and starts the login; the
	/// outcome reaches TwitterLogin or TwitterLoginFailed.
	/// </summary>
	private void TwitterCredentialsEntered( string username, string password )
	{
		TwitterBinding.login(username, password);
	}
	

	/// <summary>
	/// Handles every native alert button. The stored alertType tells which alert it was, and the
	/// button text must equal the confirm label for a logout to go ahead. Only the Twitter path
	/// refreshes its button here; the Facebook button is left to MainMenuFacebookDidLogoutEvent.
	/// </summary>
	private void WarningCallback( string buttonText )
	{
		switch(alertType)
		{
		case AlertType.GameCenterNotAvailableConfirmation: 
			break;
		case AlertType.LogoutFacebookConfirmation:
			if(buttonText.Equals(Globals.FB_LOGOUT_BUT_CONFIRM))
			{
				FacebookBinding.logout();
			}
			break;
		case AlertType.LogoutTwitterConfirmation:
			if(buttonText.Equals(Globals.TW_LOGOUT_BUT_CONFIRM))
			{
				TwitterBinding.logout();
				UpdateTwitterButtonIfNeeded();
			}				
			break;
		}
	}
	#endregion
	
	/// <summary>
	/// Subscribes to static manager events. Each handler added here needs a matching removal in
	/// DeRegisterPrime31EventListeners, or the static event keeps referencing this controller after
	/// OnDisable.
	/// </summary>
	private void RegisterPrime31EventListeners()
	{
		EtceteraManager.alertButtonClicked += WarningCallback;
		EtceteraManager.twoFieldPromptTextEntered += TwitterCredentialsEntered;
		GameCenterManager.playerAuthenticated += MainMenuGameCenterPlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate += MainMenuGameCenterPlayerFailedToAuthenticate;
		
		GameCenterManager.playerLoggedOut += MainMenuGameCenterPlayerLoggedOut;
		
		SocialNetworkingManager.facebookLogin += MainMenuFacebookLogin;
		SocialNetworkingManager.facebookLoginFailed += MainMenuFacebookLoginFailed;
		SocialNetworkingManager.facebookDidLogoutEvent += MainMenuFacebookDidLogoutEvent;
		SocialNetworkingManager.facebookReceivedUsername += MainMenuReceivedUsername;
		SocialNetworkingManager.facebookUsernameRequestFailed += MainMenuReceivedUsernameFailed;

		SocialNetworkingManager.twitterLogin += TwitterLogin;
		SocialNetworkingManager.twitterLoginFailed += TwitterLoginFailed;
		SocialNetworkingManager.twitterRequestDidFinishEvent += TwitterRequestDidFinishEvent;
		SocialNetworkingManager.twitterRequestDidFailEvent += TwitterRequestDidFailEvent;
	}
	
	private void DeRegisterPrime31EventListeners()
	{
		EtceteraManager.alertButtonClicked -= WarningCallback;
		EtceteraManager.twoFieldPromptTextEntered -= TwitterCredentialsEntered;
		GameCenterManager.playerAuthenticated -= MainMenuGameCenterPlayerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate -= MainMenuGameCenterPlayerFailedToAuthenticate;
		
		GameCenterManager.playerLoggedOut -= MainMenuGameCenterPlayerLoggedOut;
		
		SocialNetworkingManager.facebookLogin -= MainMenuFacebookLogin;
		SocialNetworkingManager.facebookLoginFailed -= MainMenuFacebookLoginFailed;
		SocialNetworkingManager.facebookDidLogoutEvent -= MainMenuFacebookDidLogoutEvent;
		SocialNetworkingManager.facebookReceivedUsername -= MainMenuReceivedUsername;
		SocialNetworkingManager.facebookUsernameRequestFailed -= MainMenuReceivedUsernameFailed;

		SocialNetworkingManager.twitterLogin -= TwitterLogin;
		SocialNetworkingManager.twitterLoginFailed -= TwitterLoginFailed;
		SocialNetworkingManager.twitterRequestDidFinishEvent -= TwitterRequestDidFinishEvent;
		SocialNetworkingManager.twitterRequestDidFailEvent -= TwitterRequestDidFailEvent;
	}
	
	/// <summary>
	/// With a loader present, the intro starts from its fade-out callback; otherwise it starts at
	/// once.
	/// </summary>
	private void StartScene()
	{
		if(sceneLoader != null)		
			sceneLoader.HideLoaderFadeOut(0.0f,TCMenuDelayRe,StartIntroAnimation);
		else
			StartIntroAnimation();
	}
	
	/// <summary>
	/// Pre-decrements the counter each frame. For example, with a warm-up value of 3, frames one
	/// and two only count down; frame three collects garbage, switches to DoNothing and schedules
	/// the start.
	/// </summary>
	private void InitialFrame()
	{
		if(--InitialFrameGameWarmUp == 0)
		{
			System.GC.Collect();
			
			sceneState = State.DoNothing;
			
			// The delay places the start 1.1 s after SceneLoader.loadInitTimeStamp. If 0.4 s have
			// passed since then, the timer waits 1.0 - 0.4 + 0.1 = 0.7 s before handing over to
			// StartScene.
			if(sceneLoader != null)
				generalTimer.Setup(1.0f - (Time.time - SceneLoader.loadInitTimeStamp) + 0.1f,true,1,null,StartScene);
			else
				StartScene();
		}
	}
	
	/// <summary>
	/// Fades the menu music to zero over 0.7 s; called before each scene change or quit.
	/// </summary>
	private void FadeOffBGMusic()
	{
		FadeAudio.Do(backgroundAudioSource, EZAnimation.ANIM_MODE.To,0.0f,EZAnimation.linear,0.7f,0.0f,null,null);
	}
	
	/// <summary>
	/// Loads the scene for whatever mode SaveGame.gameMode holds. The tile, resume and play paths
	/// all share it and set gameMode, loadLevelMode or timeLimit beforehand.
	/// </summary>
	public void LoadGameModeAnimFinished(EZAnimation anim)
	{
		SceneLoader.Scenes loadType = SceneLoader.ConvertGameModeToScene(SaveGame.gameMode);
		
		if(sceneLoader != null)
			sceneLoader.LoadSceneBlendOn(0.0f,TCMenuDelayRe,loadType,null);
		else
			SceneLoader.LoadLevel(loadType);
	}
	
	private void BringOnBGBoardOptions(EZAnimation anim)
	{
		ShowLargeDialogBox(LargeDialogBoxMode.ResumeGame);
	}

	/// <summary>
	/// Cancels a time-limit or resume dialog without loading. LargeDialogOffFinishedDontQuit
	/// restores the tiles and buttons; the title was never removed for these dialogs.
	/// </summary>
	private void ReturnButtonPressed()
	{
		if(returnButtonInputAllowed)
		{
			returnButtonInputAllowed = false;
			largeDialogInputActive = false;
			FunctionAfterDialogAnimOut = LargeDialogOffFinishedDontQuit;
			SendOffLargeDialog(false);			
		}
	}
	
	private void BringOnTCBoardOptions(EZAnimation anim)
	{
		ShowLargeDialogBox(LargeDialogBoxMode.SelectTimeLimit);
	}
	
	private void BringOnWFBoardOptions(EZAnimation anim)
	{
		ShowLargeDialogBox(LargeDialogBoxMode.SelectTimeLimit);
	}
	
	private void BringOnFMLBoardOptions(EZAnimation anim)
	{
		ShowLargeDialogBox(LargeDialogBoxMode.SelectTimeLimit);
	}
	
	/// <summary>
	/// Builds the label as the prefix followed by the stored player name.
	/// </summary>
	private void SetWelcomeMessage()
	{
		StringBuilder sb = new StringBuilder(20);
		sb.Append("WELCOME ");
		sb.Append(SaveGame.GetPlayersName());
		
		welcomeST.Text = sb.ToString();
		
		SaveGame.CheckSaveAvailable(); // refresh - used if name has changed and calls are from sub scenes that initiate save game objects per scene.
	}
	
	#region keyboard	
	/// <summary>
	/// Caches the slot sprites, the cursor, and three x positions for each keyboard half. Slot i
	/// maps to the child Character_(i+1), so index 0 is Character_1. It is called once from Awake,
	/// before the keyboard is hidden.
	/// </summary>
	private void SetupKeyboard()
	{
		keyboardNameSB = new StringBuilder(NUM_CHARS_NAME);
		keyboardNameChars = new char[NUM_CHARS_NAME];
		
		keyboardInsertIndex = 0;
		
		keyboardTopGO = keyboardGO.transform.FindChild("KeyboardTop").gameObject;
		keyboardBottomGO = keyboardGO.transform.FindChild("KeyboardBack").gameObject;
		
		keyboardEntryBoxes = new PackedSprite[NUM_CHARS_NAME];
		
		for(int i = 0; i < NUM_CHARS_NAME; ++ i)
		{			
			keyboardEntryBoxes[i] = keyboardTopGO.transform.FindChild("NameDisplay/Character_" + (i + 1)).gameObject.GetComponent<PackedSprite>();
			keyboardEntryBoxes[i].PlayAnim(0);
			keyboardEntryBoxes[i].Hide(true);
		}
		
		keyboardCursorGO = keyboardTopGO.transform.FindChild("NameDisplay/Cursor").gameObject;
		keyboardCursorPS = keyboardCursorGO.GetComponent<PackedSprite>();
		
		//positions
		Vector3 pos = keyboardTopGO.transform.localPosition;
		
		keyboardTopLeftPos = new Vector3(keyboardTopXLeft,pos.y,pos.z);
		keyboardTopMidPos = new Vector3(keyboardTopXMid,pos.y,pos.z);
		keyboardTopRightPos = new Vector3(keyboardTopXRight,pos.y,pos.z);
		
		pos = keyboardBottomGO.transform.localPosition;
		
		keyboardBotLeftPos = new Vector3(keyboardBotXLeft,pos.y,pos.z);
		keyboardBotMidPos = new Vector3(keyboardBotXMid,pos.y,pos.z);
		keyboardBotRightPos = new Vector3(keyboardBotXRight,pos.y,pos.z);		
	}
	
	private void SetKeyboardVisibility(bool visible)
	{
		keyboardGO.SetActiveRecursively(visible);		
	}
	
	/// <summary>
	/// Resets every slot to a hidden space and puts the cursor back at slot 0; keyboardNameSB is
	/// not touched.
	/// </summary>
	private void ClearKeyboardName()
	{
		keyboardInsertIndex = 0;
		
		for(int i = 0; i < NUM_CHARS_NAME; ++ i )
		{
			keyboardNameChars[i] = ' ';
			keyboardEntryBoxes[i].Hide(true);
		}
		
		SetKeyboardCursorToPos(0);
	}
	
	/// <summary>
	/// Moves the cursor to the x for slot pos taken from keyboardCursorXPos, keeping its y and
	/// forcing z to 0. pos must be in the range 0 to 9.
	/// </summary>
	private void SetKeyboardCursorToPos(int pos)
	{
		keyboardCursorGO.transform.localPosition = new Vector3(keyboardCursorXPos[pos],keyboardCursorGO.transform.localPosition.y,0.0f);
	}
	
	/// <summary>
	/// Writes one character at the insert slot and advances. A space is dropped at the start or
	/// after another space, so a name cannot begin with a space or contain two in a row. A space
	/// hides the slot; a letter shows frame letter - 'A', so 'C' shows frame 2.
	/// </summary>
	private void AddLetterToName(char letter,bool playSound)
	{
		if(playSound)
			KeyDownSound();
		
		if(letter==' ')
		{
			if(keyboardInsertIndex==0)
				return;
			
			if(keyboardNameChars[keyboardInsertIndex-1]==' ')
				return;
		}
		
		if(letter==' ')
		{
			keyboardEntryBoxes[keyboardInsertIndex].Hide(true);			
		}
		else
		{
			keyboardEntryBoxes[keyboardInsertIndex].SetCurFrame(letter-'A');
			keyboardEntryBoxes[keyboardInsertIndex].Hide(false);			
		}
		
		keyboardNameChars[keyboardInsertIndex] = letter;
		
		// At the last slot the index stays at 9, so further letters overwrite the tenth character
		// instead of running past the buffer.
		if(++keyboardInsertIndex == NUM_CHARS_NAME)
			--keyboardInsertIndex;
		
		SetKeyboardCursorToPos(keyboardInsertIndex);
	}
	
	/// <summary>
	/// Runs after the menu has slid out. It refills the slots from the saved name without key
	/// sounds, parks the two halves on opposite sides and slides them to the middle. Input opens
	/// only when the bottom half's tween completes.
	/// </summary>
	private void BringOnKeyboard(EZAnimation anim)
	{
		ClearKeyboardName();
		
		string name = SaveGame.GetPlayersName();
		
		for(int i = 0; i < name.Length; ++ i)
		{
			AddLetterToName(name[i],false);
		}
		
		keyboardTopGO.transform.localPosition = keyboardTopLeftPos;
		keyboardBottomGO.transform.localPosition = keyboardBotRightPos;
		
		SetKeyboardVisibility(true);
		
		SwipeOnSound();
		
		AnimatePosition.Do(	keyboardTopGO,EZAnimation.ANIM_MODE.To,keyboardTopMidPos,EZAnimation.cubicOut,keyboardDuration,0.0f,null,null);
		AnimatePosition.Do(	keyboardBottomGO,EZAnimation.ANIM_MODE.To,keyboardBotMidPos,EZAnimation.cubicOut,keyboardDuration,0.0f,null,KeyboardOnScreenFinsihed);
		
		// Starts the 0.5 s cursor blink on the shared timer; KeyPressedEnter stops it.
		generalTimer.Setup(0.5f,true,-1,CursorRepeatFunction,null);
	}
	
	private void KeyboardOnScreenFinsihed(EZAnimation anim)
	{
		keyboardInputAllowed = true;	
	}
	
	/// <summary>
	/// Flips the cursor's visibility on each timer tick.
	/// </summary>
	private void CursorRepeatFunction(int i)
	{
		keyboardCursorPS.Hide(!keyboardCursorPS.IsHidden());
	}
	
	/// <summary>
	/// Each half leaves toward the side opposite its entry; the bottom half's completion restores
	/// the menu.
	/// </summary>
	private void MoveOffKeyboard()
	{
		SwipeOffSound();
		
		AnimatePosition.Do(	keyboardTopGO,EZAnimation.ANIM_MODE.To,keyboardTopRightPos,EZAnimation.cubicIn,keyboardDuration,0.0f,null,null);
		AnimatePosition.Do(	keyboardBottomGO,EZAnimation.ANIM_MODE.To,keyboardBotLeftPos,EZAnimation.cubicIn,keyboardDuration,0.0f,null,KeyboardFinishedMovingOff);
	}
	
	/// <summary>
	/// Brings the tiles, title and option buttons back using the shorter re-entry delays.
	/// </summary>
	private void KeyboardFinishedMovingOff(EZAnimation anim)
	{
		menuItemInputAllowed = true;
		
		SetKeyboardVisibility(false);
		
		BringInGameModes(true);
		
		BringInTitle();
		
		BringInOptionButtons(buttonPanelDelayReIntroduce);
	}
	
	/// <summary>
	/// On-screen key handlers. Each adds its letter only while keyboardInputAllowed is set, so taps
	/// during the slide in or out do nothing.
	/// </summary>
	public void KeyPressedA()
	{
		if(keyboardInputAllowed)
			AddLetterToName('A',true);
	}
	
	public void KeyPressedB()
	{
		if(keyboardInputAllowed)
			AddLetterToName('B',true);
	}
	
	public void KeyPressedC()
	{
		if(keyboardInputAllowed)
			AddLetterToName('C',true);
	}
	
	public void KeyPressedD()
	{
		if(keyboardInputAllowed)
			AddLetterToName('D',true);
	}
	
	public void KeyPressedE()
	{
		if(keyboardInputAllowed)
			AddLetterToName('E',true);
	}
	
	public void KeyPressedF()
	{
		if(keyboardInputAllowed)
			AddLetterToName('F',true);
	}
	
	public void KeyPressedG()
	{
		if(keyboardInputAllowed)
			AddLetterToName('G',true);
	}
	
	public void KeyPressedH()
	{
		if(keyboardInputAllowed)
			AddLetterToName('H',true);
	}
	
	public void KeyPressedI()
	{
		if(keyboardInputAllowed)
			AddLetterToName('I',true);
	}
	
	public void KeyPressedJ()
	{
		if(keyboardInputAllowed)
			AddLetterToName('J',true);
	}
	
	public void KeyPressedK()
	{
		if(keyboardInputAllowed)
			AddLetterToName('K',true);
	}
	
	public void KeyPressedL()
	{
		if(keyboardInputAllowed)
			AddLetterToName('L',true);
	}
	
	public void KeyPressedM()
	{
		if(keyboardInputAllowed)
			AddLetterToName('M',true);
	}
	
	public void KeyPressedN()
	{
		if(keyboardInputAllowed)
			AddLetterToName('N',true);
	}
	
	public void KeyPressedO()
	{
		if(keyboardInputAllowed)
			AddLetterToName('O',true);
	}
	
	public void KeyPressedP()
	{
		if(keyboardInputAllowed)
			AddLetterToName('P',true);
	}
	
	public void KeyPressedQ()
	{
		if(keyboardInputAllowed)
			AddLetterToName('Q',true);
	}
	
	public void KeyPressedR()
	{
		if(keyboardInputAllowed)
			AddLetterToName('R',true);
	}
	
	public void KeyPressedS()
	{
		if(keyboardInputAllowed)
			AddLetterToName('S',true);
	}
	
	public void KeyPressedT()
	{
		if(keyboardInputAllowed)
			AddLetterToName('T',true);
	}
	
	public void KeyPressedU()
	{
		if(keyboardInputAllowed)
			AddLetterToName('U',true);
	}
	
	public void KeyPressedV()
	{
		if(keyboardInputAllowed)
			AddLetterToName('V',true);
	}
	
	public void KeyPressedW()
	{
		if(keyboardInputAllowed)
			AddLetterToName('W',true);
	}
	
	public void KeyPressedX()
	{
		if(keyboardInputAllowed)
			AddLetterToName('X',true);
	}
	
	public void KeyPressedY()
	{
		if(keyboardInputAllowed)
			AddLetterToName('Y',true);
	}
	
	public void KeyPressedZ()
	{
		if(keyboardInputAllowed)
			AddLetterToName('Z',true);
	}
	
	public void KeyPressedSpace()
	{
		if(keyboardInputAllowed)
			AddLetterToName(' ',true);
	}
	
	/// <summary>
	/// Clear wipes the whole name rather than one character. Backspace and Delete on a physical
	/// keyboard route here too.
	/// </summary>
	public void KeyPressedClear()
	{
		if(keyboardInputAllowed)
		{
			KeyDownSound();
			ClearKeyboardName();
		}
	}
	
	/// <summary>
	/// Called from Update only while keyboard input is allowed. Every key pressed this frame is
	/// applied in order: A to Z, then Space, then clear, then Enter.
	/// </summary>
	private void PhysicalKeyboardInputHandler()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			AddLetterToName('A',true);
		}
		
		if(Input.GetKeyDown(KeyCode.B))
		{
			AddLetterToName('B',true);
		}
		
		if(Input.GetKeyDown(KeyCode.C))
		{
			AddLetterToName('C',true);
		}
		
		if(Input.GetKeyDown(KeyCode.D))
		{
			AddLetterToName('D',true);
		}
		
		if(Input.GetKeyDown(KeyCode.E))
		{
			AddLetterToName('E',true);
		}
		
		if(Input.GetKeyDown(KeyCode.F))
		{
			AddLetterToName('F',true);
		}
		
		if(Input.GetKeyDown(KeyCode.G))
		{
			AddLetterToName('G',true);
		}
		
		if(Input.GetKeyDown(KeyCode.H))
		{
			AddLetterToName('H',true);
		}
		
		if(Input.GetKeyDown(KeyCode.I))
		{
			AddLetterToName('I',true);
		}
		
		if(Input.GetKeyDown(KeyCode.J))
		{
			AddLetterToName('J',true);
		}
		
		if(Input.GetKeyDown(KeyCode.K))
		{
			AddLetterToName('K',true);
		}
		
		if(Input.GetKeyDown(KeyCode.L))
		{
			AddLetterToName('L',true);
		}
		
		if(Input.GetKeyDown(KeyCode.M))
		{
			AddLetterToName('M',true);
		}
		
		if(Input.GetKeyDown(KeyCode.N))
		{
			AddLetterToName('N',true);
		}
		
		if(Input.GetKeyDown(KeyCode.O))
		{
			AddLetterToName('O',true);
		}
		
		if(Input.GetKeyDown(KeyCode.P))
		{
			AddLetterToName('P',true);
		}
		
		if(Input.GetKeyDown(KeyCode.Q))
		{
			AddLetterToName('Q',true);
		}
		
		if(Input.GetKeyDown(KeyCode.R))
		{
			AddLetterToName('R',true);
		}
		
		if(Input.GetKeyDown(KeyCode.S))
		{
			AddLetterToName('S',true);
		}
		
		if(Input.GetKeyDown(KeyCode.T))
		{
			AddLetterToName('T',true);
		}
		
		if(Input.GetKeyDown(KeyCode.U))
		{
			AddLetterToName('U',true);
		}
		
		if(Input.GetKeyDown(KeyCode.V))
		{
			AddLetterToName('V',true);
		}
		
		if(Input.GetKeyDown(KeyCode.W))
		{
			AddLetterToName('W',true);
		}
		
		if(Input.GetKeyDown(KeyCode.X))
		{
			AddLetterToName('X',true);
		}
		
		if(Input.GetKeyDown(KeyCode.Y))
		{
			AddLetterToName('Y',true);
		}
		
		if(Input.GetKeyDown(KeyCode.Z))
		{
			AddLetterToName('Z',true);
		}
	
		if(Input.GetKeyDown(KeyCode.Space))
		{
			AddLetterToName(' ',true);
		}
		
		if(Input.GetKeyDown(KeyCode.Backspace))
		{
			KeyPressedClear();
		}
		
		if(Input.GetKeyDown(KeyCode.Delete))
		{
			KeyPressedClear();
		}
		
		if(Input.GetKeyDown(KeyCode.Return))
		{
			KeyPressedEnter();
		}
	}
	
	/// <summary>
	/// Confirms the name. It closes input first so repeat presses are ignored, stops the blink,
	/// then rebuilds the name from slots 0 to keyboardInsertIndex inclusive and trims trailing
	/// spaces.
	/// </summary>
	public void KeyPressedEnter()
	{
		if(keyboardInputAllowed)
		{
			KeyDownSound();
			keyboardInputAllowed = false;
			
			generalTimer.Stop();
			
			keyboardNameSB.Length = 0;
			
			// Including the insert slot keeps the tenth letter when all slots are full and the
			// index stays at 9; otherwise that slot holds a space. For example, BOB leaves the
			// index at 3, so the loop reads B, O, B and a space, which trims to BOB.
			for(int i = 0; i < keyboardInsertIndex + 1; ++ i)
			{
				keyboardNameSB.Append(keyboardNameChars[i]);
			}

			string name = keyboardNameSB.ToString().TrimEnd();
			
			// Typing DELETEALL empties the save directory, clears the high-score display and
			// stores the name PLAYER instead.
			if(name.Equals("DELETEALL"))
			{
				OIUtils.DeleteAllFilesInDirectory(Pathing.garraniaSaveDir);
				statsPopupRef.ClearAllHighScoreShowData();
				name = "PLAYER";
			}
			
			// A name change switches the active player. Their existing prefs file is applied,
			// including screen mode; when no file exists yet, SavePlayersPreferences is called
			// instead.
			if(SaveGame.SetPlayersName(name))
			{//only when player changes name - need to take effect, so reload existing prefs
				
				if(SaveGame.PrefFilesExists())
					ApplyPlayersPreferences(true);
				else
					SaveGame.SavePlayersPreferences();
			}
			
			SetWelcomeMessage();
			
			MoveOffKeyboard();
		}
	}
	
	//name button pressed
	public void NameChangeOptionButtonPressed()
	{
		// The title slides away too, because the keyboard takes over the screen.
		if(menuItemInputAllowed)
		{
			menuItemInputAllowed = false;
			
			FunctionAfterOptionsAnimOut = BringOnKeyboard;
			AnimateOutMenuOptions(true);
		}
	}
	#endregion
	
	#region button click section
	//brain game
	public void BrainGameClick()
	{
		// With a save available, the resume dialog appears while the title stays. Otherwise a
		// random level loads straight away, with the music fading and the title leaving.
		if(menuItemInputAllowed)
		{
			SaveGame.gameMode = BaseGameModeController.GameMode.BrainGame;
			
			menuItemInputAllowed = false;
			
			if(SaveGame.saveAvailable)
			{
				FunctionAfterOptionsAnimOut = BringOnBGBoardOptions;
				AnimateOutMenuOptions(false);
			}
			else
			{
				SaveGame.loadLevelMode = SaveGame.USER_WANTS_RANDOM_LEVEL;
				FadeOffBGMusic();
				
				FunctionAfterOptionsAnimOut = LoadGameModeAnimFinished;
				AnimateOutMenuOptions(true);
			}
		}
	}
	
	//time challenge
	public void TimeChallengeClick()
	{
		// Time Challenge, Follow My Lead and Word Finder all lead to the time-limit dialog with
		// the title kept on screen; the chosen limit is read when Play is pressed.
		if(menuItemInputAllowed)
		{
			SaveGame.loadLevelMode = SaveGame.USER_WANTS_RANDOM_LEVEL;
			SaveGame.gameMode = BaseGameModeController.GameMode.TimeChallenge;
		
			menuItemInputAllowed = false;
			
			FunctionAfterOptionsAnimOut = BringOnTCBoardOptions;
			AnimateOutMenuOptions(false);
		}
	}
	
	//follow my lead
	public void FollowMyLeadClick()
	{
		if(menuItemInputAllowed)
		{
			SaveGame.loadLevelMode = SaveGame.USER_WANTS_RANDOM_LEVEL;
			SaveGame.gameMode = BaseGameModeController.GameMode.FollowMyLead;
		
			menuItemInputAllowed = false;
			
			FunctionAfterOptionsAnimOut = BringOnFMLBoardOptions;
			AnimateOutMenuOptions(false);
		}
	}
	
	//word finder
	public void WordFinderClick()
	{
		if(menuItemInputAllowed)
		{
			SaveGame.loadLevelMode = SaveGame.USER_WANTS_RANDOM_LEVEL;
			
			SaveGame.gameMode = BaseGameModeController.GameMode.WordFinder;
		
			menuItemInputAllowed = false;
			
			FunctionAfterOptionsAnimOut = BringOnWFBoardOptions;
			AnimateOutMenuOptions(false);
		}
	}
	#endregion
	#region bring in and out menu options
	/// <summary>
	/// Snaps each tile back to its start, activates it and tweens it with an elastic ease to its
	/// resting y. reIntroduce picks delays 0.4 s shorter: 0.0 to 0.6 s instead of 0.4 to 1.0 s.
	/// PlayGameModePopSound sits in the callback slot just before the completion slot on each of
	/// the four tweens.
	/// </summary>
	private void BringInGameModes(bool reIntroduce)
	{
		brainGame.transform.localPosition = BGStartPos;
		timeChallenge.transform.localPosition = TCStartPos;
		followMyLead.transform.localPosition = FMLStartPos;
		wordFinder.transform.localPosition = WFStartPos;
		
		//enable game objects		
		brainGame.SetActiveRecursively(true);
		timeChallenge.SetActiveRecursively(true);
		followMyLead.SetActiveRecursively(true);
		wordFinder.SetActiveRecursively(true);
		
		if(reIntroduce)
		{
			AnimatePosition.Do(	timeChallenge,EZAnimation.ANIM_MODE.To,TCEndPos,EZAnimation.elasticOut,TCMenuDuration,TCMenuDelayRe,PlayGameModePopSound,null);
			AnimatePosition.Do(	brainGame,EZAnimation.ANIM_MODE.To,BGEndPos,EZAnimation.elasticOut,BGMenuDuration,BGMenuDelayRe,PlayGameModePopSound,null);
			AnimatePosition.Do(	followMyLead,EZAnimation.ANIM_MODE.To,FMLEndPos,EZAnimation.elasticOut,FMLMenuDuration,FMLMenuDelayRe,PlayGameModePopSound,null);
			AnimatePosition.Do(	wordFinder,EZAnimation.ANIM_MODE.To,WFEndPos,EZAnimation.elasticOut,WFMenuDuration,WFMenuDelayRe,PlayGameModePopSound,null);
		}
		else
		{
			AnimatePosition.Do(	timeChallenge,EZAnimation.ANIM_MODE.To,TCEndPos,EZAnimation.elasticOut,TCMenuDuration,TCMenuDelay,PlayGameModePopSound,null);
			AnimatePosition.Do(	brainGame,EZAnimation.ANIM_MODE.To,BGEndPos,EZAnimation.elasticOut,BGMenuDuration,BGMenuDelay,PlayGameModePopSound,null);
			AnimatePosition.Do(	followMyLead,EZAnimation.ANIM_MODE.To,FMLEndPos,EZAnimation.elasticOut,FMLMenuDuration,FMLMenuDelay,PlayGameModePopSound,null);
			AnimatePosition.Do(	wordFinder,EZAnimation.ANIM_MODE.To,WFEndPos,EZAnimation.elasticOut,WFMenuDuration,WFMenuDelay,PlayGameModePopSound,null);		
		}
	}
	
	/// <summary>
	/// The title is activated before moving, because TitleFinishedOff deactivates it after it
	/// slides off.
	/// </summary>
	private void BringInTitle()
	{
		whizzWordsTitle.active = true;
		whizzWordsTitle.transform.localPosition = titleStartPos;
		AnimatePosition.Do(	whizzWordsTitle,EZAnimation.ANIM_MODE.To,titleEndPos,EZAnimation.cubicOut,titleDuration,titleDelay,null,null);
	}
	
	private void HideButtonPanel()
	{
		buttonPanel.SetActiveRecursively(false);
	}
	
	private void ShowButtonPanel()
	{
		buttonPanel.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Reactivates the panel that ButtonPanelOffAnim hid and slides it up from its start position
	/// after the given delay.
	/// </summary>
	private void BringInOptionButtons(float delay)
	{
		ShowButtonPanel();
		buttonPanel.transform.localPosition = buttonPanelStartPos;
		AnimatePosition.Do(	buttonPanel,EZAnimation.ANIM_MODE.To,buttonPanelEndPos,EZAnimation.cubicOut,buttonPanelDuration,delay,null,null);		
	}
	
	private void BringInBackground()
	{
		background.transform.localPosition = backgroundStartPos;
		AnimatePosition.Do(	background,EZAnimation.ANIM_MODE.To,backgroundEndPos,EZAnimation.cubicOut,backgroundDuration,backgroundDelay,null,null);
		
		foreGrass.transform.localPosition = foreGrassStartPos;
		AnimatePosition.Do(	foreGrass,EZAnimation.ANIM_MODE.To,foreGrassEndPos,EZAnimation.cubicOut,foreGrassDuration,foreGrassDelay,null,null);
		
		grassHill.transform.localPosition = grassHillStartPos;
		AnimatePosition.Do(	grassHill,EZAnimation.ANIM_MODE.To,grassHillEndPos,EZAnimation.cubicOut,grassHillDuration,grassHillDelay,null,null);
	}
	
	/// <summary>
	/// First intro. Input opens at once, so tiles can be clicked while still moving in. The panel
	/// uses the 1.6 s delay, the background and grass slide in, the backdrop starts rotating and
	/// the music begins.
	/// </summary>
	private void StartIntroAnimation()
	{
		menuItemInputAllowed = true;

		BringInGameModes(false);
		
		BringInTitle();
		
		BringInOptionButtons(buttonPanelDelay);

		BringInBackground();
		
		backdropControllerScript.rotate = true;		
		
		OISound.PlayBGMusic(backgroundAudioSource,false);
	}
	
	/// <summary>
	/// Slides all four tiles back, each over 0.5 s, with delays of 0, 0.2, 0.4 and 0.6 s. Word
	/// Finder therefore finishes last at 1.1 s, and its callback runs FunctionAfterOptionsAnimOut.
	/// The panel's pending tween is stopped first because it may still be entering. Passing
	/// animateOffTitle as false keeps the title for dialogs.
	/// </summary>
	private void AnimateOutMenuOptions(bool animateOffTitle)
	{
		PlayGameModeOffSound();
		
		AnimatePosition.Do(brainGame, EZAnimation.ANIM_MODE.To, BGStartPos, EZAnimation.cubicIn, 0.5f, 0.0f, null, BrainGameOffFinished);
		AnimatePosition.Do(timeChallenge, EZAnimation.ANIM_MODE.To, TCStartPos, EZAnimation.cubicIn, 0.5f, TCMenuDelayRe, null, TimeChallengeOffFinished);
		AnimatePosition.Do(followMyLead, EZAnimation.ANIM_MODE.To, FMLStartPos, EZAnimation.cubicIn, 0.5f, 0.4f, null, FollowMyLeadOffFinished);
		AnimatePosition.Do(wordFinder, EZAnimation.ANIM_MODE.To, WFStartPos, EZAnimation.cubicIn, 0.5f, 0.6f, null, WordFinderOffFinished);
		
		EZAnimator.instance.Stop(buttonPanel);				
		AnimatePosition.Do(buttonPanel,EZAnimation.ANIM_MODE.To,buttonPanelStartPos, EZAnimation.cubicIn,0.5f,0.0f,null,ButtonPanelOffAnim);
		
		if(animateOffTitle)
		{
			AnimatePosition.Do(whizzWordsTitle,EZAnimation.ANIM_MODE.To,titleStartPos,EZAnimation.cubicIn,titleDuration,0.0f,null,TitleFinishedOff);
		}
	}
	
	private void ButtonPanelOffAnim(EZAnimation anim)
	{
		HideButtonPanel();
	}
	private void TitleFinishedOff(EZAnimation anim)
	{
		whizzWordsTitle.active = false;
	}

	private void BrainGameOffFinished(EZAnimation anim)
	{
		brainGame.SetActiveRecursively(false);
	}
	
	private void TimeChallengeOffFinished(EZAnimation anim)
	{
		timeChallenge.SetActiveRecursively(false);
	}
	
	private void FollowMyLeadOffFinished(EZAnimation anim)
	{
		followMyLead.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Last of the four tiles to finish, so it hands off to the step stored by the click handler.
	/// </summary>
	private void WordFinderOffFinished(EZAnimation anim)
	{
		wordFinder.SetActiveRecursively(false);
		FunctionAfterOptionsAnimOut(null);
	}
	#endregion
	#region rules
	/// <summary>
	/// Rules leaves the menu entirely: the title goes off, the music fades, and then the Rules
	/// scene loads.
	/// </summary>
	private void RulesClick()
	{
		if(menuItemInputAllowed)
		{
			menuItemInputAllowed = false;
			
			FunctionAfterOptionsAnimOut = LoadRulesScene;
			AnimateOutMenuOptions(true);
			FadeOffBGMusic();
		}		
	}
	
	private void LoadRulesScene(EZAnimation anim)
	{
		if(sceneLoader != null)			
			sceneLoader.LoadSceneBlendOn(0.0f,TCMenuDelayRe,SceneLoader.Scenes.Rules,null);			
		else
			SceneLoader.LoadLevel(SceneLoader.Scenes.Rules);
	}
	#endregion
	#region score
	/// <summary>
	/// inStats is set before the slide so the Game Center handlers know stats is open.
	/// </summary>
	private void StatsPopupClick()
	{				
		if(menuItemInputAllowed)
		{
			inStats = true;
			
			menuItemInputAllowed = false;
			statsInteractionAllowed = false;
			FunctionAfterOptionsAnimOut = BringOnStatsPopup;
			AnimateOutMenuOptions(true);
		}		
	}
	
	/// <summary>
	/// Runs after the menu has gone. It places the popup at the right, activates it, stops any
	/// tween still on it and slides it to the middle.
	/// </summary>
	private void BringOnStatsPopup(EZAnimation anim)
	{	
		SwipeOnSound();
		
		statsPopupGO.transform.localPosition = statsRightPos;
		statsPopupRef.Activate(false,false);

		EZAnimator.instance.Stop(statsPopupGO);
		AnimatePosition.Do(	statsPopupGO,EZAnimation.ANIM_MODE.To,statsMidPos,EZAnimation.cubicOut,statsDuration,0.0f,null,StatsOntoScreenFinished);
	}	
	
	/// <summary>
	/// A popout sound plays only when the popup reports that it showed one; interaction opens
	/// afterward.
	/// </summary>
	private void StatsOntoScreenFinished(EZAnimation anim)
	{
		if(statsPopupRef.ShowPopout())
			PlayPopoutSound();
		
		statsInteractionAllowed = true;
	}
	
	/// <summary>
	/// Closing clears any pending Game Center request, so a late login does not open the
	/// leaderboard over the menu.
	/// </summary>
	private void StatsCloseButtonClicked()
	{
		if(statsInteractionAllowed)
		{
			showGameCentreOnReLogIn = false;
			statsInteractionAllowed = false;
			SendOffStatsScreen();
		}
	}
	
	/// <summary>
	/// Does nothing when Game Center is unavailable. An unauthenticated tap starts login and leaves
	/// opening the leaderboard to MainMenuGameCenterPlayerAuthenticated.
	/// </summary>
	private void StatsGameCentreButtonClicked()
	{
		if(statsInteractionAllowed && GameCenterBinding.isGameCenterAvailable())
		{
			if(GameCenterBinding.isPlayerAuthenticated())
			{
				showGameCentreOnReLogIn = false;
				GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime,statsPopupRef.GetCurrentHighScoreTabeGameCentreIDStr());
			}
			else
			{
				showGameCentreOnReLogIn = true;
				GameCenterBinding.authenticateLocalPlayer();
			}
		}
	}
	
	private void SendOffStatsScreen()
	{
		SwipeOnSound();
		
		EZAnimator.instance.Stop(statsPopupGO);
		AnimatePosition.Do(	statsPopupGO,EZAnimation.ANIM_MODE.To,statsLeftPos,EZAnimation.cubicIn,statsDuration,0.0f,null,StatsOffScreenFinished);		
	}
	
	/// <summary>
	/// Restores the menu the same way as the prefs exit, using the shorter re-entry delays.
	/// </summary>
	private void StatsOffScreenFinished(EZAnimation anim)
	{
		inStats = false;
		menuItemInputAllowed = true;
		statsPopupGO.SetActiveRecursively(false);
		
		BringInGameModes(true);
		BringInTitle();
		BringInOptionButtons(buttonPanelDelayReIntroduce);		
	}
	#endregion
	#region prefs
	/// <summary>
	/// Logged in shows frame 0 and the player alias. Otherwise it shows frame 1 with LOGGED OUT, or
	/// UNAVAILABLE when Game Center is missing.
	/// </summary>
	private void PrefsUpdateGameCenterButton()
	{	
		if(GameCenterBinding.isGameCenterAvailable())
		{
			if(GameCenterBinding.isPlayerAuthenticated())
			{
				prefGCLoggedInGraphic.SetCurFrame(0);
				prefGCText.Text = GameCenterBinding.playerAlias();
			}
			else
			{
				prefGCLoggedInGraphic.SetCurFrame(1);
				prefGCText.Text = "LOGGED OUT";
			}
		}
		else
		{
			prefGCLoggedInGraphic.SetCurFrame(1);
			prefGCText.Text = "UNAVAILABLE";
		}
	}
	
	/// <summary>
	/// Social callbacks go through these IfNeeded wrappers, which update the buttons only while the
	/// prefs popup is open.
	/// </summary>
	private void UpdateGameCenterButtonIfNeeded()
	{
		if(inPrefs)
		{
			PrefsUpdateGameCenterButton();
		}
	}
	
	/// <summary>
	/// A logged-in player only gets an informational alert with alertType Unknown, so its button
	/// changes nothing. A logged-out player starts authentication, and the authentication handlers
	/// refresh the button.
	/// </summary>
	private void PrefsGameCenterButtonPress()
	{
		if(prefInteractionAllowed)
		{	
			if(GameCenterBinding.isGameCenterAvailable())
			{	
				if( GameCenterBinding.isPlayerAuthenticated() )
				{
					
					alertType = AlertType.Unknown;
					EtceteraBinding.showAlertWithTitleMessageAndButton( "GAME CENTER", "To log out or log in as another user please use the Game Center app", "OK" );
					
				}
				else
				{	
					GameCenterBinding.authenticateLocalPlayer();
				}
			}
			else
			{
				alertType = AlertType.GameCenterNotAvailableConfirmation;
				EtceteraBinding.showAlertWithTitleMessageAndButton(Globals.GC_POPUP_TITLE, Globals.GC_NOT_AVAIL_TEXT, "OK");
			}
		}
	}
	
	private void UpdateFacebookButtonIfNeeded()
	{
		if(inPrefs)
		{
			PrefsUpdateFacebookButton();
		}
	}
	
	/// <summary>
	/// Shows LOADING... while logged in but the cached Facebook name is still empty; the username
	/// events call back into this method.
	/// </summary>
	private void PrefsUpdateFacebookButton()
	{
		if( FacebookBinding.isLoggedIn() )
        {   
			
			prefFBLoggedInGraphic.SetCurFrame(0);
			if(SocialNetworkingEventListener.facebookCurrentUsersName.Equals(string.Empty))
			{
				prefFBText.Text = "LOADING...";
			}
			else
			{
				prefFBText.Text = SocialNetworkingEventListener.facebookCurrentUsersName;
			}
        }
		else
		{
			prefFBLoggedInGraphic.SetCurFrame(1);
			prefFBText.Text = "LOGGED OUT";
		}
	}
	
	/// <summary>
	/// A logged-in tap asks for logout confirmation, which WarningCallback handles; a logged-out
	/// tap starts login.
	/// </summary>
	private void PrefsFacebookButtonPress()
	{
		if(prefInteractionAllowed)
		{
			if( FacebookBinding.isLoggedIn() )
	        {
				alertType = AlertType.LogoutFacebookConfirmation;
				EtceteraBinding.showAlertWithTitleMessageAndButtons( Globals.FB_LOGOUT_TITLE, Globals.FB_LOGOUT_MSG, Globals.FB_LOGOUT_BUT_CONFIRM, Globals.FB_LOGOUT_BUT_CANCEL );
	        }
			else
			{
				FacebookBinding.login();
			}			
		}
	}
	
	private void UpdateTwitterButtonIfNeeded()
	{
		if(inPrefs)
		{
			PrefsUpdateTwitterButton();
		}
	}
	
	private void PrefsUpdateTwitterButton()
	{
		if( TwitterBinding.isLoggedIn() )
        {
			prefTwitterLoggedInGraphic.SetCurFrame(0);
			prefTwitterText.Text = TwitterBinding.loggedInUsername();
        }
		else
		{
			prefTwitterLoggedInGraphic.SetCurFrame(1);
			prefTwitterText.Text = "LOGGED OUT";
		}
	}
	
	/// <summary>
	/// A logged-in tap confirms logout through WarningCallback. Otherwise a username and password
	/// prompt opens, and TwitterCredentialsEntered handles what is entered.
	/// </summary>
	private void PrefsTwitterButtonPress()
	{
		if(prefInteractionAllowed)
		{
			if ( TwitterBinding.isLoggedIn() )
			{				
				alertType = AlertType.LogoutTwitterConfirmation;
				EtceteraBinding.showAlertWithTitleMessageAndButtons( Globals.TW_LOGOUT_TITLE, Globals.TW_LOGOUT_MSG, Globals.TW_LOGOUT_BUT_CONFIRM, Globals.TW_LOGOUT_BUT_CANCEL );
			}
			else
			{
				alertType = AlertType.Unknown;// when captured that message fires
				EtceteraBinding.showPromptWithTwoFields(Globals.TW_LOGIN_TITLE, Globals.TW_LOGIN_MSG, Globals.TW_LOGIN_USERNAME_TEXT, Globals.TW_LOGIN_PASSWORD_TEXT, false);
			}
		}
	}
	
	private void PreferencesButtonClick()
	{
		if(menuItemInputAllowed)
		{
			menuItemInputAllowed = false;
			prefInteractionAllowed = false;
			FunctionAfterOptionsAnimOut = BringOnPreferencesPopup;
			AnimateOutMenuOptions(true);			
		}
	}
	
	/// <summary>
	/// Activates the whole popup, then disables and repositions the parts that do not fit this
	/// platform. iPad shows social status and has no full-screen box; other platforms hide social
	/// and also hide the full-screen box when it cannot be toggled. Because the recursive
	/// activation re-enabled the master clear button, resetting the confirmation parts last makes
	/// the popup open at the first clear step.
	/// </summary>
	private void ConfigurePrefPopupForOptions()
	{
		prefPopupGO.SetActiveRecursively(true);

		if (Globals.isIpad)
		{
			PrefsUpdateGameCenterButton();
			PrefsUpdateFacebookButton();
			PrefsUpdateTwitterButton();
			
			prefControlsContinerGO.transform.localPosition = new Vector3(0.0f,-0.06f,0.0f);
			
			prefFullScreenContainerGO.SetActiveRecursively(false);
			
			prefSoundFXSliderGO.transform.localPosition = new Vector3(0.0f,0.18f,0.0f);
			prefMusicSliderGO.transform.localPosition = new Vector3(0.0f,0.4f,0.0f);
						
			prefClearScoresContainerGO.transform.localPosition = new Vector3(0.0f,1.27f,0.0f);
		}
		else
		{
			prefSocialMediaContainerGO.SetActiveRecursively(false);
			
			if (ResolutionController.CanToggleFullscreen())
			{
				prefControlsContinerGO.transform.localPosition = Vector3.zero;
				prefClearScoresContainerGO.transform.localPosition = Vector3.zero;
			}
			else
			{
				prefControlsContinerGO.transform.localPosition = new Vector3(0.0f,-0.34f,0.0f);
				prefClearScoresContainerGO.transform.localPosition = new Vector3(0.0f,0.63f,0.0f); 
				prefFullScreenContainerGO.SetActiveRecursively(false);
			}
		}	

		prefAreYouSureTextGO.active = false;
		prefHighScoresClearedTextGO.active = false;
		prefYNButtonContainerGO.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// inPrefs is set after ConfigurePrefPopupForOptions has refreshed the buttons, and the
	/// checkbox is synced to the saved full-screen flag before the slide.
	/// </summary>
	private void BringOnPreferencesPopup(EZAnimation anim)
	{	
		SwipeOnSound();
		
		ConfigurePrefPopupForOptions();
		
		inPrefs = true;
		
		prefPopupGO.transform.localPosition = prefRightPos;
		prefPopupRef.checkBoxRef.SetState(SaveGame.playersFullScreenMode,false,true);
		
		EZAnimator.instance.Stop(prefPopupGO);
		AnimatePosition.Do(prefPopupGO,EZAnimation.ANIM_MODE.To,prefMidPos,EZAnimation.cubicOut,prefDuration,0.0f,null,PrefOntoScreenFinished);
	}	

	private void PrefOntoScreenFinished(EZAnimation anim)
	{
		prefInteractionAllowed = true;
	}
	
	private void PrefCloseButtonClicked()
	{
		if(prefInteractionAllowed)
		{
			prefInteractionAllowed = false;
			SendOffPreferencesScreen();
		}
	}
	
	private void SendOffPreferencesScreen()
	{
		SwipeOffSound();
		EZAnimator.instance.Stop(prefPopupGO);
		AnimatePosition.Do(prefPopupGO,EZAnimation.ANIM_MODE.To,prefLeftPos,EZAnimation.cubicIn,prefDuration,0.0f,null,PrefOffScreenFinished);
	}
	
	/// <summary>
	/// Clears inPrefs so social callbacks stop touching the hidden buttons, then restores the menu
	/// and saves preferences.
	/// </summary>
	private void PrefOffScreenFinished(EZAnimation anim)
	{
		inPrefs = false;
		menuItemInputAllowed = true;
		prefPopupGO.SetActiveRecursively(false);
		
		BringInGameModes(true);
		BringInTitle();
		BringInOptionButtons(buttonPanelDelayReIntroduce);		
		
		SaveGame.SavePlayersPreferences(); //check of changed will occur inside
	}
	
	/// <summary>
	/// First step of clearing scores: hides the master button and shows the Yes/No pair with the
	/// confirmation text.
	/// </summary>
	private void PrefClearScoresClicked()
	{
		if(prefInteractionAllowed)
		{
			prefClearScoresButtonMasterGO.active = false;
			prefYNButtonContainerGO.SetActiveRecursively(true);
			prefAreYouSureTextGO.active = true;
		}
	}
	#endregion
	
	private void FullScreenClickCallback(bool selected)
	{
		ResolutionController.ToggleFullScreen(true);		
	}
	/// <summary>
	/// Deletes the high score files and shows the cleared message. The master button stays hidden
	/// until the popup is configured again.
	/// </summary>
	private void PrefYesClearClick()
	{
		if(prefInteractionAllowed)
		{
			clearHighScoresAS.Play();
			statsPopupRef.DeleteAllHighScoreFiles(true,true);
			prefYNButtonContainerGO.SetActiveRecursively(false);
			prefAreYouSureTextGO.active = false;
			prefHighScoresClearedTextGO.active = true;
		}
	}
	
	/// <summary>
	/// Cancelling returns to the first step.
	/// </summary>
	private void PrefNoClearClick()
	{
		if(prefInteractionAllowed)
		{
			prefYNButtonContainerGO.SetActiveRecursively(false);
			prefAreYouSureTextGO.active = false;
			prefClearScoresButtonMasterGO.active = true;
		}
	}
	
	/// <summary>
	/// Pushes the saved volumes into the prefs popup. Screen mode changes only when changeRes is
	/// true, as on a player switch.
	/// </summary>
	private void ApplyPlayersPreferences(bool changeRes)
	{
		prefPopupRef.SetMusicVolume(SaveGame.playersMusicVolume);
		prefPopupRef.SetSoundEffectsVolume(SaveGame.playersSFXVolume);
		if(changeRes)
			ResolutionController.SetFullScreen(SaveGame.playersFullScreenMode);
	}
	
	private void QuitAfterAnimOff(EZAnimation anim)
	{
		ShowLargeDialogBox(LargeDialogBoxMode.Exit);
	}
	
	/// <summary>
	/// The exit button exists only on platforms other than iPad; the title stays while the exit
	/// dialog shows.
	/// </summary>
	private void ExitButtonPressed()
	{
		if(menuItemInputAllowed)
		{
			menuItemInputAllowed = false;
			
			FunctionAfterOptionsAnimOut = QuitAfterAnimOff;
			AnimateOutMenuOptions(false);
		}
	}

	/// <summary>
	/// Closes input until the slide-in completes, and the box enters from the right. Only the
	/// container for the mode is reactivated, because the whole box was deactivated recursively
	/// when last hidden. The return button rises for the time-limit and resume modes but not for
	/// Exit.
	/// </summary>
	private void ShowLargeDialogBox(LargeDialogBoxMode mode)
	{
		SwipeOnSound();
		
		EZAnimator.instance.Stop(largeDialogBoxGO);
		
		largeDialogInputActive = false;
		returnButtonInputAllowed = false;
		
		largeDialogBoxMode = mode;

		largeDialogBoxGO.transform.localPosition = largeDialogBoxRightPos;
		largeDialogBoxGO.active = true;
		largeDialogBoxBGGO.active = true;

		if(mode == LargeDialogBoxMode.Exit)
		{
			largeDialogExitContainer.SetActiveRecursively(true);
		}
		else if(mode == LargeDialogBoxMode.SelectTimeLimit)
		{
			largeDialogSelectTimeContiner.SetActiveRecursively(true);
			returnButtonGO.active = true;
			EZAnimator.instance.Stop(returnButtonGO);
			AnimatePosition.Do(returnButtonGO,EZAnimation.ANIM_MODE.To,returnButtonOnScreen,EZAnimation.cubicOut,0.5f,0.0f,null,null);
		}
		
		if(mode == LargeDialogBoxMode.ResumeGame)
		{
			largeDialogResumeContainer.SetActiveRecursively(true);
			returnButtonGO.active = true;
			EZAnimator.instance.Stop(returnButtonGO);
			AnimatePosition.Do(returnButtonGO,EZAnimation.ANIM_MODE.To,returnButtonOnScreen,EZAnimation.cubicOut,0.5f,0.0f,null,null);
		}
		
		AnimatePosition.Do(largeDialogBoxGO,EZAnimation.ANIM_MODE.To,largeDialogBoxMidPos,EZAnimation.cubicOut,0.5f,0.0f,null,LargeDialogBoxOnFinished);		
	}
	
	private void ReturnButtonOffScreen(EZAnimation anim)
	{
		returnButtonGO.active = false;
	}

	/// <summary>
	/// The caller sets FunctionAfterDialogAnimOut first; it runs after the box reaches the left.
	/// The return button is moved only for modes other than Exit, matching where ShowLargeDialogBox
	/// raised it.
	/// </summary>
	private void SendOffLargeDialog(bool fadeOffMusic)
	{
		SwipeOffSound();
		
		if(fadeOffMusic)
			FadeOffBGMusic();
		
		if(largeDialogBoxMode != LargeDialogBoxMode.Exit)
		{
			EZAnimator.instance.Stop(returnButtonGO);
			AnimatePosition.Do(returnButtonGO,EZAnimation.ANIM_MODE.To,returnButtonOffScreen,EZAnimation.cubicIn,0.5f,0.0f,null,ReturnButtonOffScreen);
		}
		
		EZAnimator.instance.Stop(largeDialogBoxGO);
		AnimatePosition.Do(largeDialogBoxGO,EZAnimation.ANIM_MODE.To,largeDialogBoxLeftPos,EZAnimation.cubicIn,0.5f,0.0f,null,LargeDigalogFinsihedOff);
		
	}
	
	/// <summary>
	/// Deactivates every container, so the next show starts with only the chosen one active.
	/// </summary>
	private void LargeDigalogFinsihedOff(EZAnimation anim)
	{		
		largeDialogBoxGO.SetActiveRecursively(false);			
		FunctionAfterDialogAnimOut(null);
		
	}
	
	private void LargeDialogBoxOnFinished(EZAnimation anim)
	{
		returnButtonInputAllowed = true;
		largeDialogInputActive = true;

	}
	
	private void LargeDialogNoButtonPress()
	{
		if(largeDialogInputActive)
		{
			largeDialogInputActive = false;
			FunctionAfterDialogAnimOut = LargeDialogOffFinishedDontQuit;
			SendOffLargeDialog(false);
		}
	}
	
	/// <summary>
	/// Exit confirmed: the title leaves, the music fades, and the app quits once the dialog is off.
	/// </summary>
	private void LargeDialogYesButtonPress()
	{
		if(largeDialogInputActive)
		{
			AnimatePosition.Do(	whizzWordsTitle,EZAnimation.ANIM_MODE.To,titleStartPos,EZAnimation.cubicIn,titleDuration,0.0f,null,TitleFinishedOff);
			largeDialogInputActive = false;
			FunctionAfterDialogAnimOut = LargeDialogOffFinishedQuit;
			SendOffLargeDialog(true);
		}
	}
	
	/// <summary>
	/// Resume dialog. No starts a fresh random level and Yes resumes; both load the current mode's
	/// scene after the dialog leaves.
	/// </summary>
	private void LargeDialogNoResumeButtonPress()
	{
		if(largeDialogInputActive)
		{
			SaveGame.loadLevelMode = SaveGame.USER_WANTS_RANDOM_LEVEL;
			AnimatePosition.Do(	whizzWordsTitle,EZAnimation.ANIM_MODE.To,titleStartPos,EZAnimation.cubicIn,titleDuration,0.0f,null,TitleFinishedOff);
			largeDialogInputActive = false;
			FunctionAfterDialogAnimOut = LoadGameModeAnimFinished;
			SendOffLargeDialog(true);
		}
	}
	
	private void LargeDialogYesResumeButtonPress()
	{
		if(largeDialogInputActive)
		{
			SaveGame.loadLevelMode = SaveGame.USER_WANTS_RESUME_LEVEL;
			AnimatePosition.Do(	whizzWordsTitle,EZAnimation.ANIM_MODE.To,titleStartPos,EZAnimation.cubicIn,titleDuration,0.0f,null,TitleFinishedOff);
			largeDialogInputActive = false;
			FunctionAfterDialogAnimOut = LoadGameModeAnimFinished;
			SendOffLargeDialog(true);
		}
	}
	
	/// <summary>
	/// Time-limit dialog: the selector's value is stored in SaveGame before loading, and the tile
	/// click has already set the random-level mode.
	/// </summary>
	private void LargeDialogPlayButtonPress()
	{
		if(largeDialogInputActive)
		{
			SaveGame.timeLimit = timeLimitSelectorControl.GetValue();
			largeDialogInputActive = false;
			FunctionAfterDialogAnimOut = LoadGameModeAnimFinished;
			SendOffLargeDialog(true);
		}
	}
	
	private void LargeDialogOffFinishedQuit(EZAnimation anim)
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Unlike the stats and prefs exits, the title is not brought back here, because it stayed on
	/// screen while these dialogs showed.
	/// </summary>
	private void LargeDialogOffFinishedDontQuit(EZAnimation anim)
	{		
		menuItemInputAllowed = true;
		
		BringInGameModes(true);
		BringInOptionButtons(buttonPanelDelayReIntroduce);
	}
	
    private void SwipeOnSound()
    {
    	swipeSoundAS.Play();
    }
	
	/// <summary>
	/// The on and off swipes share one clip.
	/// </summary>
	private void SwipeOffSound()
	{
    	swipeSoundAS.Play();
	}
	
	private void KeyDownSound()
	{
		// Random pitch of 0.85 plus a roll from GetRandomNumber(0,30) divided by 100; for example,
		// a roll of 15 gives a pitch of 1.0.
		keyPressAS.pitch = 0.85f + OIUtils.GetRandomNumber(0,30)/100.0f;
		keyPressAS.Play();
	}
	
	private void PlayGameModePopSound(EZAnimation anim)
	{
		gameModePopupAS.Play();
	}
	
	private void PlayGameModeOffSound()
	{
		gameModeOffAS.Play();
	}
	
	private void PlayPopoutSound()
	{
		popoutSoundAS.Play();
	}

	public void OnApplicationQuit()
	{
	}
}
