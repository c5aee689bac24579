// Stand-in for NGUI's UIButton: a click runs onClick while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;

	// Like NGUI, the collider carries the enabled state when there is one.
	public bool isEnabled {
		get {
			Collider c = GetComponent<Collider>();
			return enabled && (c == null || c.enabled);
		}
		set {
			Collider c = GetComponent<Collider>();
			if (c != null) {
				c.enabled = value;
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
