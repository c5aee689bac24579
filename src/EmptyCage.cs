/// <summary>
/// Cage with no piece inside. It never burns and cannot fall into a cell whose content kind is not
/// None. Removing the cage, by a neighbour kill or by activation, kills the object itself.
/// </summary>
public class EmptyCage : CandyObject {
    public void ManualStart(Cell cell) {
        base.ManualStart(cell);
    }
    public override void CheckBurnPrivate(bool forced) {
    }
    public override ItemKind GetKind() {
        return ItemKind.EmptyCage;
    }
    public override ColorKind GetColor() {
        return ColorKind.Random;
    }
    public override void OnNeighbourKilled() {
        RemoveCage();
    }
    public override void RemoveCage() {
        this.Kill(false);
    }
    protected override System.Collections.IEnumerator ActivateCoroutine(bool scores, BurnKind burnKind, int pathLength, int index, int x2count) {
        RemoveCage();
        yield break;
    }
    public override bool CanMoveTo(Cell cell) {
        if (IsFallingToJelly(cell)) {
            return false;
        }
        return base.CanMoveTo(cell);
    }
}
