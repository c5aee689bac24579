// Stand-in for iTween: scales an object to a size over time; Stop ends its tweens.
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from;
	Vector3 to;
	float time;
	float elapsed;

	void Update() {
		elapsed += Time.deltaTime;
		float f = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
		transform.localScale = from + (to - from) * f;
		if (f >= 1f) {
			Destroy(this);
		}
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) {
		Stop(target);
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = scale;
		tween.time = time;
	}

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.enabled = false;
			Destroy(tween);
		}
	}
}
