// Stand-in for NGUI's UITweener: moves a value from `from` to `to` over duration after delay, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	// A tweener that sets no method (0) moves linearly.
	public enum Method { EaseIn = 1, EaseOut, BubblingIn, BubblingOut }

	public Method method;
	public AnimationCurve animationCurve;
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool mStarted;
	float mWait;
	float mFactor;

	public float tweenFactor {
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	void Update() {
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) {
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0) {
			mWait -= dt;
			return;
		}
		mFactor = duration > 0 ? Mathf.Clamp01(mFactor + dt / duration) : 1f;
		bool finished = mFactor >= 1f;
		OnUpdate(Ease(mFactor), finished);
		if (finished) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	// The bubbling methods overshoot the end a little before they settle, or pull back before they go.
	float Ease(float f) {
		switch (method) {
			case Method.EaseIn: return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
			case Method.EaseOut: return Mathf.Sin(0.5f * Mathf.PI * f);
			case Method.BubblingIn: f -= 1f; return f * f * (2.70158f * f + 1.70158f) + 1f;
			case Method.BubblingOut: return f * f * (2.70158f * f - 1.70158f);
			default: return f;
		}
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() {
		enabled = true;
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) {
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.delay = 0f;
		comp.onFinished = new List<EventDelegate>();
		comp.enabled = true;
		return comp;
	}
}
