/// <summary>
/// Board piece with a colour assigned before ManualStart. Its burn check uses that colour. Another
/// piece can activate it only while it is unlocked, ready or readying, uncaged, visible, not dying
/// and of the same colour.
/// </summary>
public abstract class ColorCandy : BaseColorCandy {
    internal ColorKind Color;
    public void ManualStart(Cell cell, ColorKind color) {
        Color = color;
        ManualStart(cell);
    }
    public override void CheckBurnPrivate(bool forced) {
        CheckBurnPrivateWithColor(this.Color, forced);
    }
    public override ColorKind GetColor() {
      return this.Color;
    }
    public override bool CanBeActivatedInternal(CandyObject origin) {
      return IsUnlockedAndReadyOnProgress() && CanBeActivated() && FitColor(origin.GetColor());
    }
    public override bool FitColor(ColorKind checkColor) {
      return !this.killed && !this.needToKill && this.Color == checkColor;
    }
}
