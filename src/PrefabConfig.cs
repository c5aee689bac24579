using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popups of a scene. Popups are made under this object, so it sits under the UI root. A new
/// scene shows no popup yet, so a pause left by the last scene's popups ends.
/// </summary>
public class PrefabConfig : MonoBehaviour {
	public List<GameObject> popups = new List<GameObject>();

	private void Awake() {
		GlobalLogic.ResetPause();
		PrefabLibrary.Add(new List<PrefabConfig> { this });
	}
}
