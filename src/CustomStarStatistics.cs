using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Random = System.Random;
using UnityEngine;

/// <summary>
/// Records the level's guid, start time and index when a level loads and keeps the reported score;
/// a won or lost level sends its result as JSON through queryFormat.
/// </summary>
public class CustomStarStatistics : MonoBehaviour 
{
	public string queryFormat = "http://203.0.113.10/cgi-bin/log.py?id={0}&json={1}";
	public int version = 1;
	public bool verbose = true;

	private string levelInstanceId;
	private DateTime startTime;
	private int levelIndex;
	private int score;

	private void Awake() 
	{
		GlobalEvents.OnStatisticsEnable.Register(this, Register);
		GlobalEvents.OnStatisticsDisable.Register(this, Unregister);
		
		// Registers right away so statistics are on by default, before any enable event arrives.
		Register();
	}

	private void OnDestroy() 
	{
		GlobalEvents.OnStatisticsEnable.Unregister(Register);
		GlobalEvents.OnStatisticsDisable.Unregister(Unregister);

		// Also unregisters from the level events so no handler is left on a destroyed object.
		Unregister();
	}

	private void Register() 
	{
		GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
		GlobalEvents.OnGameWon.Register(this, OnGameWon);
		GlobalEvents.OnScoreReport.Register(this, OnScoreReport);
		GlobalEvents.OnGameLost.Register(this, OnGameLost);
	}
	
	private void Unregister() 
	{
		GlobalEvents.OnLevelWasLoaded.Unregister(LevelWasLoaded);
		GlobalEvents.OnGameWon.Unregister(OnGameWon);
		GlobalEvents.OnScoreReport.Unregister(OnScoreReport);
		GlobalEvents.OnGameLost.Unregister(OnGameLost);
	}

	private void OnGameLost() 
	{
		StartCoroutine(SendResult(false));
	}

	private void OnScoreReport(int score) 
	{
		this.score = score;
	}

	/// <summary>
	/// The score is reported on the same won event, maybe after this handler: the result is sent
	/// on the next frame.
	/// </summary>
	private IEnumerator SendResult(bool won) 
	{
		yield return null;
		var result = Json.Serialize(new Dictionary<string, object> {
			{ "version", version },
			{ "level", levelIndex },
			{ "score", score },
			{ "time", (int)(DateTime.Now - startTime).TotalSeconds },
			{ "won", won }
		});
		StartCoroutine(StartQuery(levelInstanceId, WWW.EscapeURL(result)));
	}
	
	private IEnumerator StartQuery(string id, string query) 
	{
		// The query is built with the level instance id, not the id parameter.
		var www = new WWW(string.Format(queryFormat, levelInstanceId, query));
		if (verbose) 
		{
			Debug.Log("Query started");
		}
		yield return www;
		if (verbose) 
		{
			Debug.Log("Query finished, result: " + www.text);
		}
	}

	private void OnGameWon() 
	{
		StartCoroutine(SendResult(true));
	}
	
	private void LevelWasLoaded(LevelInfo levelInfo) 
	{
		startTime = DateTime.Now;
		levelInstanceId = levelInfo.guid;
		score = 0;
		levelIndex = LevelInfoManager.instance.GetLevelIndex(levelInfo);
	}
}
