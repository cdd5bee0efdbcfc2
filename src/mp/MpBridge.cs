/*
 * Defines the platform bridge behind MpUtils. Its virtual members do nothing by default, so a
 * bridge overrides them only when it has work to do. The abstract members cover payment status,
 * price data, purchase history, payments and broadcast polling, and every concrete bridge must
 * implement them. Response and history results come back through callbacks rather than return
 * values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace mp
{
	internal abstract class MpBridge : MonoBehaviour
	{
		public virtual void EnablePaymentBroadcast(string permission) {}
		public virtual void SetLoggingEnabled(bool loggingEnabled) {}

		public virtual void SetResourcePath(string path) {}
		public virtual void FetchPaymentData(string serviceId, string inAppSecret) {}
		public abstract MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName);
		public abstract MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string productName);
		public abstract void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback);
		public abstract void QueryPurchaseHistory(string serviceId, string appSecret, Action<List<PaymentResponse>> callback);
		public abstract string[] GetFetchedPriceData(string serviceId, string appSecret);
		public abstract bool IsSupportedOperator(string serviceId, string appSecret);
		public abstract void MakePayment(PaymentRequest request);
        public abstract long PullBroadcastMessageId();
	}
}
