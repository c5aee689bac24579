/*
 * A coloured candy that, when activated, fires in the direction named by its kind and
 * splash-activates every candy along that line before dying.
 */
using UnityEngine;

public class Laser : ColorCandy
{
	private bool activated;

	private ItemKind kind;

	public void ManualStart(Cell cell, ItemKind kind, ColorKind color)
	{
		this.kind = kind;
		ManualStart(cell, color);
	}

	public override ItemKind GetKind()
	{
		return kind;
	}

	protected override System.Collections.IEnumerator ActivateCoroutine(bool scores, BurnKind burnKind, int pathLength, int index, int x2count)
	{
		// The activated flag makes any later activation do nothing, so lasers that hit one another
		// do not loop.
		if (activated)
		{
			yield break;
		}
		activated = true;
		int x = Cell.column;
		int y = Cell.row;
		int dx = 0;
		int dy = 0;
		switch (kind)
		{
		case ItemKind.LaserDown:
			dy = 1;
			break;
		case ItemKind.LaserUp:
			dy = -1;
			break;
		case ItemKind.LaserLeft:
			dx = -1;
			break;
		case ItemKind.LaserRight:
			dx = 1;
			break;
		}
		// Walks i = 1 to MaxSize - 1 from its own cell; LaserUp at row 5 visits rows 4 to 0, and
		// null cells or empty cells are skipped.
		for (int i = 1; i < The.gameLogic.MaxSize; i++)
		{
			Cell c = The.gameLogic.GetCell(x + dx * i, y + dy * i);
			if (c != null && c.candy != null)
			{
				c.candy.Activate(1, BurnKind.Splash, 0, 0);
			}
		}
		Kill(false);
	}

	protected override void KillEffect()
	{
		SoundUtils.PlaySound(SoundFxManager.instance.collectedLaser, 1f);
		base.KillEffect();
	}
}
