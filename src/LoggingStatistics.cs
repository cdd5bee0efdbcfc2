/*
 * Each statistics report override passes its raw arguments to this.Log. Nothing is mapped to ids
 * or sent to any service. ReportSessionTime and ReportSocialNetworkFirstTimeLogin are overridden
 * here too, so every report leaves a log entry.
 */
using UnityEngine;

public class LoggingStatistics : Statistics 
{
	public override void ReportBoosterEvent(BoosterType boosterType, BoosterEventType eventType, int levelIndex)
	{
		this.Log(boosterType, eventType, levelIndex);
	}

	public override void ReportInAppPurchaseEvent(InAppPurchaseEventType eventType, Billing.CoinPackSize? coinPackSize = null)
	{
		this.Log(eventType, coinPackSize);
	}

	public override void ReportPowerupEvent(PowerupInfo.PowerupType powerupType)
	{
		this.Log(powerupType);
	}

	public override void ReportProgressEvent(ProgressEvent progressEvent, int levelIndex)
	{
		this.Log(progressEvent, levelIndex);
	}

	public override void ReportTechEvent(Statistics.TechEvent techEvent)
	{
		this.Log(techEvent);
	}

	public override void ReportSessionTime(int sessionTime)
	{
		this.Log(sessionTime);
	}



	public override void ReportSocialNetworkFirstTimeLogin(int levelIndex)
	{
		// Only this report adds a text label, since a lone level index in the log would not show
		// which report it came from.
		this.Log("First time login: ", levelIndex);
	}

}
