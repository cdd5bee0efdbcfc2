using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Collects reports in a dictionary keyed by event name.
/// </summary>
public class TestStatistics : Statistics 
{
	private Dictionary<string, string> reportLog = new Dictionary<string, string>();

	public override void ReportBoosterEvent(BoosterType boosterType, BoosterEventType eventType, int levelIndex)
	{
		// Dictionary.Add throws on a duplicate key, so a second report of the same booster type,
		// progress event or other key raises an exception.
		reportLog.Add(boosterType.ToString(), eventType.ToString());
	}

	public override void ReportInAppPurchaseEvent(InAppPurchaseEventType eventType, Billing.CoinPackSize? coinPackSize = null)
	{
		// A missing pack size is stored as an empty string.
		reportLog.Add(eventType.ToString(), !coinPackSize.HasValue ? string.Empty : coinPackSize.ToString());
	}

	public override void ReportPowerupEvent(PowerupInfo.PowerupType powerupType)
	{
		reportLog.Add(powerupType.ToString(), string.Empty);
	}

	public override void ReportProgressEvent(ProgressEvent progressEvent, int levelIndex)
	{
		reportLog.Add(progressEvent.ToString(), levelIndex.ToString());
	}

	public override void ReportTechEvent(Statistics.TechEvent techEvent)
	{
		reportLog.Add(techEvent.ToString(), string.Empty);
	}
}
