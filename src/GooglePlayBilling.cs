/*
 * Bridges OpenIAB's static events to the base class's single waiting purchase. Start subscribes
 * the handlers and initializes OpenIAB with the Google key. Support enables purchases and asks for
 * the coin pack inventory. Pay records whether the product is consumable. A paid consumable is
 * finished only after OnConsumed reports it consumed; anything else finishes at once. OnDestroy
 * removes every handler Start added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OnePF;

/// <summary>
/// Billing through Google Play (OpenIAB), the store the example uses. The SKUs are the product ids
/// (Billing.ProductId); consumable purchases are consumed before the goods are given.
/// </summary>
public class GooglePlayBilling : Billing {
	/// <summary>
	/// IabHelper's code for a purchase the user cancelled.
	/// </summary>
	const int UserCancelled = -1005;

	/// <summary>
	/// Passed to OpenIAB as the Google store key in Start.
	/// </summary>
	public string publicKey;

	private bool isSupported;
	private Inventory inventory;
	/// <summary>
	/// Set by Pay; tells OnPurchaseSucceeded whether to wait for consumption before finishing.
	/// </summary>
	private bool pendingConsumable;

	/// <summary>
	/// One SKU per CoinPackSize in enum order ("coinpack_small" first), so the prices line up with
	/// the packs; rebuilt on each read.
	/// </summary>
	private string[] coinPackSkus {
		get { return Enum.GetValues(typeof(CoinPackSize)).Cast<CoinPackSize>().Select(ProductId).ToArray(); }
	}

	private void Start() {
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.queryInventorySucceededEvent += OnInventory;
		OpenIABEventManager.queryInventoryFailedEvent += OnInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumed;
		var options = new Options();
		options.storeKeys[OpenIAB_Android.STORE_GOOGLE] = publicKey;
		OpenIAB.init(options);
	}

	private void OnDestroy() {
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= OnInventory;
		OpenIABEventManager.queryInventoryFailedEvent -= OnInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumed;
	}

	/// <summary>
	/// Asks the store again while it has not answered the prices.
	/// </summary>
	public override IEnumerable<System.Monads.Tuple<string, string>> GetCoinPackPrices() {
		// The query's answer comes later through OnInventory, so this enumeration still yields
		// nulls.
		if (inventory == null && isSupported) {
			OpenIAB.queryInventory(coinPackSkus);
		}
		foreach (var sku in coinPackSkus) {
			var details = inventory == null ? null : inventory.GetSkuDetails(sku);
			yield return details == null ? null : new System.Monads.Tuple<string, string>(details.PriceValue, details.CurrencyCode);
		}
	}

	protected override void Pay(string productId, bool consumable) {
		// Before billingSupportedEvent arrives, every purchase fails at once.
		if (!isSupported) {
			Finish(BillingErrorCode.TransactionFailed, 0);
			return;
		}
		pendingConsumable = consumable;
		OpenIAB.purchaseProduct(productId);
	}

	private void OnBillingSupported() {
		isSupported = true;
		OpenIAB.queryInventory(coinPackSkus);
	}

	private void OnInventory(Inventory inventory) {
		this.inventory = inventory;
	}

	private void OnInventoryFailed(string error) {
		this.Log("inventory", error);
	}

	private void OnPurchaseSucceeded(Purchase purchase) {
		// Only the waiting product finishes the purchase; other SKUs are ignored.
		if (purchase.Sku != pendingProductId) {
			return;
		}
		if (pendingConsumable) {
			OpenIAB.consumeProduct(purchase);
		} else {
			Finish(null, 0);
		}
	}

	private void OnConsumed(Purchase purchase) {
		if (purchase.Sku == pendingProductId) {
			Finish(null, 0);
		}
	}

	/// <summary>
	/// No SKU check: any failure ends the waiting purchase, and Finish ignores it when none waits.
	/// </summary>
	private void OnPurchaseFailed(int errorCode, string error) {
		Finish(errorCode == UserCancelled ? BillingErrorCode.TransactionCancelled : BillingErrorCode.TransactionFailed, 0);
	}
}
