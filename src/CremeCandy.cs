/// <summary>
/// Cream piece that is simply killed when its kill is triggered. Its kill effect plays a sound
/// chosen by item kind before the base shrink and particle effect.
/// </summary>
class CremeCandy : AbstractCremeCandy {
    protected override void OnKill() {
        Kill(false);
    }
    protected override void KillEffect() {
        // Kinds not listed here play no sound but still shrink.
        switch(GetKind()) {
            case ItemKind.Creme:
                SoundUtils.PlaySound(SoundFxManager.instance.destroyOfCremeCandy, 1f);
                break;
            case ItemKind.Toy:
                SoundUtils.PlaySound(SoundFxManager.instance.collectedToy, 1f);
                break;
            case ItemKind.Gold1Creme:
                SoundUtils.PlaySound(SoundFxManager.instance.collectedGold1, 1f);
                break;
            case ItemKind.Gold2Creme:
                SoundUtils.PlaySound(SoundFxManager.instance.collectedGold2, 1f);
                break;
            case ItemKind.Gold3Creme:
                SoundUtils.PlaySound(SoundFxManager.instance.collectedGold3, 1f);
                break;
        }
        base.KillEffect();
    }
}
