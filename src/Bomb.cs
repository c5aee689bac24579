/*
 * On its first activation, sets off occupied cells in the eight surrounding positions, then kills
 * itself.
 */
using System;

public class Bomb : CandyObject
{
    private bool activated = false;

    public override ItemKind GetKind()
    {
        return ItemKind.Bomb;
    }

	public override ColorKind GetColor()
	{
		return ColorKind.Random;
	}

    public override void ActivateOne()
    {
        if (activated)
        {
            return;
        }

        // This is set before the neighbour loop, so any later call returns at once.
        activated = true;

        foreach (GameLogic.XY xy in GameLogic.Neighbours8)
        {
            Cell cell = The.gameLogic.GetCell(Cell.column + xy.x, Cell.row + xy.y);
            if (cell != null && cell.candy != null)
            {
                // Neighbouring bombs are activated right away with a Splash burn. Other candies
                // are only scheduled.
                if (cell.candy is Bomb)
                {
                    cell.candy.Activate(1, BurnKind.Splash, 0, 0);
                }
                else
                {
                    The.gameLogic.ScheduleActivation(cell.candy);
                }
            }
        }

        Kill(true);
    }

    public override bool CanBeActivatedInternal()
    {
        return true;
    }
}
