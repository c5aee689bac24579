/// <summary>
/// Reports a Random colour and can be activated on its own. Its first activation splash-activates
/// every candy in its row across all columns, then kills it.
/// </summary>
public class Spring : CandyObject
{
	private bool activatedSpring;

	public override ItemKind GetKind()
	{
		return ItemKind.Spring;
	}

	public override ColorKind GetColor()
	{
		return ColorKind.Random;
	}

	public override void ActivateOne()
	{
		if (!activatedSpring)
		{
			activatedSpring = true;
			for (int i = 0; i < The.section.numberOfColumns; i++)
			{
				Cell cell = The.gameLogic.GetCell(i, Cell.row);
				if (cell.candy != null)
				{
					cell.candy.Activate(1, BurnKind.Splash, 0, 0);
				}
			}
			Kill(false);
		}
	}

	public override bool CanBeActivatedInternal()
	{
		return true;
	}
}
