/// <summary>
/// One cell of a level as the level file gives it.
/// </summary>
public class CellConfig
{
	internal bool isAvalable = true;

	/// <summary>
	/// For an unavailable cell: pieces fall through it.
	/// </summary>
	internal bool isPassable;

	internal CellKind cellKind;

	internal ItemKind startItem = ItemKind.Normal;

	internal ColorKind startColor;

	internal bool cage;

	internal bool collector;

	/// <summary>
	/// A water source, flooded from the start.
	/// </summary>
	internal bool water;

	/// <summary>
	/// Candies of its colour a lock needs killed.
	/// </summary>
	internal int lives;

	/// <summary>
	/// The board changes its cell's config (a cage is used up), so each game works on a copy.
	/// </summary>
	internal CellConfig Copy()
	{
		return (CellConfig)MemberwiseClone();
	}
}
