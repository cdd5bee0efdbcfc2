/*
 * Implements SocialNetwork on the Facebook SDK. Start restores the last saved user and initialises
 * the SDK, treating an existing session as a login. Login opens the Facebook dialog, and
 * OnLoggedIn marks the session, fetches the profile name and picture into a new UserData and
 * notifies listeners. Logout reverts to defaultUserData.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

using System.Monads;

public class FacebookSocialNetwork : SocialNetwork
{
	public string requiredPermissions = "publish_actions";

	public FacebookFriendData friendData;

	private bool isInitializingNow;
	private bool isLoggedIn;

	private UserData userData;

	private void Start()
	{
		userData = GetLastUser();
		isInitializingNow = true;

		FB.Init(() =>
		{
			isInitializingNow = false;
		    if (FB.IsLoggedIn)
			{
				isLoggedIn = true;
		        NotifyLogin(FB.UserId);
		    }
		});
	}

	public override void GetFriendsData(Action<IDictionary<string, UserData>> onComplete)
	{
		friendData.LoadFriendData(onComplete);
	}

	public override void UpdateLevelProgress(int level)
	{
		RemoteDataManager.instance.SetLevelProgress(level);
	}

	public override void Login()
	{
		base.Login();

		// base.Login shows the no-connection window when offline. The dialog opens only when
		// online, initialised and not already logged in.
		if (hasInternetConnection && !isInitializingNow && !isLoggedIn)
		{
		    FB.Login(requiredPermissions, OnLoggedIn);
		}
	}

	private void OnLoggedIn(FBResult result)
	{
		if (!result.Error.IsNullOrEmpty() || !FB.IsLoggedIn || isLoggedIn)
		{
			return;
		}

		// Set before the profile request so repeated callbacks return early.
		isLoggedIn = true;
		FB.API("me", HttpMethod.GET, fbResult =>
		{
			if (fbResult.Error.IsNullOrEmpty())
			{
				var fbReply = Json.Deserialize(fbResult.Text).OfType<Dictionary<string, object>>();
				var nameString = fbReply.With("name").OfType<string>();
				var avatarUrlString = fbReply.With("picture").OfType<Dictionary<string, object>>().With("data").OfType<Dictionary<string, object>>().With("url").OfType<string>();

				userData = new UserData
				{
					id = FB.UserId,
					name = nameString,
					avatarUrl = avatarUrlString
				};

				// The user is saved only after the avatar loads, because UserData.Serialize
				// encodes the avatar texture.
				userData.GetAvatarTexture(_ => SetLastUser(userData));
			}
		},
		new Dictionary<string, string> { { "fields", "name, picture" } });

	    // Fires at once, before the profile reply arrives.
	    NotifyLogin(FB.UserId);
	}

	public override void Logout()
	{
		if (isLoggedIn)
		{
			isLoggedIn = false;
		    FB.Logout();

			SetLastUser(defaultUserData);
			userData = defaultUserData;

			NotifyLogout();
		}
	}

	public override bool IsLoggedIn()
	{
		return isLoggedIn;
	}

	public override UserData GetLocalUser()
	{
		return userData;
	}
}
