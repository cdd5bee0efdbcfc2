/*
 * Persists PlayerData's storage in PlayerPrefs under a current key, and the last-key entry records
 * which key to load on start. Each storage update marks the data dirty, and LateUpdate saves at
 * most once per frame. Logging out switches back to the local key and reloads. GetDataStorage
 * reads any stored key without changing the current one.
 */
using UnityEngine;

public class LocalDataStorage : MonoBehaviour
{
    const string localDataKey = "LocalData";
    const string lastKey = "Last Data Key";

    public PlayerData playerData;

    bool isDirty;
    string currentKey;

    void Start()
    {
        Load();

        PlayerData.DataStorageUpdated.Register(this, OnDataStorageUpdated);
        SocialNetwork.LoggedOut += SocialNetworkOnLoggedOut;
    }

    void OnDestroy()
    {
        PlayerData.DataStorageUpdated.Unregister(OnDataStorageUpdated);
        SocialNetwork.LoggedOut -= SocialNetworkOnLoggedOut;
    }

    void LateUpdate()
    {
        if (isDirty)
        {
            Save();
            isDirty = false;
        }
    }

    void SocialNetworkOnLoggedOut()
    {
        SetCurrentDataKey(localDataKey);
        Load();
    }

    void Load()
    {
        // Load takes its key from the stored last key rather than from currentKey, so
        // SetCurrentDataKey must run first to switch data, as the logout handler does.
        currentKey = PlayerPrefs.GetString(lastKey, localDataKey);
        string serializedData = PlayerPrefs.GetString(currentKey);

        // A missing key reads as an empty string, which gives the default storage.
        if (serializedData.IsNullOrEmpty())
        {
            playerData.SetDataStorage(PlayerData.DataStorage.Default);
        }
        else
        {
            PlayerData.DataStorage dataStorage = new PlayerData.DataStorage();
            dataStorage.Deserialize(serializedData);

            playerData.SetDataStorage(dataStorage);
        }
    }

    void OnDataStorageUpdated(PlayerData playerData)
    {
        // Saving waits for LateUpdate, so several updates in one frame produce a single write.
        isDirty = true;
    }

    public void SetCurrentDataKey(string dataKey)
    {
        currentKey = dataKey;
        // The key is written through so the next Load, including one on a later start, uses it.
        PlayerPrefs.SetString(lastKey, dataKey);
    }

    public string GetCurrentDataKey()
    {
        return currentKey;
    }

    public bool IsLocalUser()
    {
        return currentKey == localDataKey;
    }

    public void Save()
    {
        PlayerPrefs.SetString(currentKey, playerData.GetDataStorage().Serialize());
    }

    public PlayerData.DataStorage GetLocalPlayerDataStorage()
    {
        return GetDataStorage(localDataKey);
    }

    public PlayerData.DataStorage GetDataStorage(string id)
    {
        PlayerData.DataStorage dataStorage = new PlayerData.DataStorage();

        if (PlayerPrefs.HasKey(id))
        {
            dataStorage.Deserialize(PlayerPrefs.GetString(id));
        }
        else
        {
            // A key that was never stored yields the default storage instead of an empty one.
            dataStorage = PlayerData.DataStorage.Default;
        }

        return dataStorage;
    }

    [ContextMenu("Reset data storage")]
    public void ResetDataStorage()
    {
        // Only the local entry is deleted; the current key and the last-key entry stay.
        PlayerPrefs.DeleteKey(localDataKey);
    }

    public void ResetCurrentDataStorage()
    {
        PlayerPrefs.DeleteKey(currentKey);
    }
}
