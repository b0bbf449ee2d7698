// Stand-in for the app store's billing service (purchases, price lists, restores) that
// StoreKitListener talks to. There is no store on this platform: it answers unpaid.
// Purchases fail as not paid, price requests fail, restores return no products.
// Only test code sets Store.paid to simulate a store that takes the payment.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class Store
	{
		public static bool paid = false;

		// products bought while paid; a restore gives them back
		private static List<string> _purchased = new List<string>();

		public static void Purchase(string productId, Action<bool, string> done)
		{
			if (paid)
			{
				_purchased.Add(productId);
				done(true, null);
			}
			else
			{
				done(false, "not paid");
			}
		}

		public static void RequestPrices(Action<Dictionary<string, string>> ok, Action failed)
		{
			if (paid)
			{
				ok(new Dictionary<string, string>());
			}
			else
			{
				failed();
			}
		}

		public static void Restore(Action<string[]> done)
		{
			done(_purchased.ToArray());
		}
	}
}
