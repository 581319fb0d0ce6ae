// Stand-in for the EZ GUI add-on's tweens (EZAnimation, EZAnimator, AnimatePosition, FadeSprite, FadeAudio): they really run, on the engine stand-in's frames.
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation {
	/// <summary>
	/// This stub's enum holds only To, where EZ GUI's also has other modes such as By and FromTo;
	/// each Do below ignores its mode argument and always tweens from the subject's value when the
	/// tween begins to the destination.
	/// </summary>
	public enum ANIM_MODE { To }
	public delegate void CompletionDelegate(EZAnimation anim);
	public delegate float Interpolator(float time, float start, float delta, float duration);

	protected Interpolator interpolator;
	protected float duration, delay, elapsed;
	bool begun;
	CompletionDelegate startDelegate, completedDelegate;

	public abstract object GetSubject();
	protected abstract bool SubjectGone { get; }
	protected abstract void Begin();
	protected abstract void Apply(float progress01, Interpolator interp);

	protected void Start(Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate completedDel) {
		interpolator = interp;
		this.duration = duration;
		this.delay = delay;
		startDelegate = startDel;
		completedDelegate = completedDel;
		EZAnimator.instance.Add(this);
	}

	/// <summary>Moves the animation on by dt; true once it has finished.</summary>
	internal bool Tick(float dt) {
		if (SubjectGone) return true;
		if (!begun) {
			delay -= dt;
			if (delay > 0) return false;
			begun = true;
			dt = -delay;
			Begin();
			startDelegate?.Invoke(this);
		}
		elapsed += dt;
		if (elapsed < duration) {
			Apply(elapsed, interpolator);
			return false;
		}
		Apply(duration, (t, s, d, dur) => s + d);
		completedDelegate?.Invoke(this);
		return true;
	}

	public static float linear(float t, float start, float delta, float duration) { return delta * t / duration + start; }
	public static float cubicIn(float t, float start, float delta, float duration) { t /= duration; return delta * t * t * t + start; }
	public static float cubicOut(float t, float start, float delta, float duration) { t = t / duration - 1; return delta * (t * t * t + 1) + start; }
	public static float circIn(float t, float start, float delta, float duration) { t /= duration; return -delta * (Mathf.Sqrt(1 - t * t) - 1) + start; }
	public static float circOut(float t, float start, float delta, float duration) { t = t / duration - 1; return delta * Mathf.Sqrt(1 - t * t) + start; }
	public static float elasticOut(float t, float start, float delta, float duration) {
		if (t <= 0) return start;
		t /= duration;
		if (t >= 1) return start + delta;
		float period = duration * 0.3f, shift = period / 4;
		return delta * Mathf.Pow(2, -10 * t) * Mathf.Sin((t * duration - shift) * 2 * Mathf.PI / period) + delta + start;
	}
}

/// <summary>Runs every animation once a frame, on a kept object of its own.</summary>
public class EZAnimator : MonoBehaviour {
	static EZAnimator theInstance;
	readonly List<EZAnimation> running = new List<EZAnimation>();

	public static EZAnimator instance {
		get {
			if (theInstance == null) {
				var go = new GameObject("EZAnimator");
				DontDestroyOnLoad(go);
				theInstance = go.AddComponent<EZAnimator>();
			}
			return theInstance;
		}
	}

	internal void Add(EZAnimation anim) {
		running.RemoveAll(a => a.GetType() == anim.GetType() && a.GetSubject() == anim.GetSubject());
		running.Add(anim);
	}

	/// <summary>Stops the subject's animations where they are; their completion delegates aren't called.</summary>
	public void Stop(object subject) { running.RemoveAll(a => a.GetSubject() == subject); }

	void Update() {
		foreach (EZAnimation anim in running.ToArray())
			if (running.Contains(anim) && anim.Tick(Time.deltaTime)) running.Remove(anim);
	}
}

public class AnimatePosition : EZAnimation {
	GameObject subject;
	Vector3 from, to;
	public override object GetSubject() { return subject; }
	protected override bool SubjectGone { get { return subject == null; } }
	protected override void Begin() { from = subject.transform.localPosition; }
	protected override void Apply(float t, Interpolator f) {
		subject.transform.localPosition = new Vector3(f(t, from.x, to.x - from.x, duration), f(t, from.y, to.y - from.y, duration), f(t, from.z, to.z - from.z, duration));
	}
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null) {
		var anim = new AnimatePosition { subject = sub, to = dest };
		anim.Start(interp, dur, delay, startDel, del);
		return anim;
	}
}

public class FadeSprite : EZAnimation {
	SpriteRoot subject;
	Color from, to;
	public override object GetSubject() { return subject; }
	protected override bool SubjectGone { get { return subject == null; } }
	protected override void Begin() { from = subject.Color; }
	protected override void Apply(float t, Interpolator f) {
		subject.SetColor(new Color(f(t, from.r, to.r - from.r, duration), f(t, from.g, to.g - from.g, duration), f(t, from.b, to.b - from.b, duration), f(t, from.a, to.a - from.a, duration)));
	}
	public static FadeSprite Do(SpriteRoot sub, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null) {
		var anim = new FadeSprite { subject = sub, to = dest };
		anim.Start(interp, dur, delay, startDel, del);
		return anim;
	}
}

public class FadeAudio : EZAnimation {
	AudioSource subject;
	float from, to;
	public override object GetSubject() { return subject; }
	protected override bool SubjectGone { get { return subject == null; } }
	protected override void Begin() { from = subject.volume; }
	protected override void Apply(float t, Interpolator f) { subject.volume = f(t, from, to - from, duration); }
	public static FadeAudio Do(AudioSource sub, ANIM_MODE mode, float dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null) {
		var anim = new FadeAudio { subject = sub, to = dest };
		anim.Start(interp, dur, delay, startDel, del);
		return anim;
	}
}
