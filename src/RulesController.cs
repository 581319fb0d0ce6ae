/*
 * Runs a twelve-page rules screen that slides in over a loading splash, lets the player page
 * through animated examples, and slides back out to the main menu. Start caches the GameObject
 * behind every sprite and button, hides each section's background, fills two delegate arrays
 * indexed by page number, and shows page 0. Update counts down warm-up frames, then starts the
 * intro either through a timer or at once; input is enabled only when the popup finishes sliding
 * in. Arrow and page buttons go through SetPage, which hides the current page before showing the
 * next. Every frame, the current page's update delegate polls sprite animation frames to play
 * click, key and flash sounds at chosen frames.
 */
using System;
using UnityEngine;

public class RulesController : MonoBehaviour
{
    /// <summary>
    /// Sets the size of both delegate arrays and is the upper clamp in ArrowPressRight, so valid
    /// pages are 0 to 11; SetPage checks the last page against the literal 11 rather than this
    /// constant.
    /// </summary>
    private const int NUM_PAGES = 12;
    /// <summary>
    /// Indexed by page number; each entry shows its page's objects when passed true and hides them
    /// when passed false.
    /// </summary>
    private RulesController.PageFunc[] pageFuncs;
    /// <summary>
    /// Indexed like pageFuncs; Update calls the entry for the current page on every frame,
    /// including while input is still disabled.
    /// </summary>
    private RulesController.PageUpdateFunc[] pageUpdateFuncs;

    /// <summary>
    /// Container for the whole help panel; BringOnHelpPopup and KickOffReturnToMainMenu move it
    /// between the positions set in Start.
    /// </summary>
    public PackedSprite helpPopupPS;             
    private GameObject helpPopupGO;              

    /// <summary>
    /// Set in Start: the popup slides from its start x of 5.35 to middlePosVec at x -4.18, and
    /// later to leftPosVec at x -13.47.
    /// </summary>
    private Vector3 middlePosVec;
    private Vector3 leftPosVec;

    /// <summary>
    /// segClickAS has its pitch rewritten on every SegClickSound call; keyPressAS and keyPress2AS
    /// are used in turn by KeypressSound so two key sounds can overlap.
    /// </summary>
    public AudioSource segClickAS;
    public AudioSource spinClickAS;
    public AudioSource keyPressAS;
    public AudioSource keyPress2AS;
    public AudioSource flashSoundAS;
    public AudioSource buttonClickAS;
    public AudioSource swipeAS;

    /// <summary>
    /// SetPage deactivates leftButtonGO on page 0 and rightButtonGO on page 11, so the arrows
    /// cannot be pressed at either end.
    /// </summary>
    public UIButton leftButton;                  
    public UIButton rightButton;
    private GameObject leftButtonGO;
    private GameObject rightButtonGO;

    /// <summary>
    /// SetPage sets this sprite's frame to the page index, so frame n marks page n.
    /// </summary>
    public PackedSprite pageNumberIndicatorPS;
    private GameObject pageNumberIndicatorGO;

    // Brain game elements
    public PackedSprite brainGameBGPS;
    public PackedSprite brainGameDentPS;
    public PackedSprite brainGameSpinPS;
    public PackedSprite brainGameTestPS;
    public PackedSprite brainGameTypePS;
    public PackedSprite brainGameArrowEnter1PS;
    public PackedSprite brainGameArrowEnter2PS;
    public PackedSprite brainGameArrowClear1PS;
    public PackedSprite brainGameArrowClear2PS;
    public PackedSprite brainGameArrowSpinPS;
    public PackedSprite brainGameRulesTextPS;
    private GameObject brainGameBGGO;
    private GameObject brainGameDentGO;
    private GameObject brainGameSpinGO;
    private GameObject brainGameTestGO;
    private GameObject brainGameTypeGO;
    private GameObject brainGameArrowEnter1GO;
    private GameObject brainGameArrowEnter2GO;
    private GameObject brainGameArrowClear1GO;
    private GameObject brainGameArrowClear2GO;
    private GameObject brainGameArrowSpinGO;
    private GameObject brainGameRulesTextGO;

    // Follow My Lead elements
    public PackedSprite followMyLeadBGPS;
    public PackedSprite followMyLeadRatsPS;
    public PackedSprite followMyLeadArrowPS;
    public PackedSprite followMyLeadRatsTextPS;
    public PackedSprite followMyLeadRulesTextPS;
    public PackedSprite followMyLeadPassButtonPS;
    private GameObject followMyLeadBGGO;
    private GameObject followMyLeadRatsGO;
    private GameObject followMyLeadArrowGO;
    private GameObject followMyLeadRatsTextGO;
    private GameObject followMyLeadRulesTextGO;
    private GameObject followMyLeadPassButtonGO;

    // Word Finder elements
    public PackedSprite wordFinderBGPS;
    public PackedSprite wordFinderBLTextAnimPS;
    public PackedSprite wordFinderBoardAnimPS;
    public PackedSprite wordFinderTRTextAnimPS;
    public PackedSprite wordFinderArrowPS;
    public PackedSprite wordFinderRulesTextPS;
    public PackedSprite wordFinderPassButtonPS;
    private GameObject wordFinderBGGO;
    private GameObject wordFinderBLTextAnimGO;
    private GameObject wordFinderBoardAnimGO;
    private GameObject wordFinderTRTextAnimGO;
    private GameObject wordFinderArrowGO;
    private GameObject wordFinderRulesTextGO;
    private GameObject wordFinderPassButtonGO;

    // Letter Scores elements
    public PackedSprite letterScoresBGPS;
    public PackedSprite letterScoresRulesTextPS;
    private GameObject letterScoresBGGO;
    private GameObject letterScoresRulesTextGO;

    // Credits elements
    public PackedSprite creditsBGPS;
    public PackedSprite creditsRulesTextPS;
    private GameObject creditsBGGO;
    private GameObject creditsRulesTextGO;

    /// <summary>
    /// Buttons and their labels on the credits page; only Page11 activates or deactivates these
    /// objects.
    /// </summary>
    public UIButton garraniaWebLinkBUT;
    public UIButton calteNoWebLinkBUT;
    public UIButton jalviNoWebLinkBUT;
    public UIButton garraniaWebLinkText;
    public UIButton calteNoWebLinkText;
    public UIButton jalviNoWebLinkText;
    private GameObject garraniaWebLinkGO;
    private GameObject calteNoWebLinkGO;
    private GameObject jalviNoWebLinkGO;
    private GameObject garraniaWebLinkTextGO;
    private GameObject calteNoWebLinkTextGO;
    private GameObject jalviNoWebLinkTextGO;

    public UIButton returnToMainMenuButton;
    private GameObject returnToMainMenuButtonGO;
    /// <summary>
    /// Both set in Start; the button starts at the off-screen position and moves between the two
    /// with the popup.
    /// </summary>
    private Vector3 returnButtonOnScreen;
    private Vector3 returnButtonOffScreen;

    /// <summary>
    /// Both stay null when no object named LoadingPS exists; StartScene, InitialFrame and
    /// ReturnToMainMenu then take their no-loader paths.
    /// </summary>
    private GameObject splashScreenGO;
    private SceneLoader sceneLoader;

    /// <summary>
    /// Decremented once per Update while sceneState is InitialFrame; the scene starts only when it
    /// reaches exactly zero.
    /// </summary>
    private int InitialFrameGameWarmUp = Globals.INIT_FRAME_WARMUP;

    /// <summary>
    /// Advanced by OIUpdate in every Update; InitialFrame arms it once to call StartScene after a
    /// delay.
    /// </summary>
    private OITimer generalTimer;
    /// <summary>
    /// Starts at the default 0, so Start shows page 0 first; it always holds the page whose objects
    /// are currently shown.
    /// </summary>
    private int currentPageNum;

    /// <summary>
    /// False until HelpOnFinished runs, and set false again when the return to the main menu
    /// begins; it gates the arrows, page buttons and main menu button.
    /// </summary>
    bool inputAllowed;

    enum State
    {
        InitialFrame = 0,
        DoNothing
    }

    /// <summary>
    /// Starts as InitialFrame because that member is 0, the enum default; InitialFrame moves it to
    /// DoNothing once the warm-up ends.
    /// </summary>
    private State sceneState;

    // prev frame snoopers  for animation sounds
    int testAnimFrameSnooper = -1;
    int spinAnimFrameSnooper = -1;
    int dentAnimFrameSnooper = -1;
    int ratsAnimFrameSnooper = -1;
    int keyAnimFrameSnooper = -1;
    int hallAnimFrameSnooper = -1;


    // Use this for initialization
    void Start()
    {
        // get splash screen
        splashScreenGO = GameObject.Find("LoadingPS");

        // GetComponent is only attempted when the splash object was found, since otherwise the
        // lookup would be made on null.
        if (splashScreenGO != null)
        {
            sceneLoader = (SceneLoader)splashScreenGO.GetComponent("SceneLoader");
        }
        generalTimer = new OITimer();

        //get handles to utility gameobjects
        leftButtonGO = leftButton.transform.gameObject;
        rightButtonGO = rightButton.transform.gameObject;
        helpPopupGO = helpPopupPS.transform.gameObject;
        pageNumberIndicatorGO = pageNumberIndicatorPS.transform.gameObject;
        // start the anim and stop it on first frame
        pageNumberIndicatorPS.PlayAnim(0);
        pageNumberIndicatorPS.StopAnim();

        // brain game gobjs
        brainGameBGGO = brainGameBGPS.transform.gameObject;
        brainGameDentGO = brainGameDentPS.transform.gameObject;
        brainGameSpinGO = brainGameSpinPS.transform.gameObject;
        brainGameTestGO = brainGameTestPS.transform.gameObject;
        brainGameTypeGO = brainGameTypePS.transform.gameObject;
        brainGameArrowEnter1GO = brainGameArrowEnter1PS.transform.gameObject;
        brainGameArrowEnter2GO = brainGameArrowEnter2PS.transform.gameObject;
        brainGameArrowClear1GO = brainGameArrowClear1PS.transform.gameObject;
        brainGameArrowClear2GO = brainGameArrowClear2PS.transform.gameObject;
        brainGameArrowSpinGO = brainGameArrowSpinPS.transform.gameObject;
        brainGameRulesTextGO = brainGameRulesTextPS.transform.gameObject;
        // start the brain rules text anim and stop it on first frame
        brainGameRulesTextPS.PlayAnim(0);
        brainGameRulesTextPS.StopAnim();

        // Deactivates each section background together with its children, so no page content is
        // visible until SetPage shows page 0.
        brainGameBGGO.SetActiveRecursively(false);

        // follow my lead gobjs
        followMyLeadBGGO = followMyLeadBGPS.transform.gameObject;
        followMyLeadRatsGO = followMyLeadRatsPS.transform.gameObject;
        followMyLeadArrowGO = followMyLeadArrowPS.transform.gameObject;
        followMyLeadRatsTextGO = followMyLeadRatsTextPS.transform.gameObject;
        followMyLeadRulesTextGO = followMyLeadRulesTextPS.transform.gameObject;
        // start the follow my lead rules text anim and stop it on first frame
        followMyLeadRulesTextPS.PlayAnim(0);
        followMyLeadRulesTextPS.StopAnim();
        followMyLeadPassButtonGO = followMyLeadPassButtonPS.transform.gameObject;

        followMyLeadBGGO.SetActiveRecursively(false);

        // word finder gobjs
        wordFinderBGGO = wordFinderBGPS.transform.gameObject;
        wordFinderBLTextAnimGO = wordFinderBLTextAnimPS.transform.gameObject;
        wordFinderBoardAnimGO = wordFinderBoardAnimPS.transform.gameObject;
        wordFinderTRTextAnimGO = wordFinderTRTextAnimPS.transform.gameObject;
        wordFinderArrowGO = wordFinderArrowPS.transform.gameObject;
        wordFinderRulesTextGO = wordFinderRulesTextPS.transform.gameObject;
        // start the word finders rules text anim and stop it on first frame
        wordFinderRulesTextPS.PlayAnim(0);
        wordFinderRulesTextPS.StopAnim();
        wordFinderPassButtonGO = wordFinderPassButtonPS.transform.gameObject;

        wordFinderBGGO.SetActiveRecursively(false);

        // letter scores gobjs
        letterScoresBGGO = letterScoresBGPS.transform.gameObject;
        letterScoresRulesTextGO = letterScoresRulesTextPS.transform.gameObject;

        letterScoresBGGO.SetActiveRecursively(false);

        // credits gobjs
        creditsBGGO = creditsBGPS.transform.gameObject;
        creditsRulesTextGO = creditsRulesTextPS.transform.gameObject;
        garraniaWebLinkGO = garraniaWebLinkBUT.transform.gameObject;
        calteNoWebLinkGO = calteNoWebLinkBUT.transform.gameObject;
        jalviNoWebLinkGO = jalviNoWebLinkBUT.transform.gameObject;
        garraniaWebLinkTextGO = garraniaWebLinkText.transform.gameObject;
        calteNoWebLinkTextGO = calteNoWebLinkText.transform.gameObject;
        jalviNoWebLinkTextGO = jalviNoWebLinkText.transform.gameObject;

        creditsBGGO.SetActiveRecursively(false);

        // Both arrays must be filled here before SetPage and before the first Update, since both
        // index into them directly by currentPageNum.
        pageFuncs         = new RulesController.PageFunc[NUM_PAGES];
        pageFuncs[0]      = new RulesController.PageFunc(Page0);
        pageFuncs[1]      = new RulesController.PageFunc(Page1);
        pageFuncs[2]      = new RulesController.PageFunc(Page2);
        pageFuncs[3]      = new RulesController.PageFunc(Page3);
        pageFuncs[4]      = new RulesController.PageFunc(Page4);
        pageFuncs[5]      = new RulesController.PageFunc(Page5);
        pageFuncs[6]      = new RulesController.PageFunc(Page6);
        pageFuncs[7]      = new RulesController.PageFunc(Page7);
        pageFuncs[8]      = new RulesController.PageFunc(Page8);
        pageFuncs[9]      = new RulesController.PageFunc(Page9);
        pageFuncs[10]     = new RulesController.PageFunc(Page10);
        pageFuncs[11]     = new RulesController.PageFunc(Page11);

        pageUpdateFuncs   = new RulesController.PageUpdateFunc[NUM_PAGES];
        pageUpdateFuncs[0]   = new RulesController.PageUpdateFunc(Page0Update);
        pageUpdateFuncs[1]  = new RulesController.PageUpdateFunc(Page1Update);
        pageUpdateFuncs[2]  = new RulesController.PageUpdateFunc(Page2Update);
        pageUpdateFuncs[3]  = new RulesController.PageUpdateFunc(Page3Update);
        pageUpdateFuncs[4]  = new RulesController.PageUpdateFunc(Page4Update);
        pageUpdateFuncs[5]  = new RulesController.PageUpdateFunc(Page5Update);
        pageUpdateFuncs[6] = new RulesController.PageUpdateFunc(Page6Update);
        pageUpdateFuncs[7] = new RulesController.PageUpdateFunc(Page7Update);
        pageUpdateFuncs[8] = new RulesController.PageUpdateFunc(Page8Update);
        pageUpdateFuncs[9] = new RulesController.PageUpdateFunc(Page9Update);
        pageUpdateFuncs[10] = new RulesController.PageUpdateFunc(Page10Update);
        pageUpdateFuncs[11] = new RulesController.PageUpdateFunc(Page11Update);

        // currentPageNum is still 0 here, so this runs Page0(false) and then Page0(true); hiding
        // first is harmless because everything is already inactive.
        SetPage(currentPageNum);

        //surface should look offscreen before we start
        helpPopupGO.transform.localPosition = new Vector3(5.35f, 3.6f, 0);

        //once we are ready to move in from the middle lets animate at 0.4 and cubicOut
        middlePosVec = new Vector3(-4.18f, 3.6f, 0);
        //position once we have moved off screen left
        leftPosVec = new Vector3(-13.47f, 3.6f, 0);
        
        //return button positions
        returnButtonOffScreen = new Vector3(4.41f, -4.26f, 0);
        returnButtonOnScreen = new Vector3(4.41f, -3.18f, 0);
        returnToMainMenuButtonGO = returnToMainMenuButton.transform.gameObject;
        // Starts the button below its on-screen spot; BringOnHelpPopup raises it from y -4.26 to y
        // -3.18, a lift of 1.08 units.
        returnToMainMenuButtonGO.transform.localPosition = returnButtonOffScreen;

    }

    void Update()
    {
        // Only InitialFrame does work here; DoNothing leaves the scene driven by the timer,
        // animation callbacks and button messages.
        switch (sceneState)
        {
            case State.InitialFrame:
                InitialFrame();
                break;
            default:
                break;
        }

        // Runs before the timer update, so a page's sound polling happens on every frame,
        // including during the warm-up and intro slide.
        pageUpdateFuncs[currentPageNum]();
		// Advancing the timer here is what eventually fires StartScene when InitialFrame set it
		// up.
		generalTimer.OIUpdate();

		Globals.GlobalKeyboardHandler();
    }

    /// <summary>
    /// Steps back one page, clamped at 0; for example, from page 0 the target -1 becomes 0 and page
    /// 0 is re-shown.
    /// </summary>
    void ArrowPressLeft()
    {
        if (inputAllowed)
        {
            int targetPageNum = currentPageNum - 1;
            if (targetPageNum < 0)
            {
                targetPageNum = 0;
            }
            SetPage(targetPageNum);
        }
    }

    /// <summary>
    /// Steps forward one page, clamped at NUM_PAGES - 1; from page 11 the target 12 becomes 11.
    /// </summary>
    void ArrowPressRight()
    {
        if (inputAllowed)
        {
            int targetPageNum = currentPageNum + 1;
            if (targetPageNum >= NUM_PAGES)
            {
                targetPageNum = NUM_PAGES - 1;
            }
            SetPage(targetPageNum);
        }
    }

    /// <summary>
    /// Hides the old page before showing the new one because pages share objects; going from page 1
    /// to 2, Page1(false) turns brainGameBGGO off and Page2(true) turns it back on, whereas the
    /// reverse order would leave it hidden.
    /// </summary>
    void SetPage(int pageNum)
    {
        pageFuncs[currentPageNum](false);

        currentPageNum = pageNum;

        // The indicator frame follows the page index directly.
        pageNumberIndicatorPS.SetCurFrame(pageNum);

        if (currentPageNum == 0)
        {
            leftButtonGO.active = false;
        }
        else
        {
            leftButtonGO.active = true;
        }

        // Right arrow disappears on the last page; this uses 11 directly rather than NUM_PAGES -
        // 1.
        if (currentPageNum >= 11)
        {
            rightButtonGO.active = false;
        }
        else
        {
            rightButtonGO.active = true;
        }

        pageFuncs[currentPageNum](true);
    }

    /// <summary>
    /// Shows the brain game background with rules text frame 0 and no animated parts.
    /// </summary>
    void Page0(bool showOrHide)
    {
        brainGameBGGO.active = showOrHide;

        if (showOrHide)
        {
            brainGameRulesTextGO.active = true;
            brainGameRulesTextPS.SetCurFrame(0);
        }
        else
        {
            brainGameRulesTextGO.active = false;
        }
    }

    /// <summary>
    /// Plays animation 0 of the test and type sprites; Page1Update polls animation 0 of the test
    /// sprite, so its snooper is cleared on both show and hide.
    /// </summary>
    void Page1(bool showOrHide)
    {
        brainGameBGGO.active = showOrHide;

        if (showOrHide)
        {
            testAnimFrameSnooper = -1;
            brainGameTestGO.active = true;
            brainGameTestPS.PlayAnim(0);
            brainGameTypeGO.active = true;
            brainGameTypePS.PlayAnim(0);
            brainGameRulesTextGO.active = true;
            brainGameRulesTextPS.SetCurFrame(1);
        }
        else
        {
            testAnimFrameSnooper = -1;
            brainGameRulesTextGO.active = false;
            brainGameTestPS.StopAnim();
            brainGameTestGO.active = false;
            brainGameTypePS.StopAnim();
            brainGameTypeGO.active = false;
        }
    }

    /// <summary>
    /// Plays animation 0 of the spin arrow and spin sprite; the rules text frame depends on
    /// Globals.isIpad, 6 on iPad and 2 otherwise.
    /// </summary>
    void Page2(bool showOrHide)
    {
        brainGameBGGO.active = showOrHide;

        if (showOrHide)
        {
            brainGameArrowSpinGO.active = true;
            brainGameArrowSpinPS.PlayAnim(0);
            brainGameSpinGO.active = true;
            brainGameSpinPS.PlayAnim(0);
            brainGameRulesTextGO.active = true;
            brainGameRulesTextPS.SetCurFrame(Globals.isIpad ? 6 : 2);
        }
        else
        {
            spinAnimFrameSnooper = -1;
            brainGameRulesTextGO.active = false;
            brainGameArrowSpinPS.StopAnim();
            brainGameArrowSpinGO.active = false;
            brainGameSpinPS.StopAnim();
            brainGameSpinGO.active = false;
        }
    }

    /// <summary>
    /// Uses animation 1 of the test, spin and spin arrow sprites and animation 2 of the type
    /// sprite; Page3Update polls the index 1 animations and dent animation 0, and hiding clears all
    /// three snoopers.
    /// </summary>
    void Page3(bool showOrHide)
    {
        brainGameBGGO.active = showOrHide;

        if (showOrHide)
        {
            brainGameArrowSpinGO.active = true;
            brainGameArrowSpinPS.PlayAnim(1);
            brainGameSpinGO.active = true;
            brainGameSpinPS.PlayAnim(1);
            brainGameTestGO.active = true;
            brainGameTestPS.PlayAnim(1);
            brainGameDentGO.active = true;
            brainGameDentPS.PlayAnim(0);
            brainGameTypeGO.active = true;
            brainGameTypePS.PlayAnim(2);
            brainGameRulesTextGO.active = true;
            brainGameRulesTextPS.SetCurFrame(3);
        }
        else
        {
            testAnimFrameSnooper = -1;
            spinAnimFrameSnooper = -1;
            dentAnimFrameSnooper = -1;

            brainGameRulesTextGO.active = false;
            brainGameArrowSpinPS.StopAnim();
            brainGameArrowSpinGO.active = false;
            brainGameTestPS.StopAnim();
            brainGameTestGO.active = false;
            brainGameTypePS.StopAnim();
            brainGameTypeGO.active = false;
            brainGameDentPS.StopAnim();
            brainGameDentGO.active = false;
            brainGameSpinPS.StopAnim();
            brainGameSpinGO.active = false;
        }
    }

    /// <summary>
    /// Holds the spin, dent and type sprites still at fixed frames while only the two enter arrows
    /// animate; the type sprite is started on animation 1, moved to frame 4 and stopped to freeze
    /// it.
    /// </summary>
    void Page4(bool showOrHide)
    {
        brainGameBGGO.active = showOrHide;

        if (showOrHide)
        {
            brainGameArrowEnter1GO.active = true;
            brainGameArrowEnter1PS.PlayAnim(0);
            brainGameArrowEnter2GO.active = true;
            brainGameArrowEnter2PS.PlayAnim(0);
            brainGameSpinGO.active = true;
            brainGameSpinPS.SetCurFrame(25);
            brainGameDentGO.active = true;
            brainGameDentPS.SetCurFrame(22);
            brainGameTypeGO.active = true;
            brainGameTypePS.PlayAnim(1);
            brainGameTypePS.SetCurFrame(4);
            brainGameTypePS.StopAnim();
            brainGameRulesTextGO.active = true;
            brainGameRulesTextPS.SetCurFrame(Globals.isIpad ? 7 : 4);
        }
        else
        {
            brainGameRulesTextGO.active = false;
            brainGameArrowEnter1PS.StopAnim();
            brainGameArrowEnter1GO.active = false;
            brainGameArrowEnter2PS.StopAnim();
            brainGameArrowEnter2GO.active = false;
            brainGameTypePS.StopAnim();
            brainGameTypeGO.active = false;
            brainGameDentPS.StopAnim();
            brainGameDentGO.active = false;
            brainGameSpinPS.StopAnim();
            brainGameSpinGO.active = false;
        }
    }

    /// <summary>
    /// Same still setup as Page4, but animates the two clear arrows instead and uses rules text
    /// frame 8 on iPad or 5 otherwise.
    /// </summary>
    void Page5(bool showOrHide)
    {
        brainGameBGGO.active = showOrHide;

        if (showOrHide)
        {
            brainGameArrowClear1GO.active = true;
            brainGameArrowClear1PS.PlayAnim(0);
            brainGameArrowClear2GO.active = true;
            brainGameArrowClear2PS.PlayAnim(0);
            brainGameSpinGO.active = true;
            brainGameSpinPS.SetCurFrame(25);
            brainGameDentGO.active = true;
            brainGameDentPS.SetCurFrame(22);
            brainGameTypeGO.active = true;
            brainGameTypePS.PlayAnim(1);
            brainGameTypePS.SetCurFrame(4);
            brainGameTypePS.StopAnim();
            brainGameRulesTextGO.active = true;
            brainGameRulesTextPS.SetCurFrame(Globals.isIpad ? 8 : 5);
        }
        else
        {
            brainGameRulesTextGO.active = false;
            brainGameArrowClear1PS.StopAnim();
            brainGameArrowClear1GO.active = false;
            brainGameArrowClear2PS.StopAnim();
            brainGameArrowClear2GO.active = false;
            brainGameTypePS.StopAnim();
            brainGameTypeGO.active = false;
            brainGameDentPS.StopAnim();
            brainGameDentGO.active = false;
            brainGameSpinPS.StopAnim();
            brainGameSpinGO.active = false;
        }
    }

    /// <summary>
    /// The letter scores page has no animation, so both objects simply follow the show flag.
    /// </summary>
    void Page6(bool showOrHide)
    {
        letterScoresBGGO.active = showOrHide;
        letterScoresRulesTextGO.active = showOrHide;
    }

    /// <summary>
    /// Shows the rats text held on frame 0 with rules text frame 0; nothing here plays, and
    /// Page7Update is empty.
    /// </summary>
    void Page7(bool showOrHide)
    {
        followMyLeadBGGO.active = showOrHide;

        if (showOrHide)
        {
            followMyLeadRatsTextGO.active = true;
            followMyLeadRatsTextPS.SetCurFrame(0);
            followMyLeadRulesTextGO.active = true;
            followMyLeadRulesTextPS.SetCurFrame(0);
        }
        else
        {
            ratsAnimFrameSnooper = -1;
            followMyLeadRulesTextGO.active = false;
            followMyLeadRatsTextPS.StopAnim();
            followMyLeadRatsTextGO.active = false;
        }
    }

    /// <summary>
    /// Plays the rats, rats text, arrow and pass button animations; Page8Update polls the rats
    /// sprite for sounds.
    /// </summary>
    void Page8(bool showOrHide)
    {
        followMyLeadBGGO.active = showOrHide;

        if (showOrHide)
        {
            followMyLeadRatsTextGO.active = true;
            followMyLeadRatsTextPS.PlayAnim(0);
            followMyLeadRatsGO.active = true;
            followMyLeadRatsPS.PlayAnim(0);

            followMyLeadArrowGO.active = true;
            followMyLeadArrowPS.PlayAnim(0);

            followMyLeadRulesTextGO.active = true;
            followMyLeadRulesTextPS.SetCurFrame(Globals.isIpad ? 2 : 1);

            followMyLeadPassButtonGO.active = true;
            followMyLeadPassButtonPS.PlayAnim(0);
        }
        else
        {
            followMyLeadPassButtonPS.StopAnim();
            followMyLeadPassButtonGO.active = false;
            followMyLeadRulesTextGO.active = false;
            followMyLeadArrowPS.StopAnim();
            followMyLeadArrowGO.active = false;
            followMyLeadRatsPS.StopAnim();
            followMyLeadRatsGO.active = false;
            followMyLeadRatsTextPS.StopAnim();
            followMyLeadRatsTextGO.active = false;
        }
    }

    /// <summary>
    /// Plays animation 0 of the bottom-left text sprite, which KeyAnimSounds polls for key and
    /// flash sounds.
    /// </summary>
    void Page9(bool showOrHide)
    {
        wordFinderBGGO.active = showOrHide;

        if (showOrHide)
        {
            wordFinderBLTextAnimGO.active = true;
            wordFinderBLTextAnimPS.PlayAnim(0);
            wordFinderRulesTextGO.active = true;
            wordFinderRulesTextPS.SetCurFrame(0);
        }
        else
        {
            keyAnimFrameSnooper = -1;

            wordFinderRulesTextGO.active = false;
            wordFinderBLTextAnimPS.StopAnim();
            wordFinderBLTextAnimGO.active = false;
        }
    }

    /// <summary>
    /// Sets the bottom-left text to frame 30 and plays the board, arrow, top-right text and pass
    /// button animations; HallAnimSounds polls the board sprite.
    /// </summary>
    void Page10(bool showOrHide)
    {
        wordFinderBGGO.active = showOrHide;

        if (showOrHide)
        {
            wordFinderBLTextAnimGO.active = true;
            wordFinderBLTextAnimPS.SetCurFrame(30);
            wordFinderBoardAnimGO.active = true;
            wordFinderBoardAnimPS.PlayAnim(0);
            wordFinderArrowGO.active = true;
            wordFinderArrowPS.PlayAnim(0);
            wordFinderTRTextAnimGO.active = true;
            wordFinderTRTextAnimPS.PlayAnim(0);
            wordFinderRulesTextGO.active = true;
            wordFinderRulesTextPS.SetCurFrame(Globals.isIpad ? 2 : 1);
            wordFinderPassButtonGO.active = true;
            wordFinderPassButtonPS.PlayAnim(0);
        }
        else
        {
            hallAnimFrameSnooper = -1;

            wordFinderPassButtonPS.StopAnim();
            wordFinderPassButtonGO.active = false;
            wordFinderRulesTextGO.active = false;
            wordFinderTRTextAnimPS.StopAnim();
            wordFinderTRTextAnimGO.active = false;
            wordFinderArrowPS.StopAnim();
            wordFinderArrowGO.active = false;
            wordFinderBLTextAnimGO.active = false;
            wordFinderBoardAnimPS.StopAnim();
            wordFinderBoardAnimGO.active = false;
        }
    }

    /// <summary>
    /// The credits page has no animation, so every credits object simply follows the show flag.
    /// </summary>
    void Page11(bool showOrHide)
    {
        creditsBGGO.active = showOrHide;
        creditsRulesTextGO.active = showOrHide;
        garraniaWebLinkGO.active = showOrHide;
        calteNoWebLinkGO.active = showOrHide;
        jalviNoWebLinkGO.active = showOrHide;
        garraniaWebLinkTextGO.active = showOrHide;
        calteNoWebLinkTextGO.active = showOrHide;
        jalviNoWebLinkTextGO.active = showOrHide;
    }


    /// <summary>
    /// Each link handler opens a fixed address through Application.OpenURL and, unlike the page
    /// buttons, is not gated by inputAllowed.
    /// </summary>
    void JalviNoPress()
    {
        Application.OpenURL("http://www.studio-two.example");
    }

    void CalteNoPress()
    {
        Application.OpenURL("http://www.studio-one.example");
    }

    void GarraniaPress()
    {
        Application.OpenURL("http://www.game-site.example");
    }



    /// <summary>
    /// With a loader, it fades the loader out over 0.2 seconds and starts the intro from the fade's
    /// callback; without one, the intro starts at once.
    /// </summary>
    void StartScene()
    {
        if (sceneLoader != null)
        {
            sceneLoader.HideLoaderFadeOut(0.0f, 0.2f, new SceneLoader.FinishedFadingDelegate(StartIntroAnimation));
        }
        else
        {
            StartIntroAnimation();
        }
    }

    void StartIntroAnimation()
    {
        BringOnHelpPopup();
    }

    /// <summary>
    /// Slides the popup and return button in together over 0.4 seconds with cubicOut; only the
    /// popup's completion callback is set, so input opens when the popup arrives.
    /// </summary>
    void BringOnHelpPopup()
    {
        swipeAS.Play();
        AnimatePosition.Do(helpPopupGO, EZAnimation.ANIM_MODE.To, middlePosVec, EZAnimation.cubicOut, 0.4f, 0, null, HelpOnFinished);
        AnimatePosition.Do(returnToMainMenuButtonGO, EZAnimation.ANIM_MODE.To, returnButtonOnScreen, EZAnimation.cubicOut, 0.4f, 0, null, null);

    }

    /// <summary>
    /// Enables paging and the main menu button once the popup has finished sliding in.
    /// </summary>
    void HelpOnFinished(EZAnimation anim)
    {
        inputAllowed = true;
    }

    /// <summary>
    /// Loading waits until the popup has slid fully off to the left.
    /// </summary>
    void HelpOffFinished(EZAnimation anim)
    {
        ReturnToMainMenu();
    }

    /// <summary>
    /// Disables input first so no page or menu press runs during the slide-out, then moves the
    /// popup to leftPosVec and the button off screen with cubicIn over 0.4 seconds.
    /// </summary>
    void KickOffReturnToMainMenu()
    {
        swipeAS.Play();
        inputAllowed = false;
        AnimatePosition.Do(helpPopupGO, EZAnimation.ANIM_MODE.To, leftPosVec, EZAnimation.cubicIn, 0.4f, 0, null, HelpOffFinished);
        AnimatePosition.Do(returnToMainMenuButtonGO, EZAnimation.ANIM_MODE.To, returnButtonOffScreen, EZAnimation.cubicIn, 0.4f, 0, null, null);
    }

    /// <summary>
    /// Uses the loader's blended load when the splash is present, and otherwise the static
    /// SceneLoader.LoadLevel.
    /// </summary>
    protected void ReturnToMainMenu()
    {
        if (sceneLoader != null)
        {
            sceneLoader.LoadSceneBlendOn(0.0f, 0.2f, SceneLoader.Scenes.MainMenu, null);
        }
        else
        {
            SceneLoader.LoadLevel(SceneLoader.Scenes.MainMenu);
        }
    }

    /// <summary>
    /// Page button handlers count from 1 while page indices count from 0, so PageNPress shows page
    /// N - 1; Page12Press shows page 11.
    /// </summary>
    void Page1Press()
    {
        if (inputAllowed)
        {
            SetPage(0);
        }
    }

    void Page2Press()
    {
        if (inputAllowed)
        {
            SetPage(1);
        }
    }

    void Page3Press()
    {
        if (inputAllowed)
        {
            SetPage(2);
        }
    }

    void Page4Press()
    {
        if (inputAllowed)
        {
            SetPage(3);
        }
    }

    void Page5Press()
    {
        if (inputAllowed)
        {
            SetPage(4);
        }
    }

    void Page6Press()
    {
        if (inputAllowed)
        {
            SetPage(5);
        }
    }

    void Page7Press()
    {
        if (inputAllowed)
        {
            SetPage(6);
        }
    }

    void Page8Press()
    {
        if (inputAllowed)
        {
            SetPage(7);
        }
    }

    void Page9Press()
    {
        if (inputAllowed)
        {
            SetPage(8);
        }
    }

    void Page10Press()
    {
        if (inputAllowed)
        {
            SetPage(9);
        }
    }

    void Page11Press()
    {
        if (inputAllowed)
        {
            SetPage(10);
        }
    }

    void Page12Press()
    {
        if (inputAllowed)
        {
            SetPage(11);
        }
    }

    /// <summary>
    /// The inputAllowed check stops a second press from restarting the slide-out, since
    /// KickOffReturnToMainMenu clears it.
    /// </summary>
    void MainMenuPress()
    {
        if (inputAllowed)
        {
            KickOffReturnToMainMenu();
        }
    }

    /// <summary>
    /// Counts down warm-up frames; when the counter reaches zero it collects garbage, leaves
    /// InitialFrame so this runs no more, and starts the scene.
    /// </summary>
    void InitialFrame()
    {
        InitialFrameGameWarmUp -= 1;
        if (InitialFrameGameWarmUp == 0)
        {
            GC.Collect();
            sceneState = State.DoNothing;
            if (sceneLoader != null)
            {
                // Delays the start so it comes about 1.1 seconds after
                // SceneLoader.loadInitTimeStamp; for example, if 0.3 seconds have passed, the
                // delay is 1.0 - 0.3 + 0.1 = 0.8 seconds.
                generalTimer.Setup(1.0f - (Time.time - SceneLoader.loadInitTimeStamp) + 0.1f, true, 1, null, new OITimer.TimerFinishedDelegate(StartScene));
            }
            else
            {
                StartScene();
            }
        }
    }

    /// <summary>
    /// Pages without sound-producing animations have empty update functions so that every array
    /// slot can be called safely.
    /// </summary>
    public void Page0Update()
    {
    }

    public void Page1Update()
    {
        TestAnimSounds();
    }

    public void Page2Update()
    {
        SpinAnimSounds();
    }

    public void Page3Update()
    {
        TestAnimSoundsAnim2();
        SpinAnimSoundsAnim2();
        DentAnimSounds();
    }

    public void Page4Update()
    {
    }

    public void Page5Update()
    {
    }

    public void Page6Update()
    {
    }

    public void Page7Update()
    {
    }

    public void Page8Update()
    {
        RatsAnimSounds();
    }

    public void Page9Update()
    {
        KeyAnimSounds();
    }

    public void Page10Update()
    {
        HallAnimSounds();
    }

    public void Page11Update()
    {
    }

    /// <summary>
    /// Polls animation 0 of the test sprite and plays a segment click at frames 1 to 4, using the
    /// frame number as the pitch step.
    /// </summary>
    public void TestAnimSounds()
    {
        int frame = brainGameTestPS.animations[0].GetCurPosition();
        if (frame != testAnimFrameSnooper)
        {
            testAnimFrameSnooper = frame;
            switch (testAnimFrameSnooper)
            {
                case 1:
                    SegClickSound(1);
                    break;
                case 2:
                    SegClickSound(2);
                    break;
                case 3:
                    SegClickSound(3);
                    break;
                case 4:
                    SegClickSound(4);
                    break;
            }
        }
    }

    /// <summary>
    /// Polls animation 1 of the test sprite, used on page 3, and clicks on even frames 2, 4, 6 and
    /// 8 with pitch steps 1 to 4; it shares testAnimFrameSnooper with TestAnimSounds.
    /// </summary>
    public void TestAnimSoundsAnim2()
    {
        int frame = brainGameTestPS.animations[1].GetCurPosition();
        if (frame != testAnimFrameSnooper)
        {
            testAnimFrameSnooper = frame;
            switch (testAnimFrameSnooper)
            {
                case 2:
                    SegClickSound(1);
                    break;
                case 4:
                    SegClickSound(2);
                    break;
                case 6:
                    SegClickSound(3);
                    break;
                case 8:
                    SegClickSound(4);
                    break;
            }
        }
    }

    /// <summary>
    /// Clicks at dent frames 16, 18, 20 and 22 with rising pitch steps 1 to 4.
    /// </summary>
    public void DentAnimSounds()
    {
        int frame = brainGameDentPS.animations[0].GetCurPosition();
        if (frame != dentAnimFrameSnooper)
        {
            dentAnimFrameSnooper = frame;
            switch (dentAnimFrameSnooper)
            {
                case 16:
                    SegClickSound(1);
                    break;
                case 18:
                    SegClickSound(2);
                    break;
                case 20:
                    SegClickSound(3);
                    break;
                case 22:
                    SegClickSound(4);
                    break;
            }
        }

    }

    /// <summary>
    /// Plays the spin click once when animation 0 of the spin sprite reaches frame 19.
    /// </summary>
    public void SpinAnimSounds()
    {
        int frame = brainGameSpinPS.animations[0].GetCurPosition();
        if (frame != spinAnimFrameSnooper)
        {
            spinAnimFrameSnooper = frame;
            switch (spinAnimFrameSnooper)
            {
                case 19:
                    spinClickAS.Play();
                    break;
            }
        }
    }

    /// <summary>
    /// Polls animation 1 of the spin sprite, used on page 3, and clicks at frame 13; it shares
    /// spinAnimFrameSnooper with SpinAnimSounds.
    /// </summary>
    public void SpinAnimSoundsAnim2()
    {
        int frame = brainGameSpinPS.animations[1].GetCurPosition();
        if (frame != spinAnimFrameSnooper)
        {
            spinAnimFrameSnooper = frame;
            switch (spinAnimFrameSnooper)
            {
                case 13:
                    spinClickAS.Play();
                    break;
            }
        }
    }

    /// <summary>
    /// Plays a button click at rats frame 1 and segment clicks with pitch steps 3 and 4 at frames 3
    /// and 4.
    /// </summary>
    public void RatsAnimSounds()
    {
        int frame = followMyLeadRatsPS.animations[0].GetCurPosition();
        if (frame != ratsAnimFrameSnooper)
        {
            ratsAnimFrameSnooper = frame;
            switch (ratsAnimFrameSnooper)
            {
                case 1:
                    buttonClickAS.Play();
                    break;
                case 3:
                    SegClickSound(3);
                    break;
                case 4:
                    SegClickSound(4);
                    break;
            }
        }
    }

    /// <summary>
    /// Plays a key press at each of frames 5 to 8 and the flash sound at even frames 10 to 16.
    /// </summary>
    public void KeyAnimSounds()
    {
        int frame = wordFinderBLTextAnimPS.animations[0].GetCurPosition();
        if (frame != keyAnimFrameSnooper)
        {
            keyAnimFrameSnooper = frame;
            switch (keyAnimFrameSnooper)
            {
                case 5:
                    KeypressSound();
                    break;
                case 6:
                    KeypressSound();
                    break;
                case 7:
                    KeypressSound();
                    break;
                case 8:
                    KeypressSound();
                    break;
                case 10:
                    flashSoundAS.Play();
                    break;
                case 12:
                    flashSoundAS.Play();
                    break;
                case 14:
                    flashSoundAS.Play();
                    break;
                case 16:
                    flashSoundAS.Play();
                    break;
            }
        }
    }

    /// <summary>
    /// Plays a button click at board frame 1, then segment clicks with pitch steps 1 to 4 at frames
    /// 3 to 6.
    /// </summary>
    public void HallAnimSounds()
    {
        int frame = wordFinderBoardAnimPS.animations[0].GetCurPosition();
        if (frame != hallAnimFrameSnooper)
        {
            hallAnimFrameSnooper = frame;
            switch (hallAnimFrameSnooper)
            {
                case 1:
                    buttonClickAS.Play();
                    break;
                case 3:
                    SegClickSound(1);
                    break;
                case 4:
                    SegClickSound(2);
                    break;
                case 5:
                    SegClickSound(3);
                    break;
                case 6:
                    SegClickSound(4);
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the first source that is not already playing, with pitch 0.85 plus
    /// OIUtils.GetRandomNumber(0, 30) divided by 100; if both sources are busy, the key press plays
    /// no sound.
    /// </summary>
    public void KeypressSound()
    {
        if (!keyPressAS.isPlaying)
        {
            keyPressAS.pitch = 0.85f + OIUtils.GetRandomNumber(0, 30) / 100f;
            keyPressAS.Play();
        }
        else if (!keyPress2AS.isPlaying)
        {
            keyPress2AS.pitch = 0.85f + OIUtils.GetRandomNumber(0, 30) / 100f;
            keyPress2AS.Play();
        }
    }

    /// <summary>
    /// Raises pitch by 0.03 per step: wordLen 1 gives 0.85 + 3/100 = 0.88, and wordLen 4 gives 0.85
    /// + 12/100 = 0.97.
    /// </summary>
    public void SegClickSound(int wordLen)
    {
        segClickAS.pitch = 0.85f + wordLen * 3 / 100f;
        segClickAS.Play();
    }

    /// <summary>
    /// PageFunc receives true to show a page and false to hide it; PageUpdateFunc takes no
    /// arguments and runs once per frame for the current page.
    /// </summary>
    delegate void PageFunc(bool showOrHide);
    delegate void PageUpdateFunc();
}
