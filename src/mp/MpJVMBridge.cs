/*
 * Implements MpBridge on Android by calling static Java methods through JNI, as a single component
 * created on first use of instance. Every call opens and disposes its own AndroidJavaClass, while
 * the current activity is fetched from UnityPlayer once and then reused. Java results become C#
 * values: status ints are cast to MessageStatus, and response objects are copied field by field
 * into PaymentResponse by ToResponse. The query methods run their callback synchronously before
 * returning. MakePayment hands off to a Java activity without waiting for its outcome.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace mp
{
	/// <summary>
	/// Forwards to the Java payment library through AndroidJavaClass: the SDK's static mp.MpUtils
	/// (each call takes the current activity first) and the plugin's mp.unity.MpPlugin, whose
	/// broadcast receiver queues the ids of the payment notices.
	/// </summary>
	internal class MpJVMBridge : MpBridge
	{
		const string UtilsClass = "mp.MpUtils";
		const string PluginClass = "mp.unity.MpPlugin";
		/// <summary>
		/// Android hands this code back with the payment activity's result in onActivityResult,
		/// which lets the result be told apart from other activities'.
		/// </summary>
		const int PaymentRequestCode = 1001;

		private static MpJVMBridge _instance;

		public static MpBridge instance
		{
			get {
				// A destroyed instance compares equal to null under Unity's overloaded ==, so a
				// new GameObject is made in that case too.
				if (_instance == null) {
					_instance = new GameObject("MpJVMBridge").AddComponent<MpJVMBridge>();
				}
				return _instance;
			}
		}

		private static AndroidJavaObject _activity;
		/// <summary>
		/// The lookup is marked done by this flag rather than by a null check, so a null
		/// currentActivity is cached as well and is never asked for again.
		/// </summary>
		private static bool hasActivity;

		/// <summary>
		/// The current activity, looked up once.
		/// </summary>
		private static AndroidJavaObject activity
		{
			get {
				if (!hasActivity) {
					// Only the UnityPlayer class reference is disposed here; the activity object
					// is kept for later calls.
					using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						_activity = player.GetStatic<AndroidJavaObject>("currentActivity");
					}
					hasActivity = true;
				}
				return _activity;
			}
		}

		/// <summary>
		/// Arguments go to the static Java method in order, and JNI picks the method from their C#
		/// types, so these must match its signature.
		/// </summary>
		private static T Call<T>(string className, string method, params object[] args)
		{
			using (var javaClass = new AndroidJavaClass(className)) {
				return javaClass.CallStatic<T>(method, args);
			}
		}

		private static void Call(string className, string method, params object[] args)
		{
			using (var javaClass = new AndroidJavaClass(className)) {
				javaClass.CallStatic(method, args);
			}
		}

		public override void EnablePaymentBroadcast(string permission)
		{
			Call(PluginClass, "enablePaymentBroadcast", activity, permission);
		}

		public override void SetLoggingEnabled(bool loggingEnabled)
		{
			Call(UtilsClass, "setLoggingEnabled", loggingEnabled);
		}

		public override void FetchPaymentData(string serviceId, string inAppSecret)
		{
			Call(UtilsClass, "fetchPaymentData", activity, serviceId, inAppSecret);
		}

		public override MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName)
		{
			// A Java value outside 0 to 3 still casts, giving an unnamed MessageStatus value
			// rather than an error.
			return (MessageStatus)Call<int>(UtilsClass, "getNonConsumablePaymentStatus", activity, serviceId, appSecret, productName);
		}

		public override MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string productName)
		{
			return (MessageStatus)Call<int>(PluginClass, "getLocalNonConsumablePaymentStatus", activity, serviceId, productName);
		}

		public override void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback)
		{
			// The callback receives null when Java returns no response, and the Java object is
			// disposed as soon as the callback returns.
			using (var response = Call<AndroidJavaObject>(UtilsClass, "getPaymentResponse", activity, messageId)) {
				callback(ToResponse(response));
			}
		}

		public override void QueryPurchaseHistory(string serviceId, string appSecret, Action<List<PaymentResponse>> callback)
		{
			var history = new List<PaymentResponse>();
			using (var list = Call<AndroidJavaObject>(UtilsClass, "getPurchaseHistory", activity, serviceId, appSecret)) {
				// A null Java list counts as empty, so the callback still gets an empty list.
				int count = list == null ? 0 : list.Call<int>("size");
				for (int i = 0; i < count; i++) {
					using (var each = list.Call<AndroidJavaObject>("get", i)) {
						history.Add(ToResponse(each));
					}
				}
			}
			callback(history);
		}

		public override string[] GetFetchedPriceData(string serviceId, string appSecret)
		{
			return Call<string[]>(UtilsClass, "getFetchedPriceData", activity, serviceId, appSecret) ?? new string[0];
		}

		public override bool IsSupportedOperator(string serviceId, string appSecret)
		{
			return Call<bool>(UtilsClass, "isSupportedOperator", activity, serviceId, appSecret);
		}

		/// <summary>
		/// Builds the Java request with the fields that are set and starts the payment activity.
		/// </summary>
		public override void MakePayment(PaymentRequest request)
		{
			// The $ is the JNI form for the nested builder class inside mp.PaymentRequest.
			using (var builder = new AndroidJavaObject("mp.PaymentRequest$PaymentRequestBuilder")) {
				builder.Call("setService", request.serviceId, request.appSecret);
				// Fields left null are never set on the builder.
				if (request.productName != null) builder.Call("setProductName", request.productName);
				if (request.displayString != null) builder.Call("setDisplayString", request.displayString);
				if (request.consumable != null) builder.Call("setConsumable", request.consumable.Value);
				if (request.creditsMultiplier != null) builder.Call("setCreditsMultiplier", request.creditsMultiplier.Value);
				if (request.iconAndroidResourceId != null) builder.Call("setIcon", request.iconAndroidResourceId.Value);
				if (request.priceAmount != null) builder.Call("setPriceAmount", request.priceAmount);
				if (request.priceCurrency != null) builder.Call("setPriceCurrency", request.priceCurrency);
				// The activity is read once; with no activity, or when build or toIntent gives
				// null, the method returns without starting anything.
				var current = activity;
				using (var javaRequest = builder.Call<AndroidJavaObject>("build"))
				using (var intent = javaRequest == null ? null : javaRequest.Call<AndroidJavaObject>("toIntent", current)) {
					if (current != null && intent != null) {
						current.Call("startActivityForResult", intent, PaymentRequestCode);
					}
				}
			}
		}

		public override long PullBroadcastMessageId()
		{
			return Call<long>(PluginClass, "pullBroadcastMessageId");
		}

		private static PaymentResponse ToResponse(AndroidJavaObject response)
		{
			if (response == null) {
				return null;
			}
			long time;
			using (var date = response.Call<AndroidJavaObject>("getDate")) {
				// A null date leaves time at 0, so the response's date becomes the Unix epoch in
				// local time.
				time = date == null ? 0 : date.Call<long>("getTime");
			}
			// getTime gives milliseconds since the Unix epoch, converted here to local time; each
			// field costs one JNI call on the response.
			return new PaymentResponse {
				billingStatus = (MessageStatus)response.Call<int>("getBillingStatus"),
				creditAmount = response.Call<string>("getCreditAmount"),
				creditName = response.Call<string>("getCreditName"),
				date = DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime,
				messageId = response.Call<long>("getMessageId"),
				paymentCode = response.Call<string>("getPaymentCode"),
				priceAmount = response.Call<string>("getPriceAmount"),
				priceCurrency = response.Call<string>("getPriceCurrency"),
				productName = response.Call<string>("getProductName"),
				serviceId = response.Call<string>("getServiceId"),
				userId = response.Call<string>("getUserId")
			};
		}
	}
}
