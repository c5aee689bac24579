/*
 * A colour candy that, on activation, sets off every visible colour candy matching its own colour
 * and then kills itself. Its burn check is disabled. The static sweep can be called with any
 * colour.
 */
using System.Collections;

public class Balloon : ColorCandy
{
    protected override IEnumerator ActivateCoroutine(bool scores, BurnKind burnKind, int pathLength, int index, int x2count)
    {
        ActivateCandiesWithColor(GetColor());
        Kill(false);
        yield break;
    }

    public override void CheckBurnPrivate(bool forced)
    {
        // Do nothing.
    }

	public override ItemKind GetKind()
    {
        return ItemKind.Balloon;
	}

    /// <summary>
    /// Walks the grid with column as the first index. Hidden cells, and candies that do not derive
    /// from BaseColorCandy, are skipped.
    /// </summary>
    public static void ActivateCandiesWithColor(ColorKind checkColor)
    {
        Cell[,] cells = The.gameLogic.cells;
        int columnCount = cells.GetLength(0);
        int rowCount = cells.GetLength(1);
        for (int column = 0; column < columnCount; column++)
            for (int row = 0; row < rowCount; row++)
            {
                var cell = cells[column, row];
                if (cell.IsVisible())
                {
                    var candy = cell.candy as BaseColorCandy;
                    if (candy != null && candy.FitColor(checkColor))
                        candy.Activate(1, BurnKind.Direct, 0, 0);
                }
            }
        // Runs once, after the whole sweep has finished.
        The.gameLogic.AfterMove();
    }

    protected override void KillEffect()
    {
        SoundUtils.PlaySound(SoundFxManager.instance.destroyOfBalloon, 1f);
        base.KillEffect();
    }
}
