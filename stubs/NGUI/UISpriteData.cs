// Stand-in for NGUI's UISpriteData: one sprite of an atlas, its size and borders.
public class UISpriteData {
	public string name;
	public int width;
	public int height;
	public int borderLeft;
	public int borderRight;
	public int borderTop;
	public int borderBottom;

	public void CopyBorderFrom(UISpriteData sd) {
		borderLeft = sd.borderLeft;
		borderRight = sd.borderRight;
		borderTop = sd.borderTop;
		borderBottom = sd.borderBottom;
	}
}
