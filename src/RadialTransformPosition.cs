using UnityEngine;

/// <summary>
/// Places marks on an arc around this object: 0 at startAngle, 1 at endAngle (degrees).
/// </summary>
public class RadialTransformPosition : MonoBehaviour {
	public float radius = 100;
	public float startAngle = 180;
	public float endAngle;

	public void SetRadialPosition(Transform target, float perc) {
		float angle = Mathf.Lerp(startAngle, endAngle, perc) * Mathf.PI / 180;
		target.localPosition = transform.localPosition + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
	}
}
