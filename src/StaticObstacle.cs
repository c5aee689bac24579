/*
 * An item that never moves and blocks water. It is unaffected by activation, because its
 * activation coroutine ends at once without killing it.
 */
using System.Collections;

public class StaticObstacle : CandyObject
{
	private ColorKind color;

	public void ManualStart(Cell cell, ColorKind color)
	{
		this.color = color;
		ManualStart(cell);
	}

	public override bool CanMoveInternal()
	{
		return false;
	}

	public override ItemKind GetKind()
	{
		return ItemKind.StaticObstacle;
	}

	public override ColorKind GetColor()
	{
		return color;
	}

	protected override IEnumerator ActivateCoroutine(bool scores, BurnKind burnKind, int pathLength, int index, int x2count)
	{
		yield break;
	}

	public override bool CanPassWater()
	{
		return false;
	}
}
