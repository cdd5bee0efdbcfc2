using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-app purchases. `current` is the active store; each purchase calls back onSuccess or
/// onFailure, and a success raises the matching static event.
/// </summary>
public class Billing : MonoBehaviour {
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

	/// <summary>
	/// Price of each coin pack, in CoinPackSize order.
	/// </summary>
	public string[] coinPackPrices;
	public string currencyCode = "USD";

	/// <summary>
	/// Item1 is the price, Item2 the currency code, one per coin pack.
	/// </summary>
	public IEnumerable<System.Monads.Tuple<string, string>> GetCoinPackPrices() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public virtual void PurchaseCoinPack(CoinPackSize coinPackSize, Action onSuccess, Action onFailure) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public virtual void PurchaseCoins(Action onSuccess, Action onFailure) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public virtual void PurchaseFullVersion(Action onSuccess, Action onFailure) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public virtual void PurchaseAdsDisable(Action onSuccess, Action onFailure) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
