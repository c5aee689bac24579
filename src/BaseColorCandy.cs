/*
 * Base for colour-matching candies. Activation adds a score only when asked to, then kills the
 * candy, passing true only for a Direct burn.
 */
using System.Collections;

public abstract class BaseColorCandy : CandyObject
{
    public abstract bool FitColor(ColorKind checkColor);

    protected override IEnumerator ActivateCoroutine(bool scores, BurnKind burnKind, int pathLength, int index, int x2count)
    {
        if (scores)
        {
            AddScore(burnKind, pathLength, index, x2count);
        }

        Kill(burnKind == BurnKind.Direct);

        yield break;
    }

    protected void CheckBurnPrivateWithColor(ColorKind color, bool forced)
    {
    }
}
