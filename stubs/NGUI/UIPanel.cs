// Stand-in for NGUI's UIPanel: a group of widgets with its own alpha and depth.
public class UIPanel : UIRect {
	public int depth;
	float mAlpha = 1f;

	public override float alpha {
		get { return mAlpha; }
		set { mAlpha = value; }
	}

	public void Refresh() {
	}
}
