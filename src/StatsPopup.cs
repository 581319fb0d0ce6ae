/*
 * Runs a popup with three sections (game stats, words found and high scores) and owns the high
 * score tables, one per HighScoreTable.PageNum slot, each saved to its own file. Awake resolves
 * scene objects, builds the per-mode rating tiers and creates every table. Setup must then run for
 * the player's game before Activate, because later steps read playersGameRef, detailedGameMode and
 * alphabeticalRefs, which Setup fills. Activate can submit the finished game to the tables, works
 * out which table pages may be shown, and opens the stats or high score section. Section text is
 * rebuilt lazily through refreshNeeded, and other methods report scores to Game Center and build
 * Twitter and Facebook share texts from the same state.
 */
using UnityEngine;
using System.Text;

public class StatsPopup : MonoBehaviour
{
  //CONSTANTS
	private const int NUM_ENTRIES_HIGHSCORE = 10;
	
  /// <summary>
  /// GetFullHSFilePath places this between the save directory and each table's short name, giving
  /// each table its own save file.
  /// </summary>
  private const string HIGH_SCORE_PREFIX = "garrania-hs-";
  
  /// <summary>
  /// The three timed mode families share these title strings, so tables from different families
  /// with the same time limit show identical titles. On screen they differ only by the
  /// titleGraphicFrameIdx passed with them in Awake.
  /// </summary>
  private const string WORDS_FOUND_5 = "MOST WORDS FOUND - 5 MIN GAME";
  private const string WORDS_FOUND_10 = "MOST WORDS FOUND - 10 MIN GAME";
  private const string WORDS_FOUND_15 = "MOST WORDS FOUND - 15 MIN GAME";
  private const string WORDS_FOUND_30 = "MOST WORDS FOUND - 30 MIN GAME";
  private const string HIGHEST_SCORE_5 = "HIGHEST SCORES - 5 MIN GAME";
  private const string HIGHEST_SCORE_10 = "HIGHEST SCORES - 10 MIN GAME";
  private const string HIGHEST_SCORE_15 = "HIGHEST SCORES - 15 MIN GAME";
  private const string HIGHEST_SCORE_30 = "HIGHEST SCORES - 30 MIN GAME";
  private const string HIGHEST_RATING_5 = "HIGHEST RATING - 5 MIN GAME";
  private const string HIGHEST_RATING_10 = "HIGHEST RATING - 10 MIN GAME";
  private const string HIGHEST_RATING_15 = "HIGHEST RATING - 15 MIN GAME";
  private const string HIGHEST_RATING_30 = "HIGHEST RATING - 30 MIN GAME";
  
  /// <summary>
  /// Column headers given to the tables. ShowHighScoresPage copies the current table's header into
  /// valueRows[0].
  /// </summary>
  private const string COL_HEADER_SCORE = "SCORE";
  private const string COL_HEADER_NUM_FOUND = "FOUND";
  private const string COL_HEADER_RATING = "RATING";
  
  /// <summary>
  /// Number of words on one list page, split across the left and right columns. It sizes
  /// wordsFoundSingleArray and drives the page maths. For example, 30 found words give 2 list
  /// pages: the second shows 2 words and 26 blank rows.
  /// </summary>
  private const int WORDS_PER_PAGE = 28;

  /// <summary>
  /// The values serve both as indices into refreshNeeded and as the frame numbers ShowSection sets
  /// on masterTitle. The order Stats, WordsFound, HighScores must therefore match the title
  /// sprite's frames. Len is the count of sections, not a section.
  /// </summary>
  private enum Section
  {
    Stats = 0
    , WordsFound = 1
    , HighScores = 2  
    , Len = 3
  }
  
  
  //VARS IN THE UNITY EDITOR
  public PackedSprite backdropPS;
  /// <summary>
  /// Cached in Awake. Activate turns it on and Deactivate turns it and all its children off, which
  /// is how the whole popup is hidden.
  /// </summary>
  private GameObject backdropGO;
  private GameObject masterTitleGO;
  public PackedSprite masterTitle;
  
  /// <summary>
  /// ShowPopout slides this from its scene position to popOutToVec.
  /// </summary>
  public GameObject popoutGO;
  /// <summary>
  /// Awake uses this as the x component of popOutToVec. The y and z components keep the popout's
  /// starting values.
  /// </summary>
  public float popoutToYVal;
  public GameObject buttonStripGO;
  private Transform buttonStripTrans;
  /// <summary>
  /// Captured in Awake from the strip's scene position. SetupButtons restores it for end-of-game
  /// popups.
  /// </summary>
  private Vector3 buttonStripEndGamePos;
  /// <summary>
  /// Same y and z as the end-game position, but with x fixed at 0.6. SetupButtons uses it when the
  /// in-game popup opens mid-game.
  /// </summary>
  private Vector3 buttonStripMidGamePos;
  
  /// <summary>
  /// Awake fills each GameObject field from its button's transform. The fields for stats, words
  /// found, high scores, new game, main menu, facebook and twitter are set only when inGamePopup is
  /// true, so only code paths guarded by that flag may touch them.
  /// </summary>
  private GameObject statsButtonGO;
  public UIButton statsButton;
  private GameObject wordsFoundButtonGO;
  public UIButton wordsFoundButton;
  private GameObject highScoresButtonGO;
  public UIButton highScoresButton;
  private GameObject newGameButtonGO;
  public UIButton newGameButton;
  private GameObject leftScrollButtonGO;
  public UIButton leftScrollButton;
  private GameObject rightScrollButtonGO;
  public UIButton rightScrollButton;
  private GameObject mainMenuButtonGO;
  public UIButton mainMenuButton;
  private GameObject closeButtonGO;
  public UIButton closeButton;
  private GameObject gameCentreGO;
  public UIButton gameCentreButton;
  
  private GameObject facebookButtonGO;
  public UIButton facebookButton;
  private GameObject twitterButtonGO;
  public UIButton twitterButton;
  
  /// <summary>
  /// Root of the stats section. ShowSectionStats activates it recursively and HideSectionStats
  /// deactivates it.
  /// </summary>
  public GameObject statsContainer;
  /// <summary>
  /// Shows the frame for the player's rating tier. It is hidden when the tier's spriteFrameNum is
  /// -1.
  /// </summary>
  public PackedSprite medal;
  /// <summary>
  /// The statsRow value texts are filled in two places: rows 1, 3 and 7 once per game by
  /// InitialPopulation, and every other row by StatsRefreshText on the first stats view after each
  /// Activate.
  /// </summary>
  public SpriteText statsRow2Value;
  public SpriteText statsRow1Value;
  public SpriteText statsRow10Value;
  public SpriteText statsRow7Value;
  public SpriteText statsRow9Value;
  public SpriteText statsRow8Value;
  public SpriteText statsRow11Value;
  public SpriteText statsRow6Value;
  public SpriteText statsRow3Value;
  public SpriteText statsRow4Value;
  public SpriteText statsRow5Value;
  
  public GameObject wordsFoundContainer;
  
  /// <summary>
  /// Stays active for every words found page. The summary columns and list columns inside it are
  /// toggled separately.
  /// </summary>
  public GameObject wordsFoundStripesContainer;
  public GameObject wordsFoundLeftColContainer;
  /// <summary>
  /// Awake merges the left and right columns into wordsFoundSingleArray. This needs both arrays to
  /// have the same length and together hold WORDS_PER_PAGE rows.
  /// </summary>
  public SpriteText[] wordsFoundLeftRows;
  public GameObject wordsFoundRightColContainer;
  public SpriteText[] wordsFoundRightRows;
  /// <summary>
  /// The rows of one list page in display order: all left-column rows first, then the right-column
  /// rows, so word i of a page goes to index i.
  /// </summary>
  private SpriteText[] wordsFoundSingleArray;
  
  /// <summary>
  /// The four columns of the words found summary page. Row 0 of each is never written here. Rows 1
  /// to 13 cover lengths 15 down to 3: column 2 holds the available count, column 3 the found count
  /// and column 4 the percentage.
  /// </summary>
  public GameObject wordsFoundStats1ColContainer;
  public SpriteText[] wordsFoundStats1Rows;
  public GameObject wordsFoundStats2ColContainer;
  public SpriteText[] wordsFoundStats2Rows;
  public GameObject wordsFoundStats3ColContainer;
  public SpriteText[] wordsFoundStats3Rows;
  public GameObject wordsFoundStats4ColContainer;
  public SpriteText[] wordsFoundStats4Rows;
  
  /// <summary>
  /// Root of the high score section. It has no refresh flag, because the rows are rewritten from
  /// the table every time a page is shown.
  /// </summary>
  public GameObject highScoreContainer;
  public SpriteText highScoreTitleText;
  public PackedSprite highScoreTitleGraphic;
  public GameObject nameColumnContainer;
  /// <summary>
  /// Row 0 holds the header. ShowHighScoresPage fills rows 1 onward from the current table's
  /// entries, in the same order as valueRows.
  /// </summary>
  public SpriteText[] nameRows;
  public GameObject valueColumnContainer;
  public SpriteText[] valueRows;
  
  //OTHER VARS
  private StringBuilder strB = new StringBuilder(400);
  /// <summary>
  /// One table per HighScoreTable.PageNum value, indexed by that value. The index is also the page
  /// number used by highScorePageNum, lowestPageIndex and highestPageIndex.
  /// </summary>
  private HighScoreTable[] highScoreTables;

  /// <summary>
  /// Page 0 is the per-length summary; pages 1 to numWordsListPages are word lists. Activate resets
  /// it to 0, and the arrow handlers change it by one at a time.
  /// </summary>
  private int wordsFoundPageNum;
  /// <summary>
  /// Index into highScoreTables of the table on screen. Activate sets it to defaultHighScorePage,
  /// GenerateShowTableData clamps it to the shown bounds, and the arrow methods move it between
  /// shown tables.
  /// </summary>
  private int highScorePageNum;
  
  /// <summary>
  /// The section currently shown. The arrow handlers switch on it to decide whether paging means
  /// word list pages or high score tables.
  /// </summary>
  private Section section;
  
  /// <summary>
  /// One flag per Section. Activate sets all of them, and each section's refresh method clears its
  /// own, so text is rebuilt at most once per activation, on the first view of that section.
  /// </summary>
  private bool[] refreshNeeded;
  
  public float minutes;
  
  /// <summary>
  /// Ceiling of found words divided by WORDS_PER_PAGE, set in WordsFoundRefreshText. On a list
  /// page, the right arrow shows only while the page number is below this.
  /// </summary>
  private int numWordsListPages;

  /// <summary>
  /// Tier names in tier order. SetUpRatingsLUT uses index n for tier n of every mode, and its
  /// length sets the number of tiers per mode.
  /// </summary>
  private string[] rateText = new string[] { "NONE", "NOVICE", "COMPETENT", "ADEPT", "MASTER", "WORDSMITH" };
  /// <summary>
  /// Indexed first by DetailedGameMode, then by tier from lowest to highest. GetRating walks each
  /// inner array in that order.
  /// </summary>
  private Rating[][] ratingLUT;//one for each game mode

  public BaseGameModeController.DetailedGameMode detailedGameMode;
  /// <summary>
  /// The rating most recently computed by UpdatePeriodicData or StatsRefreshText. The share text
  /// methods reuse it outside the main game pre-reveal case.
  /// </summary>
  private Rating playerRating;
  /// <summary>
  /// Stored by Setup and read by nearly every display, submission and share method, which is why
  /// Setup must run before Activate.
  /// </summary>
  private PlayersGame playersGameRef;
  
  /// <summary>
  /// Allocated in Setup and filled by WordsFoundRefreshText with the found words.
  /// ShowWordsFoundPage reads list entries from here by index.
  /// </summary>
  private WordData[] alphabeticalRefs;
  
  public bool buttonsAvailable = false;
  
  /// <summary>
  /// Set in the inspector to choose the variant. When true, Awake resolves the section buttons and
  /// word lists and Activate opens on stats. When false, Activate opens on high scores and
  /// SetupButtons enables only the close button.
  /// </summary>
  public bool inGamePopup = false;
  
  private BaseGameModeController.GameMode gameMode;
  /// <summary>
  /// The page of the current mode's score table, read from defaultScorePageLUT in Setup. Activate
  /// starts the high score section here.
  /// </summary>
  private int defaultHighScorePage;
  private int[] defaultScorePageLUT;
  /// <summary>
  /// The lowest and highest indices of tables with showOnScreen set, recomputed by
  /// GenerateShowTableData. The arrows are hidden at these bounds.
  /// </summary>
  private int lowestPageIndex;
  private int highestPageIndex;
  /// <summary>
  /// The count MarkTablesToShow returned on the latest Activate. When it is zero,
  /// GenerateShowTableData forces table 0 to be shown.
  /// </summary>
  private int numShowableTables;
  /// <summary>
  /// Text for stats row 1, chosen in Setup from the detailed mode's time limit.
  /// </summary>
  private string modeDescriptonStr;
  
  
  //INIT
  void Awake()
  {
    // Default until Activate recomputes it from the device and popup state.
    this.showPopOut = true;

    // Setup indexes this array with (int)detailedGameMode, so position i must hold the score page
    // of the DetailedGameMode whose value is i. The initializer must have exactly
    // DetailedGameMode.Len rows, or the array does not compile.
    defaultScorePageLUT = new int[(int)BaseGameModeController.DetailedGameMode.Len] {
      (int)HighScoreTable.PageNum.brain_score,
      (int)HighScoreTable.PageNum.tc5_score,
      (int)HighScoreTable.PageNum.tc10_score,
      (int)HighScoreTable.PageNum.tc15_score,
      (int)HighScoreTable.PageNum.tc30_score,
      (int)HighScoreTable.PageNum.fml5_score,
      (int)HighScoreTable.PageNum.fml10_score,
      (int)HighScoreTable.PageNum.fml15_score,
      (int)HighScoreTable.PageNum.fml30_score,
      (int)HighScoreTable.PageNum.wf5_score,
      (int)HighScoreTable.PageNum.wf10_score,
      (int)HighScoreTable.PageNum.wf15_score,
      (int)HighScoreTable.PageNum.wf30_score
    };
    defaultHighScorePage = 0;

    // Builds the rating tiers that GetRating, StatsRefreshText, UpdatePeriodicData and the share
    // texts read.
    this.SetUpRatingsLUT();
    
    backdropGO = backdropPS.transform.gameObject;
    masterTitleGO = masterTitle.transform.gameObject;
    
    gameCentreGO = gameCentreButton.transform.gameObject;
    
    // Only the in-game variant uses these buttons, the button strip, the merged word list rows and
    // the medal, so they are resolved only here.
    if (inGamePopup) {
      facebookButtonGO = facebookButton.transform.gameObject;
      twitterButtonGO = twitterButton.transform.gameObject;
      
      statsButtonGO = statsButton.transform.gameObject;
      wordsFoundButtonGO = wordsFoundButton.transform.gameObject;
      highScoresButtonGO = highScoresButton.transform.gameObject;
      newGameButtonGO = newGameButton.transform.gameObject;
      mainMenuButtonGO = mainMenuButton.transform.gameObject;

      buttonStripTrans = buttonStripGO.transform;
      buttonStripEndGamePos = buttonStripTrans.localPosition;
      buttonStripMidGamePos = new Vector3(0.6f, buttonStripEndGamePos.y, buttonStripEndGamePos.z);
      
      // Copies row references, not text, so writing wordsFoundSingleArray[i].Text updates the
      // visible row in its column. With 14 rows per column, index 3 is left row 3 and index 17 is
      // right row 3.
      wordsFoundSingleArray = new SpriteText[WORDS_PER_PAGE];
      for (int i=0; i<wordsFoundLeftRows.Length; i++) {
        wordsFoundSingleArray[i] = wordsFoundLeftRows[i];
        wordsFoundSingleArray[i + wordsFoundLeftRows.Length] = wordsFoundRightRows[i];
      }
      
      medal.PlayAnim(0);
    }
    
    // These three are resolved for both variants, because SetupButtons and SetScrollButtonsStatus
    // use them in either case.
    leftScrollButtonGO = leftScrollButton.transform.gameObject;
    rightScrollButtonGO = rightScrollButton.transform.gameObject;
    closeButtonGO = closeButton.transform.gameObject;
    
    buttonsAvailable = false;

    this.refreshNeeded = new bool[(int)Section.Len];
    // Starts the title on the stats frame. ShowSection switches frames later.
    masterTitle.PlayAnim((int)Section.Stats);
    highScoreTitleGraphic.PlayAnim(0);
    
    // The popout's scene position becomes the start point of every ShowPopout slide, so it must be
    // captured before anything moves the popout.
    popOutFromVec = popoutGO.transform.localPosition;
    popOutToVec = new Vector3(popoutToYVal, popOutFromVec.y, popOutFromVec.z);
    
    // Each slot below is assigned explicitly by its PageNum. The short file name given to
    // GetFullHSFilePath sets where each table is saved, and the frame index sets which title
    // graphic it shows.
    highScoreTables = new HighScoreTable[(int)HighScoreTable.PageNum.Len];
    
    //Cumulative 
    highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating]
      = new HighScoreTable(GetFullHSFilePath("hr") //filePath
                           , "HIGHEST OVERALL RATING" //titleText
                           , COL_HEADER_RATING //columnHeader
                           , 4 //titleGraphicFrameIdx
                           , NUM_ENTRIES_HIGHSCORE //numEntries
                           , HighScoreTable.TableType.HighestRating);
    highScoreTables[(int)HighScoreTable.PageNum.cumulative_word]
      = new HighScoreTable(GetFullHSFilePath("hsw")
                           , "HIGHEST SCORING WORD"
                           , "WORD (SCORE)"
                           , 5
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.HighestScoringWord);
    
    //Main game
    highScoreTables[(int)HighScoreTable.PageNum.brain_score]
      = new HighScoreTable(GetFullHSFilePath("bgs")
                           , "HIGHEST SCORES"
                           , COL_HEADER_SCORE
                           , 0 //titleGraphicFrameIdx
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.BrainGameScore);
    highScoreTables[(int)HighScoreTable.PageNum.brain_num]
      = new HighScoreTable(GetFullHSFilePath("bgnow")
                           , "MOST WORDS FOUND"
                           , COL_HEADER_NUM_FOUND
                           , 0
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.BrainGameNumberOfWords);
    highScoreTables[(int)HighScoreTable.PageNum.brain_rating]
      = new HighScoreTable(GetFullHSFilePath("bghr")
                           , "HIGHEST RATING"
                           , COL_HEADER_RATING
                           , 0
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.BrainGameHighestRating);
    
    //Time challenges
    highScoreTables[(int)HighScoreTable.PageNum.tc5_score]
      = new HighScoreTable(GetFullHSFilePath("tcs5")
                           , HIGHEST_SCORE_5
                           , COL_HEADER_SCORE
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeScore5Min);
    highScoreTables[(int)HighScoreTable.PageNum.tc5_num]
      = new HighScoreTable(GetFullHSFilePath("tcnow5")
                           , WORDS_FOUND_5
                           , COL_HEADER_NUM_FOUND
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeNumberOfWords5Min);
    highScoreTables[(int)HighScoreTable.PageNum.tc5_rating]
      = new HighScoreTable(GetFullHSFilePath("tcnhr5")
                           , HIGHEST_RATING_5
                           , COL_HEADER_RATING
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeHighestRating5Min);
    
    highScoreTables[(int)HighScoreTable.PageNum.tc10_score]
      = new HighScoreTable(GetFullHSFilePath("tcs10")
                           , HIGHEST_SCORE_10
                           , COL_HEADER_SCORE
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeScore10Min);
    highScoreTables[(int)HighScoreTable.PageNum.tc10_num]
      = new HighScoreTable(GetFullHSFilePath("tcnow10")
                           , WORDS_FOUND_10
                           , COL_HEADER_NUM_FOUND
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeNumberOfWords10Min);
    highScoreTables[(int)HighScoreTable.PageNum.tc10_rating]
      = new HighScoreTable(GetFullHSFilePath("tcnhr10")
                           , HIGHEST_RATING_10
                           , COL_HEADER_RATING
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeHighestRating10Min);

    highScoreTables[(int)HighScoreTable.PageNum.tc15_score]
      = new HighScoreTable(GetFullHSFilePath("tcs15")
                           , HIGHEST_SCORE_15
                           , COL_HEADER_SCORE
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeScore15Min);
    highScoreTables[(int)HighScoreTable.PageNum.tc15_num]
      = new HighScoreTable(GetFullHSFilePath("tcnow15")
                           , WORDS_FOUND_15
                           , COL_HEADER_NUM_FOUND
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeNumberOfWords15Min);
    highScoreTables[(int)HighScoreTable.PageNum.tc15_rating]
      = new HighScoreTable(GetFullHSFilePath("tcnhr15")
                           , HIGHEST_RATING_15
                           , COL_HEADER_RATING
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeHighestRating15Min);
    
    highScoreTables[(int)HighScoreTable.PageNum.tc30_score]
      = new HighScoreTable(GetFullHSFilePath("tcs30")
                           , HIGHEST_SCORE_30
                           , COL_HEADER_SCORE
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeScore30Min);
    highScoreTables[(int)HighScoreTable.PageNum.tc30_num]
      = new HighScoreTable(GetFullHSFilePath("tcnow30")
                           , WORDS_FOUND_30
                           , COL_HEADER_NUM_FOUND
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeNumberOfWords30Min);
    highScoreTables[(int)HighScoreTable.PageNum.tc30_rating]
      = new HighScoreTable(GetFullHSFilePath("tcnhr30")
                           , HIGHEST_RATING_30
                           , COL_HEADER_RATING
                           , 1
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.TimeChallengeHighestRating30Min);

    //follow my lead
    highScoreTables[(int)HighScoreTable.PageNum.fml5_score]
      = new HighScoreTable(GetFullHSFilePath("fmls5")
                           , HIGHEST_SCORE_5
                           , COL_HEADER_SCORE
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadScore5Min);
    highScoreTables[(int)HighScoreTable.PageNum.fml5_num]
      = new HighScoreTable(GetFullHSFilePath("fmlnow5")
                           , WORDS_FOUND_5
                           , COL_HEADER_NUM_FOUND
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadNumberOfWords5Min);
    highScoreTables[(int)HighScoreTable.PageNum.fml5_rating]
      = new HighScoreTable(GetFullHSFilePath("fmlhr5")
                           , HIGHEST_RATING_5
                           , COL_HEADER_RATING
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadHighestRating5Min);

    highScoreTables[(int)HighScoreTable.PageNum.fml10_score]
      = new HighScoreTable(GetFullHSFilePath("fmls10")
                           , HIGHEST_SCORE_10
                           , COL_HEADER_SCORE
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadScore10Min);
    highScoreTables[(int)HighScoreTable.PageNum.fml10_num]
      = new HighScoreTable(GetFullHSFilePath("fmlnow10")
                           , WORDS_FOUND_10
                           , COL_HEADER_NUM_FOUND
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadNumberOfWords10Min);
    highScoreTables[(int)HighScoreTable.PageNum.fml10_rating]
      = new HighScoreTable(GetFullHSFilePath("fmlhr10")
                           , HIGHEST_RATING_10
                           , COL_HEADER_RATING
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadHighestRating10Min);
    
    highScoreTables[(int)HighScoreTable.PageNum.fml15_score]
      = new HighScoreTable(GetFullHSFilePath("fmls15")
                           , HIGHEST_SCORE_15
                           , COL_HEADER_SCORE
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadScore15Min);
    highScoreTables[(int)HighScoreTable.PageNum.fml15_num]
      = new HighScoreTable(GetFullHSFilePath("fmlnow15")
                           , WORDS_FOUND_15
                           , COL_HEADER_NUM_FOUND
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadNumberOfWords15Min);
    highScoreTables[(int)HighScoreTable.PageNum.fml15_rating]
      = new HighScoreTable(GetFullHSFilePath("fmlhr15")
                           , HIGHEST_RATING_15
                           , COL_HEADER_RATING
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadHighestRating15Min);
    
    highScoreTables[(int)HighScoreTable.PageNum.fml30_score]
      = new HighScoreTable(GetFullHSFilePath("fmls30")
                           , HIGHEST_SCORE_30
                           , COL_HEADER_SCORE
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadScore30Min);
    highScoreTables[(int)HighScoreTable.PageNum.fml30_num]
      = new HighScoreTable(GetFullHSFilePath("fmlnow30")
                           , WORDS_FOUND_30
                           , COL_HEADER_NUM_FOUND
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadNumberOfWords30Min);
    highScoreTables[(int)HighScoreTable.PageNum.fml30_rating]
      = new HighScoreTable(GetFullHSFilePath("fmlhr30")
                           , HIGHEST_RATING_30
                           , COL_HEADER_RATING
                           , 2
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.FollowMyLeadHighestRating30Min);

    //word finder
    highScoreTables[(int)HighScoreTable.PageNum.wf5_score]
      = new HighScoreTable(GetFullHSFilePath("wfs5")
                           , HIGHEST_SCORE_5
                           , COL_HEADER_SCORE
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderScore5Min);
    highScoreTables[(int)HighScoreTable.PageNum.wf5_num]
      = new HighScoreTable(GetFullHSFilePath("wfnow5")
                           , WORDS_FOUND_5
                           , COL_HEADER_NUM_FOUND
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderNumberOfWords5Min);
    highScoreTables[(int)HighScoreTable.PageNum.wf5_rating]
      = new HighScoreTable(GetFullHSFilePath("wfhr5")
                           , HIGHEST_RATING_5
                           , COL_HEADER_RATING
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderHighestRating5Min);
    
    highScoreTables[(int)HighScoreTable.PageNum.wf10_score]
      = new HighScoreTable(GetFullHSFilePath("wfs10")
                           , HIGHEST_SCORE_10
                           , COL_HEADER_SCORE
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderScore10Min);
    highScoreTables[(int)HighScoreTable.PageNum.wf10_num]
      = new HighScoreTable(GetFullHSFilePath("wfnow10")
                           , WORDS_FOUND_10
                           , COL_HEADER_NUM_FOUND
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderNumberOfWords10Min);
    highScoreTables[(int)HighScoreTable.PageNum.wf10_rating]
      = new HighScoreTable(GetFullHSFilePath("wfhr10")
                           , HIGHEST_RATING_10
                           , COL_HEADER_RATING
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderHighestRating10Min);

    highScoreTables[(int)HighScoreTable.PageNum.wf15_score]
      = new HighScoreTable(GetFullHSFilePath("wfs15")
                           , HIGHEST_SCORE_15
                           , COL_HEADER_SCORE
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderScore15Min);
    highScoreTables[(int)HighScoreTable.PageNum.wf15_num]
      = new HighScoreTable(GetFullHSFilePath("wfnow15")
                           , WORDS_FOUND_15
                           , COL_HEADER_NUM_FOUND
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderNumberOfWords15Min);
    highScoreTables[(int)HighScoreTable.PageNum.wf15_rating]
      = new HighScoreTable(GetFullHSFilePath("wfhr15")
                           , HIGHEST_RATING_15
                           , COL_HEADER_RATING
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderHighestRating15Min);
                           
    highScoreTables[(int)HighScoreTable.PageNum.wf30_score]
      = new HighScoreTable(GetFullHSFilePath("wfs30")
                           , HIGHEST_SCORE_30
                           , COL_HEADER_SCORE
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderScore30Min);
    highScoreTables[(int)HighScoreTable.PageNum.wf30_num]
      = new HighScoreTable(GetFullHSFilePath("wfnow30")
                           , WORDS_FOUND_30
                           , COL_HEADER_NUM_FOUND
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderNumberOfWords30Min);
    highScoreTables[(int)HighScoreTable.PageNum.wf30_rating]
      = new HighScoreTable(GetFullHSFilePath("wfhr30")
                           , HIGHEST_RATING_30
                           , COL_HEADER_RATING
                           , 3
                           , NUM_ENTRIES_HIGHSCORE
                           , HighScoreTable.TableType.WordFinderHighestRating30Min);

    // The full range until GenerateShowTableData narrows it to the tables actually shown.
    lowestPageIndex = 0;
    highestPageIndex = highScoreTables.Length - 1;
  }
  
  
  //PUBLIC METHODS
  public void Setup(BaseGameModeController.GameMode gameMode, PlayersGame playersGame)
  {
    // Order matters here. The detailed mode is derived first because the mode text and default
    // page depend on it, and playersGameRef is stored before InitialPopulation reads it.
    this.gameMode = gameMode;
    
    // Combines the base mode with playersGame.timeLimitMinutes, so the same GameMode maps to a
    // different detailed mode, table set and rating tiers for each time limit.
    this.detailedGameMode = BaseGameModeController.GetDetailedGameMode(gameMode, playersGame.timeLimitMinutes);
    
    //now this relies thornly on the detailed mode
    this.modeDescriptonStr = GetModeDescriptionString(this.detailedGameMode);
    
    this.defaultHighScorePage = defaultScorePageLUT[(int)detailedGameMode];
    
    playersGameRef = playersGame;
    
    // Passes this game's guidStr to every table through MarkEntriesAsThisGame. An empty guid skips
    // the pass entirely.
    this.UpdateHighscoresForGuid(playersGame.guidStr);
    
    this.InitialPopulation();
    
    // Reallocated for each game, sized to the level that the game is played on.
    alphabeticalRefs = new WordData[playersGame.levelRef.numNonBannedWordsInALevel];
    
    // Marks the current mode's score, count and rating tables as shown even before they hold
    // entries. The default page taken from defaultScorePageLUT is therefore a shown table.
    this.MarkTablesToShowForThisGameMode(this.detailedGameMode);
  }
  
  public void Activate(bool endGame, bool updatePeriodicData)
  {
    // Each activation rebuilds section text on first view, because the game state may have changed
    // since the popup was last open.
    this.SetAllSectionsToRefresh();
    backdropGO.active = true;

    // The word list opens on the summary page, and high scores open on this mode's score table.
    this.wordsFoundPageNum = 0;
    this.highScorePageNum = this.defaultHighScorePage;
    
    // Uses the in-game and end-game flags to place the button strip and choose between the close
    // button and the menu buttons.
    this.SetupButtons(inGamePopup, endGame);
    
    //set to the default view of the first section
    masterTitleGO.active = true;
    
    // Submissions run before GenerateShowTableData, so the visibility pass sees the tables after
    // this game's entries have gone in.
    if (updatePeriodicData) {
      this.UpdatePeriodicData(endGame);
    }
    
    this.GenerateShowTableData();
    
    // True only when Globals.isIpad is set, and then for the out-of-game popup, for any end-game
    // popup, and for a mid-game popup in the main game. A mid-game popup in a timed mode gets no
    // popout. ShowPopout reads this flag.
    this.showPopOut = Globals.isIpad
      && ((!inGamePopup || (inGamePopup && endGame))
          || (inGamePopup && gameMode == BaseGameModeController.GameMode.BrainGame));
    
    // The in-game variant opens on stats and the other variant opens on high scores. Both go
    // through the same press handlers that the section buttons use.
    if (inGamePopup) {
      this.StatsButtonPress();
    } else {
      this.HighScoresButtonPress();
    }
    
  }

  public void Deactivate()
  {
    // The check skips the recursive walk when the popup is already hidden.
    if (backdropGO.active) {
      backdropGO.SetActiveRecursively(false);
    }
  }
  
  public void SaveTables()
  { 
    // Saves every table, including tables this game did not touch.
    for (int i=0; i<highScoreTables.Length; i++) {
      highScoreTables[i].Save(false);//  false!=refresh because we're just swtiching game modes
    } 
  }
  
  /// <summary>
  /// Offers one found word to the cumulative highest scoring word table. The table is asked first
  /// whether the word would enter, so the display string is built only for words that qualify. The
  /// display form is the word followed by its points in brackets: a word worth 22 becomes "WORD
  /// (22)".
  /// </summary>
  public void HighestScoringWordSubmission(WordData word)
  {
    HighScoreTable table = highScoreTables[(int)HighScoreTable.PageNum.cumulative_word];
    
    if (table.ValueWouldBeAddedHighestScoringWord(
          word.points,
          word.word,
          playersGameRef.playersName))
    {
      //but we want the string to be with it though
      strB.Length = 0;
      strB.Append(word.word);
      strB.Append(" (");
      strB.Append(word.points);
      strB.Append(")");
      
      table.SubmitValue(playersGameRef.playersName
                        , word.points
                        , word.word
                        , strB.ToString()
                        , playersGameRef.guidStr);
    }
  }
  
  /// <summary>
  /// Reports only when Game Center is available and the player is authenticated. Otherwise the
  /// score is not sent and nothing is queued.
  /// </summary>
  private void SubmitGameCentreScore(int score, string leaderboardID)
  {
    if (GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated()) {
      GameCenterBinding.reportScore(score, leaderboardID);
    }
  }
  
  /// <summary>
  /// Picks the leaderboard ID from the timed mode. BrainGame has no case here, since
  /// UpdatePeriodicData reports it, and any value without a case reports nothing.
  /// </summary>
  public void SaveFinalScoreToGameCenter()
  {
    switch (detailedGameMode)
    {
      case BaseGameModeController.DetailedGameMode.TimeChallenge5mins:
        SubmitGameCentreScore(playersGameRef.score, "TimeChallenge5MinID");
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge10mins:
        SubmitGameCentreScore(playersGameRef.score, "TimeChallenge10MinID");
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge15mins:
        SubmitGameCentreScore(playersGameRef.score, "TimeChallenge15MinID");
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge30mins:
        SubmitGameCentreScore(playersGameRef.score, "TimeChallenge30MinID");
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder5mins:
        SubmitGameCentreScore(playersGameRef.score, "WordFinder5MinID");
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder10mins:
        SubmitGameCentreScore(playersGameRef.score, "WordFinder10MinID");
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder15mins:
        SubmitGameCentreScore(playersGameRef.score, "WordFinder15MinID");
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder30mins:
        SubmitGameCentreScore(playersGameRef.score, "WordFinder30MinID");
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead5mins:
        SubmitGameCentreScore(playersGameRef.score, "FollowMyLead5MinID");
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead10mins:
        SubmitGameCentreScore(playersGameRef.score, "FollowMyLead10MinID");
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead15mins:
        SubmitGameCentreScore(playersGameRef.score, "FollowMyLead15MinID");
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead30mins:
        SubmitGameCentreScore(playersGameRef.score, "FollowMyLead30MinID");
        break;
    }
  }
  
  /// <summary>
  /// Submits the finished game to its mode's tables. Every case computes the rating from
  /// totalLenAllWordsFound and sends it to the cumulative rating table and the mode's rating table,
  /// with its display name and the fifth argument true. It then sends score and words found to the
  /// score and count tables with a null display name.
  /// </summary>
  public void UpdatePeriodicData(bool saveToGameCentre)
  {
    switch (detailedGameMode)
    {
      case BaseGameModeController.DetailedGameMode.BrainGame:
        // The main game's Game Center report is made here, because SaveFinalScoreToGameCenter has
        // no BrainGame case.
        SubmitGameCentreScore(playersGameRef.score, "MainGameID");
        // Stored in playerRating so that the share texts can reuse it later.
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                                                                                                   , playerRating.val
                                                                                                   , playerRating.displayName
                                                                                                   , playersGameRef.guidStr
                                                                                                   , true
                                                                                                   , false);
        highScoreTables[(int)HighScoreTable.PageNum.brain_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                                                                                              , playerRating.val
                                                                                              , playerRating.displayName
                                                                                              , playersGameRef.guidStr
                                                                                              , true
                                                                                              , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.brain_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                                                                                             , playersGameRef.score
                                                                                             , null
                                                                                             , playersGameRef.guidStr
                                                                                             , false
                                                                                             , false);
        highScoreTables[(int)HighScoreTable.PageNum.brain_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                                                                                           , playersGameRef.numWordsFound
                                                                                           , null
                                                                                           , playersGameRef.guidStr
                                                                                           , false
                                                                                           , false); 
        break;
        
      case BaseGameModeController.DetailedGameMode.TimeChallenge5mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.tc5_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.tc5_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.tc5_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;

      case BaseGameModeController.DetailedGameMode.TimeChallenge10mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.tc10_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.tc10_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.tc10_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
       
      case BaseGameModeController.DetailedGameMode.TimeChallenge15mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.tc15_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.tc15_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.tc15_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
       
      case BaseGameModeController.DetailedGameMode.TimeChallenge30mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.tc30_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.tc30_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.tc30_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
        
      case BaseGameModeController.DetailedGameMode.WordFinder5mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.wf5_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        // Only the word finder and follow my lead score submissions pass true as the last
        // argument. The time challenge and main game score tables pass false.
        highScoreTables[(int)HighScoreTable.PageNum.wf5_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , true);
        highScoreTables[(int)HighScoreTable.PageNum.wf5_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
        
      case BaseGameModeController.DetailedGameMode.WordFinder10mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.wf10_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.wf10_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , true);
        highScoreTables[(int)HighScoreTable.PageNum.wf10_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
        
      case BaseGameModeController.DetailedGameMode.WordFinder15mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.wf15_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.wf15_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , true);
        highScoreTables[(int)HighScoreTable.PageNum.wf15_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
        
      case BaseGameModeController.DetailedGameMode.WordFinder30mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.wf30_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.wf30_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , true);
        highScoreTables[(int)HighScoreTable.PageNum.wf30_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
        
      case BaseGameModeController.DetailedGameMode.FollowMyLead5mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.fml5_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.fml5_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , true);
        highScoreTables[(int)HighScoreTable.PageNum.fml5_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
        
      case BaseGameModeController.DetailedGameMode.FollowMyLead10mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.fml10_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.fml10_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , true);
        highScoreTables[(int)HighScoreTable.PageNum.fml10_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
        
      case BaseGameModeController.DetailedGameMode.FollowMyLead15mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.fml15_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.fml15_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , true);
        highScoreTables[(int)HighScoreTable.PageNum.fml15_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
        
      case BaseGameModeController.DetailedGameMode.FollowMyLead30mins:
        playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
        
        highScoreTables[(int)HighScoreTable.PageNum.cumulative_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
        highScoreTables[(int)HighScoreTable.PageNum.fml30_rating].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playerRating.val
                            , playerRating.displayName
                            , playersGameRef.guidStr
                            , true
                            , false);
                                     
        highScoreTables[(int)HighScoreTable.PageNum.fml30_score].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.score
                            , null
                            , playersGameRef.guidStr
                            , false
                            , true);
        highScoreTables[(int)HighScoreTable.PageNum.fml30_num].SubmitEntryUniqueNameString(playersGameRef.playersName
                            , playersGameRef.numWordsFound
                            , null
                            , playersGameRef.guidStr
                            , false
                            , false);
        break;
    }
  }
  
  /// <summary>
  /// Only the main game and time challenge modes feed the cumulative highest scoring word table.
  /// Words from word finder and follow my lead games are ignored here.
  /// </summary>
  public void SubmitWord(WordData word)
  {
    switch (detailedGameMode) {
      case BaseGameModeController.DetailedGameMode.BrainGame:
      case BaseGameModeController.DetailedGameMode.TimeChallenge5mins:
      case BaseGameModeController.DetailedGameMode.TimeChallenge10mins:
      case BaseGameModeController.DetailedGameMode.TimeChallenge15mins:
      case BaseGameModeController.DetailedGameMode.TimeChallenge30mins:
        this.HighestScoringWordSubmission(word);
        break;
    }
  }
  
  /// <summary>
  /// Empties every table and deletes its save file. With save true, the now-empty tables are
  /// written back. With regenerateShowTableData true, the show flags and page bounds are reset as
  /// well.
  /// </summary>
  public void DeleteAllHighScoreFiles(bool save, bool regenerateShowTableData)
  {
      for (int j=0; j<highScoreTables.Length; j++) {
        highScoreTables[j].ClearTableAndDeleteSaveFile();
      }
    
    if (save) {
      this.SaveTables();
    }
    
    if (regenerateShowTableData) {
      this.ClearAllHighScoreShowData();
    }
  }
  
  //PRIVATE METHODS
  private string GetModeDescriptionString(BaseGameModeController.DetailedGameMode dgm)
  {
    // Groups modes by time limit only, so all three 5 minute modes give the same text. BrainGame
    // gives "NONE", and any value without a case gives "UNKNOWN".
    switch(dgm) {
      case BaseGameModeController.DetailedGameMode.BrainGame:
        return "NONE";
      case BaseGameModeController.DetailedGameMode.TimeChallenge5mins:
      case BaseGameModeController.DetailedGameMode.FollowMyLead5mins:
      case BaseGameModeController.DetailedGameMode.WordFinder5mins:
        return "5 MINUTES";
      case BaseGameModeController.DetailedGameMode.TimeChallenge10mins:
      case BaseGameModeController.DetailedGameMode.FollowMyLead10mins:
      case BaseGameModeController.DetailedGameMode.WordFinder10mins:
        return "10 MINUTES";
      case BaseGameModeController.DetailedGameMode.TimeChallenge15mins:
      case BaseGameModeController.DetailedGameMode.FollowMyLead15mins:
      case BaseGameModeController.DetailedGameMode.WordFinder15mins:
        return "15 MINUTES";
      case BaseGameModeController.DetailedGameMode.TimeChallenge30mins:
      case BaseGameModeController.DetailedGameMode.FollowMyLead30mins:
      case BaseGameModeController.DetailedGameMode.WordFinder30mins:
        return "30 MINUTES";
      default:
        return "UNKNOWN";
    }
  }
  
  private void GenerateShowTableData()
  {    
    //currnet and highscore tables
    numShowableTables = MarkTablesToShow();
    
    // With no shown table, the two scans below would find nothing. Forcing table 0 makes both
    // bounds 0.
    if (numShowableTables == 0) {
      highScoreTables[0].showOnScreen = true; //just to avoid NPE
    }
    
    // Scans from each end for the first shown table. For example, if only tables 2, 3 and 4 are
    // shown, lowestPageIndex becomes 2 and highestPageIndex becomes 4.
    for (int i=0; i<highScoreTables.Length; i++) {
      if (highScoreTables[i].showOnScreen) {
        lowestPageIndex = i;
        break;
      }
    }
    for (int j=highScoreTables.Length-1; j>=0; j--) {
      if (highScoreTables[j].showOnScreen) {
        highestPageIndex = j;
        break;
      }
    }
    
    // A page outside the bounds moves to the lowest shown table. A page inside the bounds is kept
    // as it is.
    if (highScorePageNum < lowestPageIndex || highScorePageNum > highestPageIndex) {
      highScorePageNum = lowestPageIndex;
    }
  }
  
  /// <summary>
  /// Only ever sets showOnScreen, never clears it, so tables marked by
  /// MarkTablesToShowForThisGameMode or by an earlier activation stay shown and are counted. In
  /// this class, flags are cleared only by ClearAllHighScoreShowData.
  /// </summary>
  private int MarkTablesToShow()
  {
    int numShowableTables = 0;
    
    for (int i=0; i<highScoreTables.Length; i++) {
      //here highlight that we are only going to show tables with data (and not all possible tables)
      //i feel that this will be much less confusing for the user
      if (highScoreTables[i].hasData) {
        highScoreTables[i].showOnScreen = true;
      }
      
      if (highScoreTables[i].showOnScreen) {
        numShowableTables++;
      }
    }
    
    return numShowableTables;
  }
  
  /// <summary>
  /// Shows the current mode's three tables whether or not they hold data. The cumulative tables are
  /// left to MarkTablesToShow.
  /// </summary>
  private void MarkTablesToShowForThisGameMode(BaseGameModeController.DetailedGameMode detailedGameMode)
  {
    switch (detailedGameMode) {
      case BaseGameModeController.DetailedGameMode.BrainGame:
        highScoreTables[(int)HighScoreTable.PageNum.brain_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.brain_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.brain_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge5mins:
        highScoreTables[(int)HighScoreTable.PageNum.tc5_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.tc5_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.tc5_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge10mins:
        highScoreTables[(int)HighScoreTable.PageNum.tc10_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.tc10_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.tc10_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge15mins:
        highScoreTables[(int)HighScoreTable.PageNum.tc15_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.tc15_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.tc15_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge30mins:
        highScoreTables[(int)HighScoreTable.PageNum.tc30_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.tc30_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.tc30_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder5mins:
        highScoreTables[(int)HighScoreTable.PageNum.wf5_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.wf5_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.wf5_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder10mins:
        highScoreTables[(int)HighScoreTable.PageNum.wf10_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.wf10_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.wf10_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder15mins:
        highScoreTables[(int)HighScoreTable.PageNum.wf15_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.wf15_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.wf15_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder30mins:
        highScoreTables[(int)HighScoreTable.PageNum.wf30_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.wf30_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.wf30_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead5mins:
        highScoreTables[(int)HighScoreTable.PageNum.fml5_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.fml5_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.fml5_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead10mins:
        highScoreTables[(int)HighScoreTable.PageNum.fml10_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.fml10_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.fml10_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead15mins:
        highScoreTables[(int)HighScoreTable.PageNum.fml15_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.fml15_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.fml15_num].showOnScreen = true;
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead30mins:
        highScoreTables[(int)HighScoreTable.PageNum.fml30_rating].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.fml30_score].showOnScreen = true;
        highScoreTables[(int)HighScoreTable.PageNum.fml30_num].showOnScreen = true;
        break;
    }
  }

  /// <summary>
  /// Resets the bounds to the full range and clears both flags on every table. After this,
  /// GenerateShowTableData counts only tables whose hasData has been set again, and falls back to
  /// table 0 if there are none.
  /// </summary>
  public void ClearAllHighScoreShowData()
  {
    lowestPageIndex = 0;
    highestPageIndex = highScoreTables.Length - 1;
    for (int i=0; i<highScoreTables.Length; i++) {
      highScoreTables[i].showOnScreen = false;
      highScoreTables[i].hasData = false;
    }
  }
  
  private void UpdateHighscoresForGuid(string guidStr)
  {
    // The guid is compared only against string.Empty, so any other value, including null, is
    // passed on to every table.
    if (guidStr != string.Empty) {
      for (int i=0; i<highScoreTables.Length; i++) {
        highScoreTables[i].MarkEntriesAsThisGame(guidStr);
      }
    }
  }
  
  
  
 
  /// <summary>
  /// Sets the title to the frame whose number equals the Section value, then shows or rebuilds that
  /// section's content.
  /// </summary>
  private void ShowSection(Section section)
  {
    masterTitle.SetCurFrame((int)section);
    switch(section)
    {
      case Section.Stats:
        this.ShowSectionStats();
        break;
      case Section.WordsFound:
        this.ShowSectionWordsFound();
        break;
      case Section.HighScores:
        this.ShowSectionHighScores();
        break;
    }
  }
  
  /// <summary>
  /// Hides only the given section. The press handlers call this for the two sections they are
  /// leaving.
  /// </summary>
  private void HideSection(Section section)
  {
    switch(section)
    {
      case Section.Stats:
        this.HideSectionStats();
        break;
      case Section.WordsFound:
        this.HideSectionWordsFound();
        break;
      case Section.HighScores:
        this.HideSectionHighScores();
        break;
    }
  }
  
  
  /// <summary>
  /// Every mode gets one tier per rateText entry, named in order. Each row's second argument rises
  /// from tier to tier and is int.MaxValue for the top tier, so GetRating always lands on a tier.
  /// Tier 0 is built with -1 as its last argument, and tiers 1 to 5 with 0 to 4.
  /// </summary>
  private void SetUpRatingsLUT()
  {
    this.ratingLUT = new Rating[(int)BaseGameModeController.DetailedGameMode.Len][];
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.BrainGame] = new Rating[rateText.Length];
    // GetRating compares totalLenAllWordsFound against these thresholds, which differ by mode and
    // time limit. Changing a row moves players between tiers in the stats row, the rating tables
    // and the share texts.
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.BrainGame][0] = new Rating(0, 30, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.BrainGame][1] = new Rating(1, 150, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.BrainGame][2] = new Rating(2, 400, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.BrainGame][3] = new Rating(3, 800, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.BrainGame][4] = new Rating(4, 1600, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.BrainGame][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge5mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge5mins][0] = new Rating(0, 30, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge5mins][1] = new Rating(1, 60, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge5mins][2] = new Rating(2, 110, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge5mins][3] = new Rating(3, 150, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge5mins][4] = new Rating(4, 180, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge5mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge10mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge10mins][0] = new Rating(0, 40, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge10mins][1] = new Rating(1, 100, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge10mins][2] = new Rating(2, 200, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge10mins][3] = new Rating(3, 280, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge10mins][4] = new Rating(4, 340, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge10mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);

    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge15mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge15mins][0] = new Rating(0, 50, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge15mins][1] = new Rating(1, 140, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge15mins][2] = new Rating(2, 290, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge15mins][3] = new Rating(3, 410, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge15mins][4] = new Rating(4, 500, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge15mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge30mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge30mins][0] = new Rating(0, 80, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge30mins][1] = new Rating(1, 260, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge30mins][2] = new Rating(2, 560, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge30mins][3] = new Rating(3, 800, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge30mins][4] = new Rating(4, 980, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.TimeChallenge30mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
    
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead5mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead5mins][0] = new Rating(0, 30, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead5mins][1] = new Rating(1, 90, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead5mins][2] = new Rating(2, 150, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead5mins][3] = new Rating(3, 190, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead5mins][4] = new Rating(4, 230, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead5mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);

    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead10mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead10mins][0] = new Rating(0, 40, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead10mins][1] = new Rating(1, 160, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead10mins][2] = new Rating(2, 280, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead10mins][3] = new Rating(3, 360, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead10mins][4] = new Rating(4, 440, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead10mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead15mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead15mins][0] = new Rating(0, 50, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead15mins][1] = new Rating(1, 230, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead15mins][2] = new Rating(2, 410, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead15mins][3] = new Rating(3, 530, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead15mins][4] = new Rating(4, 650, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead15mins][5] = new Rating(5, int.MaxValue,  this.rateText[5], 4);
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead30mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead30mins][0] = new Rating(0, 80, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead30mins][1] = new Rating(1, 440, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead30mins][2] = new Rating(2, 800, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead30mins][3] = new Rating(3, 1040, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead30mins][4] = new Rating(4, 1280, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.FollowMyLead30mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
    
    
    // Word finder tiers start at 10, whereas the other modes start between 30 and 80.
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder5mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder5mins][0] = new Rating(0, 10, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder5mins][1] = new Rating(1, 50, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder5mins][2] = new Rating(2, 80, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder5mins][3] = new Rating(3, 100, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder5mins][4] = new Rating(4, 130, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder5mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);

    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder10mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder10mins][0] = new Rating(0, 10, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder10mins][1] = new Rating(1, 80, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder10mins][2] = new Rating(2, 140, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder10mins][3] = new Rating(3, 180, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder10mins][4] = new Rating(4, 240, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder10mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder15mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder15mins][0] = new Rating(0, 10, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder15mins][1] = new Rating(1, 110, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder15mins][2] = new Rating(2, 200, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder15mins][3] = new Rating(3, 260, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder15mins][4] = new Rating(4, 350, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder15mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
    
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder30mins] = new Rating[rateText.Length];
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder30mins][0] = new Rating(0, 10, this.rateText[0], -1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder30mins][1] = new Rating(1, 200, this.rateText[1], 0);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder30mins][2] = new Rating(2, 380, this.rateText[2], 1);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder30mins][3] = new Rating(3, 500, this.rateText[3], 2);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder30mins][4] = new Rating(4, 680, this.rateText[4], 3);
    this.ratingLUT[(int)BaseGameModeController.DetailedGameMode.WordFinder30mins][5] = new Rating(5, int.MaxValue, this.rateText[5], 4);
  }
  
  /// <summary>
  /// Builds save dir + "garrania-hs-" + name. For example "tcs5" becomes
  /// "&lt;garraniaSaveDir&gt;garrania-hs-tcs5". It shares strB with the other text builders and
  /// returns a new string, so the result does not change when strB is reused.
  /// </summary>
  private string GetFullHSFilePath(string fileName)
  {
    strB.Length = 0;
    strB.Append(Pathing.garraniaSaveDir);
    strB.Append(HIGH_SCORE_PREFIX);
    strB.Append(fileName);
    
    return strB.ToString();
  }
  
  /// <summary>
  /// Called by Activate so each section rebuilds its text on its first view after activation.
  /// </summary>
  private void SetAllSectionsToRefresh()
  {
    for (int i=0; i<refreshNeeded.Length; i++) {
      refreshNeeded[i] = true;
    }
  }
  
  /// <summary>
  /// Fills the text that depends only on the level and mode. It runs once per Setup rather than on
  /// every refresh.
  /// </summary>
  private void InitialPopulation()
  {
    //GAME STATUS VALUES
    statsRow1Value.Text = this.modeDescriptonStr;
    statsRow3Value.Text = playersGameRef.levelRef.numNonBannedWordsInALevel.ToString();
    
    statsRow7Value.Text = playersGameRef.levelRef.totalPointsNotBanned.ToString();

    // Rows 1 to 13 take lengths 15 down to 3: i = 0 reads index 15 into row 1, and i = 12 reads
    // index 3 into row 13. Row 0 is not written.
    for (int i=0; i<13; i++) {
      wordsFoundStats2Rows[i+1].Text = playersGameRef.levelRef.numWordsOfLengthNotBanned[15-i].ToString();
    }
  }
  
  private void SetScrollButtonsStatus(bool left, bool right)
  {
    // Toggles only the active flag of the two arrow objects. Each section's show path sets both
    // arrows every time it runs.
    leftScrollButtonGO.active = left;
    rightScrollButtonGO.active = right;
  }
  
  //STATS
  private void ShowSectionStats()
  {
    // Text is rebuilt only on the first view after Activate. Later switches back to stats reuse
    // it.
    if (refreshNeeded[(int)Section.Stats]) {
      this.StatsRefreshText();
    }
  
    if (!statsContainer.active) {
      statsContainer.SetActiveRecursively(true);
    }
    
    // Stats is a single page, so both arrows are hidden.
    SetScrollButtonsStatus(false, false);
  }
  
  private void HideSectionStats()
  {
    if (statsContainer != null && statsContainer.active) {
      statsContainer.SetActiveRecursively(false);
    }
  }
  
  private void StatsRefreshText()
  {
    statsRow2Value.Text = OIUtils.ConvertSecondsToStringTime(playersGameRef.saveTime);
    statsRow4Value.Text = playersGameRef.numWordsFound.ToString();
    
    
    // Rates divide by minutes played, with a floor of 1. A 30 second game divides by 1 rather than
    // 0.5, so a rate never exceeds the raw count. A 150 second game divides by 2.5.
    float mins = (float)(playersGameRef.saveTime/60.0);
    if (mins <= 1) {
      mins = 1;
    }
    
    // The "0.#" format keeps at most one decimal. For example, 7 words over 2.5 minutes shows
    // "2.8", and 10 words shows "4".
    statsRow5Value.Text = ((float)playersGameRef.numWordsFound/mins).ToString("0.#");
    
    //stuff from level stats, but it needs to be displayed here too
    //on the stats, played pass 1 times is wrong; its only for wf and fml modes
    if (gameMode == BaseGameModeController.GameMode.WordFinder 
        || gameMode == BaseGameModeController.GameMode.FollowMyLead)
    {
      // Word finder and follow my lead games show numPasses in row 6. Other modes show average
      // word length, e.g. 27 letters over 6 words gives "4.5", and a zero letter total is written
      // as "0" instead of being divided.
      statsRow6Value.Text = playersGameRef.numPasses.ToString();
    } else if (playersGameRef.totalLenAllWordsFound == 0) {
      statsRow6Value.Text = "0";
    } else {
      statsRow6Value.Text = ((float)playersGameRef.totalLenAllWordsFound/playersGameRef.numWordsFound).ToString("0.#");
    }
    
    statsRow8Value.Text = playersGameRef.score.ToString();
    // Score per minute uses the same floored minutes. Score per word is written as "0" when the
    // score is zero instead of being divided.
    statsRow9Value.Text = ((float)playersGameRef.score/mins).ToString("0.#");
    if (playersGameRef.score == 0) {
      statsRow10Value.Text = "0";
    } else {
      statsRow10Value.Text = ((float)playersGameRef.score/playersGameRef.numWordsFound).ToString("0.#");
    }
    
    // Recomputes and stores playerRating. A tier whose spriteFrameNum is -1 hides the medal, and
    // any other tier shows that frame.
    playerRating = GetRating(playersGameRef.totalLenAllWordsFound, detailedGameMode);
    statsRow11Value.Text = playerRating.displayName;
    if (playerRating.spriteFrameNum > -1) {
      medal.Hide(false);
      this.medal.SetCurFrame(playerRating.spriteFrameNum);
    } else {
      medal.Hide(true);
    }
    
    refreshNeeded[(int)Section.Stats] = false;
  }
  
  /// <summary>
  /// Returns the first tier whose triggerValue is greater than val. With triggers 30, 150, 400,
  /// 800, 1600 and int.MaxValue, a val of 420 fails the first three tests and stops at index 3, and
  /// a val of 0 stops at index 0.
  /// </summary>
  private Rating GetRating(int val, BaseGameModeController.DetailedGameMode dgm)
  {
    int i;
    
    for(i=0; i<ratingLUT[(int)dgm].Length; i++) {
      if (val < ratingLUT[(int)dgm][i].triggerValue) {
        break;
      }
    }
    
    // Reached only when val is not below the last trigger, which for the tiers built here means
    // val equals int.MaxValue. The index is stepped back to the top tier.
    if (i >= ratingLUT[(int)dgm].Length) {
      i--;
    }
    
    return ratingLUT[(int)dgm][i];
  }
  
  //WORDS FOUND
  private void ShowSectionWordsFound()
  {
    if (refreshNeeded[(int)Section.WordsFound]) {
      this.WordsFoundRefreshText();
    }
    
    // The stripe background stays on for every words found page, both the summary and the lists.
    wordsFoundStripesContainer.SetActiveRecursively(true);
    
    this.ShowWordsFoundPage(wordsFoundPageNum);
  }
  
  private void HideSectionWordsFound()
  {
    if (wordsFoundStripesContainer != null && wordsFoundStripesContainer.active) {
      wordsFoundContainer.SetActiveRecursively(false);
    }
  }
  
  private void ShowWordsFoundPage(int pageNum)
  {
    int wordsArrLen = playersGameRef.numWordsFound;
    int startIndex;
    int j;
    
    // Page 0 is the per-length summary. Its right arrow appears only when at least one word has
    // been found.
    if (pageNum == 0) {
      SetWordsFoundPage0Visisbility(true);
      SetWordsFoundListsVisibility(false);
      
      SetScrollButtonsStatus(false, wordsArrLen > 0);
      
    } else {
      SetWordsFoundPage0Visisbility(false);
      SetWordsFoundListsVisibility(true);
      
      // List page p starts at word (p - 1) * WORDS_PER_PAGE, so page 1 covers words 0 to 27 and
      // page 2 covers words 28 to 55.
      startIndex = (pageNum-1) * WORDS_PER_PAGE;
      for (int i=0; i<WORDS_PER_PAGE; i++) {
        j = startIndex+i;
        
        if (j < wordsArrLen) {
          strB.Length = 0;
          strB.Append(alphabeticalRefs[j].word);
          strB.Append(" (");
          strB.Append(alphabeticalRefs[j].points);
          strB.Append(")");
          
          wordsFoundSingleArray[i].Text = strB.ToString();
        } else {
          // Rows past the last found word are blanked, so text from an earlier page does not
          // remain.
          wordsFoundSingleArray[i].Text = string.Empty;
        }
      }
      
      // On list pages the left arrow is always shown, because it leads back toward the summary
      // page. The right arrow shows only while more list pages follow, so with 2 list pages it is
      // hidden on page 2.
      SetScrollButtonsStatus(true, pageNum<numWordsListPages);
    }
  }
  
  private void WordsFoundRefreshText()
  {
    int numAvailable, numFound;
    // Uses the same row mapping as InitialPopulation: row i + 1 describes length 15 - i.
    for (int i=0; i<13; i++) {
      numAvailable = playersGameRef.levelRef.numWordsOfLengthNotBanned[15-i];
      numFound = playersGameRef.wordLengthsFound[15-i]; 
      
      wordsFoundStats3Rows[i+1].Text = numFound.ToString();
      
      strB.Length = 0;
      // A length with no available words shows "---" instead of a percentage. Otherwise, found
      // over available is scaled to a whole percent: 3 of 7 gives 42.86, rounded to 43.
      if (numAvailable == 0) {
        strB.Append("---");
      } else {
        strB.Append(Mathf.RoundToInt((100f/numAvailable)*numFound));
        strB.Append("%");
      }
      wordsFoundStats4Rows[i+1].Text = strB.ToString();
    }
    
    //LEFT PANEL
    int j = 0;
    // Found words (submitted and not passed) are collected in the level's indexed order, not
    // re-sorted here. alphabeticalRefs was sized in Setup to the level's non-banned word count, so
    // it can hold every found word.
    WordData[] refs = playersGameRef.levelRef.levelWordDataIndexed;
    for (int i=0; i<refs.Length; i++) {
      if (refs[i].submitted && !refs[i].passed) {
        alphabeticalRefs[j++] = refs[i];
      }
      if (j == playersGameRef.numWordsFound) {
        //we want to break before we bother to do unitialised membes of the array.
        break;
      }
     
    }
    //right panel done dynamically up top and it updates the array - is okay since
    //we are showing using references - pointers to the array - and not copies. 
    
    numWordsListPages = (playersGameRef.numWordsFound + WORDS_PER_PAGE - 1) / WORDS_PER_PAGE; 
    // The page count above is a ceiling division: 30 words give (30 + 27) / 28 = 2 pages, 28 words
    // give 1, and 0 words give 0.
    refreshNeeded[(int)Section.WordsFound] = false;
  }
  
  private void SetWordsFoundPage0Visisbility(bool visible)
  {
    // Treats the active state of wordsFoundStats1Rows[0] as the state of all four columns, and
    // calls SetActiveRecursively only when that state needs to change.
    if (visible) {
      if (!wordsFoundStats1Rows[0].transform.gameObject.active) {
        wordsFoundStats1ColContainer.SetActiveRecursively(true);
        wordsFoundStats2ColContainer.SetActiveRecursively(true);
        wordsFoundStats3ColContainer.SetActiveRecursively(true);
        wordsFoundStats4ColContainer.SetActiveRecursively(true);
      }
    } else {
      if (wordsFoundStats1Rows[0].transform.gameObject.active) {
        wordsFoundStats1ColContainer.SetActiveRecursively(false);
        wordsFoundStats2ColContainer.SetActiveRecursively(false);
        wordsFoundStats3ColContainer.SetActiveRecursively(false);
        wordsFoundStats4ColContainer.SetActiveRecursively(false);
      }
    }
  }
  
  private void SetWordsFoundListsVisibility(bool visible)
  {
    // Treats the active state of wordsFoundLeftRows[0] as the state of both list columns, and
    // toggles them together only on a change.
    if (visible) {
      if (!wordsFoundLeftRows[0].transform.gameObject.active) {
        wordsFoundLeftColContainer.SetActiveRecursively(true);
        wordsFoundRightColContainer.SetActiveRecursively(true);
      }
    } else {
      if (wordsFoundLeftRows[0].transform.gameObject.active) {
        wordsFoundLeftColContainer.SetActiveRecursively(false);
        wordsFoundRightColContainer.SetActiveRecursively(false);
      }
    }
  }
  
  // POPOUT
  public bool IsGameCentreIconActiveAndShowing()
  {
    // Returns true in every case.
    return true;
  }
  
  //vectors set up awake()
  private Vector3 popOutFromVec;
  private Vector3 popOutToVec;
  /// <summary>
  /// True from Awake until Activate recomputes it. ShowPopout does nothing while it is false.
  /// </summary>
  private bool showPopOut;
  public bool ShowPopout()
  {
    if (showPopOut) {
      popoutGO.SetActiveRecursively(true);
      // Stops any tween still running on the popout before snapping it back to the start, so a
      // repeated call restarts the slide instead of competing with the earlier one.
      EZAnimator.instance.Stop(popoutGO);
      popoutGO.transform.localPosition = popOutFromVec;
      // Slides to popOutToVec over 0.2 seconds with cubic ease-out and no delay, with no
      // callbacks.
      AnimatePosition.Do(popoutGO, EZAnimation.ANIM_MODE.To, popOutToVec, EZAnimation.cubicOut, 0.2f, 0f, null, null);
    }
    
    // Tells the caller whether a popout was started.
    return showPopOut;
  }
  
  //SCORES
  private void ShowSectionHighScores()
  {
    if (!highScoreContainer.active) {
      highScoreContainer.SetActiveRecursively(true);
    }
    
    // Rows are read from the table every time the section is shown, so newly submitted entries
    // appear without a refresh flag.
    this.ShowHighScoresPage(highScorePageNum);
  }
  
  private void HideSectionHighScores()
  {
    if (highScoreContainer.active) {
      highScoreContainer.SetActiveRecursively(false);
    }
  }
  
  private void ShowHighScoresPage(int pageNum)
  {
    HighScoreTable table = highScoreTables[pageNum];
    // Row 0 of the value column takes this table's header: score, found, rating, or the
    // word-and-score text of the cumulative word table.
    valueRows[0].Text = table.valColumnHeaderText;
    
    highScoreTitleText.Text = table.titleText;
    
    // Tables of type HighestRating place the title at y -0.02, and every other type at y -0.13.
    // The x and z values stay where the title was placed in the scene.
    Vector3 v = highScoreTitleText.transform.localPosition;
    switch (table.tableType) {
      case HighScoreTable.TableType.HighestRating:
        highScoreTitleText.transform.localPosition = new Vector3(v.x, -0.02f, v.z);
        break;
      default:
        highScoreTitleText.transform.localPosition = new Vector3(v.x, -0.13f, v.z);
        break;
    }
    
    highScoreTitleGraphic.SetCurFrame(table.titleSpriteFrameNum);
    
    HighScoreEntry[] entries = table.entries;
    // nameRows and valueRows need at least entries.Length + 1 rows, because row 0 is the header
    // and entry i goes to row i + 1.
    for (int i=0; i<entries.Length; i++) {
      nameRows[i+1].Text = entries[i].strName;
      valueRows[i+1].Text = entries[i].strVal;
    }
    
    // An arrow shows only if this page is not at that side's bound. With bounds 2 and 30, for
    // example, page 2 hides the left arrow and page 30 hides the right.
    SetScrollButtonsStatus(pageNum > lowestPageIndex, pageNum < highestPageIndex);
  }
  
  //BUTTONS
  private void SetupButtons(bool inGame, bool endGame)
  {
    // The in-game variant always enables the three section buttons. End-game places the strip at
    // its scene position, enables main menu and new game, and hides close. Mid-game moves the
    // strip to the mid-game position and enables close.
    if (inGame) {
      highScoresButtonGO.active = true;
      statsButtonGO.active = true;
      wordsFoundButtonGO.active = true;
      
      if (endGame) {
        buttonStripTrans.localPosition = buttonStripEndGamePos;
        mainMenuButtonGO.active = true;
        newGameButtonGO.active = true;
        
        closeButtonGO.active = false;
      } else {
        buttonStripTrans.localPosition = buttonStripMidGamePos;
        closeButtonGO.active = true;
      }
    } else {
      // The out-of-game variant has no section buttons resolved in Awake, so only close is
      // enabled.
      closeButtonGO.active = true;
    }
  }
  
  private void StatsButtonPress()
  {
    // Each press records the section for the arrow handlers, hides the other two sections, and
    // then shows the chosen one.
    this.section = Section.Stats;
    this.HideSection(Section.HighScores);
    this.HideSection(Section.WordsFound);
    
    this.ShowSection(this.section);
  }
  
  private void WordsFoundButtonPress()
  {
    this.section = Section.WordsFound;
    this.HideSection(Section.Stats);
    this.HideSection(Section.HighScores);
    
    this.ShowSection(this.section);
  }
  
  private void HighScoresButtonPress()
  {
    this.section = Section.HighScores;
    this.HideSection(Section.Stats);
    this.HideSection(Section.WordsFound);   
    
    this.ShowSection(this.section);
  }
  
  /// <summary>
  /// Steps down to the nearest lower shown table and makes it current. If none is found, it returns
  /// 0 and leaves highScorePageNum unchanged. The left arrow is hidden at lowestPageIndex, so from
  /// the UI a shown table is normally found.
  /// </summary>
  public int GetNextLowerHighScoreTableIndex()
  {
    for (int i=highScorePageNum-1; i>=0; i--) {
      if (highScoreTables[i].showOnScreen) {
        highScorePageNum = i;
        return i;
      }
    }

    return 0;
  }
  
  /// <summary>
  /// Steps up to the nearest higher shown table and makes it current. If none is found, it returns
  /// the last index and leaves highScorePageNum unchanged.
  /// </summary>
  public int GetNextHigherHighScoreTableIndex()
  {
    for (int i=highScorePageNum+1; i<highScoreTables.Length; i++) {
      if (highScoreTables[i].showOnScreen) {
        highScorePageNum = i;
        return i;
      }
    }
    
    return highScoreTables.Length - 1;
  }
  
  private void LeftArrowButtonPress()
  {
    switch(section)
    {
      case Section.WordsFound:
        // The page number is decremented first and the new value is shown, so pressing left on
        // page 1 returns to the summary page 0.
        this.ShowWordsFoundPage(wordsFoundPageNum -= 1);
        break;
      case Section.HighScores:
      // Moves to the next lower shown table, skipping tables whose showOnScreen is false.
      this.ShowHighScoresPage(this.GetNextLowerHighScoreTableIndex());
       break;
    }
  }
  
  private void RightArrowButtonPress()
  {
    switch(section)
    {
      case Section.WordsFound:
        // The page number is incremented first and the new value is shown. The right arrow is
        // hidden on the last list page, which keeps the page within numWordsListPages.
        this.ShowWordsFoundPage(wordsFoundPageNum += 1);
      break;
      case Section.HighScores:
      this.ShowHighScoresPage(this.GetNextHigherHighScoreTableIndex());
      break;
    }
  }

  public string GetCurrentHighScoreTabeGameCentreIDStr()
  {
    // Reads the ID from the table currently on screen, so the ID follows highScorePageNum as the
    // arrows change it.
    return highScoreTables[highScorePageNum].gameCentreIDStr;
  }

  public string GetTwitterPostFileNameAndPath()
  {
    // Joins Pathing.dataDir and GetPostFileName into a new string. The result is copied out of the
    // shared strB before any other builder reuses it.
    strB.Length = 0;
    strB.Append(Pathing.dataDir);
    strB.Append(GetPostFileName());
    return strB.ToString();
  }
  
  public string GetPostFileName()
  {
    return "postpicture.jpg";
  }
  
  public string GetTwitterDescriptionText()
  {
    strB.Length = 0;
    
    int points = 0;
    int numWords= 0;
    WordData highestScoringWord = null;
    Rating rating = null;
    // After a reveal in the main game, the text uses the figures saved before the reveal and
    // recomputes the rating from the pre-reveal letter total. Otherwise it uses the current score,
    // word count, top word and the stored playerRating.
    if (detailedGameMode == BaseGameModeController.DetailedGameMode.BrainGame && playersGameRef.revealUsed) {
      points = playersGameRef.scorePreReveal;
      numWords = playersGameRef.numWordsFoundPreReveal;
      if (numWords > 0) {
        highestScoringWord = playersGameRef.levelRef.GetWordDataByIndex(playersGameRef.highestScoringWordPreRevealIndex);
      }
      rating = GetRating(playersGameRef.totalLenAllWordsPreReveal, detailedGameMode);
    } else {
      points = playersGameRef.score;
      highestScoringWord = playersGameRef.topScoringWordFound;
      numWords = playersGameRef.numWordsFound;
      rating = playerRating;
    }
    
    if (points > 1) {
      strB.Append("I just scored ");
      strB.Append(points);
      strB.Append(" points playing");
    } else {
      strB.Append("I just played");
    }
    
    // Each detailed mode appends a short label. A value without a case appends nothing, and the
    // next sentence follows directly.
    switch (detailedGameMode) {
      case BaseGameModeController.DetailedGameMode.BrainGame:
        strB.Append(" the Garrania Main Game."); //mode and score
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge5mins:
        strB.Append(" a 5 min TC game.");
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead5mins:
        strB.Append(" a 5 min FML game.");
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder5mins:
        strB.Append(" a 5 min WF game.");
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge10mins:
        strB.Append(" a 10 min TC game.");
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead10mins:
        strB.Append(" a 10 min FML game.");
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder10mins:
        strB.Append(" a 10 min WF game.");
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge15mins:
        strB.Append(" a 15 min TC game.");
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead15mins:
        strB.Append(" a 15 min FML game.");
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder15mins:
        strB.Append(" a 15 min WF game.");
        break;
      case BaseGameModeController.DetailedGameMode.TimeChallenge30mins:
        strB.Append(" a 30 min TC game.");
        break;
      case BaseGameModeController.DetailedGameMode.FollowMyLead30mins:
        strB.Append(" a 30 min FML game.");
        break;
      case BaseGameModeController.DetailedGameMode.WordFinder30mins:
        strB.Append(" a 30 min WF game.");
        break;
    }
    
    // The word count and top word are added only when at least one word was found, which is also
    // the only case where highestScoringWord is looked up in the pre-reveal branch.
    if (numWords > 0) {
      strB.Append(" Words found: ");
      strB.Append(numWords);
      strB.Append(". Top scoring word: ");
      strB.Append(highestScoringWord.word);
      strB.Append(".");
    }
    
    if (rating.val > 0) {
      strB.Append(" Rating: ");
      strB.Append(rating.displayName);
      strB.Append(".");
    }
    
    strB.Append(" #Garrania");
    
    return strB.ToString();
  }
  
  public string GetFacebookDescriptionText()
  {
    strB.Length = 0;
    
    int points = 0;
    int numWords= 0;
    WordData highestScoringWord = null;
    Rating rating = null;
    // Uses the same pre-reveal choice as GetTwitterDescriptionText, so both share texts report the
    // same figures for a game.
    if (detailedGameMode == BaseGameModeController.DetailedGameMode.BrainGame && playersGameRef.revealUsed) {
      points = playersGameRef.scorePreReveal;
      numWords = playersGameRef.numWordsFoundPreReveal;
      if (numWords > 0) {
        highestScoringWord = playersGameRef.levelRef.GetWordDataByIndex(playersGameRef.highestScoringWordPreRevealIndex);
      }
      rating = GetRating(playersGameRef.totalLenAllWordsPreReveal, detailedGameMode);
    } else {
      points = playersGameRef.score;
      highestScoringWord = playersGameRef.topScoringWordFound;
      numWords = playersGameRef.numWordsFound;
      rating = playerRating;
    }
    
    if (points > 1) {
      strB.Append("I just scored ");
      strB.Append(points);
      strB.Append(" points playing");
    } else {
      strB.Append("I just played");
    }
    
    switch (detailedGameMode) {
      case BaseGameModeController.DetailedGameMode.BrainGame:
      strB.Append(" the Garrania Main Game.");
      break;
    case BaseGameModeController.DetailedGameMode.TimeChallenge5mins:
      strB.Append(" a five minute Garrania Time Challenge game.");
      break;
    case BaseGameModeController.DetailedGameMode.FollowMyLead5mins:
      strB.Append(" a five minute Garrania Follow My Lead game.");
      break;
    case BaseGameModeController.DetailedGameMode.WordFinder5mins:
      strB.Append(" a five minute Garrania Word Finder game.");
      break;
    case BaseGameModeController.DetailedGameMode.TimeChallenge10mins:
      strB.Append(" a ten minute Garrania Time Challenge game.");
      break;
    case BaseGameModeController.DetailedGameMode.FollowMyLead10mins:
      strB.Append(" a ten minute Garrania Follow My Lead game.");
      break;
    case BaseGameModeController.DetailedGameMode.WordFinder10mins:
      strB.Append(" a ten minute Garrania Word Finder game.");
      break;
    case BaseGameModeController.DetailedGameMode.TimeChallenge15mins:
      strB.Append(" a fifteen minute Garrania Time Challenge game.");
      break;
    case BaseGameModeController.DetailedGameMode.FollowMyLead15mins:
      strB.Append(" a fifteen minute Garrania Follow My Lead game.");
      break;
    case BaseGameModeController.DetailedGameMode.WordFinder15mins:
      strB.Append(" a fifteen minute Garrania Word Finder game.");
      break;
    case BaseGameModeController.DetailedGameMode.TimeChallenge30mins:
      strB.Append(" a thirty minute Garrania Time Challenge game.");
      break;
    case BaseGameModeController.DetailedGameMode.FollowMyLead30mins:
      strB.Append(" a thirty minute Garrania Follow My Lead game.");
      break;
    case BaseGameModeController.DetailedGameMode.WordFinder30mins:
      strB.Append(" a thirty minute Garrania Word Finder game.");
      break;
    }
    
    // The word count sentence needs more than one word, so a single found word adds neither the
    // count nor the top word.
    if (numWords > 1) {
      strB.Append(" I found a total of ");
      strB.Append(numWords);
      strB.Append(" words");
      
      if (numWords > 0) {
        strB.Append(". The highest scoring word I played was \"");
        strB.Append(highestScoringWord.word);
        strB.Append("\".");
      }
    }
    
    if (rating.val > 0) {
      // Values 5 and 4 get fixed messages naming the top two tiers. Values 1 to 3 quote the tier's
      // display name, and 0 adds nothing.
      if (rating.val == 5) {
        strB.Append(" I'm officially a GARRANIA WORDSMITH!");
      } else if (rating.val == 4) {
        strB.Append(" I'm officially a GARRANIA MASTER!");
      } else if (rating.val > 0) {
        strB.Append(" I achieved a rating of \"");
        strB.Append(rating.displayName);
        strB.Append("\".");
      } 
    }
    
    // The challenge line is added when any word was found or the score is above 1. The closing
    // line is added every time.
    if (numWords > 0 || points > 1) {
      strB.Append(" Think you can do better than me?");
    }
    
    strB.Append(" Check out the link above to find out how you can join the fun!");
    
    return strB.ToString();
  }
}
