using System;
using System.Collections;
using Random = System.Random;
using UnityEngine;

/// <summary>
/// Records the level's guid, start time and index when a level loads; the game result handlers do
/// nothing.
/// </summary>
public class CustomStarStatistics : MonoBehaviour 
{
	public string queryFormat = "http://203.0.113.10/cgi-bin/log.py?id={0}&json={1}";
	public int version = 1;
	public bool verbose = true;

	private string levelInstanceId;
	private DateTime startTime;
	private int levelIndex;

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
	}

	private void OnScoreReport(int score) 
	{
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
	}
	
	private void LevelWasLoaded(LevelInfo levelInfo) 
	{
		startTime = DateTime.Now;
		levelInstanceId = levelInfo.guid;
		// The level index and start time are stored here but not read by any of the handlers
		// shown.
		levelIndex = LevelInfoManager.instance.GetLevelIndex(levelInfo);
	}
}
