using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popups of a scene. Popups are made under this object, so it sits under the UI root.
/// </summary>
public class PrefabConfig : MonoBehaviour {
	public List<GameObject> popups = new List<GameObject>();

	private void Awake() {
		PrefabLibrary.Add(new List<PrefabConfig> { this });
	}
}
