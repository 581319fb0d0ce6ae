/*
 * Turns a sprite UIButton into a checkbox. Pointer events set a highlighted flag, a press flips a
 * selected flag, and the two flags pick one of four button frames. Awake hooks the input handler
 * and Start draws the first frame. SetState lets other code set the flags without playing sounds
 * or calling the click callback.
 */
using UnityEngine;

public class OICheckBox : MonoBehaviour
{
	public delegate void OICheckboxClickDelegate(bool onOff);

	public UIButton checkBoxButton;

	public OICheckBox.OICheckboxClickDelegate userClickCallBack;

	public AudioSource rolloverSoundAS;

	public AudioSource clickSoundAS;

	private bool selected;

	private bool highlighted;

	private bool overGraphic;

	private void Awake()
	{
		this.selected = false;
		this.highlighted = false;
		this.overGraphic = false;
		// With no button assigned in the inspector, the UIButton on this same GameObject is used.
		if (this.checkBoxButton == null)
		{
			this.checkBoxButton = base.transform.gameObject.GetComponent<UIButton>();
		}
		this.checkBoxButton.AddInputDelegate(new EZInputDelegate(this.CheckBoxInputDelegate));
		this.checkBoxButton.PlayAnim(0);
	}

	private void Start()
	{
		this.UpdateDisplay();
	}

	public void SetState(bool selected, bool highlighted, bool updateDisplay)
	{
		this.selected = selected;
		this.highlighted = highlighted;
		if (updateDisplay)
		{
			this.UpdateDisplay();
		}
	}

	private void CheckBoxInputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
		{
			this.highlighted = true;
			// overGraphic makes the rollover sound play once per entry rather than on every move,
			// and leaving or releasing clears it.
			if (!this.overGraphic)
			{
				this.PlayRolloverSound();
				this.overGraphic = true;
			}
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.highlighted = true;
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			this.overGraphic = false;
			this.highlighted = false;
		}
		// Selection flips on press, not on release, and the callback receives the new state.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.MouseDown(ref ptr);
		}
		this.UpdateDisplay();
		ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	}

	private void UpdateDisplay()
	{
		// Frames: 0 is plain unticked, 1 highlighted unticked, 2 highlighted ticked and 3 plain
		// ticked.
		if (this.highlighted)
		{
			this.checkBoxButton.SetCurFrame((!this.selected) ? 1 : 2);
		}
		else
		{
			this.checkBoxButton.SetCurFrame((!this.selected) ? 0 : 3);
		}
	}

	private void MouseDown(ref POINTER_INFO ptr)
	{
		this.selected = !this.selected;
		this.PlayClickSound();
		if (this.userClickCallBack != null)
		{
			this.userClickCallBack(this.selected);
		}
	}

	private void PlayRolloverSound()
	{
		if (this.rolloverSoundAS != null)
		{
			this.rolloverSoundAS.Play();
		}
	}

	private void PlayClickSound()
	{
		if (this.clickSoundAS != null)
		{
			this.clickSoundAS.Play();
		}
	}
}
