// Stand-in for NGUI's UICamera: the selected object, event notification, and onScreenResize when the screen size changes.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public delegate void OnScreenResize();

	public static GameObject selectedObject;
	public static OnScreenResize onScreenResize;
	int mWidth, mHeight;

	void Awake() {
		mWidth = Screen.width;
		mHeight = Screen.height;
	}

	void Update() {
		if (mWidth != Screen.width || mHeight != Screen.height) {
			Awake();
			if (onScreenResize != null) {
				onScreenResize();
			}
		}
	}

	public static void Notify(GameObject go, string funcName, object obj) {
		if (NGUITools.GetActive(go)) {
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
