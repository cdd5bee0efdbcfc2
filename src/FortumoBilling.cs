using System;
using System.Collections.Generic;
using System.Linq;
using mp;

/// <summary>
/// Billing by SMS through Fortumo (mp.MpUtils). A purchase needs the SIM of a supported operator
/// (else NoSim); the payment notice comes back as a broadcast, which Update polls while a purchase
/// waits. The product ids go as product names of one service.
/// </summary>
public class FortumoBilling : Billing {
	public static event Action<FortumoBilling> SmsSent;

	public string serviceId;
	public string inAppSecret;
	/// <summary>
	/// The text the payment screen shows.
	/// </summary>
	public string displayString;
	/// <summary>
	/// The app's payment broadcast permission ("package.PAYMENT_BROADCAST_PERMISSION").
	/// </summary>
	public string broadcastPermission;

	private void Start() {
		MpUtils.EnablePaymentBroadcast(broadcastPermission);
		MpUtils.FetchPaymentData(serviceId, inAppSecret);
	}

	/// <summary>
	/// The service's fetched prices, each "amount currency", in coin pack order.
	/// </summary>
	public override IEnumerable<System.Monads.Tuple<string, string>> GetCoinPackPrices() {
		return MpUtils.GetFetchedPriceData(serviceId, inAppSecret)
			.Select(each => (each ?? string.Empty).Split(' '))
			.Select(each => each.Length == 2 ? new System.Monads.Tuple<string, string>(each[0], each[1]) : null);
	}

	protected override void Pay(string productId, bool consumable) {
		if (!MpUtils.IsSupportedOperator(serviceId, inAppSecret)) {
			Finish(BillingErrorCode.NoSim, 0);
			return;
		}
		MpUtils.MakePayment(new PaymentRequest {
			serviceId = serviceId,
			appSecret = inAppSecret,
			productName = productId,
			displayString = displayString,
			consumable = consumable
		});
		if (SmsSent != null) SmsSent(this);
	}

	private void Update() {
		if (pendingProductId == null) {
			return;
		}
		long messageId = MpUtils.PullBroadcastMessageId();
		if (messageId > 0) {
			MpUtils.QueryPaymentResponse(messageId, OnPaymentResponse);
		}
	}

	private void OnPaymentResponse(PaymentResponse response) {
		if (response == null || response.productName != pendingProductId) {
			return;
		}
		int credits;
		if (response.billingStatus == MessageStatus.Billed) {
			Finish(null, int.TryParse(response.creditAmount, out credits) ? credits : 0);
		} else if (response.billingStatus == MessageStatus.Failed) {
			Finish(BillingErrorCode.TransactionFailed, 0);
		}
	}
}
