/*
 * Sends the game's Facebook app requests and raises static events that the request listener
 * triggers. Every outgoing request carries "senderId|TypeName" in its data field, which is the
 * format the listener splits on '|'. Requests go out through FB.AppRequest, and replies are posted
 * straight to the Graph "/apprequests" endpoint for a single user. The static methods that read
 * self need an instance whose Awake has already run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Monads;

public class FacebookAppRequestManager : MonoBehaviour
{
    public const string helpRequestMessage = "help-request";
    public const string helpReplyMessage = "help-reply";

    public string appId = "YOUR_FACEBOOK_APP_ID";

    /// <summary>
    /// Set by the most recently awakened instance; SendInvites and OnInviteSend dereference it.
    /// </summary>
    static FacebookAppRequestManager self;

    public string inviteString = string.Empty;
    public string inviteTitle = string.Empty;
    
    /// <summary>
    /// Both events start with empty handlers, so Invoke works even when nothing has subscribed.
    /// </summary>
    public static event Action<string, AppRequestType> AppRequestReply = (userId, requestType) => {  };
    public static event Action<IDictionary<UserData, AppRequestType>> AppRequestReceive = userRequests => {  };

    void Awake()
    {
        self = this;
    }

    /// <summary>
    /// Unlike the help and lives senders, this method has no login or empty-list guard.
    /// </summary>
    public static void SendInvites(IEnumerable<string> userIds, AppRequestType requestType)
    {
        FB.AppRequest(
            self.inviteString,
            userIds.ToArray(),
            null,
            null,
            null,
            FB.UserId + "|" + requestType,
            self.inviteTitle,
            OnInviteSend
        );
    }

    static void OnInviteSend(FBResult result)
    {
        // Forwards both the error and the response text together.
        self.Log(result.Error, result.Text);
    }

    public static void SendInviteReply()
    {
        
    }

    public static void SendHelpRequests(IEnumerable<string> userIds)
    {
        // Returns quietly when not logged in or when the id list is null or empty, so no dialog
        // opens.
        if (!SocialNetwork.current.IsLoggedIn()) {
            return;
        }
        
        if (userIds.IsNullOrEmpty())
        {
            return;
        }

        FB.AppRequest(
            "Ask your friends for help!",
            userIds.ToArray(),
            null,
            null,
            null,
            FB.UserId + "|" + AppRequestType.HelpRequest,
            "Ask for help!",
            OnInviteSend
        );
    }

    public static void SendHelpReply(string userId)
    {
        if (!SocialNetwork.current.IsLoggedIn()) {
            return;
        }
        
        // These are sent as POST parameters; since "data" names HelpReply, the recipient's
        // listener passes it to NotifyHelpReceived.
        var custDict = new Dictionary<string, string>()
        {
            {"id", userId},
            {"data", FB.UserId + "|" + AppRequestType.HelpReply},
            {"message", "Here's help!"},
            {"title", "Decided to help you!"}
        };

        FB.API("/apprequests", Facebook.HttpMethod.POST, OnItemSend, custDict);
    }

    public static void SendLivesRequests(IEnumerable<string> userIds)
    {
        if (!SocialNetwork.current.IsLoggedIn()) {
            return;
        }
        
        if (userIds.IsNullOrEmpty())
        {
            return;
        }

        FB.AppRequest(
            "Ask your friends for additional lives!",
            userIds.ToArray(),
            null,
            null,
            null,
            FB.UserId + "|" + AppRequestType.LivesRequest,
            "Ask for lives!",
            OnInviteSend
        );
    }

    public static void SendLivesReply(string userId)
    {
        if (!SocialNetwork.current.IsLoggedIn()) {
            return;
        }
        
        var custDict = new Dictionary<string, string>()
        {
            {"id", userId},
            {"data", FB.UserId + "|" + AppRequestType.LivesReply},
            {"message", "Here's help!"},
            {"title", "Decided to help you!"}
        };

        FB.API("/apprequests", Facebook.HttpMethod.POST, OnItemSend, custDict);
    }

    static void OnItemSend(FBResult result)
    {
        // When the result is null, nothing is logged.
        result.With(a => a.Text).Do(Debug.Log);
    }

    /// <summary>
    /// The listener calls this with each friend mapped to one request type.
    /// </summary>
    public void NotifyHelpRequested(IDictionary<UserData, AppRequestType> userRequests)
    {
        AppRequestReceive.Invoke(userRequests);
    }

    public void NotifyHelpReceived(string userId, AppRequestType requestType)
    {
        AppRequestReply.Invoke(userId, requestType);
    }
}
