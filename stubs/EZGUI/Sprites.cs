// Stand-in for the EZ GUI add-on: sprites, animated sprites, text, buttons and sliders (no drawing; their state is kept and shown by the start).
using System.Collections.Generic;
using UnityEngine;

public class SpriteRoot : MonoBehaviour {
	public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }
	public ANCHOR_METHOD Anchor = ANCHOR_METHOD.MIDDLE_CENTER;
	public float width, height;
	public Vector3 offset;
	public Rect uvRect;
	public Material material;
	protected Color color = Color.white;
	bool hidden;

	public Color Color { get { return color; } set { SetColor(value); } }
	public virtual void SetColor(Color c) { color = c; }
	public virtual void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() { return hidden; }
	public void SetOffset(Vector3 o) { offset = o; }
	public void Setup(float w, float h, Material m) { width = w; height = h; material = m; }
	public void SetUVs(Rect uv) { uvRect = uv; }
}

/// <summary>One of a sprite's frame animations.</summary>
public class UVAnimation {
	public string name;
	public int frameCount;
	public float framerate = 15f;
	/// <summary>0 plays once; -1 loops for ever; n plays n more times.</summary>
	public int loopCycles;
	internal int curFrame;
	public UVAnimation(string name, int frameCount) { this.name = name; this.frameCount = frameCount; }
	public int GetCurPosition() { return curFrame; }
}

public class AutoSpriteBase : SpriteRoot {
	/// <summary>The sprite's animations; the scene sets their frame counts, a blank sprite has three of one frame.</summary>
	public UVAnimation[] animations = { new UVAnimation("0", 1), new UVAnimation("1", 1), new UVAnimation("2", 1) };
	UVAnimation curAnim;
	int frame, cyclesLeft;
	bool animating;
	float frameTime;

	/// <summary>The frame on show: the index in the current animation.</summary>
	public int CurrentFrame { get { return frame; } }

	public void PlayAnim(int index) {
		curAnim = animations[index];
		cyclesLeft = curAnim.loopCycles;
		SetFrame(0);
		animating = curAnim.frameCount > 1;
		frameTime = 0;
	}
	public void StopAnim() { animating = false; }
	public void SetCurFrame(int index) {
		if (curAnim == null) curAnim = animations[0];
		SetFrame(index);
	}
	void SetFrame(int f) {
		frame = f;
		if (curAnim != null) curAnim.curFrame = f;
	}

	protected virtual void Update() {
		if (!animating) return;
		frameTime += Time.deltaTime;
		while (animating && frameTime >= 1f / curAnim.framerate) {
			frameTime -= 1f / curAnim.framerate;
			if (frame + 1 < curAnim.frameCount) SetFrame(frame + 1);
			else if (cyclesLeft != 0) { if (cyclesLeft > 0) cyclesLeft--; SetFrame(0); }
			else animating = false;
		}
	}
}

public class PackedSprite : AutoSpriteBase {}

public struct POINTER_INFO {
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
	public INPUT_EVENT evt;
	public Vector3 devicePos, origPos;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class AutoSpriteControlBase : AutoSpriteBase {
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool controlIsEnabled = true;
	EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }

	/// <summary>Sends one input event to the delegates; true when they left it as it was.</summary>
	protected bool Send(POINTER_INFO.INPUT_EVENT evt, Vector3 pos, Vector3 origPos) {
		var ptr = new POINTER_INFO { evt = evt, devicePos = pos, origPos = origPos };
		inputDelegate?.Invoke(ref ptr);
		return ptr.evt != POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	}
	protected void InvokeMethod() {
		if (controlIsEnabled && scriptWithMethodToInvoke != null && methodToInvoke != "")
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
	}

	/// <summary>A tap at the control's place on screen: PRESS, a frame with the control held down (as a finger's down and up fall
	/// on different frames: hold-to-repeat controls step once), then TAP, RELEASE and the method it invokes.</summary>
	public void Tap() {
		Vector3 pos = Camera.mainCamera.WorldToScreenPoint(transform.position);
		Send(POINTER_INFO.INPUT_EVENT.PRESS, pos, pos);
		Player.Frame();
		bool tapped = Send(POINTER_INFO.INPUT_EVENT.TAP, pos, pos);
		Send(POINTER_INFO.INPUT_EVENT.RELEASE, pos, pos);
		if (tapped) InvokeMethod();
	}

	/// <summary>A drag along screen points: PRESS at the first, DRAG at each later one, RELEASE at the last; a finger takes
	/// time to move, so a frame runs after each event but the last.</summary>
	public void Drag(params Vector3[] path) {
		Send(POINTER_INFO.INPUT_EVENT.PRESS, path[0], path[0]);
		for (int i = 1; i < path.Length; i++) { Player.Frame(); Send(POINTER_INFO.INPUT_EVENT.DRAG, path[i], path[0]); }
		Player.Frame();
		Send(POINTER_INFO.INPUT_EVENT.RELEASE, path[path.Length - 1], path[0]);
	}
}

public class UIButton : AutoSpriteControlBase {
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public CONTROL_STATE controlState = CONTROL_STATE.NORMAL;
}

public class UISlider : AutoSpriteControlBase {
	public float Value;
	/// <summary>The user moves the slider: the value changes and the slider's method is invoked.</summary>
	public void Slide(float value) {
		Value = Mathf.Clamp01(value);
		InvokeMethod();
	}
}

public class SpriteText : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	bool hidden;
	public string Text { get { return text; } set { text = value; } }
	public void SetColor(Color c) { color = c; }
	public void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() { return hidden; }
}

public class UIManager : MonoBehaviour {
	/// <summary>Drops the control as the pointer's target; no pointer is held between the start's commands.</summary>
	public void Detarget(AutoSpriteControlBase control) {}
}
