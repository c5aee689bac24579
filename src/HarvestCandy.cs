/// <summary>
/// Collectable piece that never burns and cannot be activated or splashed. When its cell is a
/// collector and it is uncaged, each burn check harvests it, giving score and a kill.
/// </summary>
public class HarvestCandy : CandyObject {
    internal ColorKind Color;
    public void ManualStart(Cell cell, ColorKind color) {
        this.Color = color;
        ManualStart(cell);
    }
    public override void CheckBurnPrivate(bool forced) {
    }
    public override ItemKind GetKind() {
        return ItemKind.Harvest;
    }
    public override ColorKind GetColor() {
      return this.Color;
    }
    protected override void CheckHarvest() {
        if (this.Cell.collector && !this.cage) {
            Harvest();
        }
    }
    /// <summary>
    /// A fixed high estimate ranks this piece above the neighbour-based sum in the base class.
    /// </summary>
    public override int GetObjectEstimatedScore() {
      return 1000;
    }
    public override bool CanBeActivated() {
      return false;
    }
    public override bool CanBeAffectedWithSplash() {
      return false;
    }
}
