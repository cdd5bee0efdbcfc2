/*
 * Bridges to an Android Java purchase connector. ShowShop creates the connector on first use,
 * opens its purchase screen and stores a callback. That callback runs two frames after the app
 * next resumes. Purchase messages arrive in OnReceiveMessage, and their item and purchase ids are
 * passed to PurchaseReceived.
 */
using UnityEngine;
using System.Collections;
using System;

public class TNBBillingProxy : MonoBehaviour
{
   	public static TNBBillingProxy instance { get; private set; }
	public static Action<string, long> PurchaseReceived;

	public bool isVerbose;

	private Action onHide;
	private bool hasAppeared;

	private AndroidJavaObject tnbJavaObject;

	private void Awake()
	{
		instance = this;
	}

	private void OnApplicationPause(bool isPaused)
	{
		// hasAppeared is set only by ShowShop, so only the first resume after the shop opens
		// schedules the callback; other resumes are ignored.
		if (this.hasAppeared && !isPaused)
		{
			this.hasAppeared = false;

			if (this.isVerbose) 
			{
				this.Log("Returned to application");
			}
			StartCoroutine(DelayedNotification());
		}
	}

	public void ShowShop(Action onHide = null)
	{
		if (isVerbose)
		{
			this.Log("Show shop");
		}

		if (tnbJavaObject == null)
		{
			this.Load();
		}

		this.onHide = onHide;
		this.hasAppeared = true;
		this.tnbJavaObject.Call("TNBShowPurchase");
	}


	private void Load()
	{
		this.tnbJavaObject = new AndroidJavaObject(
			"com.mbizglobal.TNBUnityConnector");
		// The GameObject name is passed to the Java side when the library is initialised.
		this.tnbJavaObject.Call("TNBInitLib", this.gameObject.name);
	}

	private IEnumerator DelayedNotification()
	{
		yield return null;
		yield return null;

		if (onHide != null)
		{
			onHide();
			onHide = null;
		}

		if (isVerbose)
		{
			this.Log("Signalled event");
		}
	}

	private void OnReceiveMessage(string message)
	{
		if (isVerbose)
		{
			this.Log("Received ", message);
		}

		// Expects "itemId:number"; for example, "coins:42" gives item coins and purchase id 42. A
		// message without a colon, or with a second part that is not numeric, throws before
		// PurchaseReceived is raised.
		string[] results = message.Split(new char[] { ':' });
		string itemId = results[0];
		long purchaseId = Convert.ToInt64(results[1]);

		if (PurchaseReceived != null)
		{
			PurchaseReceived(itemId, purchaseId);
		}
	}
}
