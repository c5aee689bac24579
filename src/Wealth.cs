/// <summary>
/// The player's wallet, kept in the save (The.progress).
/// </summary>
public static class Wealth
{
	private static Progress Save()
	{
		Saves.CheckProgress();
		return The.progress;
	}

	private static ref int Amount(WealthType wealthType)
	{
		if (wealthType == WealthType.RUBIES)
		{
			return ref Save().rubies;
		}
		if (wealthType == WealthType.GOLD)
		{
			return ref Save().gold;
		}
		return ref Save().stars;
	}

	public static int Get(WealthType wealthType)
	{
		return Amount(wealthType);
	}

	/// <summary>
	/// Saves; a change of rubies refreshes the popups that show them.
	/// </summary>
	public static void Add(WealthType wealthType, int amount)
	{
		Amount(wealthType) += amount;
		Saves.SaveProgress();
		if (wealthType == WealthType.RUBIES)
		{
			GuiBase.UpdateResourceListeners(ResourceType.Ruby, "Wealth.Add");
		}
	}

	/// <summary>
	/// Takes the amount only when there is enough of it.
	/// </summary>
	public static bool Consume(WealthType wealthType, int amount, TransactionType transactionType)
	{
		if (Amount(wealthType) < amount)
		{
			return false;
		}
		Add(wealthType, -amount);
		ZenmerexHelper.SendEventHit("Transaction", transactionType.ToString(), wealthType.ToString(), amount);
		return true;
	}

	public static bool BuyArtifactForRubies(int price, ArtifactKind artifact)
	{
		if (!Consume(WealthType.RUBIES, price, TransactionType.BuyArtifact))
		{
			return false;
		}
		Save().artifacts.Add(artifact);
		Saves.SaveProgress();
		return true;
	}

	public static bool IsNoAdsAccount()
	{
		return Save().noAds || Save().premium;
	}
}
