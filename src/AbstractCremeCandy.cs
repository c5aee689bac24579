/*
 * An immovable item that takes its kind at start and is removed in one of two ways: when a
 * neighbour is killed, which first adds a Splash score, or when it is activated, which adds no
 * score. Subclasses supply the removal through OnKill. Burn checks do nothing, and the item
 * reports a random colour.
 */
using System.Collections;

abstract class AbstractCremeCandy : CandyObject
{
    ItemKind kind;

    /// <summary>
    /// Sets the kind that GetKind returns, then runs the cell-based start.
    /// </summary>
    public void ManualStart(Cell cell, ItemKind kind)
    {
        this.kind = kind;
        ManualStart(cell);
    }

    public override void CheckBurnPrivate(bool forced)
    {

    }

    public override ColorKind GetColor()
    {
        return ColorKind.Random;
    }

    public override void OnNeighbourKilled()
    {
        // Only an item that is not yet killed scores a splash and runs OnKill.
        if (!killed)
        {
            AddScore(BurnKind.Splash, 0, 0, 0);
            OnKill();
        }
    }

    public override bool CanMoveInternal()
    {
        return false;
    }

    public override bool CanPassWater()
    {
        return false;
    }

    public override ItemKind GetKind()
    {
        return kind;
    }

    protected override bool CanClearContent()
    {
        return false;
    }

    protected override IEnumerator ActivateCoroutine(bool scores, BurnKind burnKind, int pathLength, int index, int x2count)
    {
        OnKill();
        yield break;
    }

    protected override int GetNeighbourEstimatedScore()
    {
        // Toy kinds are valued at a flat 1000. Every other kind uses the Direct score for one item
        // plus the base estimate.
        switch (GetKind())
        {
            case ItemKind.Toy:
                return 1000;
            default:
                return ScoresSetup.GetScore(GetKind(), BurnKind.Direct, 1, 1, 0) + base.GetNeighbourEstimatedScore();
        }
    }

    protected abstract void OnKill();
}
