// Stand-in for NGUI's UIToggledObjects: the toggle on its object shows or hides these objects.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour {
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake() {
		UIToggle toggle = GetComponent<UIToggle>();
		toggle.onChange.Add(new EventDelegate(() => {
			activate.ForEach(go => NGUITools.SetActive(go, toggle.value));
			deactivate.ForEach(go => NGUITools.SetActive(go, !toggle.value));
		}));
	}
}
