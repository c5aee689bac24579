// Stand-in for NGUI's UISpriteData: one sprite of an atlas, by name, with its borders.
// A view lists an atlas's sprites as blank assets: `spriteList += #star-active`.
public class UISpriteData : UnityEngine.Object {
	public int borderLeft, borderRight, borderTop, borderBottom;

	public void CopyBorderFrom(UISpriteData sd) {
		borderLeft = sd.borderLeft;
		borderRight = sd.borderRight;
		borderTop = sd.borderTop;
		borderBottom = sd.borderBottom;
	}
}
