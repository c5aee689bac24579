// Stand-in for NGUI's UILocalize: sets its label's text from the key, again when the language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour {
	public string key;

	void OnEnable() {
		OnLocalize();
	}

	void OnLocalize() {
		UILabel label = GetComponent<UILabel>();
		if (!string.IsNullOrEmpty(key) && label != null) {
			label.text = Localization.Get(key);
		}
	}
}
