/// <summary>
/// Payment products; RubySetup picks a ruby pack from these for fast booster purchases.
/// </summary>
public enum PurchaseKind
{
	rubies_50,
	rubies_100,
	rubies_300,
	rubies_600,
	rubies_1500,
	premium_account,
	no_ads
}
