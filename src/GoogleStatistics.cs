/*
 * Turns statistics reports into Google Analytics events. Each override maps its enum argument to
 * an id string set in the inspector and logs a hit through googleAnalytics. The analytics session
 * is started when the component is enabled and stopped when it is disabled. Where a level index or
 * session time is sent, it goes into a custom dimension and a custom metric under the same index.
 */
using UnityEngine;

public class GoogleStatistics : Statistics 
{
	/// <summary>
	/// Must be assigned, because OnEnable, OnDisable and every report call it without a null check.
	/// </summary>
	public GoogleAnalyticsV3 googleAnalytics;
	/// <summary>
	/// These strings are the event actions and categories that Analytics receives. Renaming one
	/// changes how new events are grouped, but already logged events keep the old name.
	/// </summary>
	public string paymentSmsId = "sms_send";
	public string powerupInfoId = "powerup_info";
	public string platesInfoId = "plates_info";

	public string inAppPurchaseEventId = "inapp";
	public string fullVersionId = "full_version";
	public string levelPackUnlockId = "unlock_pack";
	public string infiniteLivesUnlockId = "unlim_lives";
	public string smallPackId = "small_pack";
	public string mediumPackId = "med_pack";
	public string bigPackId = "big_pack";
	public string xBigPackId = "xbig_pack";
	public string xxBigPackId = "xxbig_pack";
	public string xxxBigPackId = "xxxbig_pack";

	public string inGameCurrencyPurchaseEventId = "buy";
	public string rollbackPurchaseId = "rollback";
	public string freezePurchaseId = "freeze";
	public string bombBoosterPurchaseId = "nuke";
	public string laserPurchaseId = "laser";
	public string fingerPurchaseId = "finger";

	public string bombPowerupPurchaseId = "bomb";
	public string teleportingBallPurchaseId = "teleport";
	public string similarPowerupPurchaseId = "similar";
	public string universalBulletPurchaseId = "multibullet";
	public string changeColorPurchaseId = "paint";

	/// <summary>
	/// The booster id is substituted at {0}. With the defaults, using ElectricFinger gives the
	/// action booster_use_finger.
	/// </summary>
	public string boosterUseFormatString = "booster_use_{0}";

	public string winEventId = "win";
	public string loseEventId = "lose";
	public string retryEventId = "retry";
	public string startEventId = "start";
	public string sessionTimeId = "session time";
	public string fbFirstTimeLoginId = "fb login";

	/// <summary>
	/// Both SetCustomDimension and SetCustomMetric are given the same index, so the level goes to
	/// slot 1 of each and session time to slot 2 of each.
	/// </summary>
	public int levelDimensionIndex = 1;
	public int levelDurationDimensionIndex = 2;

	private void OnEnable()
	{
		googleAnalytics.StartSession();
	}

	private void OnDisable()
	{
		googleAnalytics.StopSession();
	}

	/// <summary>
	/// Use events are logged under category "Event" with action booster_use_&lt;id&gt;. Purchase
	/// events go under the buy category with the bare id. Any other event type logs nothing. A
	/// booster type without a case, such as None, leaves the id empty.
	/// </summary>
	public override void ReportBoosterEvent(BoosterType boosterType, BoosterEventType eventType, int levelIndex)
	{
		string boosterTypeId = string.Empty;

		switch (boosterType)
		{
			case BoosterType.ElectricFinger:
				boosterTypeId = fingerPurchaseId;
				break;
			case BoosterType.ExplosiveBall:
				boosterTypeId = bombBoosterPurchaseId;
				break;
			case BoosterType.Freeze:
				boosterTypeId = freezePurchaseId;
				break;
			case BoosterType.Laser:
				boosterTypeId = laserPurchaseId;
				break;
			case BoosterType.Rollback:
				boosterTypeId = rollbackPurchaseId;
				break;
		}

		if (eventType == BoosterEventType.Use)
		{
			var boosterHitBuilder = new EventHitBuilder()
				.SetCustomDimension(levelDimensionIndex, levelIndex.ToString())
				.SetCustomMetric(levelDimensionIndex, levelIndex.ToString())
				.SetEventCategory("Event")
				.SetEventAction(string.Format(boosterUseFormatString, boosterTypeId));
			googleAnalytics.LogEvent(boosterHitBuilder);
		}
		else if (eventType == BoosterEventType.Purchase)
		{
			var purchaseHitBuilder = new EventHitBuilder()
				.SetCustomDimension(levelDimensionIndex, levelIndex.ToString())
				.SetCustomMetric(levelDimensionIndex, levelIndex.ToString())
				.SetEventCategory(inGameCurrencyPurchaseEventId)
				.SetEventAction(boosterTypeId);
			googleAnalytics.LogEvent(purchaseHitBuilder);
		}
	}

	/// <summary>
	/// A CoinPack report with no size, or with a size that has no case, is still logged under inapp
	/// but with an empty action.
	/// </summary>
	public override void ReportInAppPurchaseEvent(InAppPurchaseEventType eventType, Billing.CoinPackSize? coinPackSize = null)
	{
		string eventTypeId = string.Empty;
		switch (eventType)
		{
			case InAppPurchaseEventType.CoinPack:
				if (coinPackSize.HasValue)
				{
					switch (coinPackSize.Value)
					{
						case Billing.CoinPackSize.XLarge:
							eventTypeId = xBigPackId;
							break;
						case Billing.CoinPackSize.XXLarge:
							eventTypeId = xxBigPackId;
							break;
						case Billing.CoinPackSize.XXXLarge:
							eventTypeId = xxxBigPackId;
							break;
						case Billing.CoinPackSize.Large:
							eventTypeId = bigPackId;
							break;
						case Billing.CoinPackSize.Medium:
							eventTypeId = mediumPackId;
							break;
						case Billing.CoinPackSize.Small:
							eventTypeId = smallPackId;
							break;
					}
				}
				break;
			case InAppPurchaseEventType.FullVersion:
				eventTypeId = fullVersionId;
				break;
			case InAppPurchaseEventType.InfiniteLives:
				eventTypeId = infiniteLivesUnlockId;
				break;
			case InAppPurchaseEventType.UnlockPack:
				eventTypeId = levelPackUnlockId;
				break;
		}

		googleAnalytics.LogEvent(
			new EventHitBuilder()
				.SetEventCategory(inAppPurchaseEventId)
				.SetEventAction(eventTypeId));
	}

	/// <summary>
	/// Powerups are logged under the same buy category as booster purchases. They carry no level
	/// index.
	/// </summary>
	public override void ReportPowerupEvent(PowerupInfo.PowerupType powerupType)
	{
		string powerupTypeId = string.Empty;

		switch (powerupType)
		{
			case PowerupInfo.PowerupType.Bomb:
				powerupTypeId = bombPowerupPurchaseId;
				break;
			case PowerupInfo.PowerupType.ExplodeSimilar:
				powerupTypeId = similarPowerupPurchaseId;
				break;
			case PowerupInfo.PowerupType.SwitchType:
				powerupTypeId = changeColorPurchaseId;
				break;
			case PowerupInfo.PowerupType.Teleport:
				powerupTypeId = teleportingBallPurchaseId;
				break;
			case PowerupInfo.PowerupType.Universal:
				powerupTypeId = universalBulletPurchaseId;
				break;
		}

		googleAnalytics.LogEvent(
			new EventHitBuilder()
				.SetEventCategory(inGameCurrencyPurchaseEventId)
				.SetEventAction(powerupTypeId));
	}

	/// <summary>
	/// With the defaults, a Win on level 3 logs category "Event" and action win, with "3" in
	/// dimension 1 and metric 1. A progress value without a case logs an empty action.
	/// </summary>
	public override void ReportProgressEvent(ProgressEvent progressEvent, int levelIndex)
	{
		string progressEventId = string.Empty;

		switch (progressEvent)
		{
			case Statistics.ProgressEvent.Lose:
				progressEventId = loseEventId;
				break;
			case Statistics.ProgressEvent.Retry:
				progressEventId = retryEventId;
				break;
			case Statistics.ProgressEvent.Start:
				progressEventId = startEventId;
				break;
			case Statistics.ProgressEvent.Win:
				progressEventId = winEventId;
				break;
		}

		var progressEventHitBuilder = new EventHitBuilder()
			.SetCustomDimension(levelDimensionIndex, levelIndex.ToString())
			.SetCustomMetric(levelDimensionIndex, levelIndex.ToString())
			.SetEventCategory("Event")
			.SetEventAction(progressEventId);
		googleAnalytics.LogEvent(progressEventHitBuilder);
	}

	/// <summary>
	/// Uses the LogEvent overload that takes category, action, label and value, here with an empty
	/// label and value 0. No level data is attached.
	/// </summary>
	public override void ReportTechEvent(Statistics.TechEvent techEvent)
	{
		string eventId = string.Empty;

		switch (techEvent)
		{
			case Statistics.TechEvent.SMS:
				eventId = paymentSmsId;
				break;
			case Statistics.TechEvent.PlatesInfoPopup:
				eventId = platesInfoId;
				break;
			case Statistics.TechEvent.PowerupInfoPopup:
				eventId = powerupInfoId;
				break;
		}

		googleAnalytics.LogEvent("Event", eventId, string.Empty, 0);
	}

	/// <summary>
	/// Seconds go into the levelDurationDimensionIndex slot, not the level slot. For example, a
	/// 90-second session sets "90" in dimension 2 and metric 2.
	/// </summary>
	public override void ReportSessionTime(int sessionTime)
	{
		var eventHitBuilder = new EventHitBuilder()
			.SetCustomDimension(levelDurationDimensionIndex, sessionTime.ToString())
			.SetCustomMetric(levelDurationDimensionIndex, sessionTime.ToString())
			.SetEventCategory("Event")
			.SetEventAction(sessionTimeId);
		googleAnalytics.LogEvent(eventHitBuilder);
	}

	public override void ReportSocialNetworkFirstTimeLogin(int levelIndex)
	{
		var loginHitBuilder = new EventHitBuilder()
			.SetCustomDimension(levelDimensionIndex, levelIndex.ToString())
			.SetCustomMetric(levelDimensionIndex, levelIndex.ToString())
			.SetEventCategory("Event")
			.SetEventAction(fbFirstTimeLoginId);
		googleAnalytics.LogEvent(loginHitBuilder);
	}


}
