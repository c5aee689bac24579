using UnityEngine;

/// <summary>
/// The button grows in when shown, a little after the one shown before it.
/// </summary>
public class ButtonScaling : MonoBehaviour {
	private static int delayIndex;

	public static void ResetDelay() {
		delayIndex = 0;
	}

	private void OnEnable() {
		TweenScale tweenScale = TweenScale.Begin(gameObject, 0.2f, Vector3.one);
		tweenScale.from = Vector3.zero;
		tweenScale.delay = 0.05f * delayIndex++;
	}
}
