using UnityEngine;

/// <summary>
/// The backdrop behind a popup's window: it fades in and out with the popup, and a click on it
/// closes the popup.
/// </summary>
public class WindowBackgroundCloser : MonoBehaviour {
	private IngamePopup popup;

	private void Awake() {
		popup = NGUITools.FindInParents<IngamePopup>(transform);
		popup.windowBackgroundCloser = this;
	}

	private void OnEnable() {
		TweenAlpha.Begin(gameObject, 0.3f, 1).from = 0;
	}

	private void OnClick() {
		popup.Close();
	}

	public void EndAnimation(float time) {
		TweenAlpha.Begin(gameObject, time, 0);
	}
}
