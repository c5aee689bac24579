// Stand-in for NGUI's TweenRotation: turns the local rotation through Euler angles.
using UnityEngine;

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot) {
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		return comp;
	}
}
