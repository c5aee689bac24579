using System.Linq;

public static class Integration
{
	public static bool ConvertRubies(int rubies)
	{
		return Exchange(rubies, WealthType.GOLD, rubies * RubySetup.RubiesToGoldRatio);
	}

	public static bool ConvertRubiesToGold(GoldPack pack)
	{
		GoldPackConfig config = RubySetup.GoldExchangeRatesDict[pack];
		return Exchange(config.Ruby, WealthType.GOLD, config.Gold);
	}

	public static bool ConvertRubiesToStars(int rubies)
	{
		return Exchange(rubies, WealthType.STARS, rubies / RubySetup.StarToRubyRatio);
	}

	public static bool ConvertRubiestoStarsWithBonus(int stars)
	{
		return Exchange(RubySetup.StarsExchangeRates.First(rate => rate.Key == stars).Value, WealthType.STARS, stars);
	}

	private static bool Exchange(int rubies, WealthType wealthType, int amount)
	{
		if (!Wealth.Consume(WealthType.RUBIES, rubies, TransactionType.ConvertRubies))
		{
			return false;
		}
		Wealth.Add(wealthType, amount);
		return true;
	}
}
