using System.Linq;
using UnityEngine;

/// <summary>
/// The Rollback booster's action: every sequence of the level rolls back by the level's
/// rollbackCount ball diameters, at rollbackCurveSpeed.Evaluate(seconds since start) distance
/// units a second (never slower than the level's ballSpeed), then it completes. The sequences do
/// not roll forward meanwhile; a freeze started or finished meanwhile is kept.
/// </summary>
public class GARollback : GameAction {
	BallSequence[] sequences;
	float[] remaining;
	bool[] moveBalls;
	float timer;

	void Awake() {
		GlobalEvents.OnBallFreezeStart.Register(this, () => SetMoveBalls(false));
		GlobalEvents.OnBallFreezeFinish.Register(this, () => SetMoveBalls(true));
		enabled = false;
	}

	void SetMoveBalls(bool move) {
		if (isActive)
			for (int i = 0; i < moveBalls.Length; i++)
				moveBalls[i] = move;
	}

	protected override void OnStart() {
		int count = LevelLoader.currentLevelInfo == null ? 0 : LevelLoader.currentLevelInfo.rollbackCount;
		sequences = BallSequenceManager.GetBallSequences().ToArray();
		remaining = sequences.Select(each => count * Diameter(each)).ToArray();
		moveBalls = sequences.Select(each => each.moveBalls).ToArray();
		foreach (BallSequence each in sequences)
			each.moveBalls = false;
		timer = 0;
		enabled = true;
	}

	static float Diameter(BallSequence sequence) {
		BallSequenceElement head = sequence.GetHead();
		return head == null ? 0 : 2 * head.sphereCollider.worldRadius;
	}

	void Update() {
		LevelInfo levelInfo = LevelLoader.currentLevelInfo;
		AnimationCurve curve = levelInfo == null ? null : levelInfo.rollbackCurveSpeed;
		timer += Time.deltaTime;
		float speed = Mathf.Max(curve == null ? 0 : curve.Evaluate(timer), levelInfo == null ? 1 : levelInfo.ballSpeed);
		bool done = true;
		for (int i = 0; i < sequences.Length; i++) {
			if (sequences[i] == null || remaining[i] <= 0)
				continue;
			float step = Mathf.Min(remaining[i], speed * Time.deltaTime);
			remaining[i] -= step;
			foreach (BallSequenceElement each in sequences[i].GetElements().ToArray())
				each.distance -= step;
			done &= remaining[i] <= 0;
		}
		if (done)
			Complete();
	}

	protected override void OnComplete() {
		enabled = false;
		for (int i = 0; i < sequences.Length; i++)
			if (sequences[i] != null)
				sequences[i].moveBalls = moveBalls[i];
	}

	protected override void OnInterrupt() {
		OnComplete();
	}
}
