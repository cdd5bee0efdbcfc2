/*
 * Raises the global level-unload request event from OnClick.
 */
using UnityEngine;

public class UIUnloadLevelOnClick : MonoBehaviour
{

    public void OnClick()
    {
        GlobalEvents.OnRequestLevelUnload.Call();
    }
}
