// Stand-in for NGUI's UICenterOnClick: moves the scroll view above so this object sits in its centre.
using UnityEngine;

public class UICenterOnClick : MonoBehaviour {
	public void Center(bool instant) {
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(transform.parent);
		if (view == null) {
			return;
		}
		Vector3 offset = Vector3.zero;
		for (Transform t = transform; t != view.transform; t = t.parent) {
			offset += t.localPosition;
		}
		view.transform.localPosition = -offset;
	}
}
