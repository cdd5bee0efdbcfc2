/*
 * Polls the Facebook Graph API for the player's pending app requests once RemoteDataStorage
 * reports ready, and stops polling on logout. Process runs inside a PMonad and sends one query at
 * a time: isFree is cleared when a query goes out and set again by OnReply, and only then does the
 * delay start. OnReply reads each request's "data" string as "senderId|TypeName". Replies go
 * straight to the manager, while help and lives requests are batched, matched against friend data,
 * then reported. Each handled request is deleted so later polls don't report it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Monads;

public class FacebookAppRequestListener : MonoBehaviour
{
    public FacebookAppRequestManager appRequestManager;
    public float delay = 10;
    public bool isVerbose;

    /// <summary>
    /// True while no apprequests query is in flight; every path through OnReply sets it back to
    /// true.
    /// </summary>
    bool isFree = true;

    PMonad requestMonad;
    
    void Awake()
    {
        RemoteDataStorage.Ready += RemoteDataStorageOnReady;
        SocialNetwork.LoggedOut += OnLoggedOut;
    }

    void OnDestroy()
    {
        RemoteDataStorage.Ready -= RemoteDataStorageOnReady;
        SocialNetwork.LoggedOut -= OnLoggedOut;
    }

    private void OnLoggedOut()
    {
        // Logging out before RemoteDataStorage is ready (e.g. the conflict screen still waits) finds no polling yet.
        if (requestMonad != null) requestMonad.Stop();
    }

    private void RemoteDataStorageOnReady()
    {
        // The field keeps the latest loop so that OnLoggedOut can stop it.
        requestMonad = new PMonad().Add(Process());
        requestMonad.Execute();
    }

    IEnumerable Process()
    {
        // Yields once before the first query, so nothing is sent during the Ready callback itself.
        yield return null;
        
        while (true)
        {
            if (isFree)
            {
                FB.API("/me/apprequests", Facebook.HttpMethod.GET, OnReply);
                isFree = false;
            }

            while (!isFree)
            {
                yield return null;
            }
            
            // Uses unscaled time so a paused timeScale does not stretch the wait; with delay 10,
            // about ten real seconds pass between a reply and the next query.
            var timer = delay;
            while ((timer -= Time.unscaledDeltaTime) > 0)
                yield return null;
        }
    }

    private void OnReply(FBResult result)
    {
        // On error the poller is freed, so the next query follows after the normal delay.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Log(result.Error);
            isFree = true;
            return;
        }
        
        // Expects a body shaped like {"data":[{"id":...,"data":...}, ...]} and keeps only the
        // entries that are dictionaries.
        var jsonArray = Facebook.MiniJSON.Json.Deserialize(result.Text)
            .OfType<Dictionary<string, object>>()
            .With("data")
            .OfType<List<object>>()
            .OfType<Dictionary<string, object>>();

        Log(result.Text);

        var helpRequestedIds = new List<string>();
        var requestTypes = new List<AppRequestType>();
        
        foreach (var request in jsonArray)
        {            
            // With "123|HelpReply", fbId is "123" and requestStr is "HelpReply"; with no '|', a[1]
            // throws, TryWith gives null, and the entry is skipped below.
            var data = request.With("data").OfType<string>();
            var splitData = data.With(a => a.Split(new[] {'|'}));
            var fbId = splitData.With(a => a[0]);
            var requestStr = splitData.TryWith(a => a[1]).Item1;

            // Only exact enum names pass, so Enum.Parse below cannot throw on unknown text.
            if (!System.Enum.GetNames(typeof (AppRequestType)).Contains(requestStr))
                continue;
            
            var requestType = (AppRequestType) System.Enum.Parse(typeof (AppRequestType), requestStr);

            if (requestType == AppRequestType.HelpReply || requestType == AppRequestType.LivesReply)
            {
                Log("HELP RECEIVED");
                appRequestManager.NotifyHelpReceived(fbId, requestType);
                request.With("id").OfType<string>().Do(DeleteRequest);
            }

            if (requestType == AppRequestType.HelpRequest || requestType == AppRequestType.LivesRequest)
            {
                Log("HELP REQUESTED");
                helpRequestedIds.Add(fbId);
                requestTypes.Add(requestType);
                request.With("id").OfType<string>().Do(DeleteRequest);    
            }
        }

        // Friend data is fetched only when at least one help or lives request arrived.
        if (helpRequestedIds.Any())
        {
            SocialNetwork.current.GetFriendsData(friendDatas =>
            {
                // Each request is paired with its own sender; a friend who sent several keeps the first one listed.
                (from request in helpRequestedIds.Zip(requestTypes)
                    where request.Item1 != null
                    where friendDatas.ContainsKey(request.Item1)
                    group request.Item2 by friendDatas[request.Item1]).ToDictionary(a => a.Key, a => a.First()).Do(appRequestManager.NotifyHelpRequested);
            });            
        }
            
        // Frees the poller without waiting for the GetFriendsData callback.
        isFree = true;
    }
    
    void DeleteRequest(string requestId)
    {
        FB.API("/" + requestId, Facebook.HttpMethod.DELETE, OnDeleteRequestReply);
    }

    void OnDeleteRequestReply(FBResult result)
    {
        result.Error.IfNot(string.IsNullOrEmpty).Do(Log);
        result.Text.IfNot(string.IsNullOrEmpty).Do(Log);
    }

    void Log(string message)
    {
        if (isVerbose)
        {
            Debug.Log(message);
        }
    }
}
