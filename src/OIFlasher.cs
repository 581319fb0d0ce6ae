/*
 * Blinks a MeshRenderer by toggling its enabled flag on each repeat of an OITimer, and passes
 * repeat and finished events on to optional caller delegates. Call SetupFlash first, then
 * StartFlash. The owner must call OIUpdate each frame to drive the timer.
 */
using UnityEngine;

public class OIFlasher
{
	private bool visible;

	private OITimer timer;

	private float flashRate;

	private int numFlashes;

	private MeshRenderer meshRendererRef;

	private OITimer.TimerRepeatDelegate repeatFunction;

	private OITimer.TimerFinishedDelegate finishedFunction;

	public OIFlasher()
	{
		this.timer = new OITimer();
	}

	public void OIUpdate()
	{
		this.timer.OIUpdate();
	}

	public void SetupFlash(MeshRenderer meshRenderer, float flashRateSeconds, int numFlashes, OITimer.TimerRepeatDelegate repeatFunction, OITimer.TimerFinishedDelegate finishedFunction)
	{
		this.timer.SetPause(true);
		this.meshRendererRef = meshRenderer;
		this.flashRate = flashRateSeconds;
		this.numFlashes = numFlashes;
		this.repeatFunction = repeatFunction;
		this.finishedFunction = finishedFunction;
		this.timer.Setup(flashRateSeconds, false, numFlashes, new OITimer.TimerRepeatDelegate(this.TimerRepeat), new OITimer.TimerFinishedDelegate(this.TimerFinished));
	}

	public void StartFlash(bool initialState)
	{
		// The first timer repeat inverts this value, so an initialState of true makes the first
		// toggle hide the renderer.
		this.visible = initialState;
		this.timer.Reset(false);
	}

	public void StopFlash(bool visisbleState, bool callFinishedFunction)
	{
		this.timer.SetPause(true);
		this.visible = visisbleState;
		this.meshRendererRef.enabled = visisbleState;
		// callFinishedFunction lets a caller either stop early and still run the completion
		// delegate, or stop without calling it.
		if (callFinishedFunction && this.finishedFunction != null)
		{
			this.finishedFunction();
		}
	}

	private void TimerRepeat(int repeatCount)
	{
		this.visible = !this.visible;
		this.meshRendererRef.enabled = this.visible;
		if (this.repeatFunction != null)
		{
			this.repeatFunction(repeatCount);
		}
	}

	private void TimerFinished()
	{
		if (this.finishedFunction != null)
		{
			this.finishedFunction();
		}
	}
}
