/*
 * Static facade that forwards each payment call unchanged to the bridge from MpJVMBridge.instance.
 * It also defines the request and response data passed across that bridge. Callers build a
 * PaymentRequest for MakePayment, then get the outcome by passing a message id, such as one from
 * PullBroadcastMessageId, to QueryPaymentResponse. A PaymentResponse, or a list of them for the
 * purchase history, arrives through a callback. Results that need no callback, such as price data,
 * operator support and non-consumable status, are returned directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace mp
{
	public class MpUtils
	{
		/// <summary>
		/// This is looked up on every access rather than stored, so each call goes to whatever
		/// MpJVMBridge.instance returns at that moment.
		/// </summary>
		private static MpBridge bridge { get { return MpJVMBridge.instance; } }

		// define Android permission
		public static void
		EnablePaymentBroadcast(string permission)
		{
			bridge.EnablePaymentBroadcast(permission);
		}

		/// <summary>
		/// Nothing comes back here; the test screen reads prices with a separate
		/// GetFetchedPriceData call using the same service id and secret.
		/// </summary>
		public static void
		FetchPaymentData(string serviceId, string inAppSecret)
		{
			bridge.FetchPaymentData(serviceId, inAppSecret);
		}

		public static MessageStatus
		GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName)
		{
			return bridge.GetNonConsumablePaymentStatus(serviceId, appSecret, productName);
		}

		/// <summary>
		/// The bridge method takes no secret, so appSecret is accepted here but not passed on.
		/// </summary>
		public static MessageStatus
		GetLocalNonConsumablePaymentStatus(string serviceId, string appSecret, string productName)
		{
			return bridge.GetLocalNonConsumablePaymentStatus(serviceId, productName);
		}

		public static void
		QueryPaymentResponse(long messageId, Action<PaymentResponse> callback)
		{
			bridge.QueryPaymentResponse(messageId, callback);
		}

		public static void
		QueryPurchaseHistory(string serviceId, string appSecret, Action<List<PaymentResponse>> callback)
		{
			bridge.QueryPurchaseHistory(serviceId, appSecret, callback);
		}
		
		public static string[]
		GetFetchedPriceData(string serviceId, string appSecret)
		{
			return bridge.GetFetchedPriceData(serviceId, appSecret);
		}

		public static bool
		IsSupportedOperator(string serviceId, string appSecret)
		{
			return bridge.IsSupportedOperator(serviceId, appSecret);
		}

		public static void
		SetLoggingEnabled(bool loggingEnabled)
		{
			bridge.SetLoggingEnabled(loggingEnabled);
		}

		public static void
		MakePayment(PaymentRequest request)
		{
            bridge.MakePayment(request);
		}

		public static long
		PullBroadcastMessageId()
		{
			return bridge.PullBroadcastMessageId();
		}
	}

	/// <summary>
	/// The nullable fields let ToString tell unset values from set ones, so consumable,
	/// creditsMultiplier and iconAndroidResourceId are printed only when they hold a value.
	/// </summary>
	public class PaymentRequest
	{
		public bool? consumable;	// 소모성 아이템 (최초결제 후 어떤 경우에도 구매내역에서 보지 않아도 되는 아이템인 경우), default: 지속성 아이템(non-consumable item)
		public double? creditsMultiplier;
		public string displayString;    // 과금 알림 메시지
		public int? iconAndroidResourceId;
		public string priceAmount;
		public string priceCurrency;
		public string productName;      // 상품명
		public string serviceId;         // 서비스ID
        public string appSecret;    // 인앱시크릿
		
		public override string
		ToString()
		{
			// Only fields that are set are printed, in this fixed order, and appSecret appears
			// only as a flag, so its value never reaches the text. For example, consumable true
			// with productName "gem" prints "PaymentRequest[ consumable productName:gem]", while
			// consumable false or null adds nothing.
			return String.Format(
				"PaymentRequest[{0}{1}{2}{3}{4}{5}{6}{7}{8}]",
				consumable == true ? " consumable" : string.Empty,
				creditsMultiplier != null ? " creditsMultiplier:" + creditsMultiplier : string.Empty,
				displayString != null ? " displayString:" + displayString : string.Empty,
				iconAndroidResourceId != null ? " iconAndroidResourceId:" + iconAndroidResourceId : string.Empty,
				productName != null ? " productName:" + productName : string.Empty,
				priceAmount != null ? " priceAmount:" + priceAmount : string.Empty,
				priceCurrency != null ? " priceCurrency:" + priceCurrency : string.Empty,
				serviceId != null ? " serviceId:" + serviceId : string.Empty,
				appSecret != null ? " secret_is_used" : string.Empty
			);
		}
	}

	public class PaymentResponse
	{
		public MessageStatus billingStatus;						// 확정 여부
		public string creditAmount;						// 구입 수량(크레딧)
		public string creditName;                       // 크레딧 이름 (PartnerCenter (파트너의 개발자센터)에 설정한 값)
		public DateTime date;
		public long messageId;								// db고유 키 값, simpay 서버에 쌓인 결제 정보의 고유 값 (id 값)
		public string paymentCode;							// simpay 결제 코드 (mp 결제 코드 값)
		public string priceAmount;                      // 상품가격
		public string priceCurrency;                    // 상품가격 통화타입 (예: KR)(사용되지 않음)
		public string productName;						// 상품명, 게임에서 MakePaymentRequest로 전달한 값
		public string serviceId;							// 가맹점 코드, PartnerCenter (파트너의 개발자센터)에서 발급된 값
		public string userId;
		
		/// <summary>
		/// Int32.Parse throws on a null, empty or non-numeric creditAmount; "10" gives 10.
		/// </summary>
		public int
		creditAmountAsInt { get { return Int32.Parse(creditAmount); } }

        public override string ToString()
		{
			// Unlike PaymentRequest, every field is printed, and null strings show as empty text
			// after their label.
			return string.Format(
				"PaymentResponse[billingStatus:{0} creditAmount:{1} creditName:{2} date:{3} messageId:{4} paymentCode:{5} priceAmount:{6} priceCurrency:{7} productName:{8} serviceId:{9} userId:{10}]",
				billingStatus, creditAmount, creditName, date, messageId, paymentCode, priceAmount, priceCurrency, productName, serviceId, userId
			);
		}
	}
}
