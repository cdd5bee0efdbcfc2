using System;
using UnityEngine;

/// <summary>
/// The login step of the saved progress. On login: LocalDataStorage switches to the user's own key
/// (loading the user's progress if it has one, else keeping the current one as the user's; logout
/// switches back by itself), then RemoteDataManager loads the remote progress. When that differs,
/// UISavedGameConflictScreen is scheduled (its "yes" takes the remote progress, "no" keeps the
/// local) and the choice is saved back; then Ready is raised. Logging out first drops the question.
/// Must wake before FacebookSerializationEventListener, which saves to the remote on login too.
/// </summary>
public class RemoteDataStorage : MonoBehaviour {
	public static event Action Ready;

	public PlayerData playerData;
	public LocalDataStorage localDataStorage;
	public UISavedGameConflictScreen conflictScreen;

	private void Awake() {
		SocialNetwork.LoggedIn += OnLoggedIn;
		SocialNetwork.LoggedOut += OnLoggedOut;
	}

	private void OnDestroy() {
		SocialNetwork.LoggedIn -= OnLoggedIn;
		SocialNetwork.LoggedOut -= OnLoggedOut;
	}

	/// <summary>
	/// A conflict not yet answered is dropped: the user's online progress must not replace the device's.
	/// </summary>
	private void OnLoggedOut() {
		conflictScreen.shouldShow = false;
	}

	private void OnLoggedIn() {
		string userKey = "User " + FB.UserId;
		if (localDataStorage.GetCurrentDataKey() != userKey) {
			localDataStorage.SetCurrentDataKey(userKey);
			if (PlayerPrefs.HasKey(userKey)) {
				playerData.SetDataStorage(localDataStorage.GetDataStorage(userKey));
			} else {
				localDataStorage.Save();
			}
		}
		RemoteDataManager.instance.Load(OnRemoteLoaded);
	}

	private void OnRemoteLoaded(PlayerData.DataStorage remote) {
		if (remote == null || remote.Serialize() == playerData.GetDataStorage().Serialize()) {
			NotifyReady();
			return;
		}
		conflictScreen.ScheduleShow(() => {
			if (conflictScreen.lastResult) {
				playerData.SetDataStorage(remote);
			}
			RemoteDataManager.instance.Save(playerData.GetDataStorage());
			NotifyReady();
		});
	}

	private void NotifyReady() {
		if (Ready != null) {
			Ready();
		}
	}
}
