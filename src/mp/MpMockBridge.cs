/*
 * Mock bridge that answers every call with fixed results and never reaches a platform.
 * Non-consumable status is always Billed and every operator is supported. Price data and purchase
 * history come back empty, the payment response is null, payments do nothing, and no broadcast
 * message is ever pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace mp
{
	internal class
	MpMockBridge : MpBridge
	{
		private static MpMockBridge _instance = null;
		/// <summary>
		/// The instance is created on first access and reused for every later call.
		/// </summary>
		public static MpMockBridge
		instance
		{
			get {
				if (_instance == null) {
					_instance = new MpMockBridge();
				}
				return _instance;
			}
		}

		public override MessageStatus
		GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName)
		{
			return MessageStatus.Billed;
		}

		public override MessageStatus
		GetLocalNonConsumablePaymentStatus(string serviceId, string productName)
		{
			return MessageStatus.Billed;
		}

		public override void
		QueryPaymentResponse(long messageId, Action<PaymentResponse> callback)
		{
			// The callback runs at once, before QueryPaymentResponse returns, and receives null.
			callback(null);
		}

		public override void
		QueryPurchaseHistory(string serviceId, string appSecret, Action<List<PaymentResponse>> callback)
		{
			callback(new List<PaymentResponse>());
		}

		public override string[]
		GetFetchedPriceData(string serviceId, string appSecret)
		{
			return new string[] {};
		}

		public override bool
		IsSupportedOperator(string serviceId, string appSecret)
		{
			return true;
		}

        public override void
        MakePayment(PaymentRequest request)
        {

        }

        public override long
		PullBroadcastMessageId()
		{
			// -1 is not positive, so pollers such as Test.PollBroadcastMessages never go on to
			// query a response.
			return -1;
		}
	}
}
