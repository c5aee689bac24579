/// <summary>
/// Harvest piece that reports its kind as Diamond.
/// </summary>
public class Diamond : HarvestCandy {
    public override ItemKind GetKind() {
        return ItemKind.Diamond;
    }
}
