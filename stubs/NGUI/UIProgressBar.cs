// Stand-in for NGUI's UIProgressBar: a value from 0 to 1, in steps if asked; a change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour {
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value {
		get { return mValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) {
				v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			if (v == mValue) {
				return;
			}
			mValue = v;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
