/// <summary>
/// Static rules for candy kinds: Normal, Bomb and Harvest carry a colour. Quad takes a 2×2
/// footprint and every other kind 1×1. A kind is multi-cell when either side exceeds one. An
/// ItemCount fits a start item when the kinds match and the colours match or the item's colour is
/// Random.
/// </summary>
internal class CandyHelper
{
	public static bool HasColor(ItemKind itemKind)
	{
		if (itemKind != ItemKind.Normal && itemKind != ItemKind.Bomb)
		{
			return itemKind == ItemKind.Harvest;
		}
		return true;
	}

	public static void GetCandyDimensions(ItemKind itemKind, out int width, out int height)
	{
		width = 1;
		height = 1;
		if (itemKind == ItemKind.Quad)
		{
			width = 2;
			height = 2;
		}
	}

	public static bool IsMultiCellCandy(ItemKind itemKind)
	{
		GetCandyDimensions(itemKind, out var width, out var height);
		if (width <= 1)
		{
			return height > 1;
		}
		return true;
	}

	public static bool Fit(ItemCount item, ItemKind startItem, ColorKind startColor)
	{
		if (startItem != item.ItemKind)
		{
			return false;
		}
		// A Random colour in the item matches any start colour; the kind must still match.
		if (item.Color != ColorKind.Random)
		{
			return startColor == item.Color;
		}
		return true;
	}
}
