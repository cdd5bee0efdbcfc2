/*
 * Loads and unloads level prefabs in response to global events. The prepare step records which
 * LevelInfo to load. The load step destroys any existing level, instantiates the recorded prefab,
 * hands it the default providers and links the info and the instance both ways. It then raises the
 * reset, loaded and started events in that order.
 */
using UnityEngine;
using System.Monads;

public class LevelLoader : AObject {
	public static LevelLoader instance { get; private set;}

	public BallProvider defaultBallSequenceProvider;
	public BallProvider defaultGunProvider;


	public int currentLevelIndex {
		// Yields -1 while no level has been prepared.
		get {return levelInfo.Return(LevelInfoManager.instance.GetLevelIndex, -1);}
	}
	public static LevelInfo currentLevelInfo {
		get;
		private set;
	}

	LevelInfo levelInfo;
	Level currentLevel;

	void Awake() {
		instance = this;

		GlobalEvents.OnPrepareLevel.Register(this, OnPrepareLevel);
		GlobalEvents.OnRequestLevelLoad.Register(this, OnRequestLevelLoad);
		GlobalEvents.OnRequestLevelUnload.Register(this, OnRequestLevelUnload);
	}

	public void PrepareNextLevel() {
		var info = LevelInfoManager.instance.GetNextLevelInfo(levelInfo);

		info.Do(GlobalEvents.OnPrepareLevel.Call);
	}

	public void LoadNextLevel() {
		var info = LevelInfoManager.instance.GetNextLevelInfo(levelInfo);

		OnPrepareLevel(info);
		OnRequestLevelLoad();
	}

	public void NotifyRestartLevel() {
		GlobalEvents.OnGameRestart.Call();
	}

	/// <summary>
	/// Unload, re-prepare the same info, load, then signal restart. The load step repeats the
	/// unload, which finds the old level already destroyed.
	/// </summary>
	public void RestartLevel() {
		GlobalEvents.OnRequestLevelUnload.Call();
		GlobalEvents.OnPrepareLevel.Call(levelInfo);
		GlobalEvents.OnRequestLevelLoad.Call();
		GlobalEvents.OnGameRestart.Call();
	}

	public void OnRequestLevelUnload() {
		if(currentLevel != null) {
			// DestroyImmediate disables the old level's components now, so obstacles unregister
			// from the old Level.current before the new prefab replaces it.
			DestroyImmediate(currentLevel.gameObject);
		}

		currentLevelInfo = null;
	}

	void OnPrepareLevel(LevelInfo levelInfo) {
		// A MultipleLevelInfo is a group rather than a prefab holder, so preparing one leaves the
		// current choice unchanged.
		if(!(levelInfo is MultipleLevelInfo)) {
			this.levelInfo = levelInfo;
			currentLevelInfo = levelInfo;
		}
	}
		
	void OnRequestLevelLoad() {
		if(levelInfo == null) {
			return;
		}

		OnRequestLevelUnload();

		currentLevel = Instantiate(levelInfo.levelPrefab) as Level;
		currentLevel.defaultBallSequenceProvider = defaultBallSequenceProvider;
		currentLevel.defaultGunProvider = defaultGunProvider;

		levelInfo.levelInstance = currentLevel;
		currentLevel.levelInfo = levelInfo;

		currentLevelInfo = levelInfo;

		GlobalEvents.OnReset.Call();
		GlobalEvents.OnLevelWasLoaded.Call(levelInfo);
		GlobalEvents.OnGameStarted.Call();
	}
}
