/*
 * When the window is about to appear, fills each coin pack view with its info entry and store
 * price. When offline, it closes the window and shows a no-connection error instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Monads;
using UnityEngine;

public class UICoinsPackScreenController : WindowEventListener {

	public CoinPackInfo coinPackInfo;
	public UICoinsPack[] coinPacks;

	public override void OnWillAppear() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			WindowManager.Back();
			var failedWindow = WindowManager.GetWindow(WindowType.TransactionFailed);
			failedWindow.userData.OfType<UITransactionFailedController>().Setup(BillingErrorCode.NoWifi);
			failedWindow.Show();
			return;
		}

		IEnumerator<Tuple<string, string>> prices = Billing.current.GetCoinPackPrices().GetEnumerator();
		// Stops at the shortest of views, entries and prices; a null price shows cost 0 with
		// currency ???.
		foreach (var uiPackPair in coinPacks.Zip(coinPackInfo.entries)) {
			if (!prices.MoveNext()) {
				break;
			}
			string cost = "0";
			string currency = "???";
			if (prices.Current != null) {
				cost = prices.Current.Item1;
				currency = prices.Current.Item2;
			}
			uiPackPair.Item1.Setup(uiPackPair.Item2, cost, currency, OnCoinPackPurchase);
		}
	}

	public void OnCoinPackPurchase() {
		// Backs out only when the coin pack window is still on top.
		if (WindowManager.GetActive().windowType == WindowType.PurchaseCoinPack) {
			WindowManager.Back();
		}
	}

}
