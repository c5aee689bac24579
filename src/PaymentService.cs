using System;
using System.Linq;
using Services;

/// <summary>
/// The store's side: the ruby packs on sale (those with a base value) and the purchase itself.
/// </summary>
public class PaymentService
{
	public PurchaseKind[] ListAvailableForSellRubiesPacks()
	{
		return ((PurchaseKind[])Enum.GetValues(typeof(PurchaseKind))).Where(kind => Payments.GetItemBaseValue(kind) > 0).ToArray();
	}

	public void Purchase(PurchaseKind kind, Action<bool> onResult)
	{
		Store.Buy(kind.ToString(), onResult);
	}
}
