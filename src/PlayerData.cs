using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's progress over one DataStorage. Every change raises DataStorageUpdated.
/// Levels are counted from 1, as LevelInfoManager.GetLevelIndex gives them.
/// </summary>
public class PlayerData : MonoBehaviour {
	/// <summary>
	/// Everything that is saved, as JSON text. A new instance holds the first-run values, so fields
	/// missing from a saved text keep them.
	/// </summary>
	public class DataStorage {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public int coins = 100;
		public int lives = 5;
		public DateTime livesRecoveryTime;
		public Dictionary<BoosterType, int> boosterCounts = Enum.GetValues(typeof(BoosterType)).Cast<BoosterType>()
			.Where(a => a != BoosterType.None).ToDictionary(a => a, a => 2);
		/// <summary>
		/// When each used-up booster started to recover.
		/// </summary>
		public Dictionary<BoosterType, DateTime> boosterRecoveryStart = new Dictionary<BoosterType, DateTime>();
		public Dictionary<int, int> levelScores = new Dictionary<int, int>();
		public Dictionary<int, int> levelStars = new Dictionary<int, int>();
		public int unlockedLevel = 1;
		public int lastPlayedLevel = 1;
		public List<string> helpers = new List<string>();
		public bool fullVersion;

		public static DataStorage Default {
			get { return new DataStorage(); }
		}

		public string Serialize() {
			return JsonSerializer.Serialize(this, options);
		}

		/// <summary>
		/// Takes the values of a text made by Serialize; an empty or broken text changes nothing.
		/// </summary>
		public void Deserialize(string data) {
			if (data.IsNullOrEmpty()) {
				return;
			}
			DataStorage loaded;
			try {
				loaded = JsonSerializer.Deserialize<DataStorage>(data, options);
			} catch (JsonException e) {
				Debug.LogError("PlayerData: saved progress unreadable: " + e.Message);
				return;
			}
			foreach (var field in typeof(DataStorage).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				var value = field.GetValue(loaded);
				if (value != null) {
					field.SetValue(this, value);
				}
			}
		}
	}

	public static event Action<PlayerData> KeyPurchased;
	public static event Action<BoosterType> BoosterAdded;
	public static AutoReleaseEvent<PlayerData> DataStorageUpdated = new AutoReleaseEvent<PlayerData>();

	/// <summary>
	/// Coins given with the ads-disable purchase.
	/// </summary>
	public int adsDisableReward = 100;
	/// <summary>
	/// Seconds until a used-up booster has recovered one.
	/// </summary>
	public float boosterRecoveryDuration = 600;

	private DataStorage data = DataStorage.Default;

	public DataStorage GetDataStorage() {
		return data;
	}

	public void SetDataStorage(DataStorage dataStorage) {
		data = dataStorage;
		Changed();
	}

	public int GetCoins() {
		return data.coins;
	}

	public void AddCoins(int amount, bool isPurchase) {
		data.coins += amount;
		if (isPurchase) {
			GlobalEvents.OnPurchaseCoins.Call(amount);
		}
		Changed();
	}

	/// <summary>
	/// Takes the coins if there are enough; false (and no change) otherwise.
	/// </summary>
	public bool SpendCoins(int amount) {
		if (data.coins < amount) {
			return false;
		}
		data.coins -= amount;
		GlobalEvents.OnSpendCoins.Call(amount);
		Changed();
		return true;
	}

	public int GetLives() {
		return data.lives;
	}

	public void AddLives(int amount, bool isPurchase) {
		data.lives += amount;
		Changed();
	}

	public void RemoveLives(int amount) {
		data.lives = Math.Max(0, data.lives - amount);
		Changed();
	}

	public DateTime GetLivesRecoveryTime() {
		return data.livesRecoveryTime;
	}

	public void SetLivesRecoveryTime(DateTime time) {
		data.livesRecoveryTime = time;
		Changed();
	}

	public int GetBoosterCount(BoosterType boosterType) {
		int count;
		return data.boosterCounts.TryGetValue(boosterType, out count) ? count : 0;
	}

	/// <summary>
	/// Recovery progress of a used-up booster, from 0 to 1 (recovered); 1 when none is recovering.
	/// </summary>
	public float GetBoosterRecoveryRate(BoosterType boosterType) {
		DateTime start;
		if (!data.boosterRecoveryStart.TryGetValue(boosterType, out start)) {
			return 1f;
		}
		return Mathf.Clamp01((float)(DateTime.Now - start).TotalSeconds / boosterRecoveryDuration);
	}

	/// <summary>
	/// A purchase raises BoosterAdded; a recovery does not.
	/// </summary>
	public void AddBooster(BoosterType boosterType, int amount, bool isPurchase) {
		data.boosterCounts[boosterType] = GetBoosterCount(boosterType) + amount;
		data.boosterRecoveryStart.Remove(boosterType);
		if (isPurchase && BoosterAdded != null) {
			BoosterAdded(boosterType);
		}
		Changed();
	}

	/// <summary>
	/// Spends one; using the last one starts its recovery.
	/// </summary>
	public void UseBooster(BoosterType boosterType) {
		int count = GetBoosterCount(boosterType);
		if (count <= 0) {
			return;
		}
		data.boosterCounts[boosterType] = --count;
		if (count == 0) {
			data.boosterRecoveryStart[boosterType] = DateTime.Now;
		}
		Changed();
	}

	public void AddHelpers(string[] userIds) {
		data.helpers.AddRange(userIds.Except(data.helpers));
		Changed();
	}

	public int GetLastPlayedLevel() {
		return data.lastPlayedLevel;
	}

	public void SetLastPlayedLevel(int levelIndex) {
		data.lastPlayedLevel = levelIndex;
		Changed();
	}

	/// <summary>
	/// A level is completed once a score has been reported for it.
	/// </summary>
	public bool IsLevelCompleted(int levelIndex) {
		return data.levelScores.ContainsKey(levelIndex);
	}

	public bool IsLevelUnlocked(int levelIndex) {
		return levelIndex <= data.unlockedLevel;
	}

	/// <summary>
	/// Unlocks every level up to levelIndex.
	/// </summary>
	public void UnlockLevel(int levelIndex) {
		data.unlockedLevel = Math.Max(data.unlockedLevel, levelIndex);
		Changed();
	}

	/// <summary>
	/// Keeps the best score.
	/// </summary>
	public void SetLevelScore(int levelIndex, int score) {
		int best;
		data.levelScores[levelIndex] = data.levelScores.TryGetValue(levelIndex, out best) ? Math.Max(best, score) : score;
		Changed();
	}

	public int GetLevelStars(int levelIndex) {
		int stars;
		return data.levelStars.TryGetValue(levelIndex, out stars) ? stars : 0;
	}

	/// <summary>
	/// Keeps the most stars.
	/// </summary>
	public void SetLevelStars(int levelIndex, int stars) {
		data.levelStars[levelIndex] = Math.Max(GetLevelStars(levelIndex), stars);
		Changed();
	}

	public bool IsFullVersionUnlocked() {
		return data.fullVersion;
	}

	/// <summary>
	/// Only Billing calls this, after a paid purchase.
	/// </summary>
	public void UnlockFullVersion() {
		data.fullVersion = true;
		Changed();
	}

	private void Changed() {
		DataStorageUpdated.Call(this);
	}
}
