/*
 * Test back end that reports no friends unless generateFakeFriendData is set. It then reports 10
 * to 19 friends keyed "0" upward, with levels drawn from the level count.
 * fixedLevelForEachFriendData gives them all one shared level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FakeSocialNetwork : SocialNetwork
{
	public bool generateFakeFriendData;

	public bool fixedLevelForEachFriendData;

	public override void GetFriendsData(Action<IDictionary<string, UserData>> onComplete)
	{
		if (!generateFakeFriendData)
		{
			onComplete(new Dictionary<string, UserData>());
			return;
		}

		var currentLevel = Window.FindObjectOfType<LevelInfoManager>().GetLevelCount().Random() + 1;
		var friendsData = new Dictionary<string, UserData>();

		// The int overload of UnityEngine.Random.Range excludes its maximum, hence 10 to 19.
		foreach (var id in Enumerable.Range(0, UnityEngine.Random.Range(10, 20)))
		{
			friendsData[id.ToString()] = new UserData
			{
				name = "Derp",
				avatarUrl = "http://cdn.example/avatars/avatar-400x250.jpg",
				currentLevel = fixedLevelForEachFriendData ? currentLevel : (Window.FindObjectOfType<LevelInfoManager>().GetLevelCount().Random() + 1)
			};
		}

		onComplete(friendsData);
	}
}
