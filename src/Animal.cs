/*
 * An immovable item that becomes passable at start and is collected once water floods it. If a
 * cage holds it when the flood arrives, the collection is kept pending until the cage is removed.
 * Collection makes the cell impassable, locks the item while a sound plays for half a second, then
 * kills it.
 */
using System.Collections;
using UnityEngine;

class Animal : CandyObject
{
    /// <summary>
    /// flooded lets only the first flood count. shouldBeCollected remembers a collection that a
    /// cage is still blocking.
    /// </summary>
    private bool flooded = false;
    private bool shouldBeCollected = false;

    public void ManualStart(Cell cell)
    {
        base.ManualStart(cell);
        MakePassable();
    }

	public override ItemKind GetKind()
    {
        return ItemKind.Animal;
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

    protected override void OnCageRemoved()
    {
        base.OnCageRemoved();
        CheckCollect();
    }

    /// <summary>
    /// Reached from both the flood path and the cage-removal path. Clearing shouldBeCollected first
    /// stops a second coroutine from starting.
    /// </summary>
    private void CheckCollect()
    {
        if (shouldBeCollected && !cage)
        {
            shouldBeCollected = false;
            MakeNotPassable();
            StartCoroutine(OnWaterFloodCoroutine());
        }
    }

    private IEnumerator OnWaterFloodCoroutine()
    {
        Lock();
        SoundUtils.PlaySound(SoundFxManager.instance.collectedAnimal, 1f);
        yield return new WaitForSeconds(0.5f);
        Unlock();
        Kill(false);
    }

    protected override int GetNeighbourEstimatedScore()
	{
		// Animals add a flat 1000 on top of the base neighbour estimate.
		return 1000 + base.GetNeighbourEstimatedScore();
	}

}
