using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress over one DataStorage. Every change raises DataStorageUpdated.
/// </summary>
public class PlayerData : MonoBehaviour {
	/// <summary>
	/// Everything that is saved: Serialize/Deserialize as JSON text; Default gives the first-run
	/// values (a new instance each time).
	/// </summary>
	public class DataStorage {
		public int coins;
		public int lives;
		public DateTime livesRecoveryTime;
		public Dictionary<BoosterType, int> boosterCounts = new Dictionary<BoosterType, int>();
		public Dictionary<BoosterType, DateTime> boosterRecoveryStart = new Dictionary<BoosterType, DateTime>();
		public Dictionary<int, int> levelScores = new Dictionary<int, int>();
		public Dictionary<int, int> levelStars = new Dictionary<int, int>();
		public int unlockedLevel;
		public int lastPlayedLevel;
		public List<string> helpers = new List<string>();
		public int keys;
		public bool fullVersion;

		public static DataStorage Default {
			get { throw new NotImplementedException(); } // TODO(impl)
		}

		public string Serialize() {
			throw new NotImplementedException(); // TODO(impl)
		}

		public void Deserialize(string data) {
			throw new NotImplementedException(); // TODO(impl)
		}
	}

	public static event Action<PlayerData> KeyPurchased;
	public static event Action<BoosterType> BoosterAdded;
	public static AutoReleaseEvent<PlayerData> DataStorageUpdated = new AutoReleaseEvent<PlayerData>();

	public int adsDisableReward = 100;
	/// <summary>
	/// Seconds until a used-up booster has recovered one.
	/// </summary>
	public float boosterRecoveryDuration = 600;

	private DataStorage dataStorage;

	public DataStorage GetDataStorage() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetDataStorage(DataStorage dataStorage) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public int GetCoins() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void AddCoins(int amount, bool isPurchase) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public int GetLives() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void AddLives(int amount, bool isPurchase) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void RemoveLives(int amount) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public DateTime GetLivesRecoveryTime() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetLivesRecoveryTime(DateTime time) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public int GetBoosterCount(BoosterType boosterType) {
		throw new NotImplementedException(); // TODO(impl)
	}

	/// <summary>
	/// Recovery progress of a used-up booster, from 0 to 1 (recovered).
	/// </summary>
	public float GetBoosterRecoveryRate(BoosterType boosterType) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void AddBooster(BoosterType boosterType, int amount, bool isPurchase) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void UseBooster(BoosterType boosterType) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void AddHelpers(string[] userIds) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public int GetLastPlayedLevel() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetLastPlayedLevel(int levelIndex) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public bool IsLevelCompleted(int levelIndex) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void UnlockLevel(int levelIndex) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetLevelScore(int levelIndex, int score) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetLevelStars(int levelIndex, int stars) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public bool IsFullVersionUnlocked() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
