// Stand-in for the store's in-app billing SDK. Nothing reaches a store and no payment can be made
// on this machine: it lists the products it is asked for (no price known) and answers every
// purchase and restore unpaid, a failure. Only test code sets Paid, to reach what the game grants
// for a paid purchase. Prints one line a call and keeps the products bought while Paid.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class Store
	{
		public static bool Paid = false;
		public static readonly HashSet<string> owned = new HashSet<string>();

		public static Dictionary<string, string> QueryProducts(string[] productIds)
		{
			Console.WriteLine("[Billing] query products " + string.Join(",", productIds));
			Dictionary<string, string> prices = new Dictionary<string, string>();
			foreach (string id in productIds)
				prices[id] = "N/A";
			return prices;
		}

		public static void Purchase(string productId, Action<string> onPurchased, Action<string, string> onFailed)
		{
			Console.WriteLine("[Billing] purchase " + productId + (Paid ? ": paid" : ": unpaid"));
			if (Paid)
			{
				owned.Add(productId);
				if (onPurchased != null)
					onPurchased(productId);
			}
			else if (onFailed != null)
				onFailed(productId, "unpaid");
		}

		public static void Consume(string productId)
		{
			Console.WriteLine("[Billing] consume " + productId);
			owned.Remove(productId);
		}

		public static void Restore(Action<string> onRestored, Action<string> onFailed)
		{
			Console.WriteLine("[Billing] restore" + (Paid ? ": " + owned.Count + " products" : ": unpaid"));
			if (Paid)
			{
				foreach (string id in new List<string>(owned))
					if (onRestored != null)
						onRestored(id);
			}
			else if (onFailed != null)
				onFailed("unpaid");
		}
	}
}
