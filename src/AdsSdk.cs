/*
 * A Unity component that builds an ads bridge the first time the sdk property is read, then
 * forwards application pause, focus, quit, destroy, per-frame updates and string messages to it.
 * Until that first read, sdkBridge stays null and every forwarded event is dropped.
 */
using UnityEngine;

using MT = Constants.MoneyTapp;

public class AdsSdk : MonoBehaviour {

    private AdsSdkBridge sdkBridge = null;

    public AdsSdkBridge sdk
    {
        get
        {
            // The bridge is built once and cached, so later reads return the same instance.
            if (sdkBridge == null)
            {
                sdkBridge = CreateSdkBridge();
            }
            return sdkBridge;
        }
    }

    public bool debug = false;

    public string AndroidVideoPlaceId;
    public string AndroidFullscreenPlaceId;
    public string AndroidTopPlaceId;
    public string AndroidBottomPlaceId;

    public string IOsVideoPlaceId;
    public string IOsFullscreenPlaceId;
    public string IOsTopPlaceId;
    public string IOsBottomPlaceId;


    private AdsSdkBridge CreateSdkBridge()
    {
            AdsSdkBridge sdk = null;

        if (sdk != null) return sdk;
        // The bridge built here is the Android one. It takes its default fullscreen place id from
        // MT, plus this component's debug flag and game object.
        sdk = new AdsSdkBridgeAndroid();
        sdk.defaultFullscreenPlaceId = MT.FullscreenPlaceId;
        if (sdk == null) {
            sdk = new AdsSdkBridge();
        }
        sdk.defaultDebug = debug;
        sdk.gameObject = gameObject;
        return sdk;
    }

    void OnApplicationPause(bool pause)
    {
        if (sdkBridge != null)
        {
            sdkBridge.OnApplicationPause(pause);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (sdkBridge != null)
        {
            sdkBridge.OnApplicationFocus(focus);
        }
    }

    void OnApplicationQuit()
    {
        if (sdkBridge != null)
        {
            sdkBridge.OnApplicationQuit();
        }
    }

    void OnDestroy()
    {
        if (sdkBridge != null)
        {
            sdkBridge.OnDestroy();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The bridge only gets frame ticks once something has read sdk.
        if (sdkBridge != null)
        {
            sdkBridge.Update();
        }
    }

    void ExecuteMessage(string message)
    {
        // Messages are logged even when no bridge exists, but are delivered only to one that has
        // already been created.
        Debug.Log("ExecuteMessage. " + message);
        if (sdkBridge != null)
        {
            sdkBridge.OnMessage(message);
        }
    }
}
