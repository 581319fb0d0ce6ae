/*
 * Presents a word one letter at a time by spinning each letter's wheel to its target position and
 * then handing that letter's segment to the controller. A one-shot timer chains the letters
 * together. NewPresent runs a rivet pass that locks wheels and shows a set number of letters.
 * StartPass then shows the remaining letters from where the rivet pass stopped. Init must run
 * first, because both passes use the board, the controller and the timer.
 */
using UnityEngine;

public class FMLControls
{
	private const float REVEAL_DELAY = 0.25f;
	
	/// <summary>
	/// Indexed by word length, this gives how many letters the rivet pass shows; for example, a
	/// length of 5 gives 2. A word length of 16 or more would fall outside the array.
	/// </summary>
	private int[] initalNumberRevealed = new int[] {0, 0, 0, 1, 2, 3, 3, 4, 5, 5, 5, 5, 5, 5, 5, 6};
	
	private WordData word;
	
	
	private Wheel wheel;
	private Segment letterSeg;
	private int letterIndex;
	
	private bool rivetMode;
	
	private bool playWheelStopSound;
	private FollowMyLeadController controller;
	private Board board;
	
	private int[] numLeftToReveal;
	
	private int numLeftToShow;
	private int numLeftToShowPass;
	private OITimer autoShowTimer;
	
	private bool[] internalLocked = new bool[Board.NUM_WHEELS];

	public FMLControls ()
	{
	}
	
	
	public void Init(FollowMyLeadController controller, Board board, PackedSprite wordLengthPS, PackedSprite findXNumberPS)
	{
		numLeftToReveal = new int[initalNumberRevealed.Length];
		for (int i = 0; i < numLeftToReveal.Length; i++)
		{
			// Letters left after the initial reveal; for length 5, 5 - 2 = 3.
			numLeftToReveal[i] = i - initalNumberRevealed[i];
		}

		
		this.controller = controller;
		this.board = board;
		
	
		
		autoShowTimer = new OITimer();
		// When it fires, the timer starts the next letter. Each finished letter resets it while
		// letters remain.
		autoShowTimer.Setup(REVEAL_DELAY, false, 1, null, SpinWheelBeforeRivet);
	}	
	
	
	public void OIUpdate()
	{
		
		autoShowTimer.OIUpdate();
		
		
	}	

	

	public delegate void LastLetterPresented();
		
	public void NewPresent(WordData word)
	{
		for (int i = 0; i < internalLocked.Length; i++)
		{
			board.wheelScripts[i].SetLocked(false, true);
			internalLocked[i] = false;
		}
		
		rivetMode = true;
		
		this.word = word;
		letterIndex = 0;
		letterSeg = null;
		
		numLeftToShow = initalNumberRevealed[word.wordLen];
		SpinWheelBeforeRivet();
	}	
	
	public void StartPass()
	{
		rivetMode = false;
		board.ClearWordRiveted(false);
		// letterIndex is not reset here, so this pass continues after the riveted letters; for
		// length 5, the last 3 letters.
		numLeftToShowPass = word.wordLen - initalNumberRevealed[word.wordLen];
		SpinWheelBeforeRivet();
	}	
	
	public void SpinWheelBeforeRivet()
	{
		
		// If the stopwatch has run out, the letter chain simply stops.
		if (controller.stopWatch.TimeStillLeft())
		{
			letterSeg = board.wheelScripts[word.wheelIDS[letterIndex]].GetSegAccountingForWheelPos(word.segIDS[letterIndex], word.wheelPositions[word.wheelIDS[letterIndex]]);
			int wheelNum = word.wheelIDS[letterIndex];
			
			wheel = board.wheelScripts[wheelNum];
			
			
			// A wheel already positioned for an earlier letter is not spun again, and no stop
			// sound plays.
			if (internalLocked[wheelNum])
			{
				playWheelStopSound = false;
				WheelToPositionFinished();
			}
			else
			{
				if (rivetMode)
				{
					wheel.SetLocked(true, true);
				}
				
				if (wheel.RotateToPosition(word.wheelPositions[wheelNum], true, 2.5f, WheelToPositionFinished) > 0)
				{
					playWheelStopSound = true;
					controller.MenuSpinButtonSound();
				}
				else
				{
					playWheelStopSound = false;
				}
			} 
		}
	}	

	private void WheelToPositionFinished()
	{
		if (playWheelStopSound)
		{
			controller.WheelSpinStopSound(wheel.wheelNum);
		}
		
		wheel.UpdateWheelPositionForCurrentRotation();
		// Stays set until the next NewPresent, so later letters on this wheel skip the spin.
		internalLocked[wheel.wheelNum] = true;
		if (rivetMode)
		{
			RivetNextLetter();
		}
		else
		{
			RevealNextLetter();
		}
	}

	private void RivetNextLetter()
	{
		controller.DealWithSegmentClickFollow(letterSeg, true);
		
		letterIndex++;
		
		if (--numLeftToShow > 0)
		{
			//if not last letter for word
			autoShowTimer.Reset(false);
		}
		else
		{
			controller.LastLetterPresentedCallback();
		}
	}
	
	private void RevealNextLetter()
	{
		controller.DealWithSegmentClickFollow(letterSeg, false);
		letterIndex++;
		
		if (--numLeftToShowPass > 0)
		{
			autoShowTimer.Reset(false);
		}
		else
		{
			controller.LastLetterPresentedRevealCallback();
		}
	}
	
	private void FlashRepeat(int count)
	{
	}
	
	
	private void FlashFinished()
	{
	}
}
