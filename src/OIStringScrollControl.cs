/*
 * Lets the player step through a fixed list of options with left and right buttons that
 * auto-repeat while held. The button input delegates only set or clear a held flag and reset the
 * hit count and timer; Update does the stepping each frame, decrementing or incrementing
 * currentValue as index into stringOptions. Steps come faster the longer a button is held,
 * following GetWaitTimeForHits. On a real change it refreshes the text, plays the optional sound
 * and calls textChangeDelegate with the new index.
 */
using UnityEngine;
public class OIStringScrollControl : MonoBehaviour
{
	public delegate void TextChangedDelegate (SpriteText displayST, int currentValue);

	public OIStringScrollControl.TextChangedDelegate textChangeDelegate = null;
	public UIButton leftButton = null;
	public UIButton rightButton = null;
	public SpriteText displayText = null;
	public string[] stringOptions = null;
	public int[] valueOptions;
	public AudioSource valueChangeAS = null;
	public int currentValue = 0;
	private int upperLimit = 0;
	private int lowerLimit = 0;
	private int initialValue;
	private bool leftButtonDown = false;
	private bool rightButtonDown = false;
	private float timeCummulative = 0f;
	private int numberHits = 0;
	private int prevValue = int.MinValue;

	/// <summary>
	/// Maps the current index into valueOptions, so valueOptions needs at least as many entries as
	/// stringOptions.
	/// </summary>
	public int GetValue ()
	{
		return this.valueOptions [this.currentValue];
	}

	private void Awake ()
	{
		this.leftButtonDown = false;
		this.currentValue = this.initialValue;
		this.leftButton.AddInputDelegate (new EZInputDelegate (this.LeftDelegate));
		this.rightButton.AddInputDelegate (new EZInputDelegate (this.RightDelegate));
		// The index range is taken from stringOptions, so the last option sets the upper clamp.
		this.displayText.Text = this.stringOptions [this.currentValue];
		this.upperLimit = this.stringOptions.Length - 1;
		this.lowerLimit = 0;
	}

	private void LeftDelegate (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			this.LeftButtonMouseDown (ref ptr);
		} else {
			// Release, release-off and tap all end a hold, so lifting the pointer off the button
			// still stops the repeat.
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
				this.LeftButtonMouseUp (ref ptr);
			}
		}
	}

	private void LeftButtonMouseDown (ref POINTER_INFO ptr)
	{
		if (!this.leftButtonDown) {
			this.numberHits = 0;
			this.leftButtonDown = true;
			this.timeCummulative = 0f;
		}
	}

	private void LeftButtonMouseUp (ref POINTER_INFO ptr)
	{
		this.leftButtonDown = false;
	}

	private void RightDelegate (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			this.RightButtonMouseDown (ref ptr);
		} else {
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
				this.RightButtonMouseUp (ref ptr);
			}
		}
	}

	private void RightButtonMouseDown (ref POINTER_INFO ptr)
	{
		// A right press is ignored while the left button is held, and left takes priority in
		// Update if both flags are set.
		if (!this.leftButtonDown && !this.rightButtonDown) {
			this.numberHits = 0;
			this.timeCummulative = 0f;
			this.rightButtonDown = true;
		}
	}

	private void RightButtonMouseUp (ref POINTER_INFO ptr)
	{
		this.rightButtonDown = false;
	}

	/// <summary>
	/// Delay before the next step given how many steps this hold has made: hit 0 waits 0s, so a
	/// press steps once immediately; then 0.5s, 0.3s twice, 0.15s three times, and faster down to
	/// 0.01s from 30 hits on.
	/// </summary>
	private float GetWaitTimeForHits (int hits)
	{
		if (hits == 0) {
			return 0f;
		}
		if (hits < 2) {
			return 0.5f;
		}
		if (hits < 4) {
			return 0.3f;
		}
		if (hits < 7) {
			return 0.15f;
		}
		if (hits < 15) {
			return 0.075f;
		}
		if (hits < 30) {
			return 0.03f;
		}
		return 0.01f;
	}

	private void Update ()
	{
		bool valueChanged = false;
		if (this.leftButtonDown) {
			this.timeCummulative += Time.deltaTime;
			// The loop consumes as many steps as the frame's elapsed time covers, e.g. 0.6s into a
			// hold gives step 1 at 0s and step 2 at 0.5s, leaving 0.1s banked.
			while (this.timeCummulative - this.GetWaitTimeForHits (this.numberHits) >= 0f) {
				this.timeCummulative -= this.GetWaitTimeForHits (this.numberHits);
				this.currentValue--;
				if (this.currentValue < this.lowerLimit) {
					this.currentValue = this.lowerLimit;
				}
				this.numberHits++;
				// Comparing with prevValue rather than the previous step means holding at the
				// clamped limit reports no change, while prevValue starting at int.MinValue makes
				// the first step always count.
				valueChanged = (this.prevValue != this.currentValue);
			}
		} else {
			if (this.rightButtonDown) {
				this.timeCummulative += Time.deltaTime;
				while (this.timeCummulative - this.GetWaitTimeForHits (this.numberHits) >= 0f) {
					this.timeCummulative -= this.GetWaitTimeForHits (this.numberHits);
					this.currentValue++;
					if (this.currentValue > this.upperLimit) {
						this.currentValue = this.upperLimit;
					}
					this.numberHits++;
					valueChanged = (this.prevValue != this.currentValue);
				}
			}
		}
		if (valueChanged) {
			this.displayText.Text = this.stringOptions [this.currentValue];
			if (this.valueChangeAS != null) {
				this.valueChangeAS.Play ();
			}
			if (this.textChangeDelegate != null) {
				this.textChangeDelegate (this.displayText, this.currentValue);
			}
			this.prevValue = this.currentValue;
		}
	}
}
