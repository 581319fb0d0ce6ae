/// <summary>
/// Tracks one player's progress in a word game (score, words found and suggested, word-length
/// counts, completion percentages and their display text) and updates it as words arrive through
/// one of three paths. AddWordFound and AddWord_WF_FML record live finds, and AddWord_WF_FML also
/// deducts points for passed words, clamping the score at zero. AddWordResume rebuilds the same
/// totals from saved words and should be followed by ResumeSetupDisplays, which pushes them to the
/// UI. InitVars does not allocate the found or suggested arrays, so they and levelRef must be
/// assigned before any add call, since every add reads levelRef to compute percentages.
/// </summary>
public class PlayersGame {
    public PlayersGame() {
        InitVars();
    }
    public PlayersGame(string playersName, int gameType) {
        InitVars();
        this.playersName = playersName;
        this.gameType = gameType;
    }
    public int dataVersionLoaded;
    public int gameVersionLoaded;
    public int score;
    public uint saveTime;
    public int levelNumber;
    public WordData topScoringWordFound;
    public int numWordsFound;
    public WordData[] wordsFoundRefs;
    public int numWordsSuggested;
    public WordData[] wordsSuggestedRefs;
    public int[] savedWheelPos = new int[Board.NUM_WHEELS];
    public int[] resumeWordsFoundIndexes;
    public int[] resumeWordsSuggestedIndexes;
    public string playersName; // FOR HIGH SCORES FILE.
    public string guidStr; // FOR CLOUD HIGH SCORES.
    public Level levelRef;
    public int gameType;
    public int percentCompletedWords;
    public int percentCompletedPoints;
    public System.Text.StringBuilder percentCompletedSB;
    public System.Text.StringBuilder numWordsFoundSB;
    public bool revealUsed;
    public int totalLenAllWordsFound;
    public int timeLimitMinutes; //hard clock in minuites
    public int numPasses;
    /// <summary>
    /// Indexed directly by word length, so any word passed to an add method must have a wordLen
    /// from 0 to 15.
    /// </summary>
    public int[] wordLengthsFound = new int[16];
    public int scorePreReveal;
    public int highestScoringWordPreRevealIndex;
    public int numWordsFoundPreReveal;
    public int totalLenAllWordsPreReveal;
    /// <summary>
    /// Words already flagged as suggested are skipped, but when mark is false the flag stays unset,
    /// so the same word can be appended again by a later call.
    /// </summary>
    public void AddWordAsSuggested(WordData word, bool mark) {
        if (!word.suggested) {
            wordsSuggestedRefs[numWordsSuggested] = word;
            numWordsSuggested++;
            if (mark) {
                word.suggested = true;
            }
        }
    }
    public void AddWordResume(WordData word) {
        // Marks the word as submitted so the restored game treats it as already entered.
        word.submitted = true;
        wordsFoundRefs[numWordsFound] = word;
        numWordsFound++;
        wordLengthsFound[word.wordLen]++;
        totalLenAllWordsFound += word.wordLen;
        score += word.points;
        percentCompletedPoints = OIUtils.GetDisplayPercentage(levelRef.totalPointsNotBanned, score);
        percentCompletedWords = OIUtils.GetDisplayPercentage(levelRef.numNonBannedWordsInALevel, numWordsFound);
        bool topScoring = false;
        // The >= comparison lets a later word with equal points replace the current top word, e.g.
        // a new 12-point word replaces an existing 12-point one.
        if (topScoringWordFound == null) {
            topScoring = true;
        } else if (word.points >= topScoringWordFound.points) {
            topScoring = true;
        }
        if (topScoring) {
            topScoringWordFound = word;
        }
    }
    public void ResumeSetupDisplays(OICounter scoreCounter, SpriteText topScoringWordST, SpriteText numWordsFoundST) {
        // Both builders are cleared and refilled from the restored counts, but only the word-count
        // text is assigned to a sprite here.
        percentCompletedSB.Length = 0;
        percentCompletedSB.Append(percentCompletedPoints);
        percentCompletedSB.Append("%");
        numWordsFoundSB.Length = 0;
        numWordsFoundSB.Append(numWordsFound);
        numWordsFoundST.Text = numWordsFoundSB.ToString();
        scoreCounter.SetCurrentValue(score, true);
        if (topScoringWordFound != null) {
            topScoringWordST.Text = topScoringWordFound.word;
        }
    }
    public void AddWord_WF_FML (WordData word) {
        // Passed words never enter the found list or length counts; their points are subtracted
        // instead, e.g. score 5 minus an 8-point pass gives -3, clamped to 0.
        if (word.passed) {
            numPasses++;
            score -= word.points;
            if (score < 0) {
                score = 0;
            }
        } else {
            score += word.points;
            wordsFoundRefs[numWordsFound] = word;
            numWordsFound++;
            wordLengthsFound[word.wordLen]++;
            totalLenAllWordsFound += word.wordLen;
        }
        // Integer truncation rounds down: with 250 total points and score 37, 0.4 × 37 = 14.8
        // gives 14.
        percentCompletedPoints = (int)((100.0f / levelRef.totalPointsNotBanned) * score);
        percentCompletedWords = (int)((100.0f / levelRef.numNonBannedWordsInALevel) * numWordsFound);
        percentCompletedSB.Length = 0;
        percentCompletedSB.Append(percentCompletedPoints);
        percentCompletedSB.Append("%");
        numWordsFoundSB.Length = 0;
        numWordsFoundSB.Append(numWordsFound);
    }
    /// <summary>
    /// topScoring reports to the caller whether this word became the new top-scoring word, using
    /// the same tie rule as AddWordResume.
    /// </summary>
    public void AddWordFound(WordData word, out bool topScoring) {
        topScoring = false;
        wordsFoundRefs[numWordsFound] = word;
        numWordsFound++;
        score += word.points;
        percentCompletedPoints = (int)((100.0f / levelRef.totalPointsNotBanned) * score);
        percentCompletedWords = (int)((100.0f / levelRef.numNonBannedWordsInALevel) * numWordsFound);
        percentCompletedSB.Length = 0;
        percentCompletedSB.Append(percentCompletedPoints);
        percentCompletedSB.Append("%");
        numWordsFoundSB.Length = 0;
        numWordsFoundSB.Append(numWordsFound);
        wordLengthsFound[word.wordLen]++;
        totalLenAllWordsFound += word.wordLen;
        if (topScoringWordFound == null) {
            topScoring = true;
        }else if (word.points >= topScoringWordFound.points) {
            topScoring = true;
        }
        if (topScoring) {
            topScoringWordFound = word;
        }
    }
    /// <summary>
    /// Shared by both constructors; -1 marks that no pre-reveal top word exists yet, and the
    /// capacity of 4 fits text up to "100%".
    /// </summary>
    void InitVars() {
        totalLenAllWordsPreReveal = 0;
        numWordsFoundPreReveal = 0;
        scorePreReveal = 0;
        highestScoringWordPreRevealIndex = -1;
        percentCompletedSB = new System.Text.StringBuilder(4);
        numWordsFoundSB = new System.Text.StringBuilder(4);
        topScoringWordFound = null;
        revealUsed = false;
        score = 0;
        saveTime = 0;
        numWordsFound = 0;
        numWordsSuggested = 0;
        percentCompletedWords = 0;
        percentCompletedPoints = 0;
        totalLenAllWordsFound = 0;
        numPasses = 0;
        playersName = string.Empty;
        guidStr = string.Empty;
    }
}
