/*
 * Keeps a static reference to the last awakened instance, and records an ads-disable purchase from
 * a Billing event in PlayerPrefs. It forwards video requests to AdsSdkController, or when the
 * device is offline shows a no-Wi-Fi transaction-failed window instead.
 */
using System.Monads;
using UnityEngine;

public class AdsController : MonoBehaviour
{
    public string unityAdsAndroid;
    public string unityAdsIOS;
    public bool verbose;
    private bool isLoadingVideo;
    private bool shouldShowVideo;
    private System.Action callbackVideo;
    private bool isLoadingFullscreen;
    public static AdsController instance;
    public string url = "https://api.moneytapp.com";
    private static string adsKey = "ads.disabled";
    public float adsLoadDelay = 3f;
    public static bool AdsDisabled { get { return true; } }
    public bool canShowVideo { get { return AdsSdkController.CanShowVideo(); } }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Paired with the removal in OnDestroy so the static Billing event keeps no handler on a
        // destroyed controller.
        Billing.AdsDisablePurchased += BillingOnAdsDisablePurchased;
    }

    private void OnDestroy()
    {
        Billing.AdsDisablePurchased -= BillingOnAdsDisablePurchased;
    }

    private void BillingOnAdsDisablePurchased(Billing billing)
    {
        PlayerPrefs.SetInt(adsKey, 1);
    }

    public void ShowFullscreenVideo(System.Action callback = null, bool suppressError = false)
    {
        // Passing suppressError skips the offline window and goes straight to the video request.
        if (Application.internetReachability == NetworkReachability.NotReachable && !suppressError)
        {
            // Except on the map, the current window is closed first so the failure window replaces
            // it.
            if (WindowManager.GetActive().windowType != WindowType.Map)
            {
                WindowManager.Back();
            }

            Window window = WindowManager.GetWindow(WindowType.TransactionFailed);

            window
                .userData
                .OfType<UITransactionFailedController>()
                .Setup(BillingErrorCode.NoWifi);

            window.Show();

            return;
        }

        // The caller's callback is passed through unchanged; the second callback only logs.
        AdsSdkController.ShowVideo
        (
            callback,
            () => Debug.LogError("NoVideo")
        );
    }

    private void Log(params object[] messages)
    {
        if (verbose)
        {
            MonoBehaviourExtensions.Log(this, messages);
        }
    }
}
