// Stand-in for NGUI's UIToggle: an on/off value; a click flips it, and turning one of a group on turns the others off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour {
	static List<UIToggle> list = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value {
		get { return mValue; }
		set {
			if (mValue == value) {
				return;
			}
			if (value && group != 0) {
				foreach (UIToggle t in list.ToArray()) {
					if (t != this && t.group == group) {
						t.value = false;
					}
				}
			}
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	// As in NGUI, the first state is reported too, so off toggles hide their objects at start.
	void Start() {
		EventDelegate.Execute(onChange);
	}

	void OnEnable() {
		list.Add(this);
	}

	void OnDisable() {
		list.Remove(this);
	}

	void OnClick() {
		if (!(value && group != 0)) {
			value = !value;
		}
	}
}
