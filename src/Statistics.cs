/*
 * Unity component that gives callers one shared reporter through a static field, with empty
 * virtual hooks for purchases, boosters, level progress, session time and first logins; the base
 * class records nothing, so a subclass must override the hooks.
 */
using UnityEngine;

public class Statistics : MonoBehaviour
{
    public static Statistics instance;

    public enum TechEvent{ SMS, PowerupInfoPopup, PlatesInfoPopup }

    public enum ProgressEvent{ Win, Lose, Retry, Start }

    public enum InAppPurchaseEventType { CoinPack, FullVersion, InfiniteLives, UnlockPack }
    public enum BoosterEventType { Purchase, Use }

    void Awake()
    {
        // Instance stays null until some Awake runs, and each later Awake replaces it.
        instance = this;
    }

    /// <summary>
    /// coinPackSize defaults to null when callers omit it.
    /// </summary>
    public virtual void ReportInAppPurchaseEvent (InAppPurchaseEventType eventType, Billing.CoinPackSize? coinPackSize = null) {}

    public virtual void ReportTechEvent(TechEvent techEvent) {}

    public virtual void ReportPowerupEvent (PowerupInfo.PowerupType powerupType) {}

    public virtual void ReportBoosterEvent (BoosterType boosterType, BoosterEventType eventType, int levelIndex) {}

    public virtual void ReportProgressEvent (ProgressEvent progressEvent, int levelIndex) {}

    public virtual void ReportSessionTime (int sessionTime) {}

    public virtual void ReportSocialNetworkFirstTimeLogin (int levelIndex) {}
}
