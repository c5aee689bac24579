using UnityEngine;

/// <summary>
/// A popup's side part, grown out sideways once the popup is in place.
/// </summary>
public class SidePanel : MonoBehaviour {
	public Vector3 GetZeroScale() {
		return new Vector3(0, 1, 1);
	}

	public void SetVisible(bool visible) {
		NGUITools.SetActive(gameObject, visible);
	}
}
