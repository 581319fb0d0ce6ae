/*
 * Counts frames and elapsed time every frame. Once more than samplePeriodSeconds has passed, it
 * reports their ratio to the log and/or a SpriteText and starts a new sample.
 */
using UnityEngine;

public class OIFPS : MonoBehaviour
{
	public float samplePeriodSeconds;

	public bool printToLog;

	public SpriteText onScreenDisplay;

	protected uint frameCount;

	protected float cummTime;

	protected float FPS;

	private void Update()
	{
		this.frameCount += 1u;
		this.cummTime += Time.deltaTime;
		if (this.cummTime > this.samplePeriodSeconds)
		{
			this.FPS = this.frameCount / this.cummTime;
			this.frameCount = 0u;
			this.cummTime = 0f;
			// Truncates to one decimal place: 58 frames in 1.02 s gives 56.86, reported as 56.8.
			this.FPS = (int)(this.FPS * 10f) / 10f;
			string fpsText = "FPS:" + this.FPS;
			if (this.printToLog)
			{
				Debug.Log(fpsText);
			}
			if (this.onScreenDisplay != null)
			{
				this.onScreenDisplay.Text = fpsText;
			}
		}
	}
}
