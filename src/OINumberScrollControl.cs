/*
 * A number spinner whose left and right UIButtons decrease or increase currentValue while held,
 * clamped to lowerLimit and upperLimit. The input delegates only set the held flags and reset
 * timing. Update turns held time into steps, which start slow and speed up the longer a button is
 * held. A net change updates the SpriteText, plays a sound and calls textChangeDelegate.
 */
using UnityEngine;

public class OINumberScrollControl : MonoBehaviour
{
	public delegate void TextChangedDelegate(SpriteText displayST, int currentValue);

	public UIButton leftButton;

	public UIButton rightButton;

	public SpriteText numST;

	public int upperLimit;

	public int lowerLimit;

	public int initialValue;

	public int currentValue;

	public AudioSource valueChangeAS;

	private bool leftButtonDown;

	private bool rightButtonDown;

	private float timeCummulative;

	private int numberHits;

	public OINumberScrollControl.TextChangedDelegate textChangeDelegate;

	/// <summary>
	/// Starting at int.MinValue makes the first step count as a change, even when the value is
	/// already at a limit.
	/// </summary>
	private int prevValue = int.MinValue;

	private void Awake()
	{
		this.leftButtonDown = false;
		this.currentValue = this.initialValue;
		this.leftButton.AddInputDelegate(new EZInputDelegate(this.LeftDelegate));
		this.rightButton.AddInputDelegate(new EZInputDelegate(this.RightDelegate));
		this.numST.Text = this.currentValue.ToString();
	}

	private void Update()
	{
		bool valueChanged = false;
		// Left is checked first, so if both flags are set, the left button wins.
		if (this.leftButtonDown)
		{
			this.timeCummulative += Time.deltaTime;
			// Hit 0 waits 0 s, so a press steps at once. The next step follows 0.5 s later, then
			// the gaps shrink to 0.3, 0.15, 0.075, 0.03 and finally 0.01 s as hits grow.
			while (this.timeCummulative - this.GetWaitTimeForHits(this.numberHits) >= 0f)
			{
				this.timeCummulative -= this.GetWaitTimeForHits(this.numberHits);
				this.currentValue--;
				if (this.currentValue < this.lowerLimit)
				{
					this.currentValue = this.lowerLimit;
				}
				this.numberHits++;
				// prevValue is only updated after the loop, so this compares the value against the
				// last one reported, giving the net change rather than the result of a single
				// step.
				valueChanged = (this.prevValue != this.currentValue);
			}
		}
		else if (this.rightButtonDown)
		{
			this.timeCummulative += Time.deltaTime;
			while (this.timeCummulative - this.GetWaitTimeForHits(this.numberHits) >= 0f)
			{
				this.timeCummulative -= this.GetWaitTimeForHits(this.numberHits);
				this.currentValue++;
				if (this.currentValue > this.upperLimit)
				{
					this.currentValue = this.upperLimit;
				}
				this.numberHits++;
				valueChanged = (this.prevValue != this.currentValue);
			}
		}
		if (valueChanged)
		{
			this.numST.Text = this.currentValue.ToString();
			if (this.valueChangeAS != null)
			{
				this.valueChangeAS.Play();
			}
			if (this.textChangeDelegate != null)
			{
				this.textChangeDelegate(this.numST, this.currentValue);
			}
			this.prevValue = this.currentValue;
		}
	}

	private void LeftDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.LeftButtonMouseDown(ref ptr);
		}
		// A tap also ends the hold.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.LeftButtonMouseUp(ref ptr);
		}
	}

	private void LeftButtonMouseDown(ref POINTER_INFO ptr)
	{
		if (!this.leftButtonDown)
		{
			this.numberHits = 0;
			this.leftButtonDown = true;
			this.timeCummulative = 0f;
		}
	}

	private void LeftButtonMouseUp(ref POINTER_INFO ptr)
	{
		this.leftButtonDown = false;
	}

	private void RightDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.RightButtonMouseDown(ref ptr);
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.RightButtonMouseUp(ref ptr);
		}
	}

	private void RightButtonMouseDown(ref POINTER_INFO ptr)
	{
		// A right press is ignored while the left button is held, but a left press does not check
		// the right button.
		if (!this.leftButtonDown && !this.rightButtonDown)
		{
			this.numberHits = 0;
			this.timeCummulative = 0f;
			this.rightButtonDown = true;
		}
	}

	private void RightButtonMouseUp(ref POINTER_INFO ptr)
	{
		this.rightButtonDown = false;
	}

	private float GetWaitTimeForHits(int hits)
	{
		if (hits == 0)
		{
			return 0f;
		}
		if (hits < 2)
		{
			return 0.5f;
		}
		if (hits < 4)
		{
			return 0.3f;
		}
		if (hits < 7)
		{
			return 0.15f;
		}
		if (hits < 15)
		{
			return 0.075f;
		}
		if (hits < 30)
		{
			return 0.03f;
		}
		return 0.01f;
	}
}
