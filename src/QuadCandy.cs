/// <summary>
/// Coloured 2×2 candy that always reports it can move and plays its own destroy sound.
/// </summary>
public class QuadCandy : ColorCandy
{
	public override ItemKind GetKind()
	{
		return ItemKind.Quad;
	}

	public override bool CanMoveInternal()
	{
		return true;
	}

	protected override void KillEffect()
	{
		SoundUtils.PlaySound(SoundFxManager.instance.destroyOfQuadCandy, 1f);
		base.KillEffect();
	}
}
