/*
 * Shows one coin pack's amount, price and icon, and buys that pack size on click. Setup must run
 * before a click, since the click handler reads the pack size and callback that Setup stores.
 */
using System;
using UnityEngine;

public class UICoinsPack : MonoBehaviour {

	public string euroCurrency = "€";
	public string dollarCurrency = "$";
	public string rubleCurrency = "₽";
	public string amountFormat;
	public dfLabel amount;
	public string priceFormat;
	public string unknownCurrencyPriceFormat;
	public dfLabel price;
	public bool checkCurrencySymbol;
	public dfTextureSprite textureSprite;
	public dfButton button;

	private Billing.CoinPackSize coinPackSize;
	private Action onPurchaseCallback;

	private void Start() {
		button.Click += (control, eventArgs) => Billing.current.PurchaseCoinPack(coinPackSize, onPurchaseCallback, () => {});
	}

	public void Setup(CoinPackInfo.CoinPackEntry coinPackEntry, string cost, string currency, Action onPurchase) {
		coinPackSize = coinPackEntry.packSize;

		string currencySymbol = string.Empty;

		// Only RUB, USD and EUR get a symbol; any other code, or checkCurrencySymbol turned off,
		// leaves it empty.
		if (checkCurrencySymbol) {
			if (currency == "RUB") {
				currencySymbol = rubleCurrency;
			}
			if (currency == "USD") {
				currencySymbol = dollarCurrency;
			}
			if (currency == "EUR") {
				currencySymbol = euroCurrency;
			}
		}

		amount.Text = string.Format(amountFormat, coinPackEntry.amount);
		// An empty symbol switches to the format that prints the raw code, e.g. cost 1.99 with
		// code GBP.
		price.Text  = currencySymbol.IsNullOrEmpty()
					  ? string.Format(unknownCurrencyPriceFormat, cost, currency) 
					  : string.Format(priceFormat, cost, currencySymbol);
		textureSprite.Texture = coinPackEntry.icon;
		textureSprite.ResetTextureSize();
		onPurchaseCallback = onPurchase;
	}

}
