/*
 * Drives one hexagonal letter wheel whose six letter segments sit on hexagon vertices and turn in
 * 60-degree steps. The wheel turns by touch drag, by a one-step button spin, or by an animated
 * whizz to a target position. An outside caller feeds the drag events and calls OIUpdate each
 * frame, which advances whichever rotation state is active. Every state change goes through
 * SetWheelState, which either notifies the board or rebuilds links. Each Linkage records the
 * segment parked in one vertex slot and the arrow sprites for that slot, and parkedSeg is
 * refreshed whenever the wheel parks.
 */
using UnityEngine;

/// <summary>
/// One per vertex slot, with ID 0 to 5. parkedSeg changes as the wheel turns, while the arrow
/// sprites are assigned once by the wheel's TieArrowsToLinks.
/// </summary>
public class Linkage {
	public int ID;
	public Segment parkedSeg;
	
	public Linkage ccwLink;
	public Linkage forwardLink;
	public Linkage cwLink;
	
	public LinkArrow ccwLinkArrow;
	public LinkArrow forwardLinkArrow;
	public LinkArrow cwLinkArrow;
	/// <summary>
	/// Holds the same three LinkArrow objects as the public fields, in LinkDir order, so a LinkDir
	/// cast to int indexes it: CW 0, FORWARD 1, CCW 2.
	/// </summary>
	private LinkArrow[] arrowArray;
	public enum LinkDir {
		CW,
		FORWARD,
		CCW,
	};
	public Linkage(int ID){
		this.ID=ID;
		cwLinkArrow = new LinkArrow();
		forwardLinkArrow = new LinkArrow();
		ccwLinkArrow = new LinkArrow();
		arrowArray = new LinkArrow[3]{cwLinkArrow,forwardLinkArrow,ccwLinkArrow};
	}
	
	/// <summary>
	/// Must be called for a direction before SetVisibility uses it, because visibility reads the
	/// sprite stored here.
	/// </summary>
	public void SetArrowData(LinkDir linkDir, PackedSprite arrowPS, int frameNum){
		int linkDirInt = (int)linkDir;
		arrowArray[linkDirInt].arrowPS = arrowPS;
		arrowArray[linkDirInt].frameNum = frameNum;
	}
	/// <summary>
	/// Showing an arrow also resets the frame, because one internal sprite is shared by two
	/// linkages that use different frames for it.
	/// </summary>
	public void SetVisibility( LinkDir linkDir, bool visible ){
		int linkDirInt = (int)linkDir;
		if(visible){
			arrowArray[linkDirInt].arrowPS.Hide(false);
			arrowArray[linkDirInt].arrowPS.SetCurFrame(arrowArray[linkDirInt].frameNum);
		}
		else{
			arrowArray[linkDirInt].arrowPS.Hide(true);
		}
	}
	/// <summary>
	/// CW and CCW sprites are always wired by the wheel, but the forward sprite is null-checked
	/// because many slots get no forward arrow.
	/// </summary>
	public void HideAllArrows (){
		cwLinkArrow.arrowPS.Hide(true);
		ccwLinkArrow.arrowPS.Hide(true);
		if(forwardLinkArrow.arrowPS){
			forwardLinkArrow.arrowPS.Hide(true);
		}
	}
}


public class Wheel : MonoBehaviour {
	/// <summary>
	/// Parked is the only state from which a button spin or a drag-triggered free rotation can
	/// begin.
	/// </summary>
	public enum State{
		Parked,
		FreeRotation,
		Snapping,
		ButtonSpinning,
		Whizzing,
	}
	/// <summary>
	/// Degrees the finger must sweep around the wheel centre before a parked wheel starts following
	/// it.
	/// </summary>
	const float FREE_ROTATION_ACTIVE_ANGLE = 10f;
	/// <summary>
	/// Turns degrees past a 60-degree position into a 0 to 1 fraction along a hexagon edge, e.g. 15
	/// degrees gives 0.25.
	/// </summary>
	const float POS_MULTIPLIER = (1.0f/60f);
	const int DOWN_ARROW_FRAME_NUM = 0;
	const int DOWN_LEFT_ARROW_FRAME_NUM = 1;
	const int DOWN_RIGHT_ARROW_FRAME_NUM = 2;
	const int UP_ARROW_FRAME_NUM = 3;
	const int UP_LEFT_ARROW_FRAME_NUM = 4;
	const int UP_RIGHT_ARROW_FRAME_NUM = 5;
	public int wheelNum;
	public Board boardRef;
	public GameObject[] letterContainersGO = new GameObject[6];
	
	private Vector3[] hexVerts;
	private Vector3[] cwLineDirs;
	private State wheelState;
	private int wheelPosition;
	/// <summary>
	/// Screen position of the wheel centre, captured once in Awake; every drag angle is measured
	/// around this point.
	/// </summary>
	private Vector2 wheelOrigScreenPos; 
	/// <summary>
	/// Finger angle minus wheel angle at drag start, so the wheel keeps the grabbed point under the
	/// finger while dragging.
	/// </summary>
	private float startDragWheelRotationAngle;
	private float currentWheelRotationAngle;
	/// <summary>
	/// Filled so that entry [w][s] equals (w + s) mod 6.
	/// </summary>
	private int[][] segPosForWheelPosLUT = new int[6][]; // [wheel position][segID]
	private OILerp snap;
	private OILerp buttonSpin;
	private OILerp whizzSpin;
	
	/// <summary>
	/// Finger angle at drag start, used only for the free-rotation threshold test.
	/// </summary>
	private float startDragWheelRotationNotRelative;
	
	private Segment[] segmentScripts = new Segment[6];
	private Linkage[] linkages = new Linkage[6];
	/// <summary>
	/// Slots 0 to 5 hold internal arrows; slots 6 to 11 hold optional external arrows and may stay
	/// null.
	/// </summary>
	public PackedSprite[] wheelArrows = new PackedSprite[12];
	
	public UIButton spinButton;
	/// <summary>
	/// Blocks only button spins; the drag methods never check it.
	/// </summary>
	public bool locked;
	
	public int touchID;
	public bool interacting;
	
	private BaseGameModeController gameController;
	static float[] posWheelAngles = new float[] {0f, 60f, 120f, 180f, 240f, 300f}; // wheel pos number times 60=angle
	/// <summary>
	/// boardRef must already be assigned, since the controller is read from it here. Setup that
	/// touches only this wheel runs in Awake. Anything reading other wheels' arrows waits for
	/// Start, when every wheel in the scene has run Awake.
	/// </summary>
	public void Awake(){
		gameController = boardRef.gameController;
		locked=false;
		touchID=-1;
		wheelPosition = 0;
		currentWheelRotationAngle = 0;
		wheelOrigScreenPos = Camera.mainCamera.WorldToScreenPoint(gameObject.transform.position);
		// whizzSpin's speed is overwritten on every StartWhizzRotation call, while snap and
		// buttonSpin keep this speed.
		snap = new OILerp(5f);
		buttonSpin = new OILerp(5f);
		whizzSpin =  new OILerp(5f);
		
		SetUpWheelArrowRefs(); // do before linkage and segments
		SetUpSegmentScripts();
		SetupLinkages();
		SetUpSegPositionsForWheelPositions();
	}
	/// <summary>
	/// Copies the board's vertices into a private array, then places container s on vertex s, which
	/// is the layout for wheel position 0.
	/// </summary>
	public void Start() {
		cwLineDirs = boardRef.GetCWLineDirsRef();
		hexVerts = new Vector3[6];
		Vector3[] refHexVertsRef = boardRef.GetHexVertsRef();
		for(int i=0;i<6;i++){ 
			hexVerts[i]=refHexVertsRef[i];}
		for(int s =0; s<6;s++){ // flooring letter container positions to avoid occiling lines. only for sorting letter containers
			letterContainersGO[s].transform.localPosition=TruncVector3(hexVerts[s]);
		}

		// Entering Parked fills each linkage's parkedSeg before the arrows are wired.
		SetWheelState(State.Parked);
		// Runs in Start because wheels 1 to 6 borrow external arrows from lower-numbered wheels,
		// whose wheelArrows must already be filled.
		TieArrowsToLinks(true);
	}

	/// <summary>
	/// Not a Unity message, so it runs only when another script calls it; a parked wheel does no
	/// per-frame work.
	/// </summary>
	public void OIUpdate() {
		switch(wheelState){
		case State.FreeRotation:
			FreeRotationUpdate();
			break;
		case State.Snapping:
			SnappingUpdate();
			break;
		case State.ButtonSpinning:
			ButtonSpinUpdate();
			break;
		case State.Whizzing:
			WhizzSpinUpdate();
			break;				
		}
	}
	
	public int GetWheelPosition() {
		return wheelPosition;
	}
	
	public Linkage GetLinkage(int segIndex) {
		return linkages[segIndex];
	}
	
	/// <summary>
	/// letterCodeArray needs at least six entries. Entry i goes to segment i, which is not at
	/// vertex i once the wheel has turned.
	/// </summary>
	public void SetupWheelLetters(byte[] letterCodeArray, bool updateGraphics) {
		for(int i=0;i<6;i++){
			segmentScripts[i].SetLetterCode(letterCodeArray[i], updateGraphics);
		}
	}
	
	public void DetatchSegmentsFromInput() {
		for(int i=0;i<6;i++){
			segmentScripts[i].DetatchInput();
		}
	}
	
	/// <summary>
	/// segID is not read here. With the finger at 100 and the wheel at 60, the stored offset is 40.
	/// </summary>
	public void DragStart(Vector3 startPos, int segID ){
		startDragWheelRotationNotRelative = CalculateDragRotation(wheelOrigScreenPos, startPos,true);
		startDragWheelRotationAngle = OIUtils.ClampRotation(startDragWheelRotationNotRelative - currentWheelRotationAngle);
	}
	
	public void DragProgress(Vector3 currentPos) {
		if(wheelState == State.Parked){ // hit free rotation thresh?
			// Both angles are shifted down by 360 while they are at or above 350, so values near
			// the top become small negatives; DeltaAngle then takes the shortest signed
			// difference.
			float LargeAngleStart = startDragWheelRotationNotRelative;
			float LargeAngleNow = OIUtils.ClampRotation(CalculateDragRotation(wheelOrigScreenPos, currentPos,true));
			while(LargeAngleStart+FREE_ROTATION_ACTIVE_ANGLE >=360){
				LargeAngleStart-=360;
			}
			while(LargeAngleNow+FREE_ROTATION_ACTIVE_ANGLE >=360){
				LargeAngleNow-=360;
			}
			// Once the finger sweeps 10 degrees either way, the wheel switches to free rotation
			// and jumps so the grabbed point sits under the finger.
			if(Mathf.Abs(Mathf.DeltaAngle(LargeAngleStart,LargeAngleNow))>=FREE_ROTATION_ACTIVE_ANGLE){ //hit free rotation sphere?
				SetWheelState(State.FreeRotation);
				currentWheelRotationAngle=OIUtils.ClampRotation(CalculateDragRotation(wheelOrigScreenPos, currentPos, false) - startDragWheelRotationAngle );
			}
		}
		
		else if(wheelState == State.FreeRotation){
			// The wheel angle is the finger angle minus the grab offset, e.g. a finger at 130 with
			// an offset of 40 gives 90.
			currentWheelRotationAngle = OIUtils.ClampRotation(CalculateDragRotation(wheelOrigScreenPos, currentPos, false) - startDragWheelRotationAngle );
		}
	}
	
	/// <summary>
	/// endPos is not read; the choice rests only on the current wheel angle.
	/// </summary>
	public void DragEnd(Vector3 endPos){
		if(CheckForSnapSpin()){
			SetWheelState(State.Snapping);	
		}
		else{
			SetWheelState(State.Parked);
		}
	}
	
	/// <summary>
	/// Prepares the snap lerp from the current angle to the nearest multiple of 60 and returns its
	/// Valid result. A true result leaves snap ready for SnappingUpdate.
	/// </summary>
	public bool CheckForSnapSpin() {         
		snap.Setup(currentWheelRotationAngle,GetSnapDestAngle(currentWheelRotationAngle));
		return snap.Valid();
	}
	
	public void RotateButtonClicked() {          
		if(!locked){
			StartButtonRotation();
		}
	}
	
	public Segment GetSegScript(int segID){
		return segmentScripts[segID];
	}
	
	
/// gets segment scrip for segID that is at segment ID position-regardless of wheel postion
	
	public Segment GetSegAccountingForWheelPos(int segID){
		// Inverse of the slot mapping: subtract the wheel position and wrap once. For slot 1 at
		// wheel position 3, 1 - 3 = -2 becomes 4, so segmentScripts[4] is returned.
		int segPos = segID-wheelPosition;
		if(segPos<0) segPos=6+segPos;
		return segmentScripts[segPos];
	}
	/// <summary>
	/// Uses the given wheel position instead of the current one; wheelPos must be 0 to 5 for the
	/// single wrap to land in range.
	/// </summary>
	public Segment GetSegAccountingForWheelPos(int segID, int wheelPos){
		int segPos = segID-wheelPos;
		if(segPos<0) segPos=6+segPos;
		return segmentScripts[segPos];
	}

// gets segment's position on wheel, that starts at a go position
	public int GetSegPosForWheelPosSegID(int segID){
		// Maps a segment index to the vertex slot it occupies: (wheelPosition + segID) mod 6.
		return segPosForWheelPosLUT[wheelPosition][segID];
	}
// gets segment's position on wheel, that starts at different positions (used for idle arrows)
	public int GetSegPosForWheelPosSegID(int segID, int wheelpos){
		return segPosForWheelPosLUT[wheelpos][segID];
	}
	
	public Linkage GetLinkageForSegIDWheelPos(int segID){
		// Returns the linkage for the slot that segment segID occupies at the current position.
		return linkages[segPosForWheelPosLUT[wheelPosition][segID]];
	}
	/// <summary>
	/// Steps forward from wheelPos with wrap, giving (wheelPos + initialSegID) mod 6. For example,
	/// wheelPos 4 with segment 3 steps through 4, 5, 0 and 1 and returns 1. An initialSegID outside
	/// 0 to 5 falls through to 0.
	/// </summary>
	public int CalculatePositionForSegment(int wheelPos, int initialSegID){
		int curPos = wheelPos;
		for(int i=0; i<6;i++){   
			if(i== initialSegID){
				return curPos;
			}
			curPos = curPos+1;
			if(curPos>5){
				curPos = 0;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Reads segments in index order, not vertex order; adding 65 maps code 0 to the ASCII letter
	/// A.
	/// </summary>
	public string GetWheelLettersAsString() {
		System.Text.StringBuilder sb = new System.Text.StringBuilder(6);
		for(int i=0;i<6;i++){
			sb.Append((char)(segmentScripts[i].letterCode+65));
		}
		return sb.ToString();
	}
	
	/// <summary>
	/// Without animation the wheel jumps to the position, parks at once and returns 0. With
	/// animation it whizzes by the clockwise amount, and a non-positive amount uses a fixed speed
	/// of 100 instead of the caller's. The return value is the amount rotated.
	/// </summary>
	public float RotateToPosition(int pos, bool animate, float speed, OILerp.LerpFinishedDelegate finshedDelegate){
		if(!animate){
			currentWheelRotationAngle = posWheelAngles[pos];
			SetWheelRotation(currentWheelRotationAngle);
			SetWheelState(State.Parked);
			return 0;
		}
		else{
			float amountToRotate = OIUtils.GetAngleClockwiseToTarget(currentWheelRotationAngle, posWheelAngles[pos]);
			if(amountToRotate>0){
				StartWhizzRotation(amountToRotate,speed,finshedDelegate);
			}
			else{
				StartWhizzRotation(amountToRotate,100f,finshedDelegate);
			}
			return amountToRotate;
		}
	}
	
	/// <summary>
	/// The end angle is start plus amount with no wrapping, so the lerp can run past 360;
	/// SpinningLerpUpdate clamps the angle each frame.
	/// </summary>
	public float StartWhizzRotation(float amount, float speed, OILerp.LerpFinishedDelegate finshedDelegate){
		whizzSpin.speed = speed;
		whizzSpin.Setup(currentWheelRotationAngle, currentWheelRotationAngle+(amount),finshedDelegate);
		SetWheelState(State.Whizzing);	
		return amount;
	}
	public float GetAmountToRotateToPosition(int pos){
		float amountToRotate = OIUtils.GetAngleClockwiseToTarget(currentWheelRotationAngle, posWheelAngles[pos]);
		return amountToRotate;
	}
	
	/// <summary>
	/// Animation runs only when the lock state actually changes. Locking an unlocked wheel gives
	/// !true == false, which is true, so the button fades from white to clear over 0.2 seconds.
	/// Repeating the current state just sets the colour.
	/// </summary>
	public void SetLocked(bool tf, bool animate){
		animate = (!tf==locked) && animate;
		locked = tf;
		spinButton.controlIsEnabled = !tf;
		if(animate){
			if(tf){ 
				spinButton.Color = Color.white; 
				FadeSprite.Do(spinButton,EZAnimation.ANIM_MODE.To,Color.clear,EZAnimation.linear,0.2f,0f,null,null);
				}
			else{ 
				spinButton.Color = Color.clear;
				FadeSprite.Do(spinButton,EZAnimation.ANIM_MODE.To,Color.white,EZAnimation.linear,0.2f,0f,null,null);
			}
		}
		else{
			if(tf){ spinButton.Color = Color.clear; }
			else { spinButton.Color = Color.white; }
		}
	}
	
	public bool IsParked() {
		return wheelState == State.Parked;
	}
	
	public bool IsButtonSpinning() {
		return wheelState == State.ButtonSpinning;
	}
	
	
	/// <summary>
	/// Cuts x and y to two decimals toward zero, e.g. 1.237 becomes 1.23 and -1.237 becomes -1.23;
	/// z is kept.
	/// </summary>
	private Vector3 TruncVector3 ( Vector3 vec ){
		float x = ((int)(vec.x*100))/100f;
		float y = ((int)(vec.y*100))/100f;
		return new Vector3(x,y,vec.z);
	}
	
	
	/// <summary>
	/// Children ArrowInternal0 to 5 are required. ArrowExternal0 to 5 are optional, and each
	/// missing one leaves a null slot that later loops skip.
	/// </summary>
	private void SetUpWheelArrowRefs(){
		for(int i=0; i<6;i++){
			wheelArrows[i] = transform.Find("ArrowInternal"+i).gameObject.GetComponent<PackedSprite>();
			wheelArrows[i].PlayAnim(0);
		}
		for(int i=0; i<6;i++){
			Transform arrowSearch =  transform.Find("ArrowExternal"+i);
			if(arrowSearch!=null){
				wheelArrows[i+6] = arrowSearch.gameObject.GetComponent<PackedSprite>();
				wheelArrows[i+6].PlayAnim(0);
			}
		}
	}
	private void HideAllArrows(bool tf){
		for(int i=0;i<wheelArrows.Length;i++){
			if(wheelArrows[i]!=null){
				wheelArrows[i].Hide(tf);
			}
		}
	}
	// external arrows act like forward links during idle state, but do not act like forward links during word building states. 
	// this arrow set controls their visibility during the word building state
	
	private  void TieArrowsToLinks (bool hideArrows) {
		
		// Internal arrow i sits between slots i and i+1. It is the CW arrow of linkage i and the
		// CCW arrow of linkage (i+1) mod 6, with opposite frames. For example, arrow 0 shows
		// down-right for linkage 0 and up-left for linkage 1.
		linkages[0].SetArrowData(Linkage.LinkDir.CW, wheelArrows[0], DOWN_RIGHT_ARROW_FRAME_NUM);
		linkages[1].SetArrowData(Linkage.LinkDir.CW, wheelArrows[1], DOWN_ARROW_FRAME_NUM);
		linkages[2].SetArrowData(Linkage.LinkDir.CW, wheelArrows[2], DOWN_LEFT_ARROW_FRAME_NUM);
		linkages[3].SetArrowData(Linkage.LinkDir.CW, wheelArrows[3], UP_LEFT_ARROW_FRAME_NUM);
		linkages[4].SetArrowData(Linkage.LinkDir.CW, wheelArrows[4], UP_ARROW_FRAME_NUM);
		linkages[5].SetArrowData(Linkage.LinkDir.CW, wheelArrows[5], UP_RIGHT_ARROW_FRAME_NUM);
		
		linkages[0].SetArrowData(Linkage.LinkDir.CCW, wheelArrows[5], DOWN_LEFT_ARROW_FRAME_NUM);
		linkages[1].SetArrowData(Linkage.LinkDir.CCW, wheelArrows[0], UP_LEFT_ARROW_FRAME_NUM);
		linkages[2].SetArrowData(Linkage.LinkDir.CCW, wheelArrows[1], UP_ARROW_FRAME_NUM);
		linkages[3].SetArrowData(Linkage.LinkDir.CCW, wheelArrows[2], UP_RIGHT_ARROW_FRAME_NUM);
		linkages[4].SetArrowData(Linkage.LinkDir.CCW, wheelArrows[3], DOWN_RIGHT_ARROW_FRAME_NUM);
		linkages[5].SetArrowData(Linkage.LinkDir.CCW, wheelArrows[4], DOWN_ARROW_FRAME_NUM);
		
		// Forward arrows depend on which wheel this is on the board. Some come from this wheel's
		// external set and others from a neighbouring wheel's, so two wheels can share one sprite
		// with different frames. Slots not listed get no forward arrow.
		switch(wheelNum){
		case 0:
			linkages[1].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[7], UP_RIGHT_ARROW_FRAME_NUM);
			linkages[2].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[8], DOWN_RIGHT_ARROW_FRAME_NUM);
			linkages[3].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[9], DOWN_ARROW_FRAME_NUM);
			break;
		case 1:
			linkages[2].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[8], DOWN_RIGHT_ARROW_FRAME_NUM);
			linkages[3].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[9], DOWN_ARROW_FRAME_NUM);
			linkages[4].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[0].wheelArrows[7], DOWN_LEFT_ARROW_FRAME_NUM);
			break;
		case 2:
			linkages[3].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[9], DOWN_ARROW_FRAME_NUM);
			linkages[4].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[10], DOWN_LEFT_ARROW_FRAME_NUM);
			linkages[5].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[1].wheelArrows[8], UP_LEFT_ARROW_FRAME_NUM);
			break;
		case 3:
			linkages[0].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[0].wheelArrows[9], UP_ARROW_FRAME_NUM);
			linkages[1].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[7], UP_RIGHT_ARROW_FRAME_NUM);
			linkages[2].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[8], DOWN_RIGHT_ARROW_FRAME_NUM);
			break;
		case 4:
			linkages[0].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[1].wheelArrows[9], UP_ARROW_FRAME_NUM);
			linkages[1].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[2].wheelArrows[10], UP_RIGHT_ARROW_FRAME_NUM);
			linkages[2].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[8], DOWN_RIGHT_ARROW_FRAME_NUM);
			linkages[3].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[9], DOWN_ARROW_FRAME_NUM);
			linkages[4].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[3].wheelArrows[7], DOWN_LEFT_ARROW_FRAME_NUM);
			linkages[5].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[0].wheelArrows[8], UP_LEFT_ARROW_FRAME_NUM);
			break;
		case 5:
			linkages[0].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[2].wheelArrows[9], UP_ARROW_FRAME_NUM);
			linkages[4].SetArrowData(Linkage.LinkDir.FORWARD, wheelArrows[10], DOWN_LEFT_ARROW_FRAME_NUM);
			linkages[5].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[4].wheelArrows[8], UP_LEFT_ARROW_FRAME_NUM);
			break;
		case 6:
			linkages[0].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[4].wheelArrows[9], UP_ARROW_FRAME_NUM);
			linkages[1].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[5].wheelArrows[10], UP_RIGHT_ARROW_FRAME_NUM);
			linkages[5].SetArrowData(Linkage.LinkDir.FORWARD, boardRef.wheelScripts[3].wheelArrows[8], UP_LEFT_ARROW_FRAME_NUM);
			break;
		}
		// Hides or shows every found sprite, whichever links use it.
		HideAllArrows(hideArrows);
	}
	
	/// <summary>
	/// Side effects run before the new state is stored. Entering free rotation or a button spin
	/// makes the board update its word, parking rebuilds parkedSeg, and whizzing does neither.
	/// </summary>
	private void SetWheelState( State newWheelState ){
		switch(newWheelState){
		case State.FreeRotation:
			boardRef.UpdateWordForWheelRotation(this);
			break;
		case State.ButtonSpinning:
			boardRef.UpdateWordForWheelRotation(this);
			break;
		case State.Whizzing:
			break;
		case State.Parked:
			UpdateLinkage();
			break;
		}
		wheelState=newWheelState;
		
	}
	
	private void SetupLinkages() {
		for(int  i =0; i<6;i++){
			linkages[i] = new Linkage(i);
		}
	}
	
	/// <summary>
	/// Precomputes all 36 slot lookups so that GetSegPosForWheelPosSegID is a plain table read.
	/// </summary>
	private void SetUpSegPositionsForWheelPositions(){
		for(int w=0;w<6;w++){
			segPosForWheelPosLUT[w] = new int[6];
		}
		for(int w=0; w<6;w++){
			for(int i=0;i<6;i++){
				segPosForWheelPosLUT[w][i] = CalculatePositionForSegment(w,i);
			}
		}
	}
	
	/// <summary>
	/// Segment i goes to linkage (wheelPosition + i) mod 6, the same vertex SetWheelRotation places
	/// it on; at position 2, segment 5 lands in linkage 1.
	/// </summary>
	private void UpdateLinkage(){
		int segPosOnWheel = wheelPosition;
		for(int i=0;i<6;i++){
			linkages[segPosOnWheel].parkedSeg = segmentScripts[i]; // set links again
			segPosOnWheel = segPosOnWheel+1;
			if(segPosOnWheel>5){
				segPosOnWheel = 0;
			}
		}
	}
	
	/// <summary>
	/// Each letter container must carry a Segment component, and each segment gets references back
	/// to this wheel and the board.
	/// </summary>
	private void SetUpSegmentScripts() {
		for(int i=0;i<6;i++){
			segmentScripts[i] = letterContainersGO[i].GetComponent<Segment>();
			segmentScripts[i].SetWheelBoardRef(this, boardRef);
		}
	}
	
	/// <summary>
	/// Rounds to the nearest multiple of 60, with exactly 30 rounding down. For example, 75 gives
	/// 60, 100 gives 120, and 350 gives 360.
	/// </summary>
	private float GetSnapDestAngle(float currentAngle){
		int wheelPos = (int)(currentAngle/60f );
		float remainder = currentAngle%60f;
		if(remainder>30f){
			return (wheelPos+1)*60f;
		}
		else{
			return (wheelPos)*60f; 
		}
	}
	
	/// <summary>
	/// The 60-degree sector sets wheelPosition, and the remainder sets how far each container
	/// slides along its edge. At 75 degrees, position is 1 and the fraction is 0.25. Container 0
	/// then sits a quarter of the way from vertex 1 along cwLineDirs[1], container 1 starts from
	/// vertex 2, and so on with wrap.
	/// </summary>
	private void SetWheelRotation (float rotationAmount) {
		rotationAmount = OIUtils.ClampRotation(rotationAmount);
		wheelPosition = (int)(rotationAmount/60f);
		float amountFromPosition = rotationAmount%60f;
		float lerpPos = amountFromPosition*POS_MULTIPLIER;
		int dirVecInt = wheelPosition;
		for(int i=0;i<6;i++){
			letterContainersGO[i].transform.localPosition=TruncVector3(hexVerts[dirVecInt]+(cwLineDirs[dirVecInt])*lerpPos);
			dirVecInt = dirVecInt+1;
			if(dirVecInt>5){
				dirVecInt =0;
			}
		}
	}
	
	/// <summary>
	/// Only a parked wheel starts a button spin, which turns exactly one position clockwise; the
	/// end angle is not wrapped here.
	/// </summary>
	private void StartButtonRotation(){
		if(wheelState==State.Parked){
			boardRef.gameController.WheelSpinSound();
			buttonSpin.Setup(currentWheelRotationAngle, currentWheelRotationAngle+60f);
			SetWheelState(State.ButtonSpinning);
		}
	}
	
	/// <summary>
	/// Angle of the touch around the centre, with straight up as 0; the vector runs from the touch
	/// to the centre. A touch above gives Atan2(0, -d) = 180, minus 180, which is 0. A touch to the
	/// right gives -270 before any clamping.
	/// </summary>
	private float CalculateDragRotation(Vector2 screenPosOrigin, Vector2 screenPosEnd, bool clampRotation) {
		Vector2 v1 = new Vector2(screenPosOrigin.x-screenPosEnd.x, screenPosOrigin.y-screenPosEnd.y);
		if(clampRotation){
			return OIUtils.ClampRotation(Mathf.Atan2(v1.x,v1.y)*Mathf.Rad2Deg-180f);
		}
		else{
			return Mathf.Atan2(v1.x,v1.y)*Mathf.Rad2Deg-180f;
		}
	}
	/// <summary>
	/// Advances the lerp one step and applies its clamped value. On finishing, the angle is set to
	/// the clamped end value so no fractional error remains before parking. Returns true only on
	/// the finishing call.
	/// </summary>
	private bool SpinningLerpUpdate(OILerp lerpData){
		bool finished = false; 
		lerpData.UpdateProgress();
		currentWheelRotationAngle = OIUtils.ClampRotation(lerpData.GetLerpedValue());
		if(lerpData.CheckFinished()){
			currentWheelRotationAngle = lerpData.endValue;
			OIUtils.ClampRotation(ref currentWheelRotationAngle);
			
			finished = true;
		}
		SetWheelRotation(currentWheelRotationAngle);	
		return finished;
	}
	
	public void UpdateWheelPositionForCurrentRotation(){
		SetWheelRotation(currentWheelRotationAngle); 
	}
	
	/// <summary>
	/// DragProgress writes the angle; this step only re-clamps it and moves the containers each
	/// frame.
	/// </summary>
	private void FreeRotationUpdate() {
		currentWheelRotationAngle = OIUtils.ClampRotation(currentWheelRotationAngle); 
		SetWheelRotation(currentWheelRotationAngle);
	}
	
	private void SnappingUpdate() {
		if(SpinningLerpUpdate(snap)){
			// The stop sound plays for this wheel once the snap completes, and then the wheel
			// parks.
			gameController.WheelSpinStopSound(wheelNum);
			SetWheelState(State.Parked);
		}
	}
	
	private void ButtonSpinUpdate() {
		if(SpinningLerpUpdate(buttonSpin)){
			// hack to test if spin button is being pressed down
			if(spinButton.controlState!=UIButton.CONTROL_STATE.ACTIVE){
				gameController.WheelSpinStopSound(wheelNum);
			}
			// Parks whatever the button state is, which rebuilds the linkage table for the new
			// position.
			SetWheelState(State.Parked);
		}
	}
	
	private void WhizzSpinUpdate() {
		if(SpinningLerpUpdate(whizzSpin)){
			// A finished whizz parks without playing the stop sound.
			SetWheelState(State.Parked);
		}
	}
}
