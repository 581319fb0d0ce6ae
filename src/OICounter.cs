/*
 * Animates a number from a start value to a destination over time, writing its integer part to an
 * optional SpriteText and playing tick, finish and looping sounds. It is not a component: the
 * owner calls a SetUp method, then calls OIUpdate every frame until the count ends. The SetUp
 * methods reset all counting state and differ only in whether the step size is derived from a
 * total time or given directly.
 */
using System.Text;
using UnityEngine;

public class OICounter
{
	public static float DEFAULT_SECONDS_PER_STEP = 0.1f;

	private int prevCurrentVal;

	private float currentVal;

	private float destVal;

	private float timeAccum;

	private float step;

	private float secPerStep;

	private bool counting;

	private int iCurrentVal;

	private AudioSource tickAS;

	private AudioSource finishAS;

	private AudioSource durationAS;

	private SpriteText spriteText;

	private StringBuilder displaySB;

	public OICounter()
	{
		this.Initialise(null);
	}

	public OICounter(SpriteText spriteText)
	{
		this.Initialise(spriteText);
	}

	public OICounter(GameObject containerGO)
	{
		this.Initialise(containerGO.GetComponentInChildren<SpriteText>());
	}

	public SpriteText GetSpriteTextDisplay()
	{
		return this.spriteText;
	}

	public void SetCurrentValue(float val, bool updateDisplay)
	{
		this.currentVal = val;
		this.iCurrentVal = (int)val;
		if (updateDisplay)
		{
			this.UpdateDisplay();
		}
	}

	public void OIUpdate()
	{
		if (this.counting)
		{
			this.timeAccum += Time.deltaTime;
			// The loop spends every whole step the frame's time covers, so a slow frame can
			// advance several steps, and the leftover time carries into the next frame.
			if (this.timeAccum >= this.secPerStep)
			{
				while (this.timeAccum - this.secPerStep >= 0f)
				{
					this.currentVal += this.step;
					this.timeAccum -= this.secPerStep;
				}
				// The step's sign gives the direction. On reaching or passing the destination,
				// SetCountFinished snaps currentVal to destVal, so the final display is exactly
				// the destination.
				if (this.step > 0f)
				{
					if (this.currentVal >= this.destVal)
					{
						this.SetCountFinished();
					}
				}
				else if (this.currentVal <= this.destVal)
				{
					this.SetCountFinished();
				}
				this.iCurrentVal = (int)this.currentVal;
				// The tick sound and redraw happen only when the integer part changes. For
				// example, with steps of 0.4 from 0, the first tick comes at 1.2, shown as 1.
				if (this.iCurrentVal != this.prevCurrentVal)
				{
					if (this.tickAS)
					{
						this.tickAS.Play();
					}
					this.prevCurrentVal = this.iCurrentVal;
					this.UpdateDisplay();
				}
			}
		}
	}

	public float GetCurrentValue()
	{
		return this.currentVal;
	}

	public void SetUpDurationCount(float startVal, float destVal, float timeVal, float secondsPerStep, AudioSource tickAS, AudioSource finishAS, AudioSource durationLoopAS)
	{
		this.prevCurrentVal = (int)startVal;
		this.iCurrentVal = this.prevCurrentVal;
		this.currentVal = startVal;
		this.destVal = destVal;
		this.timeAccum = 0f;
		this.tickAS = tickAS;
		this.finishAS = finishAS;
		this.durationAS = durationLoopAS;
		this.secPerStep = secondsPerStep;
		// timeVal / secPerStep is the number of steps. For example, counting from 0 to 100 over 2
		// s at 0.1 s per step gives 20 steps of 5.
		this.step = (destVal - startVal) / (timeVal / this.secPerStep);
		this.UpdateDisplay();
		this.counting = false;
		// When start and destination are equal, counting stays false, so no loop sound starts and
		// OIUpdate does nothing.
		if (startVal != destVal)
		{
			this.counting = true;
			if (durationLoopAS)
			{
				this.durationAS.Play();
			}
		}
	}

	public void SetUpDurationCount(float startVal, float destVal, float timeVal, AudioSource tickAS, AudioSource finishAS, AudioSource durationLoopAS)
	{
		this.SetUpDurationCount(startVal, destVal, timeVal, OICounter.DEFAULT_SECONDS_PER_STEP, tickAS, finishAS, durationLoopAS);
	}

	public void SetUpIntervalCount(float startVal, float destVal, float countStep, float timeVal, AudioSource tickAS = null, AudioSource finishAS = null, AudioSource durationLoopAS = null)
	{
		this.prevCurrentVal = (int)startVal;
		this.iCurrentVal = this.prevCurrentVal;
		this.currentVal = startVal;
		this.destVal = destVal;
		this.timeAccum = 0f;
		this.tickAS = tickAS;
		this.finishAS = finishAS;
		this.durationAS = durationLoopAS;
		// countStep is made positive, then negated when counting down, so 10 to 0 with countStep 2
		// or -2 steps by -2 either way. Here timeVal is seconds per step.
		if (countStep < 0f)
		{
			countStep = -countStep;
		}
		if (startVal > destVal)
		{
			countStep = -countStep;
		}
		this.step = countStep;
		this.secPerStep = timeVal;
		this.UpdateDisplay();
		this.counting = false;
		if (startVal != destVal)
		{
			this.counting = true;
			if (durationLoopAS)
			{
				this.durationAS.Play();
			}
		}
	}

	private void Initialise(SpriteText spriteText)
	{
		this.spriteText = spriteText;
		this.displaySB = new StringBuilder();
	}

	private void UpdateDisplay()
	{
		if (this.spriteText != null)
		{
			this.displaySB.Length = 0;
			this.displaySB.Append(this.iCurrentVal);
			this.spriteText.Text = this.displaySB.ToString();
		}
	}

	private void SetCountFinished()
	{
		this.currentVal = this.destVal;
		this.counting = false;
		if (this.durationAS)
		{
			this.durationAS.Stop();
		}
		if (this.finishAS)
		{
			this.finishAS.Play();
		}
	}
}
