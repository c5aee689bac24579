using System;
using UnityEngine;

/// <summary>
/// Shows how the level is won; a click on it runs the close action, if one is set.
/// </summary>
public class WinConditionPanel : MonoBehaviour {
	public UILabel label;

	private Action closeAction;

	public void SetCurrentLevel(LevelConfig level) {
		label.text = Localization.Get(level.WinCondition.ToString());
	}

	public void SetCloseAction(Action action) {
		closeAction = action;
	}

	public void StartAnimation() {
		TweenScale.Begin(gameObject, 0.3f, Vector3.one).from = Vector3.zero;
	}

	private void OnClick() {
		if (closeAction != null) {
			closeAction();
		}
	}
}
