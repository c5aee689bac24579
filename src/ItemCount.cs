/// <summary>
/// A number of pieces of one kind and colour, as a level target or a queued generator item.
/// </summary>
public class ItemCount
{
	public ItemKind ItemKind;

	public ColorKind Color;

	public int Count;
}
