// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements): initializes, but no ad is ever ready; Show never
// shows and answers a result callback with ShowResult.Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public enum DebugLevel { None }
		public static DebugLevel debugLevel { get; set; }
		public static bool UnityDeveloperInternalTestMode { get; set; }
		public static bool allowPrecache { get; set; }
		public static void Initialize(string appId, bool testMode) =>
			UnityEngine.Debug.Log("[ads] Unity Ads initialized (" + appId + (testMode ? ", test mode" : "") + ")");
		public static bool isReady(string zoneId = null) => false;
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			UnityEngine.Debug.Log("[ads] Unity Ads: no ad ready in zone " + zoneId);
			options?.resultCallback?.Invoke(ShowResult.Failed);
		}
	}
}
