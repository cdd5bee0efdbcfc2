/*
 * Invalidates cached friend data when the app becomes active after being paused or unfocused for
 * at least minimumSleepDuration seconds. At the default 20, an absence of 25 s triggers it and 10
 * s does not.
 */
using UnityEngine;
using System;

public class FacebookSystemEventListener : MonoBehaviour
{
	public FacebookFriendData friendData;

	/// <summary>
	/// Starts at DateTime's default, so an activation before any inactive event invalidates.
	/// </summary>
	private DateTime systemSleepBeginTime;

	public float minimumSleepDuration = 20;

	private void OnApplicationPause(bool isPaused)
	{
		OnActiveChange(!isPaused);
	}

	private void OnApplicationFocus(bool isFocused)
	{
		OnActiveChange(isFocused);
	}

	private void OnActiveChange(bool isActive)
	{
		Debug.Log("Active state changed: " + isActive);
		if (!isActive)
		{
			systemSleepBeginTime = DateTime.Now;
		}
		else if ((DateTime.Now - systemSleepBeginTime).TotalSeconds >= minimumSleepDuration)
		{
			friendData.Invalidate();
			Debug.Log("Invalidated friend data; sleep duration " + (int)(DateTime.Now - systemSleepBeginTime).TotalSeconds + " s.");
		}
	}
}
