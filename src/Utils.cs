/*
 * Wrappers over Unity input and URLs; the Android back button arrives as Escape.
 */
using UnityEngine;

public static class Utils {
	public static bool BackButtonWasPressed() {
		return Input.GetKeyDown(KeyCode.Escape);
	}

	public static bool GetKeyDown(KeyCode key) {
		return Input.GetKeyDown(key);
	}

	public static void OpenURL(string url) {
		Application.OpenURL(url);
	}
}
