using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Exchange rates and prices in rubies, from the settings.
/// </summary>
public static class RubySetup
{
	public static int RubiesToGoldRatio = GlobalSetup.GetInt("rubiesToGoldRatio");
	public static int StarToRubyRatio = GlobalSetup.GetInt("starToRubyRatio");
	public static int CampaignUnlockerPrice = GlobalSetup.GetInt("campaignUnlockerPrice");

	// Key: the stars bought, Value: their price in rubies.
	public static List<KeyValuePair<int, int>> StarsExchangeRates = Entries("starsExchangeRates").Select(entry => new KeyValuePair<int, int>(int.Parse(entry[0]), int.Parse(entry[1]))).ToList();

	public static List<GoldPackConfig> GoldExchangeRates = Entries("goldExchangeRates").Select(entry => new GoldPackConfig((GoldPack)Enum.Parse(typeof(GoldPack), entry[0]), int.Parse(entry[1]), int.Parse(entry[2]))).ToList();

	public static Dictionary<GoldPack, GoldPackConfig> GoldExchangeRatesDict = GoldExchangeRates.ToDictionary(pack => pack.Pack);

	/// <summary>
	/// A setting's comma-separated entries, each split at its spaces.
	/// </summary>
	internal static List<string[]> Entries(string key)
	{
		return GlobalSetup.Get(key).Split(',').Select(entry => entry.Trim().Split(' ')).ToList();
	}

	public static int GetBoosterPrice(SpellKind spellKind)
	{
		return int.Parse(Entries("booster." + spellKind)[0][0], CultureInfo.InvariantCulture);
	}

	public static int GetBoosterCount(SpellKind spellKind)
	{
		return int.Parse(Entries("booster." + spellKind)[0][1], CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// With fastPurchase on, the smallest ruby pack that pays for the booster is bought at once.
	/// </summary>
	public static bool UseFastPurchase(SpellKind spellKind, out PurchaseKind purchaseKind)
	{
		purchaseKind = The.paymentService.ListAvailableForSellRubiesPacks().FirstOrDefault(kind => Payments.GetItemValue(kind) >= GetBoosterPrice(spellKind));
		return GlobalSetup.GetBool("fastPurchase");
	}
}
