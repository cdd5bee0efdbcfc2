// Stand-in for the Google Analytics V3 Unity plugin (GoogleAnalyticsV3, EventHitBuilder): each hit is written as one
// Debug.Log line instead of being sent.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class EventHitBuilder
{
	/// <summary>
	/// Label and value have no setters here, unlike the plugin's builder, which has SetEventLabel
	/// and SetEventValue.
	/// </summary>
	internal string category, action, label;
	internal long value;
	internal readonly SortedDictionary<int, string> dimensions = new SortedDictionary<int, string>(), metrics = new SortedDictionary<int, string>();

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
	public EventHitBuilder SetCustomDimension(int dimensionNumber, string value) { dimensions[dimensionNumber] = value; return this; }
	public EventHitBuilder SetCustomMetric(int metricNumber, string value) { metrics[metricNumber] = value; return this; }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	bool sessionActive;

	public void StartSession() { sessionActive = true; Debug.Log("[analytics] session start"); }
	public void StopSession() { sessionActive = false; Debug.Log("[analytics] session stop"); }

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		LogEvent(new EventHitBuilder { category = eventCategory, action = eventAction, label = eventLabel, value = value });
	}

	public void LogEvent(EventHitBuilder builder)
	{
		var line = new StringBuilder("[analytics] event ").Append(builder.category).Append('/').Append(builder.action)
			.Append(" label=").Append(builder.label).Append(" value=").Append(builder.value);
		foreach (var d in builder.dimensions)
			line.Append(" cd").Append(d.Key).Append('=').Append(d.Value);
		foreach (var m in builder.metrics)
			line.Append(" cm").Append(m.Key).Append('=').Append(m.Value);
		if (!sessionActive)
			line.Append(" (no session)");
		Debug.Log(line.ToString());
	}
}
