// Stand-in for the Facebook Unity SDK 6.x: the FB facade, FBResult and the Facebook namespace's delegates.
// Everything is answered from the in-memory graph of FacebookGraph (read from FacebookHost.graphPath).
// Init calls back at once; Login, API and AppRequest call back on the next frame, as the SDK's plugin object
// does (callers set their "waiting" flags after the call and rely on that).
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	/// <summary>The reply's JSON text (for an error, the Graph-style error body).</summary>
	public string Text { get; private set; }
	/// <summary>Null on success, else what went wrong.</summary>
	public string Error { get; private set; }
}

public sealed class FB : ScriptableObject
{
	public static bool IsLoggedIn { get { return FacebookGraph.userId != null; } }
	public static string UserId { get { return FacebookGraph.userId ?? ""; } }

	public static void Init(InitDelegate onInitComplete)
	{
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>Signs in as the graph file's "me" user; without a file the callback gets an error.</summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		Debug.Log("[facebook] Login (" + scope + ")");
		FacebookCallbackRunner.Post(() =>
		{
			FBResult result;
			try
			{
				var id = FacebookGraph.Login();
				result = new FBResult(Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> {
					{ "is_logged_in", true }, { "user_id", id }, { "access_token", "token-" + id } }));
			}
			catch (FacebookGraph.GraphException e)
			{
				Debug.Log("[facebook] Login failed: " + e.Message);
				result = new FBResult(null, e.Message);
			}
			if (callback != null) callback(result);
		});
	}

	public static void Logout()
	{
		Debug.Log("[facebook] Logout");
		FacebookGraph.userId = null;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		Deliver(method + " " + query, () => FacebookGraph.Request(query, method, formData), callback);
	}

	/// <summary>Stores one request per recipient. With no recipients named, the SDK's friend selector is
	/// answered with every friend.</summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
		string data, string title, FacebookDelegate callback)
	{
		Deliver("AppRequest " + (to == null ? "(friend selector)" : string.Join(",", to)),
			() => FacebookGraph.AppRequest(message, to, data), callback);
	}

	// The request is served at once (so the log shows the order of calls); the answer arrives next frame.
	static void Deliver(string description, Func<string> request, FacebookDelegate callback)
	{
		FBResult result;
		try
		{
			result = new FBResult(request());
			Debug.Log("[facebook] " + description);
		}
		catch (FacebookGraph.GraphException e)
		{
			Debug.Log("[facebook] " + description + " -> error: " + e.Message);
			result = new FBResult(Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> {
				{ "error", new Dictionary<string, object> { { "message", e.Message }, { "type", "GraphMethodException" }, { "code", e.code } } } }), e.Message);
		}
		FacebookCallbackRunner.Post(() => { if (callback != null) callback(result); });
	}
}

/// <summary>The SDK's plugin object: delivers pending callbacks in its Update, one frame after the call.</summary>
internal sealed class FacebookCallbackRunner : MonoBehaviour
{
	static FacebookCallbackRunner instance;
	static readonly Queue<Action> pending = new Queue<Action>();

	internal static void Post(Action action)
	{
		pending.Enqueue(action);
		if (instance == null) instance = new GameObject("UnityFacebookSDKPlugin").AddComponent<FacebookCallbackRunner>();
	}

	internal static void Clear()
	{
		pending.Clear();
	}

	void Update()
	{
		// Only what was pending when the frame began; a failing callback leaves the rest for the next frame.
		for (var count = pending.Count; count > 0 && pending.Count > 0; count--) pending.Dequeue()();
	}
}
