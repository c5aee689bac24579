using UnityEngine;

/// <summary>
/// Counts a label's number from one value to another, as "m:ss" when seconds is set and through
/// format when given.
/// </summary>
public class TweenLabelText : UITweener {
	public int from;
	public int to;
	public string format;
	public bool seconds;

	private int value;

	protected override void OnUpdate(float factor, bool isFinished) {
		value = Mathf.RoundToInt(from + (to - from) * factor);
		string text = seconds ? string.Format("{0:0}:{1:00}", value / 60, value % 60) : value.ToString();
		GetComponent<UILabel>().text = string.IsNullOrEmpty(format) ? text : string.Format(format, text);
	}

	/// <summary>
	/// Counts on from the value shown last.
	/// </summary>
	public static TweenLabelText Begin(GameObject go, float duration, int to) {
		TweenLabelText comp = Begin<TweenLabelText>(go, duration);
		comp.from = comp.value;
		comp.to = to;
		return comp;
	}
}
