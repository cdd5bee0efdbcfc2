/*
 * Base for social network back ends. The last instance to wake becomes current, and the static
 * LoggedIn and LoggedOut events let components react without a reference. Subclasses override the
 * virtual operations, raise NotifyLogin and NotifyLogout, and persist the signed-in user in
 * PlayerPrefs through SetLastUser and GetLastUser.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Monads;

public abstract class SocialNetwork : MonoBehaviour
{
	public static event Action LoggedIn;

	public static event Action LoggedOut;

	public static SocialNetwork current { get; private set; }

	public bool forceNoInternet;

	/// <summary>
	/// Returns true only on the first read for this concrete type, because the read itself writes
	/// the key, e.g. "FacebookSocialNetwork First Time Login". ResetFirstTimeLoginData deletes that
	/// key.
	/// </summary>
	public bool isFirstTimeLogin
	{
		get
		{
			var firstTimeLogin = PlayerPrefs.HasKey(GetType().Name + " First Time Login");
			if (!firstTimeLogin)
			{
				PlayerPrefs.SetInt(GetType().Name + " First Time Login", 0);
			}
			return !firstTimeLogin;
		}
	}

	protected bool hasInternetConnection
	{
		get { return !forceNoInternet && Application.internetReachability != NetworkReachability.NotReachable; }
	}

	[SerializeField]
	protected UserData defaultUserData;

	private void Awake()
	{
		current = this;
	}

	public virtual void GetFriendsData(Action<IDictionary<string, UserData>> onComplete)
	{

	}

	public virtual void UpdateLevelProgress(int level)
	{

	}

	public virtual void Login()
	{
		// Subclasses call this first. When offline it shows the transaction-failed window with the
		// NoWifi code.
		if (!hasInternetConnection)
		{
			var window = WindowManager.GetWindow(WindowType.TransactionFailed);
			window.userData.OfType<UITransactionFailedController>()
				.Setup(BillingErrorCode.NoWifi);
			window.Show();
		}
	}

	public virtual void Logout()
	{

	}

	public virtual bool IsLoggedIn()
	{
		return false;
	}

	public virtual UserData GetLocalUser()
	{
		return defaultUserData;
	}

	/// <summary>
	/// userId is not passed on to listeners.
	/// </summary>
	protected void NotifyLogin(string userId)
	{
		if (LoggedIn != null)
		{
			LoggedIn();
		}
	}

	protected void NotifyLogout()
	{
		if (LoggedOut != null)
		{
			LoggedOut();
		}
	}

	protected void SetLastUser(UserData userData)
	{
		PlayerPrefs.SetString("Current User Data", userData.Serialize());
	}

	/// <summary>
	/// An empty stored string yields defaultUserData instead of a parsed user.
	/// </summary>
	protected UserData GetLastUser()
	{
		var userString = PlayerPrefs.GetString("Current User Data", string.Empty);
		if (userString.IsNullOrEmpty())
		{
			return defaultUserData;
		}
		var userData = new UserData();
		userData.Deserialize(userString);
		return userData;
	}

	[ContextMenu("Reset first time login data")]
	protected void ResetFirstTimeLoginData()
	{
		PlayerPrefs.DeleteKey(GetType().Name + " First Time Login");
	}
}
