/*
 * Keeps the player's progress in one Facebook Graph object of a custom type and saves and loads it
 * through FB.API. Save and Load first look up the object's id by querying the player's objects
 * when no id is cached, then update or read that object. Save creates a new object only when the
 * lookup returns none. The id is cached in objectId and cleared on SocialNetwork.LoggedOut, so the
 * next call after a logout looks it up again. The context-menu methods at the end run a load or
 * save against the scene's PlayerData, or delete every object of the type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Monads;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

using JsonDictionary = System.Collections.Generic.Dictionary<string, object>;

public class FacebookDataStorage : MonoBehaviour
{
    public string objectNamespaceName = "nomnom-test_";
    public string progressDataName = "progress_data";
    public string progressActionName = "report";
    public string currentLevelPropertyName = "level_current";

    public LocalDataStorage localDataStorage;

    /// <summary>
    /// Null until a lookup or a create sets it; every read and update addresses the object as "/" +
    /// objectId.
    /// </summary>
    private string objectId;
    /// <summary>
    /// With the defaults this is "nomnom-test_:progress_data", the type path used for querying,
    /// creating and cleaning objects.
    /// </summary>
    private string fullObjectName
    {
        get { return objectNamespaceName + ":" + progressDataName; }
    }

    void Awake()
    {
        SocialNetwork.LoggedOut += Reset;
    }

    void OnDestroy()
    {
        SocialNetwork.LoggedOut -= Reset;
    }

    void Reset()
    {
        objectId = null;
    }

    public void Save(PlayerData.DataStorage localStorage)
    {
        // Posts the fresh payload to the existing object and only logs the outcome (response text
        // on success, error otherwise); nothing is retried.
        Action<string> UpdateObject = (id) => {
            FB.API("/" + id, Facebook.HttpMethod.POST, fbResult => {
                this.Log(id, fbResult.Error.IsNullOrEmpty() ? fbResult.Text : fbResult.Error);
            }, GenerateSaveData(localStorage));
        };

        // With no cached id, the lookup runs first and a new object is created only if the lookup
        // finds none (or fails).
        if (objectId.IsNullOrEmpty())
        {
            LoadObjectId(() => {
                if (objectId.IsNullOrEmpty())
                    CreateObjectFrom(localStorage);
                else
                    UpdateObject(objectId);
            });
        }
        else
        {
            UpdateObject(objectId);
        }
    }

    public void Load(Action<PlayerData.DataStorage> OnLoad)
    {
        if (objectId.IsNullOrEmpty())
            LoadObjectId(() => LoadObject(OnLoad));
        else
            LoadObject(OnLoad);
    }

    Dictionary<string, string> GenerateSaveData(PlayerData.DataStorage dataStorage)
    {
        // The payload is {"title":"Progress Data","data":{progressDataName: Serialize()}}, sent as
        // a JSON string in the single "object" parameter.
        var innerJson = Json.Serialize(new Dictionary<string, object>() {
            { "title", "Progress Data" },
            { "data", new Dictionary<string, object>() {
                { this.progressDataName, dataStorage.Serialize() }
            } }
        });
        return new Dictionary<string, string>() {
            { "object", innerJson }
        };
    }

    string GetIdFromData(string data)
    {
        // Returns null when the text is not a JSON object or has no string "id".
        var dic = Json.Deserialize(data).OfType<Dictionary<string, object>>();
        return dic.With("id").OfType<string>();
    }

    void LoadObject(Action<PlayerData.DataStorage> OnLoad)
    {
        if (objectId.IsNullOrEmpty())
        {
            OnLoad(null);
            return;
        }

        FB.API("/" + objectId, HttpMethod.GET, fbResult => {
            // On a request error the caller gets null, as for no remote data.
            if (fbResult.Error.IsNullOrEmpty())
            {
                // Walks response → "data" → progressDataName; if any level is missing, json ends
                // up null and is still handed to Deserialize.
                var data = Json.Deserialize(fbResult.Text).OfType<Dictionary<string, object>>().With("data").OfType<Dictionary<string, object>>();
                var json = data.With(progressDataName).With(Convert.ToString);

                var dataStorage = new PlayerData.DataStorage();
                dataStorage.Deserialize(json);

                OnLoad(dataStorage);
            }
            else
            {
                OnLoad(null);
            }
        }, null);
    }

    /// <summary>
    /// Sets objectId to the first object's id, or null if the player has none; on a request error
    /// it stays null and OnLoad still runs.
    /// </summary>
    void LoadObjectId(Action OnLoad)
    {
        FB.API("me/objects/" + fullObjectName, Facebook.HttpMethod.GET, fbResult => {
            if (fbResult.Error.IsNullOrEmpty())
            {
                var dic = Json.Deserialize(fbResult.Text).OfType<Dictionary<string, object>>();
                // Entries that are not objects or have no string id are skipped, so this is the
                // first usable id, or null for an empty or missing list.
                objectId = dic.With("data").OfType<List<object>>().OfType<Dictionary<string, object>>().Select(a => a.With("id")).OfType<string>().FirstOrDefault();
                OnLoad();
            }
            else
            {
                Debug.LogError(fbResult.Error);
                OnLoad();
            }
        });
    }

    /// <summary>
    /// On success the new id is cached so later saves update this object; on error objectId stays
    /// null and the next Save repeats the lookup.
    /// </summary>
    void CreateObjectFrom(PlayerData.DataStorage dataStorage)
    {
        FB.API("me/objects/" + fullObjectName, Facebook.HttpMethod.POST, a =>
        {
            if (a.Error.IsNullOrEmpty())
                objectId = GetIdFromData(a.Text);
        }, GenerateSaveData(dataStorage));
    }

    #region Test

    [ContextMenu("Load and overwrite")]
    void LoadOverwrite()
    {
        // Load yields null when no object exists or a request fails, so the default storage is
        // applied instead.
        Load(storage =>
            FindObjectOfType<PlayerData>().SetDataStorage(storage ?? PlayerData.DataStorage.Default));
    }

    [ContextMenu("Save and overwrite")]
    void SaveOverwrite()
    {
        Save(FindObjectOfType<PlayerData>().GetDataStorage());
    }

    #endregion

    #region Test Clean Object

    [ContextMenu("Clean objects")]
    public void CleanObjects()
    {
        // Lists every object of this type; the callback sends one DELETE per id found.
        FB.API("me/objects/" + fullObjectName, HttpMethod.GET, ObjectQueryCallback);
    }

    void ObjectQueryCallback(FBResult result)
    {
        // Empty response text becomes null, so the chain below yields nothing and no deletes are
        // sent.
        var text = result.Text.IfNot(string.IsNullOrEmpty);

        var list = text.With(Json.Deserialize)
            .OfType<JsonDictionary>().With("data").OfType<List<object>>()
            .OfType<JsonDictionary>();

        foreach (var each in list)
        {
            each.With("id").OfType<string>().Do(a =>
                FB.API("/" + a, HttpMethod.DELETE, ObjectDeleteCallback));
        }
    }

    void ObjectDeleteCallback(FBResult result)
    {
        // Logs whichever of the error and the response text is non-empty.
        result.Error.IfNot(string.IsNullOrEmpty).Do(Debug.Log);
        result.Text.IfNot(string.IsNullOrEmpty).Do(Debug.Log);
    }
    #endregion
}
