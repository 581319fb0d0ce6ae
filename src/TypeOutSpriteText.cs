/// <summary>
/// Types a word into a SpriteText one letter per typing-timer repeat, then flashes the full word
/// with an OIFlasher. SetupTypeOut wires up both timers. StartNewType shows the first letter, makes
/// the text visible and starts typing. The last letter pauses typing and starts the flash, and the
/// flasher's finish clears isAnimating. The owner must call OIUpdate each frame to advance both
/// timers.
/// </summary>
public class TypeOutSpriteText
{
	public delegate void CharacterTypedDelegate(int count);

	public delegate void TypedAnimFinishedDelegate();

	/// <summary>
	/// Stays true through the flash phase as well as the typing.
	/// </summary>
	public bool isAnimating;

	private TypeOutSpriteText.CharacterTypedDelegate typedFunction;

	private TypeOutSpriteText.TypedAnimFinishedDelegate animFinishedFunction;

	private OITimer.TimerRepeatDelegate repeatFunction;

	private OITimer.TimerFinishedDelegate finishedFunction;

	private OIFlasher flasher;

	private SpriteText textDisplay;

	private float typeSpeed;

	private float flashRateSeconds;

	private int numFlashes;

	private OITimer typeTimer;

	private string currentWord;

	private int lettersVisisble;

	public TypeOutSpriteText()
	{
		this.flasher = new OIFlasher();
		this.typeTimer = new OITimer();
		this.isAnimating = false;
	}

	/// <summary>
	/// typeSpeed is seconds per letter. animFinishedFunction is called once the last letter is
	/// typed. repeatFunction and finishedFunction are passed on from the flasher, not from the typing
	/// timer.
	/// </summary>
	public void SetupTypeOut(SpriteText spriteText, float typeSpeed, TypeOutSpriteText.CharacterTypedDelegate typedFunction, TypeOutSpriteText.TypedAnimFinishedDelegate animFinishedFunction, float flashRateSeconds, int numFlashes, OITimer.TimerRepeatDelegate repeatFunction, OITimer.TimerFinishedDelegate finishedFunction)
	{
		this.textDisplay = spriteText;
		this.typeSpeed = typeSpeed;
		this.numFlashes = numFlashes;
		this.typedFunction = typedFunction;
		this.animFinishedFunction = animFinishedFunction;
		this.repeatFunction = repeatFunction;
		this.finishedFunction = finishedFunction;
		this.flasher.SetupFlash(spriteText.transform.GetComponent<UnityEngine.MeshRenderer>(), flashRateSeconds, numFlashes, new OITimer.TimerRepeatDelegate(this.flashRepeat), new OITimer.TimerFinishedDelegate(this.flashFinished));
		this.typeTimer.Setup(typeSpeed, false, -1, new OITimer.TimerRepeatDelegate(this.TypeRepeat), null);
	}

	public void OIUpdate()
	{
		this.typeTimer.OIUpdate();
		this.flasher.OIUpdate();
	}

	public void StartNewType(string word)
	{
		this.isAnimating = true;
		this.currentWord = word;
		// Stops any flash left from the previous word with the text visible, without calling the
		// finished delegate.
		this.flasher.StopFlash(true, false);
		// The first letter shows at once, so the word must have at least one character for
		// Substring to succeed.
		this.lettersVisisble = 1;
		this.ShowWord(this.lettersVisisble);
		this.typeTimer.SetPause(false);
	}

	private void ShowWord(int numLetters)
	{
		// Shows the first numLetters characters; for example, 2 letters of "cat" shows "ca".
		this.textDisplay.Text = this.currentWord.Substring(0, numLetters);
	}

	private void TypeRepeat(int count)
	{
		// A one-letter word is whole from the start, so no tick goes past its length.
		this.lettersVisisble = System.Math.Min(this.lettersVisisble + 1, this.currentWord.Length);
		this.ShowWord(this.lettersVisisble);
		// On the last letter, typing pauses and flashing starts before typedFunction and then
		// animFinishedFunction are called.
		if (this.lettersVisisble == this.currentWord.Length)
		{
			this.typeTimer.SetPause(true);
			this.flasher.StartFlash(true);
		}
		if (this.typedFunction != null)
		{
			this.typedFunction(count);
		}
		if (this.lettersVisisble == this.currentWord.Length && this.animFinishedFunction != null)
		{
			this.animFinishedFunction();
		}
	}

	private void flashRepeat(int count)
	{
		if (this.repeatFunction != null)
		{
			this.repeatFunction(count);
		}
	}

	private void flashFinished()
	{
		this.isAnimating = false;
		if (this.finishedFunction != null)
		{
			this.finishedFunction();
		}
	}
}
