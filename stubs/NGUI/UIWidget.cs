// Stand-in for NGUI's UIWidget: a rectangle with colour, depth and size, kept as plain state.
using UnityEngine;

public class UIWidget : UIRect {
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public bool autoResizeBoxCollider;
	public AspectRatioSource keepAspectRatio;
	public float aspectRatio = 1f;

	public override float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	public void ResetAndUpdateAnchors() {
	}
}
