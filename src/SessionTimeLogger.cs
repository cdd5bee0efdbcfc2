using System;
using UnityEngine;

/// <summary>
/// Measures focused time between gaining and losing focus and reports whole seconds.
/// </summary>
public class SessionTimeLogger : MonoBehaviour
{
	public static event Action<int> SessionFinished;
	private DateTime loggingTimeStart;

	private void OnApplicationFocus(bool isFocused)
	{
		if (isFocused)
		{
			loggingTimeStart = System.DateTime.Now;
		}
		else
		{
			var sessionTime = (int)(System.DateTime.Now - loggingTimeStart).TotalSeconds;
			// Resetting the start time keeps a later quit without a new focus event from counting
			// the same time twice.
			this.loggingTimeStart = System.DateTime.Now;

			// Spans under one second are dropped.
			if (SessionFinished != null && sessionTime >= 1) 
			{
				SessionFinished(sessionTime);
			}
		}
	}

	private void OnApplicationQuit()
	{
		// Quitting is treated as losing focus, so the last span is reported.
		OnApplicationFocus(false);
	}
}
