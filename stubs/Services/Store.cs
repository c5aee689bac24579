// Stands in for the platform store (in-app billing): every purchase answers unpaid; only a test's own call to PayNext makes one pay.
using System;
using System.Collections.Generic;

namespace Services
{
	public static class Store
	{
		public static readonly List<string> Requests = new List<string>();
		private static int paidPurchases;

		public static void Buy(string productId, Action<bool> onResult)
		{
			Requests.Add(productId);
			bool paid = paidPurchases > 0;
			if (paid)
			{
				paidPurchases--;
			}
			onResult(paid);
		}

		internal static void PayNext()
		{
			paidPurchases++;
		}
	}
}
