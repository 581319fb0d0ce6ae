/*
 * Shows one floating award: either a single status graphic, or a number built from per-digit
 * sprites followed by a points graphic, centred on the object's origin. The controller calls
 * SetIndexes once, then SetDisplayScore or SetDisplayGraphicOnly, then SetFadeOut. The animating
 * flag stays true from SetFadeOut until a fade-out completes, and wordStr records which word the
 * award belongs to.
 */
using UnityEngine;
using System.Text;

public class PointsAward : MonoBehaviour 
{
	public	PackedSprite[]				characterPSs;
	private GameObject[]				characterGOs;
	public	PointsAwardController 		controllerRef;
	/// <summary>
	/// Read by the controller to skip busy instances when picking one, and to stop a word being
	/// shown twice at once.
	/// </summary>
	public	bool 						animating = false;
	public	string						wordStr;

	private StringBuilder				pointsStrB;
	private Vector2[]					charSizeArray;
	private float[]						widths;
	private int							currentNumChars = 0;
	private float						fadeOutDelay;
	private float						fadeOutTime;

	private int							ptsGfxIndex;
	private int							minusGfxIndex;


	private void Awake ()
	{	
		wordStr = "";

		characterGOs = new GameObject[characterPSs.Length];
		for (int i=0; i<characterPSs.Length; ++i)
		{
			characterPSs[i].Anchor = SpriteRoot.ANCHOR_METHOD.UPPER_LEFT;
			characterPSs[i].PlayAnim(0);
			characterGOs[i] = characterPSs[i].transform.gameObject;
		}

		pointsStrB = new StringBuilder(characterPSs.Length);
		widths = new float[characterPSs.Length];

		// Shared width table indexed by sprite frame, so digit frames 0 to 9 and the points frame
		// look up their widths directly.
		charSizeArray = controllerRef.charSizeArray;

		animating = false;
    }


	public void SetIndexes (int ptsGfxIndex, int minusGfxIndex)
	{
		this.ptsGfxIndex = ptsGfxIndex;
		this.minusGfxIndex = minusGfxIndex;
	}


	/// <summary>
	/// Shows only slot 0 at the origin and hides the rest; currentNumChars of 1 limits SetFadeOut
	/// to that one sprite.
	/// </summary>
	public void SetDisplayGraphicOnly (int frameNum, string wordStr)
	{
		this.wordStr = wordStr;

		for (int i=1; i<characterGOs.Length; ++i)
		{
			characterGOs[i].active = false;
		}

		characterGOs[0].active = true;
		characterGOs[0].transform.localPosition = Vector3.zero;
		characterPSs[0].SetCurFrame(frameNum);
		currentNumChars = 1;
	}




	public void SetDisplayScore (int score, Vector3 startPosition, string wordStr)
	{
		this.wordStr = wordStr;

		currentNumChars = OIUtils.GetIntDigitCount(score);

		// get a string builder with number
		pointsStrB.Length = 0;
		pointsStrB.Append(score);

		// display the points for each char and save away its width
		float totalWidth = 0f;
		int i;
		for (i=0; i<currentNumChars; ++i)		// note not changing the value of i - so it can be used below
		{
			characterGOs[i].active = true;

			// if the score is negative only show minus for the first char
			if (score < 0 && i == 0)
			{
				// A negative score puts '-' at pointsStrB[0], so slot 0 takes the minus frame
				// instead of a digit lookup.
				characterPSs[i].SetCurFrame( minusGfxIndex );
				widths[i] = 0.32f;					// we know it's .32f unless they change the graphic
			}
			else
			{
				// Turns an ASCII digit into a frame index, e.g. '7' (55) minus 48 gives frame 7.
				int charGfxIndex = pointsStrB[i]-48;
				characterPSs[i].SetCurFrame( charGfxIndex );
				widths[i] = (charSizeArray[charGfxIndex].x);
			}
			totalWidth += widths[i];
		}

		// show the points gfx
		currentNumChars++;
		// The loop leaves i one past the last digit, so the points graphic lands in the next slot;
		// there must be at least one more sprite than digits.
		characterGOs[i].active = true;
		characterPSs[i].SetCurFrame( ptsGfxIndex );
		totalWidth += charSizeArray[ptsGfxIndex].x;
		widths[i] = charSizeArray[ptsGfxIndex].x;

		// turn off the remainder char objects
		for (i=currentNumChars; i<characterGOs.Length; ++i)
		{
			characterGOs[i].active = false;
		}

		// write the chars across
		float xPosAdj = -(totalWidth / 2f);
		// Truncates the left edge to two decimals toward zero, e.g. totalWidth 1.235 gives
		// -0.6175, which becomes -61 and then -0.61.
		xPosAdj = ((int)(xPosAdj*100))/100f;
		for (i=0; i<currentNumChars; ++i)
		{
			// Sprites are anchored upper-left, so each x is that character's left edge, and adding
			// each width packs them side by side.
			characterGOs[i].transform.localPosition = new Vector3(xPosAdj, characterGOs[i].transform.localPosition.y, 0f);
			xPosAdj += widths[i];
		}
	 }


	public void SetFadeOut (float fadeInTime, float fadeOutDelay, float fadeOutTime)
	{
		animating = true;
		this.fadeOutDelay = fadeOutDelay;
		this.fadeOutTime = fadeOutTime;


		for (int i=0; i<characterPSs.Length; ++i)
		{
			EZAnimator.instance.Stop(characterPSs[i]);
		}

		// Each visible sprite starts fully clear and runs its own fade-in, which then chains into
		// its own fade-out.
		for (int i=0; i<currentNumChars; ++i)
		{
			characterPSs[i].SetColor(Color.clear);
			FadeSprite.Do(characterPSs[i], EZAnimation.ANIM_MODE.To, Color.white,
					new EZAnimation.Interpolator(EZAnimation.linear), fadeInTime, 0f, null,
					new EZAnimation.CompletionDelegate(AnimationStartFadeOut));
		}
	}


	/// <summary>
	/// Called when a sprite's fade-in completes; it fades that same sprite to clear after waiting
	/// fadeOutDelay.
	/// </summary>
	private void AnimationStartFadeOut (EZAnimation anim)
	{
 		FadeSprite.Do(((PackedSprite)anim.GetSubject()), EZAnimation.ANIM_MODE.To, Color.clear,
				new EZAnimation.Interpolator(EZAnimation.linear), fadeOutTime, fadeOutDelay, null,
				new EZAnimation.CompletionDelegate(AnimationFinished));
	}


	/// <summary>
	/// Every sprite's fade-out ends here, so the flag clears when the first of them finishes.
	/// </summary>
	private void AnimationFinished (EZAnimation anim)
	{
		animating = false;
	}
}
