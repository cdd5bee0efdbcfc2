using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Collects reports in a dictionary keyed by event name; a later report of a key replaces the earlier one.
/// </summary>
public class TestStatistics : Statistics 
{
	private Dictionary<string, string> reportLog = new Dictionary<string, string>();

	public override void ReportBoosterEvent(BoosterType boosterType, BoosterEventType eventType, int levelIndex)
	{
		reportLog[boosterType.ToString()] = eventType.ToString();
	}

	public override void ReportInAppPurchaseEvent(InAppPurchaseEventType eventType, Billing.CoinPackSize? coinPackSize = null)
	{
		// A missing pack size is stored as an empty string.
		reportLog[eventType.ToString()] = !coinPackSize.HasValue ? string.Empty : coinPackSize.ToString();
	}

	public override void ReportPowerupEvent(PowerupInfo.PowerupType powerupType)
	{
		reportLog[powerupType.ToString()] = string.Empty;
	}

	public override void ReportProgressEvent(ProgressEvent progressEvent, int levelIndex)
	{
		reportLog[progressEvent.ToString()] = levelIndex.ToString();
	}

	public override void ReportTechEvent(Statistics.TechEvent techEvent)
	{
		reportLog[techEvent.ToString()] = string.Empty;
	}
}
