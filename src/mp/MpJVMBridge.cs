using System;
using System.Collections.Generic;
using UnityEngine;

namespace mp
{
	/// <summary>
	/// Forwards to the Java payment library through AndroidJavaClass.
	/// </summary>
	internal class MpJVMBridge : MpBridge
	{
		private static MpJVMBridge _instance;

		public static MpBridge instance
		{
			get {
				if (_instance == null) {
					_instance = new GameObject("MpJVMBridge").AddComponent<MpJVMBridge>();
				}
				return _instance;
			}
		}

		public override MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName)
		{
			throw new NotImplementedException(); // TODO(impl)
		}

		public override MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string productName)
		{
			throw new NotImplementedException(); // TODO(impl)
		}

		public override void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback)
		{
			throw new NotImplementedException(); // TODO(impl)
		}

		public override void QueryPurchaseHistory(string serviceId, string appSecret, Action<List<PaymentResponse>> callback)
		{
			throw new NotImplementedException(); // TODO(impl)
		}

		public override string[] GetFetchedPriceData(string serviceId, string appSecret)
		{
			throw new NotImplementedException(); // TODO(impl)
		}

		public override bool IsSupportedOperator(string serviceId, string appSecret)
		{
			throw new NotImplementedException(); // TODO(impl)
		}

		public override void MakePayment(PaymentRequest request)
		{
			throw new NotImplementedException(); // TODO(impl)
		}

		public override long PullBroadcastMessageId()
		{
			throw new NotImplementedException(); // TODO(impl)
		}
	}
}
