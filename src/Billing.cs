using System;
using System.Collections.Generic;
using System.Linq;
using System.Monads;
using UnityEngine;

/// <summary>
/// In-app purchases. `current` is the active store (the last one awake); each purchase calls back
/// onSuccess or onFailure. Only a paid purchase gives the goods and raises the matching static
/// event; a failure (NoWifi when offline) shows the TransactionFailed window after onFailure.
/// The stores know the products by ProductId: "coinpack_small" ... "coinpack_xxxlarge", "coins",
/// "full_version", "ads_disable".
/// </summary>
public abstract class Billing : MonoBehaviour {
	public enum CoinPackSize {
		Small,
		Medium,
		Large,
		XLarge,
		XXLarge,
		XXXLarge
	}

	public static event Action<Billing> AdsDisablePurchased;
	public static event Action<Billing> InfiniteLivesPurchased;
	public static event Action<Billing> FullVersionPurchased;
	public static event Action<Billing, CoinPackSize> CoinPackPurchased;

	public static Billing current { get; protected set; }

	public PlayerData playerData;
	/// <summary>
	/// The coins each pack gives.
	/// </summary>
	public CoinPackInfo coinPackInfo;

	protected virtual void Awake() {
		current = this;
	}

	/// <summary>
	/// Item1 is the price, Item2 the currency code, one per coin pack in CoinPackSize order; null
	/// where the store has no price.
	/// </summary>
	public abstract IEnumerable<System.Monads.Tuple<string, string>> GetCoinPackPrices();

	/// <summary>
	/// The product of the purchase waiting for the store's answer, else null.
	/// </summary>
	protected string pendingProductId { get; private set; }
	private Action<BillingErrorCode?, int> onAnswer;

	/// <summary>
	/// The store's part: ask for the payment of productId, then call Finish with the answer.
	/// </summary>
	protected abstract void Pay(string productId, bool consumable);

	/// <summary>
	/// Ends the waiting purchase (if any): paid with the credits the store reports when errorCode
	/// is null, else failed.
	/// </summary>
	protected void Finish(BillingErrorCode? errorCode, int credits) {
		if (pendingProductId == null) {
			return;
		}
		var answer = onAnswer;
		pendingProductId = null;
		onAnswer = null;
		answer(errorCode, credits);
	}

	public static string ProductId(CoinPackSize coinPackSize) {
		return "coinpack_" + coinPackSize.ToString().ToLowerInvariant();
	}

	public void PurchaseCoinPack(CoinPackSize coinPackSize, Action onSuccess, Action onFailure) {
		Purchase(ProductId(coinPackSize), true, credits => {
			playerData.AddCoins(coinPackInfo.entries.First(a => a.packSize == coinPackSize).amount, true);
			if (CoinPackPurchased != null) CoinPackPurchased(this, coinPackSize);
		}, onSuccess, onFailure);
	}

	/// <summary>
	/// Coins in the amount the store credits (the SMS stores' one-step purchase).
	/// </summary>
	public void PurchaseCoins(Action onSuccess, Action onFailure) {
		Purchase("coins", true, credits => playerData.AddCoins(credits, true), onSuccess, onFailure);
	}

	public void PurchaseFullVersion(Action onSuccess, Action onFailure) {
		Purchase("full_version", false, credits => {
			playerData.UnlockFullVersion();
			if (FullVersionPurchased != null) FullVersionPurchased(this);
		}, onSuccess, onFailure);
	}

	/// <summary>
	/// Disables the ads (AdsController keeps that) and gives playerData.adsDisableReward coins.
	/// </summary>
	public void PurchaseAdsDisable(Action onSuccess, Action onFailure) {
		Purchase("ads_disable", false, credits => {
			playerData.AddCoins(playerData.adsDisableReward, true);
			if (AdsDisablePurchased != null) AdsDisablePurchased(this);
		}, onSuccess, onFailure);
	}

	private void Purchase(string productId, bool consumable, Action<int> give, Action onSuccess, Action onFailure) {
		Action<BillingErrorCode> fail = errorCode => {
			this.Log(productId, errorCode);
			onFailure();
			WindowManager.GetWindow(WindowType.TransactionFailed).Do(window => {
				window.userData.OfType<UITransactionFailedController>().Setup(errorCode);
				window.Show();
			});
		};
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			fail(BillingErrorCode.NoWifi);
			return;
		}
		// One purchase at a time: a new one cancels the one still waiting.
		Finish(BillingErrorCode.TransactionCancelled, 0);
		pendingProductId = productId;
		onAnswer = (errorCode, credits) => {
			if (errorCode != null) {
				fail(errorCode.Value);
				return;
			}
			this.Log(productId, "paid");
			give(credits);
			onSuccess();
		};
		Pay(productId, consumable);
	}
}
