using UnityEngine;

/// <summary>
/// Moves a slider or progress bar to a value.
/// </summary>
public class TweenSliderValue : UITweener {
	public float from;
	public float to;

	protected override void OnUpdate(float factor, bool isFinished) {
		GetComponent<UIProgressBar>().value = from + (to - from) * factor;
	}

	public static TweenSliderValue Begin(GameObject go, float duration, float value) {
		TweenSliderValue comp = Begin<TweenSliderValue>(go, duration);
		comp.from = go.GetComponent<UIProgressBar>().value;
		comp.to = value;
		return comp;
	}
}
