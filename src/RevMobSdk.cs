/*
 * Keeps one persistent RevMob fullscreen-ad holder alive across scenes. Init may be called before
 * any instance exists; it is then deferred through init_required until the first Awake.
 * PrepareBanner creates a fullscreen ad, and ShowBanner shows it. When the user closes an ad, the
 * stored onClose runs once and the ad is dropped, so PrepareBanner must be called again before
 * CanShow returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class RevMobSdk : MonoBehaviour, IRevMobListener
{
    /// <summary>
    /// Records an Init call made before any instance existed, so that Awake can run it later.
    /// </summary>
    private static bool init_required = false;

    private static RevMobSdk instance;
    private RevMob revmob;

    private System.Action onClose;
    private System.Action onFailed;

    bool isBannerReady = false;

    private RevMobFullscreen banner;
	
    private void Awake()
    {
        // Later copies return early and never replace the first instance.
        if(instance != null)
            return;

		DontDestroyOnLoad(gameObject);
		instance = this;

        if (init_required)
            Init();
    }

    public static void Init()
    {
        if (instance == null) {
            init_required = true;
            return;
        }

        var ids = new Dictionary<string, string> {
            {"Android", Constants.VellaLia.RevMobID}
        };

        instance.revmob = RevMob.Start(ids, "RevMobSdk");
    }
	
    /// <summary>
    /// A prepared ad is shown; with none, forced shows a fullscreen directly. Otherwise onClose
    /// runs at once, so callers always get the callback.
    /// </summary>
    public static void ShowBanner(System.Action onClose, bool forced = false)
    {
        if (instance != null && instance.revmob != null) {
            instance.onClose = onClose;

            if (instance.banner != null)
            {
                instance.banner.Show();
            }
            else if (forced) {
                instance.revmob.ShowFullscreen(Constants.VellaLia.RevMobPlacementID);
            } else if (onClose != null) {
                onClose();
            }
        } else if (onClose != null) {
            onClose();
        }
    }

    /// <summary>
    /// True only after Init and PrepareBanner, and until the user closes that ad.
    /// </summary>
    public static bool CanShow()
    {
        if (instance == null)
            return false;

        if (instance.revmob == null)
            return false;

        if (instance.banner == null)
            return false;

        return true;
    }

    public static void PrepareBanner()
    {
        if (instance == null)
            return;

        if (instance.revmob == null)
            return;
        
        instance.banner = instance.revmob.CreateFullscreen();
    }

    public void SessionIsStarted()
    {
        Debug.Log("Session started.!!");
    }

    public void SessionNotStarted(string revMobAdType)
    {
        Debug.Log("Session not started.");
    }

    public void AdDidReceive(string revMobAdType)
    {
        Debug.Log("Ad did receive.");
    }

    public void AdDidFail(string revMobAdType)
    {
        Debug.Log("Ad did fail.");
    }

    public void AdDisplayed(string revMobAdType)
    {
        Debug.Log("Ad displayed.");
    }

    public void UserClickedInTheAd(string revMobAdType)
    {
        Debug.Log("Ad clicked.");
    }

    /// <summary>
    /// Runs the callback once and clears both it and the banner, so a second close does nothing.
    /// </summary>
    public void UserClosedTheAd(string revMobAdType)
    {
        Debug.Log("Ad closed.");
        if (onClose != null)
            onClose();

        onClose = null;

        banner = null;
    }

    public void InstallDidReceive(string message)
    {
        Debug.Log("Install received");
    }

    public void InstallDidFail(string message)
    {
        Debug.Log("Install not received");
    }

    public void EulaIsShown()
    {
        Debug.Log("Eula is displayed");
    }

    public void EulaAccepted()
    {
        Debug.Log("Eula was accepted");
    }

    public void EulaRejected()
    {
        Debug.Log("Eula was rejected");
    }
}
