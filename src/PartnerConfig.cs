/// <summary>
/// A partner's settings: whether rubies can be bought for real money and its currency icon.
/// </summary>
public class PartnerConfig
{
	public bool realMoneyPurchaseDisabled = GlobalSetup.GetBool("realMoneyPurchaseDisabled");
	public string currencyIcon = GlobalSetup.Get("partnerCurrencyIcon");
}
