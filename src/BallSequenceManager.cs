using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The ball sequences of the loaded level. The scene holds one (it registers in Awake): it raises
/// OnAllSequencesEmpty each time every sequence of the level has stopped spawning and emptied, and
/// serves OnRequestStartingBatch: the sequences that need a first batch roll fast enough for
/// startBatchSize balls to come in within startBatchDuration; once each has spawned them (or the
/// time is up) the level's speed is back and OnFinishStartingBatch is raised.
/// </summary>
public class BallSequenceManager : MonoBehaviour {
	BallSequence[] batchSequences;
	float[] savedSpeeds;
	readonly Dictionary<BallSequence, int> spawned = new Dictionary<BallSequence, int>();
	int batchSize;
	float batchTimer, batchDuration;
	bool allEmpty;

	public static IEnumerable<BallSequence> GetBallSequences() {
		return Level.current == null ? Enumerable.Empty<BallSequence>() : Level.current.sequences.Where(each => each != null);
	}

	void Awake() {
		GlobalEvents.OnReset.Register(this, OnReset);
		GlobalEvents.OnRequestStartingBatch.Register(this, OnRequestStartingBatch);
		GlobalEvents.OnSequenceElementSpawn.Register(this, OnSequenceElementSpawn);
	}

	void OnReset() {
		RestoreSpeeds();
		allEmpty = false;
	}

	void OnRequestStartingBatch() {
		RestoreSpeeds();
		LevelInfo levelInfo = Level.current == null ? null : Level.current.levelInfo;
		batchSequences = GetBallSequences().Where(each => each.needsFirstBatch).ToArray();
		if (levelInfo == null || levelInfo.startBatchSize <= 0 || levelInfo.startBatchDuration <= 0 || batchSequences.Length == 0) {
			FinishStartingBatch();
			return;
		}
		batchSize = levelInfo.startBatchSize;
		batchDuration = levelInfo.startBatchDuration;
		batchTimer = 0;
		spawned.Clear();
		savedSpeeds = batchSequences.Select(each => each.ballSpeed).ToArray();
		// The tail spawns a ball each spawnInterval it travels: batchSize of them take this speed.
		foreach (BallSequence each in batchSequences)
			each.ballSpeed = Mathf.Max(each.ballSpeed, batchSize * each.spawnInterval / batchDuration);
	}

	void OnSequenceElementSpawn(BallSequenceElement element) {
		if (batchSequences == null || !element.isOwned || !batchSequences.Contains(element.ballSequence))
			return;
		int count;
		spawned.TryGetValue(element.ballSequence, out count);
		spawned[element.ballSequence] = count + 1;
	}

	void FinishStartingBatch() {
		RestoreSpeeds();
		GlobalEvents.OnFinishStartingBatch.Call();
	}

	void RestoreSpeeds() {
		if (savedSpeeds != null)
			for (int i = 0; i < batchSequences.Length; i++)
				if (batchSequences[i] != null)
					batchSequences[i].ballSpeed = savedSpeeds[i];
		batchSequences = null;
		savedSpeeds = null;
	}

	void Update() {
		// Finished here rather than in the spawn handler, so every listener has counted the last one.
		int count;
		if (batchSequences != null && ((batchTimer += Time.deltaTime) >= batchDuration || batchSequences.All(each => spawned.TryGetValue(each, out count) && count >= batchSize)))
			FinishStartingBatch();

		var sequences = GetBallSequences().ToArray();
		bool empty = sequences.Length > 0 && sequences.All(each => !each.spawnBalls && each.GetElements().IsEmpty());
		if (empty && !allEmpty)
			GlobalEvents.OnAllSequencesEmpty.Call();
		allEmpty = empty;
	}
}
