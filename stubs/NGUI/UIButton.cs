// Stand-in for NGUI's UIButton: a click runs onClick while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;

	// As in NGUI, the collider carries the state when there is one.
	public bool isEnabled {
		get { return enabled && (collider == null || collider.enabled); }
		set {
			if (collider != null) {
				collider.enabled = value;
			} else {
				enabled = value;
			}
		}
	}

	void Awake() {
		if (tweenTarget == null) {
			tweenTarget = gameObject;
		}
	}

	void OnClick() {
		if (isEnabled) {
			EventDelegate.Execute(onClick);
		}
	}
}
