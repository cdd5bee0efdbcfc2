/*
 * With Google Play billing, opens the coin pack window and hides the coins window through the Show
 * callback. Otherwise it buys coins directly and hides the coins window from either callback.
 */
using UnityEngine;

public class UIPurchaseCoinsScreenController : MonoBehaviour {

	public dfControl purchaseButton;

	private void OnEnable() {
		purchaseButton.Click += PurchaseButtonOnClick;
	}

	private void OnDisable() {
		purchaseButton.Click -= PurchaseButtonOnClick;
	}

	private void PurchaseButtonOnClick(dfControl control, dfMouseEventArgs mouseEvent) {
		if (Billing.current is GooglePlayBilling) {
			WindowManager.GetWindow(WindowType.PurchaseCoinPack).Show(WindowManager.GetWindow(WindowType.Coins).Hide);
		} else {
			Billing.current.PurchaseCoins(WindowManager.GetWindow(WindowType.Coins).Hide, WindowManager.GetWindow(WindowType.Coins).Hide);
		}
	}

}
