/*
 * A coloured obstacle that dies as soon as it is activated, blocks water and refuses any move that
 * IsFallingToJelly reports for the target cell.
 */
using System.Collections;

public class Obstacle : CandyObject
{
	private ColorKind color;

	public void ManualStart(Cell cell, ColorKind color)
	{
		this.color = color;
		ManualStart(cell);
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Obstacle;
	}

	public override ColorKind GetColor()
	{
		return color;
	}

	protected override IEnumerator ActivateCoroutine(bool scores, BurnKind burnKind, int pathLength, int index, int x2count)
	{
		Kill(false);
		yield break;
	}

	public override bool CanMoveTo(Cell cell)
	{
		if (IsFallingToJelly(cell))
		{
			return false;
		}
		return base.CanMoveTo(cell);
	}

	public override bool CanPassWater()
	{
		return false;
	}
}
