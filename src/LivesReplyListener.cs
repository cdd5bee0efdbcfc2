/*
 * Grants one life, passing false to AddLives, for each app request reply of type LivesReply.
 */
using UnityEngine;

public class LivesReplyListener : MonoBehaviour
{
	public PlayerData playerData;

	// Use this for initialization
	void Start()
	{
		FacebookAppRequestManager.AppRequestReply += AppRequestReply;
	}

	private void AppRequestReply(string userId, AppRequestType appRequestType)
	{
		if (appRequestType == AppRequestType.LivesReply)
		{
			playerData.AddLives(1, false);
		}
	}
}
