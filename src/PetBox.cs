/// <summary>
/// On death it schedules one Harvest item of its own colour in its column's generator.
/// </summary>
public class PetBox : ColorCandy
{
	public override ItemKind GetKind()
	{
		return ItemKind.PetBox;
	}

	protected override void OnCandyKilled(bool direct)
	{
		The.gameLogic.ScheduleGenerator(Cell.column, new ItemCount
		{
			Color = GetColor(),
			ItemKind = ItemKind.Harvest,
			Count = 1
		});
		base.OnCandyKilled(direct);
	}
}
