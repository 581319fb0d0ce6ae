/*
 * Keeps a fixed pool of PointsAward objects and hands out the next idle one, round-robin, each
 * time a score or status should float up from a board position. A score equal to one of the four
 * sentinel constants shows a status graphic, gets its own position offset and fires
 * WordNotSubmittedCallBack. Any other value is drawn as digits. SetIndexes must run before awards
 * are shown, so each instance knows its sprite frames.
 */
using System;
using UnityEngine;

public class PointsAwardController : MonoBehaviour 
{
	/// <summary>
	/// Invoked with 0 whenever a sentinel status is shown; it is skipped when nothing is assigned.
	/// </summary>
	public	delegate				void WordNotSubmittedDelegateCallBack(int i);
	public	WordNotSubmittedDelegateCallBack 	WordNotSubmittedCallBack;

	public	PointsAward[]			pointsAwardInstances;
	public	Vector2[]				charSizeArray;
	/// <summary>
	/// Sentinel scores, far below any real score, that StartNewAnimation routes to a status graphic
	/// instead of digits.
	/// </summary>
	public const int WORD_ALREADY_SUBMITTED			= -99999;
	public const int WORD_UNKNWON					= -99998;
	public const int WORD_DOESNT_MATCH              = -99997;
    public const int WORD_WRONG_LENGTH              = -99996;


    /// <summary>
    /// The fade in, hold and fade out add up to 0.3 + 0.7 + 0.5 = 1.5 seconds, the same as the
    /// upward drift.
    /// </summary>
    private const float DISPLAY_DURATION = 1.5f;
	private const float FADE_IN_DURATION = 0.3f;
	private const float FADE_DURATION = 0.5f;
	private const float FADE_DELAY = 0.7f;
	private const float X_TRANS = 0f;
	private const float Y_TRANS = 0.5f;

	// images on the packed sprites
	private int wordAlreadySubmittedIndex;
	private int wordUnknownIndex;
	private int wordDoesntMatchIndex;
    private int wordWrongLengthIndex;

	private GameObject[]		pointsAwardGOArray;
	/// <summary>
	/// The pool slot handed out most recently; the search for a free slot starts just after it.
	/// </summary>
	private int					lastIndexUsed = 0;
	private Vector3				translationVector;


	/// <summary>
	/// Every pooled award starts hidden, and the upward drift offset is built once here.
	/// </summary>
	private void Start ()
	{	
		// get GameObject refs and TURN OFF!  (state stored on game objects)
		pointsAwardGOArray = new GameObject[pointsAwardInstances.Length];
		for (int i=0; i<pointsAwardInstances.Length; ++i)
		{
			pointsAwardGOArray[i] = pointsAwardInstances[i].transform.gameObject;
			pointsAwardGOArray[i].SetActiveRecursively(false);
		}
		lastIndexUsed = 0;

		translationVector = new Vector3(X_TRANS, Y_TRANS, 0f);
    }


	public void SetIndexes (int ptsIndex, int minusIndex, int wordAlreadySubmittedIndex, int wordUnknownIndex, int wordDoesntMatchIndex, int wordWrongLengthIndex)
	{
		this.wordAlreadySubmittedIndex = wordAlreadySubmittedIndex;
		this.wordUnknownIndex = wordUnknownIndex;
        this.wordDoesntMatchIndex = wordDoesntMatchIndex;
        this.wordWrongLengthIndex = wordWrongLengthIndex;

        for (int i = 0; i < pointsAwardInstances.Length; ++i)
		{
			pointsAwardInstances[i].SetIndexes(ptsIndex, minusIndex);
		}
	}


	/// <summary>
	/// Passes id on as the score, but does nothing if an award that is still animating already
	/// shows the same word, so repeated attempts do not stack.
	/// </summary>
	public void StartNewSingleGFxAnimation (int id, string wordStr, Vector3 startPosition)
	{
		for (int i=0; i<pointsAwardInstances.Length; ++i)
		{
			if (pointsAwardInstances[i].animating && pointsAwardInstances[i].wordStr.Equals(wordStr))		// word already shown so doesn't fire
				return;
		}
		StartNewAnimation(id, wordStr, startPosition);
    } // end of StartNewSingleGFxAnimation()


    /// <summary>
    /// The argument is ignored and the callback always gets 0.
    /// </summary>
    private void CallCallback(int i)
    {
        if (WordNotSubmittedCallBack != null)
			WordNotSubmittedCallBack.Invoke(0);
	} // end of CallCallback()


    public void StartNewAnimation (int score, string wordStr, Vector3 startPosition)
	{
		int newIndexToUse = lastIndexUsed;
		// Steps at most once round the pool and stops at the first idle slot. If every slot is
		// busy it wraps back to lastIndexUsed: with 3 slots and lastIndexUsed 1 it checks 2, 0, 1
		// and reuses slot 1, the newest award.
		for (int i=0; i<pointsAwardInstances.Length; ++i)
		{
			// update to the next index number
			if (++newIndexToUse == pointsAwardInstances.Length)
				newIndexToUse = 0;

			// if this one is animating, skip it
			if (pointsAwardInstances[newIndexToUse].animating == false)
				break;
		}
		lastIndexUsed = newIndexToUse;

		// position this award
		GameObject go =  pointsAwardGOArray[newIndexToUse];
        // Stops any running movement on a reused slot before it is repositioned and given a new
        // drift.
        EZAnimator.instance.Stop(go);		// incase its still animating

		// set it to display the score
		PointsAward pointsAwardInst = pointsAwardInstances[newIndexToUse];
		// Each status graphic has its own left and up offset so that it sits against
		// startPosition; digit scores use startPosition as given.
		if (score == WORD_ALREADY_SUBMITTED)
		{
			go.transform.localPosition = new Vector3(startPosition.x - 0.38f, startPosition.y+.2f, 0f);
			pointsAwardInst.SetDisplayGraphicOnly(wordAlreadySubmittedIndex, wordStr);
		    CallCallback(0);
        }	
		else if (score == WORD_UNKNWON)
		{
			go.transform.localPosition = new Vector3(startPosition.x - 0.12f, startPosition.y+.16f, 0f);
			pointsAwardInst.SetDisplayGraphicOnly(wordUnknownIndex, wordStr);
            CallCallback(0);
		}
		else if (score == WORD_DOESNT_MATCH)
		{
			go.transform.localPosition = new Vector3(startPosition.x - 0.44f, startPosition.y+.16f, 0f);
			pointsAwardInst.SetDisplayGraphicOnly(wordDoesntMatchIndex, wordStr);
            CallCallback(0);
        }
        else if (score == WORD_WRONG_LENGTH)
        {
            go.transform.localPosition = new Vector3(startPosition.x - 0.30f, startPosition.y + .16f, 0f);
            pointsAwardInst.SetDisplayGraphicOnly(wordWrongLengthIndex, wordStr);
            CallCallback(0);
        }
        else	
		{
			go.transform.localPosition = new Vector3(startPosition.x, startPosition.y, 0f);
			pointsAwardInst.SetDisplayScore(score, startPosition, wordStr);
		}
		
		// animate it
		AnimatePosition.Do(go, EZAnimation.ANIM_MODE.To, go.transform.localPosition + translationVector,
				new EZAnimation.Interpolator(EZAnimation.linear), DISPLAY_DURATION, 0f, null, null);

		// Starts the character fades. animating is set here, so the slot counts as busy for later
		// calls.
		pointsAwardInst.SetFadeOut(FADE_IN_DURATION, FADE_DELAY, FADE_DURATION);
	} // end of StartNewAnimation()
} // end of class PointsAwardController
