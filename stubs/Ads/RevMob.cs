// Stand-in for the RevMob Unity SDK (global namespace). The session starts locally; there is never an ad. As the real
// SDK does, it answers through the IRevMobListener component of the GameObject named in Start.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener
{
	void SessionIsStarted();
	void AdDidFail(string revMobAdType);
}

public abstract class RevMob
{
	string gameObjectName;

	/// <summary>Starts a session for the app ids and sends SessionIsStarted to the listener on the named GameObject.</summary>
	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		var session = new Session { gameObjectName = gameObjectName };
		Debug.Log("[revmob] start " + string.Join(",", appIds.Keys) + ": session started");
		session.Send(l => l.SessionIsStarted());
		return session;
	}

	public void ShowFullscreen(string placementId)
	{
		Debug.Log("[revmob] showFullscreen " + placementId + ": no ad");
		Send(l => l.AdDidFail("Fullscreen"));
	}

	/// <summary>Loading the fullscreen ad fails at once (AdDidFail), so there is no ad object to hand back: null.</summary>
	public RevMobFullscreen CreateFullscreen()
	{
		Debug.Log("[revmob] createFullscreen: no ad");
		Send(l => l.AdDidFail("Fullscreen"));
		return null;
	}

	void Send(Action<IRevMobListener> message)
	{
		foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (behaviour is IRevMobListener && behaviour.gameObject.name == gameObjectName)
			{
				message((IRevMobListener)behaviour);
				return;
			}
		Debug.Log("[revmob] no listener on GameObject " + gameObjectName);
	}

	sealed class Session : RevMob { }
}

public abstract class RevMobFullscreen
{
	public abstract void Show();
}
