/// <summary>
/// Plain coloured candy: its death reports its colour to the game logic, it can be shuffled only
/// when uncaged, and ReplaceOnShuffle returns true.
/// </summary>
public class NormalCandy : ColorCandy
{
	public override ItemKind GetKind()
	{
		return ItemKind.Normal;
	}

	protected override void OnCandyKilled(bool direct)
	{
		The.gameLogic.OnNormalCandyKilled(GetColor());
		base.OnCandyKilled(direct);
	}

	public override bool CanShuffle()
	{
		return !cage;
	}

	public override bool ReplaceOnShuffle()
	{
		return true;
	}

	protected override void KillEffect()
	{
		SoundUtils.PlaySound(SoundFxManager.instance.destroyOfNormalCandy, 1f);
		base.KillEffect();
	}
}
