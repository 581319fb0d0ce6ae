using UnityEngine;

/// <summary>
/// One letter segment of a wheel; its circle button takes the pointer input and shows the
/// highlight, selection and riveted state.
/// </summary>
public class Segment : MonoBehaviour
{
	private const int highlightOffIndex			= 0;
	private const int highlightOnIndex			= 1;
	private const int highlightOffSelectedIndex	= 2;
	private const int highlightOnSelectedIndex	= 3;
	private const int rivitedIndex				= 4;
	private const int rivitedHighlightOnIndex	= 5;

	public	int			segmentID;

	public	GameObject	letterGO;
	public	PackedSprite	letterPS;
	public	GameObject	circleGO;
	public	UIButton	circleButton;

	public	Wheel		wheelRef;
	public	int			letterCode;
	
	public	bool		selected = false;	// whether cursor is on it
	public	bool		highlighted = false;	// whether it has been pressed
	public	bool		riveted = false;		// whether it may no longer be rotated
	private	BaseGameModeController		gameController;
	private	UIManager	uiManager;



	public void Awake ()
	{	
		letterGO = base.transform.Find("Letter").gameObject;
		letterPS = letterGO.GetComponent<PackedSprite>();
		letterPS.PlayAnim(0);

		circleGO = base.transform.Find("Circle").gameObject;
		circleButton = circleGO.GetComponent<UIButton>();
		circleButton.AddInputDelegate(SegmentInputDelegate);			// no need to remove on detarget as circle will be detargeted
		circleButton.PlayAnim(0);
    } // end of Awake()



	public void SetLetterCode (int letterCode, bool updateGraphics)
	{	
		this.letterCode = letterCode;
		if (updateGraphics)
			UpdateGraphics();
	}


	public void SetWheelBoardRef (Wheel wheelRef, Board boardRef)
	{
		this.wheelRef = wheelRef;
		this.gameController = boardRef.gameController;
		this.uiManager = gameController.uiManager;
	}


	public Linkage GetCurrentLinkageObj ()
	{
		return wheelRef.GetLinkageForSegIDWheelPos(segmentID);
	}




	private void SegmentInputDelegate (ref POINTER_INFO ptr)
	{	
		// Each handled event is changed to NO_CHANGE, so later checks in this method do not act on
		// it again.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)			// pointer is moving over the segment
		{
			SetSegmentHighlightedState(true);
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
		{			
			SetSegmentHighlightedState(false);
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}

		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			MouseDown(ref ptr);		
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}

		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			// A locked wheel still highlights and reports clicks but never rotates.
			if (wheelRef.locked == false)
				wheelRef.DragProgress(ptr.devicePos);
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{				
			if (wheelRef.locked == false)
				wheelRef.DragEnd(ptr.devicePos);
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
		// Releasing off the button still ends the drag so the wheel is not left mid-drag.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{			
			if (wheelRef.locked == false)
				wheelRef.DragEnd(ptr.devicePos);
			SetSegmentHighlightedState(false);
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
	} // end of SegmentInputDelegate()
	



	public void DetatchInput ()
	{	
		uiManager.Detarget(circleButton);

		// Ends any drag in progress when input is taken away.
		if (wheelRef.locked == false)
			wheelRef.DragEnd(Vector3.zero);

		SetSegmentHighlightedState(false);
	} // end of DetatchInput()



	public void SetSegmentSelectedState (bool newState)
	{	
		selected = newState;
		UpdateGraphics();
	} // end of SetSegmentSelectedState()



	public void SetSegmentHighlightedState (bool newState)
	{	
		highlighted = newState;
		UpdateGraphics();
	} // end of SetSegmentHighlightedState()



	private void MouseDown (ref POINTER_INFO ptr)
	{	
		// tell the game controller that we are cooking with gas
		if (wheelRef.IsParked() && !wheelRef.IsButtonSpinning())
		    gameController.DealWithSegmentClick(this);
				
		if (wheelRef.locked == false && wheelRef.IsParked() && !wheelRef.IsButtonSpinning())		// dont spin if button spinning
			wheelRef.DragStart(ptr.origPos, segmentID);
	} // end of MouseDown()

	



	private void UpdateGraphics ()
	{	
		// Riveted overrides selection for the circle frame; the letter frame still follows
		// selected.
		if (riveted)
		{
			if (highlighted)
				circleButton.SetCurFrame(rivitedHighlightOnIndex);
			else
				circleButton.SetCurFrame(rivitedIndex);
		}
		else if (highlighted)
		{
			if (selected)
				circleButton.SetCurFrame(highlightOnSelectedIndex);
			else
				circleButton.SetCurFrame(highlightOnIndex);
		}
		else
		{
			if (selected)
				circleButton.SetCurFrame(highlightOffSelectedIndex);
			else
				circleButton.SetCurFrame(highlightOffIndex);
		}

		if (selected)
			letterPS.SetCurFrame(letterCode+26);
		else
			letterPS.SetCurFrame(letterCode);
	} // end UpdateGraphics()


	// used when a word has been added as hint or suggestion so we dont allow it to be rotated
	public void SetRiveted (bool tf)
	{
		riveted = tf;
		UpdateGraphics ();
	}
}


public class LinkArrow
{
	public	PackedSprite	arrowPS;
	public	int				frameNum;
}
