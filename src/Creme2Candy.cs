/// <summary>
/// Cream piece that, when its kill is triggered, is killed and then replaced in the same cell by a
/// new item of the configured kind. The double-cream kinds play their own sound before the base
/// shrink effect.
/// </summary>
class Creme2Candy : AbstractCremeCandy {
    private ItemKind transformToKind;
    public void ManualStart(Cell cell, ItemKind kind, ItemKind transformToKind) {
        this.transformToKind = transformToKind;
        ManualStart(cell, kind);
    }
    protected override void OnKill() {
        // The cell is captured before Kill, because killing unlinks this piece from its cell, and
        // FillCandy then needs the cell.
        Cell cell = this.Cell;
        if (cell == null) {
            UnityEngine.Debug.LogError("Cell = null");
        }
        Kill(false);
        cell.FillCandy(null, this.transformToKind, null, true, null);
    }
    protected override void KillEffect() {
        switch(GetKind()) {
            case ItemKind.CremeDouble:
                SoundUtils.PlaySound(SoundFxManager.instance.cremeDouble, 1f);
                break;
            case ItemKind.Gold1CremeDouble:
                SoundUtils.PlaySound(SoundFxManager.instance.gold1CremeDouble, 1f);
                break;
            case ItemKind.Gold2CremeDouble:
                SoundUtils.PlaySound(SoundFxManager.instance.gold2CremeDouble, 1f);
                break;
            case ItemKind.Gold3CremeDouble:
                SoundUtils.PlaySound(SoundFxManager.instance.gold3CremeDouble, 1f);
                break;
        }
        base.KillEffect();
    }
}
