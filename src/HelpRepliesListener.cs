/*
 * Adds the replying user as a helper whenever a help-reply app request arrives; it listens only
 * while the component is enabled and ignores other request types.
 */
using UnityEngine;

public class HelpRepliesListener : MonoBehaviour
{
    [SerializeField]
    PlayerData playerData;

    void OnEnable()
    {
        FacebookAppRequestManager.AppRequestReply += AppRequestReply;
    }

    void OnDisable()
    {
        FacebookAppRequestManager.AppRequestReply -= AppRequestReply;
    }

    void AppRequestReply(string userId, AppRequestType appRequestType)
    {
        if(appRequestType == AppRequestType.HelpReply)
        {
            playerData.AddHelpers(new string[] { userId });
        }
    }
}
