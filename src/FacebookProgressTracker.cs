/*
 * Keeps the player's highest level in a Facebook Open Graph object and posts an action that
 * references it. UpdateProgress accepts only higher levels and, when logged in, runs
 * GetProgressToken as a PMonad step. That step fetches existing objects once if no object id is
 * cached and merges the stored level in. UpdateProgressToken then creates or updates the object,
 * and ReportProgressToken posts the action. progressTokenId and currentLevel are shared across
 * these callbacks, and CleanObjects deletes the stored objects of this type.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
using System.Collections;

using System.Monads;

using ZergRush;

public class FacebookProgressTracker : MonoBehaviour
{
	public int currentLevel;
	private string progressTokenId;
	private bool isInitialized;

	public string objectNamespaceName = "your-app-namespace";
	public string progressTokenName = "progress_token";
	public string progressActionName = "report";
	public string currentLevelPropertyName = "level_current";

	/// <summary>
	/// With the defaults this is "your-app-namespace:progress_token".
	/// </summary>
	private string fullObjectName
	{
		get { return objectNamespaceName + ":" + progressTokenName; }
	}

	private string fullActionName
	{
		get { return objectNamespaceName + ":" + progressActionName; }
	}

	public void UpdateProgress(int newCurrentLevel)
	{
		if (newCurrentLevel <= currentLevel)
		{
			return;
		}

		currentLevel = newCurrentLevel;

		if (SocialNetwork.current.IsLoggedIn())
		{
			new PMonad().Add(GetProgressToken()).Execute();
		}
	}

	private IEnumerable GetProgressToken()
	{
		// The FB.API callback clears this flag, and the loop below yields each frame until then.
		// When an id is already cached, no request is made and reply stays null.
		var isWaitingForReply = false;
		string reply = null;

		if (progressTokenId.IsNullOrEmpty())
		{
			FB.API("me/objects/" + fullObjectName, HttpMethod.GET, fbReply =>
			{
				reply = fbReply.Error.IsNullOrEmpty() ? fbReply.Text : null;
				isWaitingForReply = false;
			}, null);
			isWaitingForReply = true;
		}

		while (isWaitingForReply)
		{
			yield return false;
		}

		var repliesData = GetReplyData(reply);

		if (!repliesData.IsNullOrEmpty())
		{
			// Takes the first id string and the level from the first data dictionary. The higher
			// of the remote and local levels is kept, so a stored 9 beats a new 5.
			progressTokenId = repliesData.Select(a => a.With("id")).OfType<string>().FirstOrDefault();
			var oldCurrentLevel = repliesData.Select(a => a.With("data")).OfType<Dictionary<string, object>>().Where(a => a != null).FirstOrDefault().With(currentLevelPropertyName).With(System.Convert.ToInt32);
			currentLevel = Mathf.Max(currentLevel, oldCurrentLevel);
		}

		UpdateProgressToken();

		yield break;
	}

	private void UpdateProgressToken()
	{
		// Without an id, a new object is created and its returned id is cached before reporting.
		// Otherwise the existing object is updated by its id.
		if (progressTokenId.IsNullOrEmpty())
		{
			FB.API("/me/objects/" + fullObjectName, HttpMethod.POST, result =>
			{
				if (result.Error.IsNullOrEmpty())
				{
					progressTokenId = GetIdFromData(result.Text);
					ReportProgressToken(result);
				}
			}, CreateObject(currentLevel));
		}
		else
		{
			FB.API("/" + progressTokenId, HttpMethod.POST, ReportProgressToken, CreateObject(currentLevel));
		}
	}

	private void ReportProgressToken(FBResult result)
	{
		if (result.Error.IsNullOrEmpty())
		{
			// The action carries the cached object id as progress_token, and the reply text is
			// logged.
			FB.API("/me/" + fullActionName, HttpMethod.POST, fbResult => { fbResult.Text.Do(Debug.Log); },
				new Dictionary<string, string>
				{
					{"progress_token", progressTokenId}, {"no_feed_story", "true"}
				});
		}
	}

	private string GetIdFromData(string data)
	{
		return Json.Deserialize(data).OfType<Dictionary<string, object>>().With("id").OfType<string>();
	}

	/// <summary>
	/// Walks the reply JSON to the dictionaries in its data array. Callers check the result with
	/// IsNullOrEmpty or a null test before use.
	/// </summary>
	private IEnumerable<Dictionary<string, object>> GetReplyData(string reply)
	{
		return reply.With(Json.Deserialize).OfType<Dictionary<string, object>>()
			.With("data").OfType<List<object>>().With(a => a.OfType<Dictionary<string, object>>());
	}

	/// <summary>
	/// Sends the object as a single form field, object, whose value is JSON holding a title and a
	/// data dictionary keyed by currentLevelPropertyName, for example level_current 7.
	/// </summary>
	private Dictionary<string, string> CreateObject(int currentLevel)
	{
		var objectProperties = new Dictionary<string, object>
		{
			{ "title", "Progress Token" },
			{ "data", new Dictionary<string, object> { { currentLevelPropertyName, currentLevel } } }
		};
		var serializedJson = Json.Serialize(objectProperties);
		return new Dictionary<string, string> { { "object", serializedJson } };
	}

	public IEnumerable<Tuple<string, int>> GetFriendsProgress()
	{
		return new[] { new Tuple<string, int>(string.Empty, 1) };
	}

	/// <summary>
	/// Editor menu action that lists the objects of this type, issues one DELETE per id found, and
	/// logs each result in ObjectDeleteCallback.
	/// </summary>
	[ContextMenu("Clean objects")]
	public void CleanObjects()
	{
		FB.API("me/objects/" + fullObjectName, HttpMethod.GET, ObjectQueryCallback);
	}

	private void ObjectQueryCallback(FBResult result)
	{
		var resultText = result.Text.IfNot(string.IsNullOrEmpty);

		var objects = GetReplyData(resultText);
		if (objects == null)
		{
			return;
		}

		foreach (var dictionary in objects)
		{
			dictionary.With("id").OfType<string>().Do(a =>
			{
				FB.API("/" + a, HttpMethod.DELETE, ObjectDeleteCallback);
			});
		}
	}

	private void ObjectDeleteCallback(FBResult result)
	{
		result.Error.IfNot(string.IsNullOrEmpty).Do(a => Debug.Log(a));
		result.Text.IfNot(string.IsNullOrEmpty).Do(a => Debug.Log(a));
	}
}
