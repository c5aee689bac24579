/*
 * A key that cannot move and is collected the first time water reaches it; if it is caged then,
 * collection waits until the cage is removed. Collecting animates the key to the GUI with
 * OnKeyCollected as the callback, makes the key not passable and kills it.
 */
using UnityEngine;

public class Key : CandyObject
{
	private bool flooded;

	private bool shouldBeCollected;

	public void ManualStart(Cell cell)
	{
		base.ManualStart(cell);
		MakePassable();
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Key;
	}

	public override ColorKind GetColor()
	{
		return ColorKind.Random;
	}

	public override bool CanMoveInternal()
	{
		return false;
	}

	public override void OnWaterFlood()
	{
		if (!flooded)
		{
			flooded = true;
			shouldBeCollected = true;
			CheckCollect();
		}
	}

	private void CheckCollect()
	{
		if (shouldBeCollected && !cage)
		{
			shouldBeCollected = false;
			GameGuiJelly.AnimateKey(this, The.gameLogic.OnKeyCollected);
			MakeNotPassable();
			Kill(false);
		}
	}

	protected override void OnCageRemoved()
	{
		base.OnCageRemoved();
		CheckCollect();
	}

	protected override void KillEffect()
	{
		SoundUtils.PlaySound(SoundFxManager.instance.collectedKey, 1f);
		base.KillEffect();
	}

	protected override int GetNeighbourEstimatedScore()
	{
		// Adds 1000 so cells next to a key rank highly.
		return 1000 + base.GetNeighbourEstimatedScore();
	}
}
