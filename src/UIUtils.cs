using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen helpers. The timeouts are run frame by frame by one hidden object of the current scene,
/// so they end with the scene.
/// </summary>
public class UIUtils : MonoBehaviour {
	private class Timeout {
		internal string id;
		internal Action action;
		internal float dueTime;
		internal bool realTime;
	}

	private static UIUtils instance;

	private List<Timeout> timeouts = new List<Timeout>();

	/// <summary>
	/// Runs the action after delay milliseconds: real time when ignoreTimeScale is set (so it runs
	/// while the game is paused), game time otherwise. A pending timeout with the same id is
	/// replaced, or with replaceCurrentTimeout false kept and the new one dropped.
	/// </summary>
	public static void SetTimeout(Action action, int delay, string id = null, bool ignoreTimeScale = true, bool replaceCurrentTimeout = true) {
		if (instance == null) {
			instance = new GameObject("UIUtils").AddComponent<UIUtils>();
		}
		Timeout pending = id == null ? null : instance.timeouts.Find(t => t.id == id);
		if (pending != null) {
			if (!replaceCurrentTimeout) {
				return;
			}
			instance.timeouts.Remove(pending);
		}
		instance.timeouts.Add(new Timeout { id = id, action = action, dueTime = Now(ignoreTimeScale) + delay / 1000f, realTime = ignoreTimeScale });
	}

	private static float Now(bool realTime) {
		return realTime ? Time.realtimeSinceStartup : Time.time;
	}

	/// <summary>
	/// An action may set or replace timeouts, so each due one is taken off before it runs.
	/// </summary>
	private void Update() {
		Timeout due;
		while ((due = timeouts.Find(t => Now(t.realTime) >= t.dueTime)) != null) {
			timeouts.Remove(due);
			due.action();
		}
	}

	/// <summary>
	/// A copy of the object grows to scale times its size and fades out over time seconds, then goes.
	/// </summary>
	public static void AnimateGhost(GameObject target, float scale, float time, Action onFinished = null, Transform parent = null) {
		GameObject ghost = NGUITools.AddChild((parent != null ? parent : target.transform.parent).gameObject, target);
		ghost.transform.localPosition = target.transform.localPosition;
		ghost.transform.localScale = target.transform.localScale;
		TweenScale.Begin(ghost, time, target.transform.localScale * scale);
		TweenAlpha tweenAlpha = TweenAlpha.Begin(ghost, time, 0);
		tweenAlpha.from = 1;
		EventDelegate.Set(tweenAlpha.onFinished, delegate {
			NGUITools.Destroy(ghost);
			if (onFinished != null) {
				onFinished();
			}
		});
	}

	/// <summary>
	/// The object flies back into place: it starts posTween higher and sizeTween percent bigger,
	/// transparent, and settles over time seconds.
	/// </summary>
	public static void AnimateGhostBack(GameObject target, float sizeTween, float posTween, float time, Action onFinished) {
		Vector3 position = target.transform.localPosition;
		TweenPosition tweenPosition = TweenPosition.Begin(target, time, position);
		tweenPosition.from = position + new Vector3(0, posTween, 0);
		TweenScale.Begin(target, time, target.transform.localScale).from = target.transform.localScale * (1 + sizeTween / 100);
		TweenAlpha.Begin(target, time, 1).from = 0;
		EventDelegate.Set(tweenPosition.onFinished, delegate {
			onFinished();
		});
	}

	/// <summary>
	/// The label's UILocalize, if any, takes the key too, so a language change keeps the new text.
	/// </summary>
	public static void Localize(UILabel label, string key) {
		UILocalize localize = label.GetComponent<UILocalize>();
		if (localize != null) {
			localize.key = key;
		}
		label.text = Localization.Get(key);
	}

	public static void SetEnabled(Transform target, bool enabled) {
		foreach (UIButton button in target.GetComponentsInChildren<UIButton>(true)) {
			button.isEnabled = enabled;
		}
	}
}
