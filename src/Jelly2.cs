/// <summary>
/// A double jelly layer; cleared, it becomes its single kind.
/// </summary>
public class Jelly2 : CellContent
{
	private CellKind singleKind;

	public void ManualStart(Cell cell, CellKind kind, CellKind singleKind)
	{
		this.singleKind = singleKind;
		ManualStart(cell, kind);
	}

	public override void ClearContent()
	{
		SoundUtils.PlaySound(SoundFxManager.instance.destroyOfJelly, 1f);
		cell.AddContent(singleKind);
		Destroy(gameObject);
	}

	public override int GetEstimatedScore()
	{
		return 20;
	}
}
