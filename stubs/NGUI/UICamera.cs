// Stand-in for NGUI's UICamera: the selected object, event notification and the resize event.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public delegate void OnScreenResize();

	public static GameObject selectedObject;
	public static OnScreenResize onScreenResize;

	public static void Notify(GameObject go, string funcName, object obj) {
		if (NGUITools.GetActive(go)) {
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
