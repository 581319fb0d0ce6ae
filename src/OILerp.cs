/*
 * Tracks progress from 0 toward 1 at speed units per second and interpolates between two values.
 * The owner calls UpdateProgress each frame and reads GetLerpedValue.
 */
using UnityEngine;

public class OILerp
{
	public delegate void LerpFinishedDelegate();

	public float speed;

	public float startValue;

	public float endValue;

	public float delta;

	public float progress;

	private OILerp.LerpFinishedDelegate finishedDelegate;

	public OILerp(float speed)
	{
		this.speed = speed;
	}

	public void Setup(float startValue, float endValue)
	{
		this.Setup(startValue, endValue, null);
	}

	public void Setup(float startValue, float endValue, OILerp.LerpFinishedDelegate finishedDelegate)
	{
		this.finishedDelegate = finishedDelegate;
		this.startValue = startValue;
		this.endValue = endValue;
		this.delta = endValue - startValue;
		this.progress = 0f;
	}

	public bool UpdateProgress()
	{
		// A speed of 2 reaches 1 after 0.5 s. progress itself is not clamped, so OvershootAmount
		// returns the excess, while Mathf.Lerp clamps the returned value at endValue.
		this.progress += Time.deltaTime * this.speed;
		return this.progress >= 1f;
	}

	public float GetLerpedValue()
	{
		return Mathf.Lerp(this.startValue, this.endValue, this.progress);
	}

	public bool CheckFinished()
	{
		bool finished = this.progress >= 1f;
		if (finished && this.finishedDelegate != null)
		{
			// Clearing the delegate makes it fire only once, however often CheckFinished is called
			// afterwards.
			this.finishedDelegate();
			this.finishedDelegate = null;
		}
		return finished;
	}

	public float OvershootAmount()
	{
		return this.progress - 1f;
	}

	public bool Valid()
	{
		return !OIUtils.Approximately(this.delta, 0f);
	}
}
