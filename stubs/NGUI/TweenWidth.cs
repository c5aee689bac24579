// Stand-in for NGUI's TweenWidth: changes a widget's width.
using UnityEngine;

public class TweenWidth : UITweener {
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor, bool isFinished) {
		GetComponent<UIWidget>().width = Mathf.RoundToInt(from + (to - from) * factor);
	}

	/// <summary>
	/// Unlike NGUI, zero duration sets width only on next Update.
	/// </summary>
	public static TweenWidth Begin(UIWidget widget, float duration, int width) {
		TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
		comp.from = widget.width;
		comp.to = width;
		return comp;
	}
}
