/*
 * Adds a closing flash to StopWatchDisplay: once currentTimeSeconds reaches a set point, a second
 * OITimer toggles the display's visibility and plays flashOnSound each time the display reappears.
 */
using UnityEngine;

public class StopWatchDisplayEx : StopWatchDisplay
{
	private bool flashingPhase;

	private OITimer timerFlash;

	private uint startFlashSeconds;

	private AudioSource flashOnSound;

	public StopWatchDisplayEx(AudioSource flashOnSound)
	{
		this.timerFlash = new OITimer();
		this.flashOnSound = flashOnSound;
	}

	public void SetupFlash(uint secondsStartFlash, float flashSpeed)
	{
		// Call this after Setup, since it replaces the tick handler Setup installed and reads
		// amountTimeSeconds. For example, an amount of 300 with secondsStartFlash 10 starts
		// flashing at 290, ten seconds before the end.
		this.timer.repeatFunction = new OITimer.TimerRepeatDelegate(this.SecondTickCallbackEx);
		this.timerFlash.Setup(flashSpeed, false, -1, new OITimer.TimerRepeatDelegate(this.FlashCallBack), new OITimer.TimerFinishedDelegate(this.FlashFinishedCallBack));
		this.startFlashSeconds = this.amountTimeSeconds - secondsStartFlash;
		this.flashingPhase = false;
	}

	/// <summary>
	/// OIUpdate, StopTimer and Start hide the base methods rather than override them, so they run
	/// only when called through a StopWatchDisplayEx reference.
	/// </summary>
	public void OIUpdate()
	{
		base.OIUpdate();
		this.timerFlash.OIUpdate();
	}

	public void StopTimer()
	{
		base.StopTimer();
		// flashingPhase stays true, so a later Start resumes flashing.
		if (this.flashingPhase)
		{
			this.StopFlashing();
		}
	}

	public void Start()
	{
		base.Start();
		if (this.flashingPhase)
		{
			this.timerFlash.SetPause(false);
		}
	}

	public void StopFlashing()
	{
		this.timerFlash.SetPause(true);
		this.display.Hide(false);
	}

	private void SecondTickCallbackEx(int count)
	{
		this.SecondTickCallback(count);
		if (this.startFlashSeconds == this.currentTimeSeconds)
		{
			this.timerFlash.SetPause(false);
			this.flashingPhase = true;
		}
	}

	private void FlashFinishedCallBack()
	{
		this.flashOnSound.Play();
	}

	private void FlashCallBack(int count)
	{
		bool wasHidden = this.display.IsHidden();
		if (wasHidden)
		{
			this.flashOnSound.Play();
		}
		this.display.Hide(!wasHidden);
	}
}
