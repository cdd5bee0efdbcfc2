// Stand-in for the Chartboost Unity SDK (namespace ChartboostSDK): the static callback events and the cache calls
// the game makes. There is never an ad: every cache request is answered at once through the matching didFailToLoad* event.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError { InternetUnavailable, NoAdFound }

	/// <summary>A named ad placement.</summary>
	public class CBLocation
	{
		/// <summary>
		/// Only Default exists here; the real CBLocation has more named placements.
		/// </summary>
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class Chartboost : MonoBehaviour
	{
		/// <summary>
		/// The stub raises only didFailToLoadInterstitial and didFailToLoadRewardedVideo, which the
		/// real SDK raises alongside the others as ads load, show and close.
		/// </summary>
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToRecordClick, didFailToLoadRewardedVideo, didFailToLoadInPlay;
		public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;
		public static event Action<CBLocation> didDismissMoreApps, didCloseMoreApps, didClickMoreApps, didCacheMoreApps, didDisplayMoreApps;
		public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo;
		public static event Action<CBLocation> didCacheInPlay, willDisplayVideo;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayMoreApps, shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action didPauseClickForConfirmation;

		public static void cacheInterstitial(CBLocation location) { Fail("cacheInterstitial", location, didFailToLoadInterstitial); }
		public static void cacheRewardedVideo(CBLocation location) { Fail("cacheRewardedVideo", location, didFailToLoadRewardedVideo); }

		static void Fail(string call, CBLocation location, Action<CBLocation, CBImpressionError> failed)
		{
			var error = Application.internetReachability == NetworkReachability.NotReachable ? CBImpressionError.InternetUnavailable : CBImpressionError.NoAdFound;
			Debug.Log("[chartboost] " + call + " " + location + ": " + (error == CBImpressionError.NoAdFound ? "no ad" : "offline"));
			if (failed != null)
				failed(location, error);
		}
	}
}
