public static class LabelSizeListener
{
	// Fits the button's back sprite around its label with the given padding.
	public static void SetButtonSize(UISprite back, UILabel label, int paddingX, int paddingY)
	{
		back.width = label.width + paddingX;
		back.height = label.height + paddingY;
	}
}
