/*
 * Routes interstitial and rewarded-video requests from the game to several ad networks through one
 * persistent singleton. Static entry points read readiness flags set by the networks' event
 * handlers, choose a network and store the caller's callbacks in instance fields. The handler that
 * later reports the outcome runs the matching callback and nulls the fields, so a newer request
 * replaces any request still pending. Start runs Init, which draws the isMT preference, starts
 * each network and attaches the Chartboost handlers; failed loads are retried by coroutines after
 * five seconds.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System;
using System.Collections.Generic;
using ChartboostSDK;

public class AdsSdkController : MonoBehaviour
{
    /// <summary>
    /// Its fullscreen events are attached in OnEnable; Init dereferences sdk.sdk with no null
    /// check, so it must be assigned before Start.
    /// </summary>
    public AdsSdk sdk;

    /// <summary>
    /// Callbacks of the request in progress. Every outcome handler runs one and then nulls both, so
    /// a new ShowVideo or ShowBanner call overwrites any request still waiting.
    /// </summary>
    private System.Action onSuccess, onFailed, onBannerContinue;
    private bool videoReady = false;
    public bool svideoReady = false;
    /// <summary>
    /// True once the sdk reports a loaded fullscreen; cleared on enable, close, click and no-ad.
    /// </summary>
    private bool bannerReady = false;
    public static bool inited = false;
    public static AdsSdkController instance;
    /// <summary>
    /// Set by OnAdAvailabilityChange. While true, CanShowVideo answers true but ShowVideo skips
    /// Unity Ads and takes its fallback path.
    /// </summary>
    public bool aval = false;
    private bool showed = false;
    private bool success = false;
    public int mtShowed = 0;
    public int v_adc_showed = 0;
    public bool firstTimeShowed = false;

    public static bool isChartBoostILoaded;
    public static bool isChartBoostRVLoaded;

    public void Awake()
    {
        // A duplicate controller is destroyed with its object; the first one remains instance.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    static int counter = 1;

    /// <summary>
    /// Needs instance to exist. Asks the sdk for a new fullscreen five seconds from now, through
    /// the same coroutine used after load errors, and asks RevMobSdk to prepare a banner at once.
    /// </summary>
    public static void PrepareFullscreen()
    {
        instance.OnBannerLoadingError();
        RevMobSdk.PrepareBanner();
    }

    public void OnEnable()
    {
        // Readiness is reset on every enable, so after re-enabling, ShowBanner treats the sdk
        // fullscreen as unavailable until a new loaded event arrives.
        videoReady = false;
        bannerReady = false;

        if (sdk != null)
        {
            // These handlers are added on each enable and never removed.
            sdk.sdk.Fullscreen_OnBannerLoaded += OnBannerLoaded;
            sdk.sdk.Fullscreen_OnBannerClose += OnBannerClosed;
            sdk.sdk.Fullscreen_OnBannerClick += OnBannerClosed;
            sdk.sdk.Fullscreen_OnBannerLoadError += OnBannerLoadingError;
            sdk.sdk.Fullscreen_OnBannerNoAd += OnBannerFailed;
        }
    }

    public void Start()
    {
        Init();
    }

    private void onAdStartedEvent()
    {
    }

    private void onAdEndedEvent()
    {
    }

    /// <summary>
    /// Any viewed event counts as success, whatever the watched and length values are.
    /// </summary>
    private void onAdViewedEvent(double watched, double length)
    {
        success = true;
        OnVideoClosed();
    }

    private void onCachedAdAvailableEvent()
    {
        svideoReady = true;
    }

    public static bool isMT { get; private set; }

    private void Init()
    {

        // Range(0, 100) yields 0..99, so 50 of the 100 values (50..99) set isMT: a 50% chance.
        if (UnityEngine.Random.Range(0, 100) >= 50)
        {
            isMT = true;
        }
        else
        {
            isMT = false;
        }
        // For a stored country code of US, a second draw of 0..50 (51 of 100 values) clears it
        // again, so isMT ends true with 0.5 × 0.49 = 24.5% probability there. Trim and ToUpper
        // also let " us " match.
        if (isMT && PlayerPrefs.GetString("LastCountryCode", string.Empty).Trim().ToUpper() == "US" && UnityEngine.Random.Range(0, 100) <= 50)
        {
            isMT = false;
        }

        sdk.sdk.Init("https://api.moneytapp.com", true);

        Advertisement.debugLevel = Advertisement.DebugLevel.None;
        Advertisement.UnityDeveloperInternalTestMode = false;
        Advertisement.Initialize(Constants.MoneyTapp.UnityAds, false);
        Advertisement.allowPrecache = true;

        RevMobSdk.Init();

        // Chartboost events are static; these handlers are added each time Init runs and are never
        // removed.
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps += didDismissMoreApps;
        Chartboost.didCloseMoreApps += didCloseMoreApps;
        Chartboost.didClickMoreApps += didClickMoreApps;
        Chartboost.didCacheMoreApps += didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
        Chartboost.didDisplayMoreApps += didDisplayMoreApps;
        Chartboost.didFailToRecordClick += didFailToRecordClick;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
        Chartboost.didCacheInPlay += didCacheInPlay;
        Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
        Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
        Chartboost.willDisplayVideo += willDisplayVideo;

        inited = true;
    }

    /// <summary>
    /// Stores the result in both showed and success, then lets OnVideoClosed run the matching
    /// callback.
    /// </summary>
    private void OnVideoFinished(bool showed)
    {
        this.showed = showed;
        success = showed;
        OnVideoClosed(false);
    }

    private void OnAdAvailabilityChange(bool av, string zone)
    {
        aval = av;
    }

    public static bool CanShowVideo(bool forced = false)
    {
        if (instance == null)
            return false;

        forced = true;
        // && binds tighter than ||. With forced already true the middle term is false, so the
        // result is true when aval is set or the Unity Ads zone has a video ready.
        return instance.aval || instance.svideoReady && !forced || Advertisement.isReady(Constants.MoneyTapp.UnityAdsZoneId);
    }

    public static bool CanShowFullscreen()
    {
        if (instance == null)
            return false;

        // True when either source can show: the loaded sdk fullscreen or a RevMob banner.
        return instance.bannerReady || RevMobSdk.CanShow();
    }

    public static void ShowBanner(Action onContinue = null)
    {
        instance.onBannerContinue = onContinue;
        var chBLoaded = false;

        // With nothing ready, OnBannerClosed runs the continue callback at once, so the caller is
        // not left waiting for an ad that cannot appear.
        if (!instance.bannerReady && !chBLoaded && !RevMobSdk.CanShow())
        {
            instance.OnBannerClosed();
            return;
        }
        var valMT = UnityEngine.Random.Range(0, 100);
        // Example: isMT false and RevMob ready give threshold 50; valMT is 0..99, so 51 values
        // (0..50) choose the sdk fullscreen when bannerReady, and the rest go to RevMob. With isMT
        // true or RevMob not ready the threshold is 100, which every draw meets.
        int mtThreshold = isMT ? 100 : (RevMobSdk.CanShow() == true ? 50 : 100);
        if (valMT <= mtThreshold && instance.bannerReady)
        {
            // The continue callback runs later, from OnBannerClosed on close or click, or from
            // OnBannerFailed on no-ad.
            instance.sdk.sdk.ShowFullscreen();
            return;
        }
        if (RevMobSdk.CanShow() == true)
        {
            RevMobSdk.ShowBanner(() =>
            {
                if (instance.onBannerContinue != null)
                    instance.onBannerContinue();

                instance.onBannerContinue = null;
            }, false);
        }
        else
        {
            instance.sdk.sdk.ShowFullscreen();
        }
    }

    public static void ShowVideo(Action onSuccess, Action onFailed, bool forced = false)
    {
        // Resetting success keeps a true left from an earlier video out of OnVideoClosed.
        instance.success = false;
        instance.onFailed = onFailed;
        instance.onSuccess = onSuccess;

        // Unity Ads is used only while aval is false; when aval is true the request falls through
        // to the code below.
        if (Advertisement.isReady(Constants.MoneyTapp.UnityAdsZoneId) && !instance.aval)
        {
            ShowOptions o = new ShowOptions();
            o.pause = false;
            // The lambda reads the instance fields, not the parameters, so if ShowVideo is called
            // again before this result arrives, the newer callbacks receive it. Finished counts as
            // success; any other result runs onFailed.
            o.resultCallback = (r) =>
            {
                if (r == ShowResult.Finished)
                {
                    if (instance.onSuccess != null)
                        instance.onSuccess();
                    instance.onSuccess = null;
                    instance.onFailed = null;
                }
                else
                {
                    if (instance.onFailed != null)
                        instance.onFailed();
                    instance.onSuccess = null;
                    instance.onFailed = null;
                }
            };
            Advertisement.Show(Constants.MoneyTapp.UnityAdsZoneId, o);
            counter++;
            return;
        }

        // With no Unity Ads video shown, the request is settled as a success after an error log,
        // and onFailed is dropped. If onSuccess is null, nothing runs and onFailed stays stored.
        if (instance.onSuccess != null)
        {
            Debug.LogError("Nothisng to show!");
            instance.onSuccess();
            instance.onSuccess = null;
            instance.onFailed = null;
        }
    }

    void OnVideoLoadingError()
    {
        StartCoroutine(LoadVideo_YIELD());
    }

    System.Collections.IEnumerator LoadVideo_YIELD()
    {

        yield return new WaitForSeconds(5);
    }

    void OnBannerLoadingError()
    {
        StartCoroutine(LoadFullscreen_YIELD());
    }

    System.Collections.IEnumerator LoadFullscreen_YIELD()
    {
        // Each load error starts its own coroutine, so repeated errors keep requesting a
        // fullscreen at five-second intervals; OnBannerLoaded sets bannerReady once one loads.
        yield return new WaitForSeconds(5);
        sdk.sdk.LoadFullscreen();
    }

    void OnVideoLoaded()
    {
        videoReady = true;
    }

    void OnBannerLoaded()
    {
        bannerReady = true;
    }

    /// <summary>
    /// Also handles clicks (see OnEnable). Runs the stored continue callback and clears it, and
    /// marks the fullscreen used, so CanShowFullscreen depends on RevMob until another loads.
    /// </summary>
    void OnBannerClosed()
    {
        if (instance.onBannerContinue != null)
            instance.onBannerContinue();
        instance.onBannerContinue = null;
        bannerReady = false;
    }

    /// <summary>
    /// A no-ad result still lets the game continue, then schedules a reload in five seconds.
    /// </summary>
    void OnBannerFailed()
    {
        if (instance.onBannerContinue != null)
            instance.onBannerContinue();

        instance.onBannerContinue = null;
        bannerReady = false;
        OnBannerLoadingError();
    }

    /// <summary>
    /// Settles a video request: success picks onSuccess, otherwise onFailed, and both are cleared
    /// either way. firstTimeShowed is set even when the ad failed.
    /// </summary>
    void OnVideoClosed(bool native = true)
    {
        firstTimeShowed = true;
        if (success)
        {
            if (instance.onSuccess != null)
                instance.onSuccess();
        }
        else if (instance.onFailed != null)
            instance.onFailed();

        instance.onFailed = null;
        instance.onSuccess = null;

        OnVideoLoadingError();
    }

    void OnVideoSuccessed()
    {
        success = true;
        OnVideoClosed(true);
    }

    // Chartboost
    private static void InitChartBoost()
    {
    }

    /// <summary>
    /// didCacheInterstitial later sets isChartBoostILoaded when this caching succeeds.
    /// </summary>
    void ReloadI()
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    /// <summary>
    /// Retry path for didFailToLoadInterstitial; another failure starts the next five-second wait.
    /// </summary>
    System.Collections.IEnumerator ReloadI_IE()
    {
        yield return new WaitForSeconds(5);
        ReloadI();
    }

    void ReloadRV()
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    System.Collections.IEnumerator ReloadRV_IE()
    {
        yield return new WaitForSeconds(5);
        ReloadRV();
    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
        StartCoroutine(ReloadI_IE());
    }

    void didDismissInterstitial(CBLocation location)
    {
        Debug.Log("didDismissInterstitial: " + location);
        if (instance.onFailed != null)
            instance.onFailed();

        instance.onFailed = null;
        instance.onSuccess = null;
    }

    /// <summary>
    /// Clears the loaded flag, starts caching the next interstitial at once, and settles any
    /// pending request as a success; a dismissal instead settles it as failed.
    /// </summary>
    void didCloseInterstitial(CBLocation location)
    {
        Debug.Log("didCloseInterstitial: " + location);
        AdsSdkController.isChartBoostILoaded = false;
        ReloadI();

        if (instance.onSuccess != null)
            instance.onSuccess();

        instance.onFailed = null;
        instance.onSuccess = null;
    }

    void didClickInterstitial(CBLocation location) { Debug.Log("didClickInterstitial: " + location); }
    void didCacheInterstitial(CBLocation location) {
        Debug.Log("didCacheInterstitial: " + location);
        AdsSdkController.isChartBoostILoaded = true;
    }
    bool shouldDisplayInterstitial(CBLocation location) { Debug.Log("shouldDisplayInterstitial: " + location); return true; }
    void didDisplayInterstitial(CBLocation location) { Debug.Log("didDisplayInterstitial: " + location); }
    void didFailToLoadMoreApps(CBLocation location, CBImpressionError error) { Debug.Log(string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location)); }
    void didDismissMoreApps(CBLocation location) { Debug.Log(string.Format("didDismissMoreApps at location: {0}", location)); }
    void didCloseMoreApps(CBLocation location) { Debug.Log(string.Format("didCloseMoreApps at location: {0}", location)); }
    void didClickMoreApps(CBLocation location) { Debug.Log(string.Format("didClickMoreApps at location: {0}", location)); }
    void didCacheMoreApps(CBLocation location) { Debug.Log(string.Format("didCacheMoreApps at location: {0}", location)); }
    bool shouldDisplayMoreApps(CBLocation location) { Debug.Log(string.Format("shouldDisplayMoreApps at location: {0}", location)); return true; }
    void didDisplayMoreApps(CBLocation location) { Debug.Log("didDisplayMoreApps: " + location); }
    void didFailToRecordClick(CBLocation location, CBImpressionError error) { Debug.Log(string.Format("didFailToRecordClick: {0} at location: {1}", error, location)); }
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
        StartCoroutine(ReloadRV_IE());
    }

    void didDismissRewardedVideo(CBLocation location)
    {
        Debug.Log("didDismissRewardedVideo: " + location);

        if (instance.onFailed != null)
            instance.onFailed();

        instance.onFailed = null;
        instance.onSuccess = null;
    }

    /// <summary>
    /// Same pattern as didCloseInterstitial, for rewarded videos.
    /// </summary>
    void didCloseRewardedVideo(CBLocation location)
    {
        Debug.Log("didCloseRewardedVideo: " + location);
        AdsSdkController.isChartBoostRVLoaded = false;
        ReloadRV();

        if (instance.onSuccess != null)
            instance.onSuccess();

        instance.onFailed = null;
        instance.onSuccess = null;
    }

    void didClickRewardedVideo(CBLocation location) { Debug.Log("didClickRewardedVideo: " + location); }
    void didCacheRewardedVideo(CBLocation location)
    {
        Debug.Log("didCacheRewardedVideo: " + location);
        AdsSdkController.isChartBoostRVLoaded = true;
    }
    bool shouldDisplayRewardedVideo(CBLocation location) { Debug.Log("shouldDisplayRewardedVideo: " + location); return true; }
    void didCompleteRewardedVideo(CBLocation location, int reward) { Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location)); }
    void didDisplayRewardedVideo(CBLocation location) { Debug.Log("didDisplayRewardedVideo: " + location); }

    /// <summary>
    /// A cached in-play ad settles any pending request as failed.
    /// </summary>
    void didCacheInPlay(CBLocation location)
    {

        if (instance.onFailed != null)
            instance.onFailed();

        instance.onFailed = null;
        instance.onSuccess = null;
        Debug.Log("didCacheInPlay called: " + location);
    }
    void didFailToLoadInPlay(CBLocation location, CBImpressionError error) { Debug.Log(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location)); }
    void didPauseClickForConfirmation() { Debug.Log("didPauseClickForConfirmation called"); }
    void willDisplayVideo(CBLocation location) { Debug.Log("willDisplayVideo: " + location); }

}
