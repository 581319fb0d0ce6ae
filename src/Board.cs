/*
 * Keeps the word the player builds by selecting letter segments on seven hexagonal wheels, and
 * reports it to the game controller. currentWordSegs and currentString are kept parallel, with
 * stringInsertIndex as their shared length, and only AppendLetter and RemoveLetters change them.
 * The public UserWishesTo* predicates classify a tapped segment, and the action methods (start,
 * add, shorten, divert, clear, rivet) then edit the word. Awake builds the hex geometry and Start
 * links neighbouring segment linkages and fetches the level. Submission checks the word against
 * the level, and hints rotate wheels and then replay letter clicks through the controller on a
 * timer.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;

public class Board : MonoBehaviour
{
	// Public static constants
	public const int NUM_WHEELS = 7;
	/// <summary>
	/// Fewest letters UserWishesToSubmitWord and UserWishesToSubmitWordFollow accept.
	/// </summary>
	public const int MIN_WORD_LEN = 3;
	/// <summary>
	/// Sizes currentWordSegs and the StringBuilder, and is the default limit on adding letters.
	/// </summary>
	public const int MAX_WORD_LEN = 15;
		
	// Private consants
	private const float whizzSpeedConstant = 500f;
	/// <summary>
	/// Passed as the first argument to hintTimer.Setup to space out replayed hint letters.
	/// </summary>
	private const float HINT_SEG_SPEED = 0.25f;
		
	// Serialised fields
	public BaseGameModeController gameController;
	/// <summary>
	/// Read only in Awake by CalculateHexVerts, so changing it afterwards does not move the
	/// computed vertices.
	/// </summary>
	public float hexSideLength;
	public Vector3 hexPositionOffset;
	/// <summary>
	/// Indexed by wheel number 0 to NUM_WHEELS-1; the fixed forward links in
	/// SetUpWheelsSegmentLinks assume this order.
	/// </summary>
	public Wheel[] wheelScripts;
		
	// PRIVATE
	private Vector3[] hexVerts = new Vector3[6];
	/// <summary>
	/// cwLineDirs[i] runs from vertex i to vertex i+1, with index 5 wrapping back to vertex 0.
	/// </summary>
	private Vector3[] cwLineDirs = new Vector3[6]; // Clock-wise hex sides (plus first pos to last pos)
	/// <summary>
	/// ccwLineDirs[i] runs from vertex i to vertex i-1, with index 0 wrapping to vertex 5.
	/// </summary>
	private Vector3[] ccwLineDirs = new Vector3[6]; // Counter-clock-wise hex sides (plus last pos to first pos)
	/// <summary>
	/// Character i is the letter of currentWordSegs[i]; both are trimmed together.
	/// </summary>
	private StringBuilder currentString;
	/// <summary>
	/// Current word length, which is also the next free slot in currentWordSegs.
	/// </summary>
	private int stringInsertIndex;
	/// <summary>
	/// Only the first stringInsertIndex entries are valid; later slots can hold stale segments from
	/// longer earlier words.
	/// </summary>
	private Segment[] currentWordSegs = new Segment[MAX_WORD_LEN];
	/// <summary>
	/// Wheel rotations a hint still waits for; each HintWheelFinished callback decrements it.
	/// </summary>
	private int hintWheelsLeft;
	/// <summary>
	/// Position in the hint word of the next letter to replay.
	/// </summary>
	private int hintIndex;
	private OITimer hintTimer;
	private WordData currentHintWordRef;
	/// <summary>
	/// Stays null until Start runs, so submission before Start cannot reach the dictionary.
	/// </summary>
	private Level level;

	// PUBLIC DELEGATES
	public delegate bool ControllerTimedOutDelegate ();

	// PUBLIC FIELDS
	public ControllerTimedOutDelegate ControllerTimedOutFunction;
	
	// Called when the script instance is being loaded
	public void Awake ()
	{
		// Pushing the empty string here blanks the player display through gameController, which
		// must already be assigned.
		currentString = new StringBuilder(MAX_WORD_LEN);
		SetCurrentWordDisplay(currentString.ToString());

		// Vertices must exist before the side directions are derived from them.
		CalculateHexVerts();
		CalculateHexDirections();
		hintTimer = new OITimer();
	}
	
	// Use this for initialization
	public void Start ()
	{
		// Linkages are wired in Start rather than Awake, after the wheels have had their own
		// Awake.
		SetUpWheelsSegmentLinks();
		level = gameController.GetLevel();
	}

	// Update is called once per frame
	public void Update ()
	{
			// Ticking the timer here is what fires the scheduled UpdateHintLetter calls.
			hintTimer.OIUpdate();

				// The wheels are advanced from here instead of from their own Update.
				for (int i = 0; i < NUM_WHEELS; ++i) {
						wheelScripts[i].OIUpdate ();
				}
	}

	public void DetatchBoardInput()
	{
			for (int i = 0; i < NUM_WHEELS; ++i) {
					wheelScripts [i].DetatchSegmentsFromInput ();
			}
	}

	// ACCESSOR FUNCTIONS
	public string GetCurrentString ()
	{
		return currentString.ToString();
	}
	
	public Transform GetLastSegsTransform()
	{
		// An empty word has no last segment, so callers must handle null.
		if (stringInsertIndex <= 0) {
			return null; // Word doesn't have any segments yet...
		}
		return currentWordSegs[stringInsertIndex - 1].transform;
	} 
	
	public Segment[] GetCurrentWordSegs()
	{
		// Returns the internal array itself; only the first GetCurrentWordLength entries are
		// meaningful.
		return currentWordSegs;
	}
	
	public int GetCurrentWordLength()
	{
		return stringInsertIndex;
	}

	// WORD FORMING FUNCTIONS
	
	public void UpdateWordForWheelRotation (Wheel wheelRef)
	{
		// Search all segments for a wheel match
		for (int i = 0; i < stringInsertIndex; ++i) {
			// A rotated wheel makes its letters stale, so the word is cut at the earliest letter
			// from that wheel. With five letters and a clash at position 2, ShortenWord on
			// position 1 keeps two letters. A clash at position 0 clears everything, and one pass
			// is enough because later letters are removed too.
			if (currentWordSegs [i].wheelRef == wheelRef) { // We found a clash...
				// Clear last letter if on middle, else clear the whole word
				if (i > 0) {
					ShortenWord (currentWordSegs [i - 1]);
				} else {
					ClearWord ();
				}
				break;
			}
		}
	}
	
	public bool UserWishesToStartNewWord (Segment segRef)
	{
		// A new word starts only from an unselected segment while no word is in progress.
		if (!segRef.selected && stringInsertIndex == 0) {
			return true;
		}
		return false;
	}

	// Is the user trying to submit word (in the most basic form)
	public bool UserWishesToSubmitWord (Segment segRef)
	{
		// Tapping the last selected letter again submits once the word has at least MIN_WORD_LEN
		// letters.
		if (segRef.selected && stringInsertIndex >= Board.MIN_WORD_LEN) {
			if (SegAtEndOfWord (segRef)) {
				return true;
			}
		}
		return false;
	}
    
	public bool UserWishesToSubmitWordFollow (Segment segRef)
	{
		// Same test as UserWishesToSubmitWord, but a riveted last letter does not count as a
		// submit tap.
		if (segRef.selected && !segRef.riveted && stringInsertIndex >= Board.MIN_WORD_LEN) {
			if (SegAtEndOfWord (segRef)) {
				return true;
			}
		}
		return false;
	}
	
	public bool UserWishesToClearWord (Segment segRef)
	{
		// Tapping the first letter of the word asks for the whole word to be cleared.
		if (segRef.selected && SegAtStartOfWord (segRef)) {
			return true;
		}
		return false;
	}
	
	public bool UserWishesToShortenWord (Segment segRef)
	{
		if (segRef.selected && stringInsertIndex > 0) {
			// Only letters strictly between the first and the last qualify, so this needs at least
			// three letters.
			if (SegInMiddleOfWord (segRef)) {
				return true;
			}
		}
		return false;
	}
	
	public bool UserWishesToShortenWordRivet (Segment segRef)
	{
		if (segRef.selected && stringInsertIndex > 0) {
			if (WordCanBeShortenedRivet (segRef)) {
				return true;
			}
		}
		return false;
	}

	public bool UserWishesToAddLetterToWord (Segment segRef)
	{
		// The length check runs before the array lookup, so an empty word never reads index -1.
		// The new segment must be reachable from the current last letter.
		if (!segRef.selected && stringInsertIndex > 0 && stringInsertIndex < MAX_WORD_LEN 
				&& SegmentsAreAdjacent(currentWordSegs[stringInsertIndex - 1], segRef)) {
			return true;
		}
		return false;
	}

	public bool UserWishesToAddLetterToWord (Segment segRef, int maxLength)
	{
		// Same as the overload above with a caller-chosen limit; maxLength must not exceed
		// MAX_WORD_LEN, the size of currentWordSegs.
		if (!segRef.selected && stringInsertIndex > 0 && stringInsertIndex < maxLength 
			    && SegmentsAreAdjacent (currentWordSegs [stringInsertIndex - 1], segRef)) {
				return true;
		}
		return false;
	}
	
	public Segment UserWishesToRedivertWord (Segment segRef)
	{
			// Offers a diversion when the new segment is not adjacent to the last letter but is
			// adjacent to an earlier one. For letters A,B,C,D and a segment next to B but not D,
			// the loop returns B. DivertWord(B, seg) then keeps A,B and appends the segment.
			if (!segRef.selected && stringInsertIndex > 0) {
						// Search from the last backwards until we find the first segment we're adjacent to
						for (int i = stringInsertIndex - 2; i >= 0; i--) {
								if (SegmentsAreAdjacent (currentWordSegs [i], segRef) && !SegmentsAreAdjacent(currentWordSegs[stringInsertIndex - 1], segRef)) {
										return currentWordSegs [i];
								}
						}
				}
				return null;
		}
	
		public Segment UserWishesToRedivertWord_TEST (Segment segRef, bool lastSeg)
		{
				if (!segRef.selected && stringInsertIndex > 0) {
						// Search from the last backwards until we find the first segment we're adjacent to
						for (int i = stringInsertIndex - 2; i >= 0; i--) {
								if (SegmentsAreAdjacent (currentWordSegs [i], segRef)) {
										// With lastSeg true, adjacency to the current last letter
										// no longer blocks the diversion.
										if (!SegmentsAreAdjacent (currentWordSegs [stringInsertIndex - 1], segRef) || lastSeg) {
												return currentWordSegs [i];
										}
								}
						}
				}
				return null;
		}
	
		public Segment UserWishesToRedivertWordRiveted (Segment segRef)
		{
				if (!segRef.selected && stringInsertIndex > 0) {
						// Search from the last backwards until we find the first segment we're adjacent to
						for (int i = stringInsertIndex - 2; i >= 0; i--) {
								// Also skips a candidate whose following letter is riveted,
								// because diverting would remove that letter.
								if (SegmentsAreAdjacent (currentWordSegs [i], segRef) && !SegmentsAreAdjacent(currentWordSegs[stringInsertIndex - 1], segRef) && !currentWordSegs[i + 1].riveted) {
										return currentWordSegs [i];
								}
						}
				}
				return null;
		}

	
		public bool SegmentsAreAdjacent (Segment endSeg, Segment newSeg)
		{
				// Adjacency goes through the linkage each segment currently occupies, so it
				// changes as wheels turn.
				Linkage currentSegLinkage = endSeg.GetCurrentLinkageObj ();
				Linkage newSegLinkage = newSeg.GetCurrentLinkageObj ();
				// Only endSeg's links are checked: cw and ccw within its wheel, and forwardLink to
				// the facing linkage on a neighbouring wheel.
				if (currentSegLinkage.cwLink == newSegLinkage
						|| currentSegLinkage.ccwLink == newSegLinkage
						|| currentSegLinkage.forwardLink == newSegLinkage) {
										return true;
								}
				return false;
		}
	
	// Used to divert a word to a new direction
		public void DivertWord (Segment lastSeg, Segment newSeg)
		{
				// Truncating to lastSeg first makes it the final letter, so the arrow link is
				// drawn from it to newSeg.
				ShortenWord (lastSeg);
				AddToWord (newSeg);
		}
	
	// This function is used to start a new word
		public void StartNewWord (Segment segRef)
		{
				// AppendLetter draws no arrow for the first letter, so this matches AddToWord.
				AppendLetter (segRef);
				segRef.SetSegmentSelectedState (true);
		}
	
	public void AddToWord (Segment segRef)
	{
		AppendLetter(segRef);
		segRef.SetSegmentSelectedState(true);
	}
	
	public void RemoveAllNonRiveted()
	{
		// Search forwards, shortening the word backwards until we reach a riveted letter
		for (int i = 1; i < stringInsertIndex; ++i) {
			if (!currentWordSegs[i].riveted) {
				ShortenWord(currentWordSegs[i - 1]);
				break;
			}
		}
	}
	
	public void RemoveAllLettersUpToWheel(int wheelID)
	{
		// Cuts the word before the first letter, after the first, that lies on wheel wheelID;
		// nothing is removed when there is none.
		for (int i = 1; i < stringInsertIndex; ++i) {
			if (currentWordSegs[i].wheelRef.wheelNum == wheelID) {
				ShortenWord(currentWordSegs[i - 1]);
				break;
			}
		}
	}
	
	public void AddToWordRivet (Segment segRef)
	{
		// Checks if all the previous letters are clear, we need to remove all if not
		int segPos = GetSegPosInWord(segRef);
		bool addToWord = true;
		// If the segment is already in the word after a riveted letter, it is not appended again.
		if (segPos > 0) {
			if (currentWordSegs[segPos - 1].riveted) {
				addToWord = false;
			}
		}
		else {
			// For a segment not yet in the word, or the first letter, the trailing unriveted
			// letters are trimmed so the new letter follows the riveted run.
			RemoveAllNonRiveted();
		}
		
		if (addToWord) {
			AppendLetter(segRef);
		}
		// Rivet state, wheel lock and selection are applied whether or not the letter was
		// appended.
		segRef.riveted = true;
		segRef.wheelRef.SetLocked(true, true);
		segRef.SetSegmentSelectedState(true);
		segRef.SetSegmentHighlightedState(false);
	}
	
	public void ShortenWordRiveted(Segment segRef)
	{
		if (segRef.riveted) {
			RemoveAllNonRiveted();
		}
		else {
			ShortenWord(segRef);
		}
	}
	
	public void ShortenWord (Segment segRef)
	{
		int removeIndex = 0;
		// segRef is expected to be in the word; the search stops at its index.
		for (; removeIndex < stringInsertIndex; ++removeIndex) {
			if (currentWordSegs[removeIndex] == segRef) {
				break;
			}
		}
		// Removes every letter after segRef: with five letters and segRef at index 1, it removes
		// 5-1-1 = 3 and keeps two.
		RemoveLetters(stringInsertIndex - 1 - removeIndex, true);
	}
	
	public void ClearWord ()
	{
		RemoveLetters(stringInsertIndex, true);
	}
	
	public void UnlockAllWheels()
	{
		for (int wheelIndex = 0; wheelIndex < NUM_WHEELS; ++wheelIndex) {
			wheelScripts[wheelIndex].SetLocked(false, true);
		}
	}
	
	public void ClearWordRiveted(bool clearRiveted)
	{
		// Behaviour for clearing riviveted letters (selected anywhere)
		if (clearRiveted) {
			// Rivet flags are cleared first so no selected segment stays riveted once the word is
			// gone.
			for (int i = 0; i < stringInsertIndex; ++i) {
				currentWordSegs[i].riveted = false;
			}
			RemoveLetters(stringInsertIndex, true);
		}
		else {
			// Behaviour for clearing riveted letters (selected at the end)
			int removeCount = 0;
			// Counts unriveted letters back from the end, stopping at the last riveted one.
			// [R,n,R,n,n] removes two letters and leaves the rivet flags unchanged.
			for (int i = stringInsertIndex - 1; i >= 0; --i) {
				if (currentWordSegs[i].riveted) {
					break;
				}
				else {
					++removeCount;
				}
			}
			RemoveLetters(removeCount, true);
		}
	}
	
	public void ClearWordNotOnLockedWheels()
	{
		// Keeps the leading run of letters whose wheels are locked and removes the rest. Four
		// letters with the first two on locked wheels give removeCount 2.
		int removeCount = stringInsertIndex;
		for (int i = 0; i < stringInsertIndex; ++i) {
			if (currentWordSegs[i].wheelRef.locked) {
				--removeCount;
			}
			else {
				break;
			}
		}
		RemoveLetters(removeCount, true);
	}
	
	public bool SegAtStartOfWord (Segment segRef)
	{
		// The length guard matters because slot 0 can hold a stale segment while the word is
		// empty.
		if (stringInsertIndex > 0 && currentWordSegs [0] == segRef) {
			return true;
		}
		return false;
	}
	
	public bool SegAtEndOfWord (Segment segRef)
	{
		if (stringInsertIndex > 0 && currentWordSegs [stringInsertIndex - 1] == segRef) {
			return true;
		}
		return false;
	}
	
	public bool SegInWord (Segment segRef)
	{
		for (int i = 0; i < stringInsertIndex; ++i) {
			if (currentWordSegs [i] == segRef) {
				return true;
			}
		}
		return false;
	}
	
	public int GetSegPosInWord (Segment segRef)
	{
		// Only the live part of the array is searched, so stale slots never match.
		for (int i = 0; i < stringInsertIndex; ++i) {
			if (currentWordSegs [i] == segRef) {
				return i;
			}
		}
		return -1;
	}
	
	public bool SegInMiddleOfWord (Segment segRef)
	{
		for (int i = 1; i < stringInsertIndex - 1; ++i) {
			if (currentWordSegs [i] == segRef) {
				return true;
			}
		}
		return false;
	}
	
	public bool WordCanBeShortenedRivetPrinciple ()
	{
		// True when any letter after the first is unriveted, the same condition
		// RemoveAllNonRiveted acts on.
		for (int i = 1; i < stringInsertIndex; ++i) {
			if (!currentWordSegs[i].riveted) {
				return true;
			}
		}
		return false;
	}
	
	public bool WordCanBeShortenedRivet (Segment segRef)
	{
		// Word is only shortenable if next letter is NOT riveted
		for (int i = 1; i < stringInsertIndex - 1; ++i) { // Needs to be in the middle
			if (currentWordSegs [i] == segRef) {
				if (!currentWordSegs [i + 1].riveted) {
					return true;
				} else {
					return false;
				}
			}
		}
		return false;
	}
	
	public bool LetterIsInSelectedAndPreviousIsRiveted (WordData word, int index)
	{
		// Check first segment is on a riveted wheel, and therefore riveted
		Segment testSeg = wheelScripts[word.wheelIDS [index]].GetSegAccountingForWheelPos (word.segIDS [index], word.wheelPositions[word.wheelIDS [index]]);
		int currentSegPos = GetSegPosInWord(testSeg);
		if (currentSegPos > 0 && currentWordSegs[currentSegPos - 1].riveted) {
			return true;
		}
		return false;
	}

	public bool LetterIsInSelectedAndPreviousIsRiveted (Segment segRef)
	{
		// Check first segment is on a riveted wheel, and therefore riveted
		int currentSegPos = GetSegPosInWord(segRef);
		if (currentSegPos > 0 && currentWordSegs[currentSegPos - 1].riveted) {
			return true;
		}
		return false;
	}
	
	// Appends it to the end of the list
	private bool AppendLetter (Segment segRef)
	{
		if (stringInsertIndex > 0) {
			// The arrow from the previous last letter to the new one is shown before the new
			// segment is stored.
			ActivateArrowLink (currentWordSegs [stringInsertIndex - 1], segRef);
		}

		currentWordSegs [stringInsertIndex] = segRef;
		// Letter codes count up from 'A' (65): code 0 gives 'A' and code 2 gives 'C'.
		currentString.Append((char)(segRef.letterCode + 65));
		SetCurrentWordDisplay (currentString.ToString());
		// The slot at the old index is written first, then the length grows.
		++stringInsertIndex;
		return true;
	}
	
	private bool RemoveLetters (int numLetters, bool deativeSegments)
	{
		if (deativeSegments) {
			// The segments removed are the last numLetters. Each one's arrows are hidden and it is
			// deselected.
			int start = stringInsertIndex - numLetters;
			int end = start + numLetters;
			for (int i = start; i < end; ++i) {
				DeactiveArrowLinks (currentWordSegs [i]);
				currentWordSegs [i].SetSegmentSelectedState (false);
			}
		}		
		stringInsertIndex -= numLetters;
		// With five letters and three removed, the index becomes 2 and characters 2 to 4 are
		// dropped, keeping the string parallel to the array.
		currentString.Remove(stringInsertIndex, numLetters);
		SetCurrentWordDisplay (currentString.ToString());
		return true;
	}
	
	// SUBMISSION FUNCTIONS
	
	public bool WordMatchesWordDisplayed (string wordToMatch)
	{
		// Comparing lengths first keeps the loop from indexing past either string.
		if (stringInsertIndex != wordToMatch.Length) {
			return false;
		}
		for (int i = 0; i < stringInsertIndex; ++i) {
			if (wordToMatch [i] != currentString [i]) {
				return false;
			}
		}
		return true;
	}
	

	
	public int CheckWordValidityFML (WordData pickedWord, ref WordData usersWord)
	{
		// Check the dictionary
		int reason = 0;
		// Runs the same dictionary check as SubmitCurrentWord but leaves the word and the
		// controller untouched. The found data comes back through usersWord.
		usersWord = level.CheckWord(currentString.ToString(), ref reason);
		return reason;
	}

	public int SubmitCurrentWord ()
	{
		// Check the dictionary
		int reason = 0;
		string wordToSubmit = currentString.ToString();
		WordData wordFound = level.CheckWord(wordToSubmit, ref reason);

		// Only an accepted word is cleared; a rejected word stays on the board.
		if (reason == Level.SUBMIT_STATE_WORD_SUBMITTED) {
			// Accepted word
			gameController.WordSubmitted(wordFound, currentWordSegs);
			ClearWord ();
		} else if (reason == Level.SUBMIT_STATE_WORD_NOT_FOUND) {
			gameController.WordSubmitionFailedUnknownWord(wordToSubmit, currentWordSegs);
		} else if (reason == Level.SUBMIT_STATE_WORD_ALREADY_SUBMITTED) {
			gameController.WordSubmitionFailedRepeatedWord(wordToSubmit, currentWordSegs);
		}

				// Reason codes other than the three handled reach the caller without any
				// controller call.
				return reason;
		}
	
		private void SetCurrentWordDisplay (string wordToDisplay)
		{
				gameController.SetPlayerWordDisplay (wordToDisplay);
		}
	
	public void WhizzWheels ()
	{
		ClearWord ();
		for (int i = 0; i < NUM_WHEELS; ++i) {
			// Picks a random target position for each wheel. A zero rotation becomes a full turn
			// so every wheel still spins and never divides by zero. The second argument shrinks as
			// the rotation grows: 500/360 is about 1.39 and 500/60 is about 8.33.
			float amountToRotateBy = wheelScripts[i].GetAmountToRotateToPosition(OIUtils.GetRandomNumber(0, 5));
			if (OIUtils.Approximately(0f, amountToRotateBy)) {
				amountToRotateBy += 360f;
			}
			wheelScripts[i].StartWhizzRotation(amountToRotateBy, (whizzSpeedConstant / amountToRotateBy),
				new OILerp.LerpFinishedDelegate(gameController.SingleWheelFinishedWhizzing));
		}
	}
	
	// USE THIS FUNCTION TO WHIZZ ONLY A FEW WHEELS
	public void WhizzWheelAndCallback (int wheelNum, OILerp.LerpFinishedDelegate callbackFunction)
	{
		float amountToRotateBy = wheelScripts [wheelNum].GetAmountToRotateToPosition (OIUtils.GetRandomNumber (0, 5));
		if (OIUtils.Approximately (0f, amountToRotateBy)) {
			amountToRotateBy += 360f;
		}
		// Same rule as WhizzWheels, for one wheel with a caller-chosen callback.
		wheelScripts[wheelNum].StartWhizzRotation(amountToRotateBy, (whizzSpeedConstant / amountToRotateBy), callbackFunction);
	}
	
	public void HintWord (WordData word)
	{
		ClearWord ();
		// Counts only wheels whose wheelsUsed flag is 1; each of them calls HintWheelFinished when
		// it stops.
		hintWheelsLeft = 0;
		currentHintWordRef = word;
		for (int i = 0; i < NUM_WHEELS; ++i) {
			if (word.wheelsUsed [i] == 1) {
				++hintWheelsLeft;
				wheelScripts [i].RotateToPosition (word.wheelPositions [i], true, 2.5f, new OILerp.LerpFinishedDelegate (HintWheelFinished));
			}
		}
		// With no wheels used, no callback arrives, so no hint letters are replayed.
		if (hintWheelsLeft > 0) {
			gameController.WheelSpinSound ();
		}
	}
	
	public void HintWheelFinished ()
	{
		// Only the last wheel to stop continues; earlier callbacks just decrement.
		if ((--hintWheelsLeft) == 0) {
			gameController.WheelSpinStopSound (0);
			// Update rotation to std after all move finished
			for (int wheelID = 0; wheelID < NUM_WHEELS; ++wheelID) {
				if (currentHintWordRef.wheelsUsed [wheelID] == 1) {
					// Wheel positions are refreshed only once every hinted wheel has stopped.
					wheelScripts [wheelID].UpdateWheelPositionForCurrentRotation();
				}
			}
			hintIndex = 0;
			UpdateHintLetter();
		}
	}
	
	public void UpdateHintLetter()
	{
		bool invalidateSelection = false;
		// A true result from the delegate stops the hint: nothing is clicked and no further timer
		// is set.
		if (ControllerTimedOutFunction != null) {
			invalidateSelection = ControllerTimedOutFunction();
		}

		if (!invalidateSelection) {
			// The hint letter goes through the controller's normal click handler, the same path as
			// a player tap.
			gameController.DealWithSegmentClick (wheelScripts [currentHintWordRef.wheelIDS [hintIndex]].GetSegAccountingForWheelPos (currentHintWordRef.segIDS [hintIndex]));
			// Reschedules itself every HINT_SEG_SPEED until wordLen letters have been clicked,
			// then reports the hint as finished.
			if ((++hintIndex) < currentHintWordRef.wordLen) {
				hintTimer.Setup (HINT_SEG_SPEED, true, 1, null, UpdateHintLetter);
			} else {
				gameController.HintFinished ();
			}
		}
	}

	// HEX SETUP FUNCTIONS

	public Vector3[] GetHexVertsRef()
	{
		// These getters return the internal arrays, so callers can change the shared geometry.
		return hexVerts;
	}
	
	public Vector3[] GetCWLineDirsRef()
	{
		return cwLineDirs;
	}
	
	public Vector3[] GetCCWLineDirsRef()
	{
		return ccwLineDirs;
	}

	private void CalculateHexDirections ()
	{
				// Each entry is the next vertex minus the current one, wrapping 5 to 0.
				cwLineDirs [0] = hexVerts [1] - hexVerts [0];
				cwLineDirs [1] = hexVerts [2] - hexVerts [1];
				cwLineDirs [2] = hexVerts [3] - hexVerts [2];
				cwLineDirs [3] = hexVerts [4] - hexVerts [3];
				cwLineDirs [4] = hexVerts [5] - hexVerts [4];
				cwLineDirs [5] = hexVerts [0] - hexVerts [5];

				// Each entry is the previous vertex minus the current one, wrapping 0 to 5.
				ccwLineDirs [0] = hexVerts [5] - hexVerts [0];
				ccwLineDirs [1] = hexVerts [0] - hexVerts [1];
				ccwLineDirs [2] = hexVerts [1] - hexVerts [2];
				ccwLineDirs [3] = hexVerts [2] - hexVerts [3];
				ccwLineDirs [4] = hexVerts [3] - hexVerts [4];
				ccwLineDirs [5] = hexVerts [4] - hexVerts [5];
		}
	
	// CALCULATE HEX ONCE
	private void CalculateHexVerts ()	// This function sucks
	{
		// Const stuffs
		float theta = 0.5235987755982989f;
		
		// Mutable concrete stuff
		float y_aboveCentre = (float)(hexSideLength * 0.5);
		// Vertex 0 is the top point and the rest go round through right-top, right-bottom, bottom,
		// left-bottom and left-top.
		float y_belowCentre = -y_aboveCentre;
		float y_tipAboveSide = Mathf.Sin (theta) * hexSideLength;
		float y_tipBelowSide = -1 * y_tipAboveSide;
		float x_off_middle = Mathf.Cos (theta) * hexSideLength;
		
		// Relative coords
		float z = hexPositionOffset.z;
		// The top point sits half a side plus the sin(theta) rise above the centre, mirrored below
		// for vertex 3.
		float y_middle = y_aboveCentre + y_tipAboveSide;
		float y_middle_inverse = y_belowCentre + y_tipBelowSide;
		// The side columns are cos(theta) times the side length to either side of the centre.
		float x_right = x_off_middle;
		float x_left = -x_right;
		
		// Absolute coords
		float x_base = hexPositionOffset.x;
		float y_base = hexPositionOffset.y;

		// Every vertex shares the offset's z, so the hexagon lies flat in one plane.
		hexVerts[0] = new Vector3 (x_base, y_base + y_middle, z);
		hexVerts[1] = new Vector3 (x_base + x_right, y_base + y_aboveCentre, z);
		hexVerts[2] = new Vector3 (x_base + x_right, y_base + y_belowCentre, z);
		hexVerts[3] = new Vector3 (x_base, y_base + y_middle_inverse, z);
		hexVerts[4] = new Vector3 (x_base + x_left, y_base + y_belowCentre, z);
		hexVerts[5] = new Vector3 (x_base + x_left, y_base + y_aboveCentre, z);
	}
		
	private void SetUpWheelsSegmentLinks ()
	{
				// Each wheel's six linkages form a ring: cw goes i to i+1, ccw goes i to i-1, and
				// 5 and 0 wrap round.
				for (int wheelID = 0; wheelID < NUM_WHEELS; ++wheelID) {
						wheelScripts [wheelID].GetLinkage (0).ccwLink = wheelScripts [wheelID].GetLinkage (5);
						wheelScripts [wheelID].GetLinkage (1).ccwLink = wheelScripts [wheelID].GetLinkage (0);
						wheelScripts [wheelID].GetLinkage (2).ccwLink = wheelScripts [wheelID].GetLinkage (1);
						wheelScripts [wheelID].GetLinkage (3).ccwLink = wheelScripts [wheelID].GetLinkage (2);
						wheelScripts [wheelID].GetLinkage (4).ccwLink = wheelScripts [wheelID].GetLinkage (3);
						wheelScripts [wheelID].GetLinkage (5).ccwLink = wheelScripts [wheelID].GetLinkage (4);
						wheelScripts [wheelID].GetLinkage (0).cwLink = wheelScripts [wheelID].GetLinkage (1);
						wheelScripts [wheelID].GetLinkage (1).cwLink = wheelScripts [wheelID].GetLinkage (2);
						wheelScripts [wheelID].GetLinkage (2).cwLink = wheelScripts [wheelID].GetLinkage (3);
						wheelScripts [wheelID].GetLinkage (3).cwLink = wheelScripts [wheelID].GetLinkage (4);
						wheelScripts [wheelID].GetLinkage (4).cwLink = wheelScripts [wheelID].GetLinkage (5);
						wheelScripts [wheelID].GetLinkage (5).cwLink = wheelScripts [wheelID].GetLinkage (0);
				}
		
				// Forward links join facing linkages of neighbouring wheels and are set both ways.
				// Paired indices always differ by 3, as in 1 with 4 and 2 with 5. Wheel 4 links on
				// all six sides; other wheels link on three and leave the rest unset.
				wheelScripts [0].GetLinkage (1).forwardLink = wheelScripts [1].GetLinkage (4);
				wheelScripts [0].GetLinkage (2).forwardLink = wheelScripts [4].GetLinkage (5);
				wheelScripts [0].GetLinkage (3).forwardLink = wheelScripts [3].GetLinkage (0);

				wheelScripts [1].GetLinkage (2).forwardLink = wheelScripts [2].GetLinkage (5);
				wheelScripts [1].GetLinkage (3).forwardLink = wheelScripts [4].GetLinkage (0);
				wheelScripts [1].GetLinkage (4).forwardLink = wheelScripts [0].GetLinkage (1);

				wheelScripts [2].GetLinkage (3).forwardLink = wheelScripts [5].GetLinkage (0);
				wheelScripts [2].GetLinkage (4).forwardLink = wheelScripts [4].GetLinkage (1);
				wheelScripts [2].GetLinkage (5).forwardLink = wheelScripts [1].GetLinkage (2);

				wheelScripts [3].GetLinkage (0).forwardLink = wheelScripts [0].GetLinkage (3);
				wheelScripts [3].GetLinkage (1).forwardLink = wheelScripts [4].GetLinkage (4);
				wheelScripts [3].GetLinkage (2).forwardLink = wheelScripts [6].GetLinkage (5);

				wheelScripts [4].GetLinkage (0).forwardLink = wheelScripts [1].GetLinkage (3);
				wheelScripts [4].GetLinkage (1).forwardLink = wheelScripts [2].GetLinkage (4);
				wheelScripts [4].GetLinkage (2).forwardLink = wheelScripts [5].GetLinkage (5);
				wheelScripts [4].GetLinkage (3).forwardLink = wheelScripts [6].GetLinkage (0);
				wheelScripts [4].GetLinkage (4).forwardLink = wheelScripts [3].GetLinkage (1);
				wheelScripts [4].GetLinkage (5).forwardLink = wheelScripts [0].GetLinkage (2);

				wheelScripts [5].GetLinkage (0).forwardLink = wheelScripts [2].GetLinkage (3);
				wheelScripts [5].GetLinkage (4).forwardLink = wheelScripts [6].GetLinkage (1);
				wheelScripts [5].GetLinkage (5).forwardLink = wheelScripts [4].GetLinkage (2);

				wheelScripts [6].GetLinkage (0).forwardLink = wheelScripts [4].GetLinkage (3);
				wheelScripts [6].GetLinkage (1).forwardLink = wheelScripts [5].GetLinkage (4);
				wheelScripts [6].GetLinkage (5).forwardLink = wheelScripts [3].GetLinkage (2);
	}

	// When a new link is added, the link is pointed to the relevent triangles
	private void ActivateArrowLink (Segment startSeg, Segment endSeg)
	{
		Linkage startSegLinkage = startSeg.GetCurrentLinkageObj ();
		Linkage endSegLinkage = endSeg.GetCurrentLinkageObj ();

		// Directions are tried in forward, cw, ccw order; if none matches, no arrow is shown.
		if (startSegLinkage.forwardLink == endSegLinkage) {
			startSegLinkage.SetVisibility(Linkage.LinkDir.FORWARD, true);
		}
		else if (startSegLinkage.cwLink == endSegLinkage) {
			startSegLinkage.SetVisibility(Linkage.LinkDir.CW, true);
		}
		else if (startSegLinkage.ccwLink == endSegLinkage) {
			startSegLinkage.SetVisibility(Linkage.LinkDir.CCW, true);
		}
	}
	
	private void DeactiveArrowLinks (Segment seg)
	{
		// Hides every arrow on the segment's linkage, including the one it showed towards the next
		// letter.
		seg.GetCurrentLinkageObj().HideAllArrows ();
	}
}
