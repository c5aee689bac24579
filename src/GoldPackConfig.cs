public class GoldPackConfig
{
	public GoldPack Pack;
	public int Ruby;
	public int Gold;

	public GoldPackConfig(GoldPack pack, int ruby, int gold)
	{
		Pack = pack;
		Ruby = ruby;
		Gold = gold;
	}

	// The gold beyond the plain exchange rate.
	public int GetBonusGold()
	{
		return Gold - Ruby * RubySetup.RubiesToGoldRatio;
	}
}
