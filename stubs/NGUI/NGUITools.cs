// Stand-in for NGUI's NGUITools: adding children and sprites, activation and destruction.
using UnityEngine;

public static class NGUITools {
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		return Attach(parent, go);
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName) {
		UISprite sprite = Attach(go, new GameObject("Sprite")).AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	static GameObject Attach(GameObject parent, GameObject go) {
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static void SetActive(GameObject go, bool state) {
		if (go != null) {
			go.SetActive(state);
		}
	}

	public static bool GetActive(GameObject go) {
		return go != null && go.activeInHierarchy;
	}

	// The object leaves its parent at once, so it is not found before it is destroyed.
	public static void Destroy(Object obj) {
		GameObject go = obj as GameObject;
		if (go != null) {
			go.transform.parent = null;
		}
		if (obj != null) {
			Object.Destroy(obj);
		}
	}

	public static void DestroyImmediate(Object obj) {
		if (obj != null) {
			Object.DestroyImmediate(obj);
		}
	}

	public static T FindInParents<T>(Transform trans) where T : Component {
		return trans != null ? trans.GetComponentInParent<T>() : null;
	}

	/// <summary>
	/// This stub only sets the size, with depth 0, and does nothing without a widget; NGUI also
	/// centres the collider on the widget and sizes it from bounds when there is none.
	/// </summary>
	public static void UpdateWidgetCollider(GameObject go) {
		BoxCollider box = go.GetComponent<BoxCollider>();
		UIWidget w = go.GetComponent<UIWidget>();
		if (box != null && w != null) {
			box.size = new Vector3(w.width, w.height, 0);
		}
	}
}
