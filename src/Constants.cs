/// <summary>
/// Advertising ids.
/// </summary>
public static class Constants {
	/// <summary>
	/// Const values are copied into callers at compile time, so rebuild the callers after changing
	/// one.
	/// </summary>
	public static class MoneyTapp {
		public const string FullscreenPlaceId = "";
		public const string UnityAds = "";
		public const string UnityAdsZoneId = "";
	}

	public static class VellaLia {
		public const string RevMobID = "";
		public const string RevMobPlacementID = "";
	}
}
