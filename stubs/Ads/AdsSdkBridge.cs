// Stand-in for the MoneyTapp ads SDK bridge (AdsSdkBridge, AdsSdkBridgeAndroid). There is no native side and never an
// ad: load and show requests are answered at once with the Fullscreen_OnBannerNoAd message, delivered through OnMessage
// as the native plugin's messages would be.
using System;
using UnityEngine;

public class AdsSdkBridge
{
	public string defaultFullscreenPlaceId;
	public bool defaultDebug;
	public GameObject gameObject;
	string url;

	public event Action Fullscreen_OnBannerLoaded, Fullscreen_OnBannerClose, Fullscreen_OnBannerClick, Fullscreen_OnBannerLoadError, Fullscreen_OnBannerNoAd;

	public void Init(string url, bool flag)
	{
		this.url = url;
		Debug.Log("[moneytapp] init " + url + " " + flag);
	}

	public void LoadFullscreen() { NoAd("loadFullscreen"); }
	public void ShowFullscreen() { NoAd("showFullscreen"); }

	void NoAd(string call)
	{
		Debug.Log("[moneytapp] " + call + " " + defaultFullscreenPlaceId + (url == null ? ": not initialised, no ad" : ": no ad"));
		OnMessage("Fullscreen_OnBannerNoAd");
	}

	public void OnApplicationPause(bool pause) { Debug.Log("[moneytapp] pause " + pause); }
	public void OnApplicationFocus(bool focus) { Debug.Log("[moneytapp] focus " + focus); }
	public void OnApplicationQuit() { Debug.Log("[moneytapp] quit"); }
	public void OnDestroy() { Debug.Log("[moneytapp] destroy"); }
	/// <summary>Nothing to poll: there is no native side.</summary>
	public void Update() { }

	/// <summary>A message from the SDK: the name of the callback to raise.</summary>
	public void OnMessage(string message)
	{
		Action handler;
		switch (message)
		{
			case "Fullscreen_OnBannerLoaded": handler = Fullscreen_OnBannerLoaded; break;
			case "Fullscreen_OnBannerClose": handler = Fullscreen_OnBannerClose; break;
			case "Fullscreen_OnBannerClick": handler = Fullscreen_OnBannerClick; break;
			case "Fullscreen_OnBannerLoadError": handler = Fullscreen_OnBannerLoadError; break;
			case "Fullscreen_OnBannerNoAd": handler = Fullscreen_OnBannerNoAd; break;
			default: Debug.Log("[moneytapp] unknown message " + message); return;
		}
		if (handler != null)
			handler();
	}
}

public class AdsSdkBridgeAndroid : AdsSdkBridge { }
