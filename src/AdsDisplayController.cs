/*
 * Listens to global window events and, whenever a Lose or RestartConfirm window is about to
 * disappear, runs any scheduled action once; those windows appearing calls CheckAds.
 */
using UnityEngine;

public class AdsDisplayController : MonoBehaviour
{
    private System.Action scheduledAction;
    public int levelStartIndex = 3;
    public int displayOfferInterval = 5;
    private int displayCount = 1;
    
    private void Awake()
    {
        Window.DidAppear        += OnWindowDidAppear;
        Window.WillDisappear    += OnWindowWillDisappear;
    }

    private void OnDestroy()
    {
        Window.DidAppear        -= OnWindowDidAppear;
        Window.WillDisappear    -= OnWindowWillDisappear;
    }

    private void OnWindowDidAppear(Window window)
    {
        if (window.windowType == WindowType.Lose || window.windowType == WindowType.RestartConfirm)
        {
            CheckAds();
        }
    }

    private void OnWindowWillDisappear(Window window)
    {
        if (window.windowType == WindowType.Lose || window.windowType == WindowType.RestartConfirm)
        {
            if (scheduledAction != null)
            {
                scheduledAction();
                // Cleared after the call so one scheduling runs at most once.
                scheduledAction = null;
            }
        }
    }

    private void CheckAds()
    {
    }
}
