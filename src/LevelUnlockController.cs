using UnityEngine;

public class LevelUnlockController : MonoBehaviour {
	/// <summary>
	/// Kept static so that screens shown after the score report can display the coins just paid.
	/// </summary>
	public static int lastReward;

	public PlayerData playerData;

	void Awake() {
		GlobalEvents.OnScoreReport.Register(this, OnScoreReported);
		GlobalEvents.OnGameStarted.Register(this, OnGameStarted);
	}

	void OnGameStarted() {
		
		var level = LevelLoader.currentLevelInfo;
		var levelIndex = LevelInfoManager.instance.GetLevelIndex(level);

		playerData.SetLastPlayedLevel(levelIndex);
	}

	void OnScoreReported(int score) {
		var level = LevelLoader.currentLevelInfo;
		var levelIndex = LevelInfoManager.instance.GetLevelIndex(level);

		// The argument to GetReward is true only the first time a level is completed. The
		// assignment stores the paid amount as it is added.
		playerData.AddCoins(lastReward = level.GetReward(!playerData.IsLevelCompleted(levelIndex)), false);
		// Indices are 1-based, so this unlocks the level right after this one.
		playerData.UnlockLevel(levelIndex+1);
		SocialNetwork.current.UpdateLevelProgress(levelIndex+1);
		playerData.SetLevelScore(levelIndex, score);
	}
}
