// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas.
public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	public void MakePixelPerfect() {
		UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (data != null) {
			width = data.width;
			height = data.height;
		}
	}
}
