/*
 * Turns game-start and score events into player progress, keyed by the current level's index from
 * LevelInfoManager. A reported score pays a reward, unlocks and publishes the next index, and
 * stores the score. On a first completion it also looks for a friend on this level and prepares an
 * overtake screen.
 */
using System.Linq;
using System.Monads;
using UnityEngine;

public class LevelUnlockController : MonoBehaviour {
	public static int lastReward;

	public PlayerData playerData;
	/// <summary>
	/// Set up on the first win of a level that a friend is on, so the map's window queue shows it.
	/// </summary>
	public UIOvertakeScreen overtakeScreen;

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

		// IsLevelCompleted is read here and below before SetLevelScore runs, so both checks see
		// the state from before this score.
		playerData.AddCoins(lastReward = level.GetReward(!playerData.IsLevelCompleted(levelIndex)), false);
		playerData.UnlockLevel(levelIndex+1);
		SocialNetwork.current.UpdateLevelProgress(levelIndex+1);
		if (!playerData.IsLevelCompleted(levelIndex))
			SocialNetwork.current.GetFriendsData(friends => friends.Values.FirstOrDefault(each => each.currentLevel == levelIndex).Do(friend => {
				var player = SocialNetwork.current.GetLocalUser();
				player.currentLevel = levelIndex+1;
				overtakeScreen.Setup(player, friend);
			}));
		playerData.SetLevelScore(levelIndex, score);
	}
}
