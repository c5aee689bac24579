using System;
using System.Linq;
using Services;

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
