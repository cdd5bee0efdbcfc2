using System;
using UnityEngine;

/// <summary>
/// Measures focused time between gaining and losing focus and reports whole seconds.
/// </summary>
public class SessionTimeLogger : MonoBehaviour
{
	public static event Action<int> SessionFinished;
	private DateTime loggingTimeStart;
	private bool hasFocus;

	private void OnApplicationFocus(bool isFocused)
	{
		hasFocus = isFocused;
		if (isFocused)
		{
			loggingTimeStart = System.DateTime.Now;
		}
		else
		{
			var sessionTime = (int)(System.DateTime.Now - loggingTimeStart).TotalSeconds;
			// Resetting the start time keeps the same time from being counted twice.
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
		// Quitting with the focus is treated as losing it, so the last span is reported; the time
		// since the focus was lost is not a session.
		if (hasFocus)
			OnApplicationFocus(false);
	}
}
