/*
 * Fetches the player's friends and invitable friends in one Graph request and builds a UserData
 * per id. It then asks RemoteDataManager for those ids' level progress before answering callers.
 * The result is cached in playerDatas until Invalidate, which runs on logout, marks it stale.
 * Callers that arrive during a load are chained onto finishCallback and answered together, and
 * isLoading keeps a single request in flight. When logged out or offline, callers get an empty
 * dictionary at once and nothing is cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Monads;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

using JsonDictionary = System.Collections.Generic.Dictionary<string, object>;

public class FacebookFriendData : MonoBehaviour
{
    /// <summary>
    /// Keyed by friend id; replaced as a whole on each successful load.
    /// </summary>
    Dictionary<string, UserData> playerDatas;
    bool isInvalidated;
    bool isLoading;

    /// <summary>
    /// Multicast delegate; each waiting caller is added with += and all are invoked once.
    /// </summary>
    private Action<IDictionary<string, UserData>> finishCallback;

    void Awake()
    {
        SocialNetwork.LoggedOut += Invalidate;
    }

    void OnDestroy()
    {
        SocialNetwork.LoggedOut -= Invalidate;
    }

    public void Invalidate()
    {
        isInvalidated = true;
    }


    [ContextMenu("Load friend data")]
    public void LoadFriendData(Action<IDictionary<string, UserData>> onComplete)
    {
        if (!SocialNetwork.current.IsLoggedIn() || Application.internetReachability == NetworkReachability.NotReachable)
        {
            onComplete(new Dictionary<string, UserData>());
            return;
        }

        // Invalidate only sets the flag, so stale data stays here until a reload replaces it.
        if (!isInvalidated && playerDatas != null)
        {
            onComplete(playerDatas);
            return;
        }

        // Registering before the isLoading check lets callers arriving mid-load receive the same
        // result.
        finishCallback += onComplete;

        if (isLoading)
            return;

        isLoading = true;
        FB.API("/me", HttpMethod.GET, OnFriendsLoad, new Dictionary<string, string>() {
            { "fields", "friends{name,picture}, invitable_friends{id,name,picture}" }
        });
    }

    #region Parser
    private void OnFriendsLoad(FBResult result)
    {
        // A failed request answers the waiting callers with no friends and caches nothing, so the
        // next call asks again.
        if (!result.Error.IsNullOrEmpty())
        {
            Debug.LogError(result.Error);
            isLoading = false;
            // Copied and cleared before invoking, so a callback that calls LoadFriendData again
            // starts a new request.
            var callbacks = finishCallback;
            finishCallback = null;
            if (callbacks != null)
                callbacks(new Dictionary<string, UserData>());
            return;
        }

        // Text that is not a JSON object yields null here, which each Recover below turns into an
        // empty list.
        var dic = result.If(a => a.Error.IsNullOrEmpty())
            .With(a => a.Text)
            .With(Json.Deserialize)
            .OfType<Dictionary<string, object>>();

        IEnumerable<Dictionary<string, object>> arrayForActive =
            dic.With("friends")
                .OfType<Dictionary<string, object>>()
                .With("data")
                .OfType<List<object>>()
                .With(a => a.OfType<Dictionary<string, object>>()).Recover(() => new JsonDictionary[0]);

        IEnumerable<Dictionary<string, object>> arrayForInvite =
            dic.With("invitable_friends")
                .OfType<Dictionary<string, object>>()
                .With("data")
                .OfType<List<object>>()
                .With(a => a.OfType<Dictionary<string, object>>()).Recover(() => new JsonDictionary[0]);

        // Entries from "friends" get isInvited = true and entries from "invitable_friends" get
        // false.
        var datasForActive = ParseFriendData(arrayForActive.ToArray())
            .Map(each => each.Value.isInvited = true);
        var datasForInvite = ParseFriendData(arrayForInvite.ToArray())
            .Map(each => each.Value.isInvited = false);

        // Clear is called on every previous UserData, which also affects dictionaries handed to
        // earlier callers.
        if (!playerDatas.IsNullOrEmpty())
            playerDatas.Values.MapImmediate(a => a.Clear());
        // ToDictionary throws if the same id appears in both lists.
        playerDatas = datasForActive.Concat(datasForInvite).ToDictionary(each => each.Key, each => each.Value);

        LoadProgressData();
    }

    private Dictionary<string, UserData> ParseFriendData(IList<Dictionary<string, object>> friendData)
    {
        var result = new Dictionary<string, UserData>();
        if (friendData.IsNullOrEmpty())
        {
            return result;
        }

        foreach (var each in friendData)
        {
            var newEntry = new UserData() {
                id = each.With("id").OfType<string>(),
                name = each.With("name").OfType<string>(),
                avatarUrl = each.With("picture").OfType<Dictionary<string, object>>().With("data").OfType<Dictionary<string, object>>().With("url").OfType<string>()
            };

            // Entries without a string id are skipped; a repeated id within one list makes Add
            // throw.
            each.With("id").OfType<string>().Do(a =>
                result.Add(a, newEntry));
        }

        return result;
    }
    #endregion Parser

    private void LoadProgressData()
    {
        var friendIds = playerDatas.Select(a => a.Value.id).ToList();
        RemoteDataManager.instance.GetLevelProgresses(friendIds, OnLevelProgressesLoad);
    }

    private void OnLevelProgressesLoad(IDictionary<string, int> dictionary)
    {
        // Only friends whose id appears in the progress response get a new currentLevel; the
        // others keep their current value.
        foreach (var pair in playerDatas.Where(each => dictionary.ContainsKey(each.Key)))
        {
            if (playerDatas.ContainsKey(pair.Key))
                playerDatas[pair.Key].currentLevel = dictionary[pair.Key];
            else
                playerDatas[pair.Key] = new UserData { currentLevel = dictionary[pair.Key] };
        }

        NotifyFinished();
    }

    private void NotifyFinished()
    {
        // Flags are reset before the callbacks run, so a callback may start a fresh load.
        isInvalidated = false;
        isLoading = false;
        if (finishCallback != null)
            finishCallback(playerDatas);

        finishCallback = null;
    }
}
