// Stand-in for NGUI's TweenAlpha: fades the panel or widget of its object.
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished) {
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) {
			rect.alpha = from + (to - from) * factor;
		}
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIRect rect = go.GetComponent<UIRect>();
		comp.from = rect != null ? rect.alpha : 1f;
		comp.to = alpha;
		return comp;
	}
}
