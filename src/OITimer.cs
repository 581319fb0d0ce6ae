/*
 * Counts time in periods of at least 1/60s and fires repeatFunction once per finished period, for
 * a set number of runs or forever, then fires finishedFunction. Time only advances when the owner
 * calls OIUpdate, typically once per frame, using Time.deltaTime. Setup fixes period, run count
 * and callbacks; Reset restores the saved run count and restarts the clock; SetPause and Stop
 * change state between updates.
 */
using UnityEngine;
public class OITimer
{
	public delegate void TimerRepeatDelegate (int count);

	public delegate void TimerFinishedDelegate ();

	private const float MIN_RESOLUTION = 0.016666668f;
	private bool paused;
	private bool finished;
	private float timeLimitSec;
	private float accumTimeSec;
	private int countRepeat;
	private int repeatSaved;
	private bool repeatInfinitely;
	public OITimer.TimerRepeatDelegate repeatFunction = null;
	private OITimer.TimerFinishedDelegate finishedFunction = null;

	public OITimer ()
	{
		this.paused = true;
		this.finished = true;
	}

	public void Setup (float seconds, bool startImmediately, int numRuns, OITimer.TimerRepeatDelegate repeatFunction, OITimer.TimerFinishedDelegate finishedFunction = null)
	{
		this.accumTimeSec = 0f;
		this.finished = false;
		if (seconds <= MIN_RESOLUTION) {
			seconds = MIN_RESOLUTION;
		}
		this.timeLimitSec = seconds;
		// A negative run count repeats forever; with zero, countRepeat stays 0 so OIUpdate fires
		// nothing, but Reset later restores one run from repeatSaved.
		this.repeatInfinitely = (numRuns < 0);
		this.repeatSaved = (this.countRepeat = numRuns);
		if (this.repeatSaved == 0) {
			this.repeatSaved = 1;
		}
		this.paused = !startImmediately;
		this.repeatFunction = repeatFunction;
		this.finishedFunction = finishedFunction;
	}

	public void Reset (bool paused)
	{
		this.accumTimeSec = 0f;
		this.countRepeat = this.repeatSaved;
		this.paused = paused;
		this.finished = false;
	}

	public void Reset (bool paused, float newSeconds)
	{
		if (newSeconds <= MIN_RESOLUTION) {
			newSeconds = MIN_RESOLUTION;
		}
		this.timeLimitSec = newSeconds;
		this.Reset (paused);
	}

	/// <summary>
	/// The callback receives the remaining count before it is decremented, so a 3-run timer passes
	/// 3, 2, 1.
	/// </summary>
	private void TimerRepeat ()
	{
		if (this.repeatFunction != null) {
			this.repeatFunction (this.countRepeat);
		}
		if (!this.repeatInfinitely) {
			this.countRepeat--;
			if (this.countRepeat <= 0) {
				this.finished = true;
				if (this.finishedFunction != null) {
					this.finishedFunction ();
				}
			}
		}
	}

	public void SetPause (bool tf)
	{
		this.paused = tf;
	}

	/// <summary>
	/// Calls finishedFunction even when the timer had already finished, so it can run twice.
	/// </summary>
	public void Stop ()
	{
		this.finished = true;
		if (this.finishedFunction != null) {
			this.finishedFunction ();
		}
	}

	/// <summary>
	/// Fraction of the current period elapsed, between 0 and 1.
	/// </summary>
	public float GetLerpValue ()
	{
		return Mathf.InverseLerp (0f, this.timeLimitSec, this.accumTimeSec);
	}

	public bool IsRunning ()
	{
		return !this.finished && !this.paused;
	}

	public bool IsPaused ()
	{
		return this.paused;
	}

	public bool IsFinished ()
	{
		return this.finished;
	}

	public void OIUpdate ()
	{
		if (!this.finished && !this.paused) {
			this.accumTimeSec += Time.deltaTime;
			int elapsedPeriods = 0;
			// Leftover time carries over: a 0.5s period with 1.2s elapsed gives two periods and
			// 0.2s kept.
			while (this.accumTimeSec - this.timeLimitSec >= 0f) {
				elapsedPeriods++;
				this.accumTimeSec -= this.timeLimitSec;
			}
			if (elapsedPeriods > 0) {
				int runsToFire;
				if (this.repeatInfinitely) {
					runsToFire = elapsedPeriods;
				} else {
					// Caps the firings at the remaining runs so a long frame cannot overshoot the
					// run count.
					runsToFire = ((elapsedPeriods > this.countRepeat) ? this.countRepeat : elapsedPeriods);
				}
				for (int i = 0; i < runsToFire; i++) {
					this.TimerRepeat ();
				}
			}
		}
	}
}
