/*
 * Bridges the scene to a static Java class on Android through AndroidJavaClass. Start passes the
 * inspector fields to Init, which creates the class handle, calls its Init and then OnStart.
 * Gaining focus calls OnStart; losing focus and destruction both send OnStop. OnStart and OnQuit
 * do nothing until the handle exists.
 */
using UnityEngine;

public class MEUnityPush : MonoBehaviour
{
    public string projectId;
    public string bundleId;
    public string serverAddress;
    public bool requestNotifications = false;
    public bool requestHidden = false;
    public bool closeAppWhenNoConnection = false;
    public bool closeOnCancelButton = false;
    public bool closeOnOkButton = false;

    static AndroidJavaClass plugin;

    public static void Init(string projectId, string storeId, string serverAddress, bool requestNotifications, bool requestHidden, bool closeAppWhenNoConnection, bool closeOnCancelButton, bool closeOnOkButton)
    {
        // The handle is static, so only the first Init call in the process takes effect; later
        // calls and their arguments are ignored.
        if (plugin != null)
            return;

        plugin = new AndroidJavaClass("com.ipush.plugin.PushCommunication");
        plugin.CallStatic("Init", projectId, storeId, serverAddress, requestNotifications, requestHidden, closeAppWhenNoConnection, closeOnCancelButton, closeOnOkButton);
        OnStart();
    }

    public static void OnStart()
    {
        if (plugin == null)
            return;

        plugin.CallStatic("OnStart");
    }

    public static void OnQuit()
    {
        if (plugin == null)
            return;

        plugin.CallStatic("OnStop");
    }

    void Start()
    {
        Init(projectId, bundleId, serverAddress, requestNotifications, requestHidden, closeAppWhenNoConnection, closeOnCancelButton, closeOnOkButton);
    }

    void OnApplicationFocus(bool state)
    {
        if (state)
        {
            OnStart();
        }
        else
        {
            OnQuit();
        }
    }

    void OnDestroy()
    {
        OnQuit();
    }
}
