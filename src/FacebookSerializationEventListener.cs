/*
 * Pushes the player's data storage to RemoteDataManager after a finished game, a login or a
 * received app request, but only while a user is logged in. LoggedIn is a static event, so it is
 * unsubscribed in OnDestroy.
 */
using ZergRush.ReactiveUI;
using UnityEngine;

public class FacebookSerializationEventListener : MonoBehaviour
{
	[SerializeField] private PlayerData playerData;
	[SerializeField] private FacebookDataStorage dataStorage;

	private void Awake()
	{
		GlobalEvents.OnGameFinished.Register(this, Save);
		SocialNetwork.LoggedIn += Save;
	}

	private void OnDestroy()
	{
		SocialNetwork.LoggedIn -= Save;
	}

	private void OnEnable()
	{
		FacebookAppRequestManager.AppRequestReceive += AppRequestReceive;
	}

	private void OnDisable()
	{
		FacebookAppRequestManager.AppRequestReceive -= AppRequestReceive;
	}

	private void AppRequestReceive(System.Collections.Generic.IDictionary<UserData, AppRequestType> friendDatas)
	{
		Save();
	}

	private void Save()
	{
		if (SocialNetwork.current.IsLoggedIn())
		{
			RemoteDataManager.instance.Save(playerData.GetDataStorage());
		}
	}
}
