using UnityEngine;

/// <summary>
/// Marks the button that keys and gamepads act on.
/// </summary>
public class AutoFocusButton : MonoBehaviour {
	public static AutoFocusButton Set(GameObject button) {
		if (button == null) {
			return null;
		}
		AutoFocusButton autoFocus = button.GetComponent<AutoFocusButton>();
		if (autoFocus == null) {
			autoFocus = button.AddComponent<AutoFocusButton>();
		}
		UICamera.selectedObject = button;
		return autoFocus;
	}

	public void RemoveAutofocus() {
		if (UICamera.selectedObject == gameObject) {
			UICamera.selectedObject = null;
		}
		Destroy(this);
	}
}
