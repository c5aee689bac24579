using System.Globalization;

/// <summary>
/// Real-money purchases through The.paymentService. Each item's "base bonus price" is the setting
/// "purchase.<kind>"; a paid ruby pack adds base + bonus rubies, and the packs of noAdsPacks
/// remove the ads too.
/// </summary>
public static class Payments
{
	public static bool PaymentServiceExists()
	{
		return The.paymentService != null;
	}

	/// <summary>
	/// An unpaid purchase shows PaymentErrorPopup and changes nothing.
	/// </summary>
	public static void Purchase(PurchaseKind kind)
	{
		The.paymentService.Purchase(kind, paid =>
		{
			if (!paid)
			{
				PaymentErrorPopup.ShowPopup();
				return;
			}
			Saves.CheckProgress();
			if (kind == PurchaseKind.premium_account)
			{
				The.progress.premium = true;
			}
			else if (kind == PurchaseKind.no_ads)
			{
				The.progress.noAds = true;
			}
			else
			{
				The.progress.noAds |= GlobalSetup.ShowNoAds(kind);
				Wealth.Add(WealthType.RUBIES, GetItemValue(kind));
			}
			Saves.SaveProgress();
		});
	}

	private static string[] GetItem(PurchaseKind kind)
	{
		return RubySetup.Entries("purchase." + kind)[0];
	}

	public static int GetItemBaseValue(PurchaseKind kind)
	{
		return int.Parse(GetItem(kind)[0]);
	}

	public static int GetItemBonusValue(PurchaseKind kind)
	{
		return int.Parse(GetItem(kind)[1]);
	}

	public static int GetItemValue(PurchaseKind kind)
	{
		return GetItemBaseValue(kind) + GetItemBonusValue(kind);
	}

	public static float GetItemPriceFloat(PurchaseKind kind)
	{
		return float.Parse(GetItem(kind)[2], CultureInfo.InvariantCulture);
	}

	public static string GetItemPrice(PurchaseKind kind)
	{
		return GetItem(kind)[2];
	}

	public static string GetPartnerCurrencyIcon()
	{
		return PartnerSetup.currentPartnerConfig.currencyIcon;
	}
}
