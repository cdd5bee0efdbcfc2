/*
 * Implements the remote data manager on the Facebook Graph API: saving and loading go to
 * facebookDataStorage only when enableSaveData is set, and level progress is written through
 * facebookProgressTracker. Reading friends' levels takes two chained requests: first the friends
 * list with each friend's progress action, whose token object ids are mapped to friend ids, then a
 * batch lookup of those objects, whose current-level property is read. When a step has nothing
 * left to look up, the callback gets an empty dictionary instead of a further request.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Monads;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

#endregion

public class FacebookRemoteDataManager : RemoteDataManager
{
	/// <summary>
	/// Namespace prefix for the Open Graph names; fullObjectName and fullActionName join it to a
	/// token or action name with a colon, e.g. nomnom-test_:report.
	/// </summary>
	public string objectNamespaceName = "nomnom-test_";
	public string progressTokenName = "progress_token";
	public string progressActionName = "report";
	public string currentLevelPropertyName = "level_current";

	public FacebookDataStorage facebookDataStorage;
	public FacebookProgressTracker facebookProgressTracker;
	public bool enableSaveData = false;

	string fullObjectName
	{
		get { return objectNamespaceName + ":" + progressTokenName; }
	}

	string fullActionName
	{
		get { return objectNamespaceName + ":" + progressActionName; }
	}

	public override void Save(PlayerData.DataStorage dataStorage)
	{
		if(enableSaveData)
			facebookDataStorage.Save(dataStorage);
	}

	public override void Load(System.Action<PlayerData.DataStorage> callback)
	{
		if(enableSaveData)
			facebookDataStorage.Load(callback);
		else
			callback(null);
	}

	public override void SetLevelProgress(int level)
	{
		facebookProgressTracker.UpdateProgress(level);
	}

	public override void GetLevelProgresses(IEnumerable<string> userIds, Action<IDictionary<string, int>> callback)
	{
		// userIds is not used; the current user's friends are requested, with only the progress
		// action field.
		FB.API("/me/friends", HttpMethod.GET, fbResult => OnFriendsLoad(fbResult, callback),
		       new Dictionary<string, string> {{"fields", fullActionName}});
	}

	void OnFriendsLoad(FBResult result, Action<IDictionary<string, int>> callback)
	{
		// Each With or OfType step yields null once a step fails, so an error, missing text or
		// JSON that is not an object gives a null response.
		var response = result.If(fbResult => fbResult.Error.IsNullOrEmpty()) // delegate param
						   .With(a => a.Text) // func<FBResult, string>
						   .With(Json.Deserialize)
						   .OfType<Dictionary<string, object>>();

		IEnumerable<Dictionary<string, object>> data =
			response.With("data")
					.OfType<List<object>>()
					.With(a => a.OfType<Dictionary<string, object>>());

		this.Log(result.Text);

		// A missing or malformed data list becomes an empty array, which ParseFriendData answers
		// with an empty result.
		ParseFriendData(data != null ? data.ToArray() : new Dictionary<string, object>[0], callback);
	}

	void ParseFriendData(IList<Dictionary<string, object>> friendData, Action<IDictionary<string, int>> callback)
	{
		if(friendData.IsNullOrEmpty())
		{
			callback(new Dictionary<string, int>());
			return;
		}

		var actionData = new Dictionary<string, string>();

		foreach(var friend in friendData)
		{
			// Walks friend, action field, data, first action, data, token object, id; any missing
			// or mistyped step gives null and the friend is skipped.
			string levelObjectKey = friend.With(fullActionName)
										  .OfType<Dictionary<string, object>>()
										  .With("data")
										  .OfType<List<object>>()
										  .With(a => a.FirstOrDefault())
										  .OfType<Dictionary<string, object>>()
										  .With("data")
										  .OfType<Dictionary<string, object>>()
										  .With(progressTokenName)
										  .OfType<Dictionary<string, object>>()
										  .With("id")
										  .OfType<string>();

			if(!levelObjectKey.IsNullOrEmpty())
			{
				// Maps token object id to friend id; Dictionary.Add throws if two friends report
				// the same token id.
				actionData.Add(levelObjectKey, friend.With("id").OfType<string>());
			}
		}

		this.Log(actionData.ContentsToString());
		GetLevelIndicesAsync(actionData, callback);
	}

	void GetLevelIndicesAsync(Dictionary<string, string> actionData, Action<IDictionary<string, int>> callback)
	{
		if(actionData.IsEmpty())
		{
			callback(new Dictionary<string, int>());
			return;
		}

		// Aggregate puts each id and a comma in front of the running text, so keys a and b give
		// "b,a,"; the next line cuts the trailing comma.
		string idList = actionData.Keys.Where(a => !string.IsNullOrEmpty(a)).Aggregate(string.Empty, (total, each) => each + "," + total);
		idList = idList.Remove(idList.Length - 1);

		this.Log("Get level indices");

		FB.API(
			"/",
			HttpMethod.GET,
			result => ParseLevelIndices(result, actionData, callback),
			new Dictionary<string, string> {{"ids", idList}, {"fields", "data"}});
	}

	void ParseLevelIndices(FBResult result, Dictionary<string, string> objectToUserMap, Action<IDictionary<string, int>> callback)
	{
		// A failed request or text that is not a JSON object gives no levels.
		var objectsById = result.If(fbResult => fbResult.Error.IsNullOrEmpty())
					  .With(fbResult => Json.Deserialize(fbResult.Text))
					  .OfType<Dictionary<string, object>>() ?? new Dictionary<string, object>();

		var friendToLevelMap = new Dictionary<string, int>();

		foreach(var kvp in objectsById)
		{
			// Each returned object id is mapped back to its friend; a missing level property gives
			// 0.
			friendToLevelMap[objectToUserMap[kvp.Key]] = kvp.Value.OfType<Dictionary<string, object>>()
																	.With("data")
																	.OfType<Dictionary<string, object>>()
																	.With(currentLevelPropertyName).Return(Convert.ToInt32, 0);
		}

		callback(friendToLevelMap);
	}
}
