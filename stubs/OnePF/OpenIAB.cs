// Stand-in for OpenIAB, OnePF's in-app billing plugin for Unity (OpenIAB, OpenIABEventManager, Options, Inventory,
// SkuDetails, Purchase, OpenIAB_Android), against the Google Play store. There is no store here: prices come from
// OpenIABHost.catalog (the host fills it), and every purchase fails "unpaid" unless a test has set
// OpenIABHost.testPurchasesSucceed. The events are raised at once, each call logs one "[openiab]" line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
	public static class OpenIABHost
	{
		/// <summary>The store's products with their prices, as the store's console would list them.</summary>
		public static readonly List<SkuDetails> catalog = new List<SkuDetails>();
		/// <summary>For tests only: purchases succeed while set. Nothing but a test's own code sets it.</summary>
		public static bool testPurchasesSucceed;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Options
	{
		/// <summary>Store name to the store's public key (used to verify purchases).</summary>
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public class SkuDetails
	{
		public string Sku { get; set; }
		/// <summary>The price as a number, e.g. "0.99".</summary>
		public string PriceValue { get; set; }
		public string CurrencyCode { get; set; }
	}

	public class Purchase
	{
		public string Sku { get; internal set; }
	}

	public class Inventory
	{
		readonly List<SkuDetails> details;
		internal Inventory(IEnumerable<SkuDetails> details) { this.details = details.ToList(); }
		/// <summary>The product's details, null when the store does not list it.</summary>
		public SkuDetails GetSkuDetails(string sku) { return details.FirstOrDefault(a => a.Sku == sku); }
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		/// <summary>Error code (IabHelper's: USER_CANCELLED is -1005) and message.</summary>
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void QueryInventory(Inventory inventory, string error)
		{
			if (inventory != null) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
			else if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
		}
		internal static void PurchaseSucceeded(Purchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
		internal static void PurchaseFailed(int code, string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, error); }
		internal static void ConsumeSucceeded(Purchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
	}

	public static class OpenIAB
	{
		/// <summary>IabHelper's generic error code (BILLING_RESPONSE_RESULT_ERROR), which the unpaid answer carries.</summary>
		const int ResultError = 6;

		static bool NoNetwork { get { return Application.internetReachability == NetworkReachability.NotReachable; } }

		public static void init(Options options)
		{
			Debug.Log("[openiab] init (" + string.Join(", ", options.storeKeys.Keys) + ")");
			OpenIABEventManager.BillingSupported();
		}

		/// <summary>Answers with the catalog's details of the given SKUs; fails without a network.</summary>
		public static void queryInventory(string[] skus)
		{
			Debug.Log("[openiab] queryInventory (" + string.Join(", ", skus) + ")" + (NoNetwork ? " -> failed: no network" : ""));
			OpenIABEventManager.QueryInventory(NoNetwork ? null : new Inventory(OpenIABHost.catalog.Where(a => skus.Contains(a.Sku))),
				"network unavailable");
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			var paid = OpenIABHost.testPurchasesSucceed && !NoNetwork && OpenIABHost.catalog.Any(a => a.Sku == sku);
			Debug.Log("[openiab] purchaseProduct " + sku + (paid ? " -> purchased (test)" : " -> failed: unpaid"));
			if (paid) OpenIABEventManager.PurchaseSucceeded(new Purchase { Sku = sku });
			else OpenIABEventManager.PurchaseFailed(ResultError, "unpaid");
		}

		public static void consumeProduct(Purchase purchase)
		{
			Debug.Log("[openiab] consumeProduct " + purchase.Sku);
			OpenIABEventManager.ConsumeSucceeded(purchase);
		}
	}
}
