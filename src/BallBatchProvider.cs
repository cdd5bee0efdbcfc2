using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Deals the fixed batches of a PresetsInfo, one batch at a time (puzzle levels, booster balls).
/// A batch is completed when its last ball is dealt; EnableNextBatch moves on. A dealt ball counts
/// as owned once a chain owns it or it is gone. Enabling the component starts again from the
/// first batch.
/// </summary>
public class BallBatchProvider : BallProvider {
	public PresetsInfo presetsInfo;

	public bool isEnabled { get; set; }

	public event Action<BallBatchProvider> BatchCompleted = _ => { };
	public event Action<BallBatchProvider> BatchChanged = _ => { };

	int batchIndex;
	readonly List<BallSequenceElement> dealt = new List<BallSequenceElement>();

	List<BallSequenceElement> batch {
		get { return batchIndex < presetsInfo.presetsInfos.Length ? presetsInfo.presetsInfos[batchIndex].elements : null; }
	}

	void OnEnable() {
		batchIndex = 0;
		dealt.Clear();
		isEnabled = true;
	}

	public override BallSequenceElement GetBall() {
		var current = batch;
		if (!isEnabled || current == null || dealt.Count >= current.Count)
			return null;
		var ball = Instantiate(current[dealt.Count]) as BallSequenceElement;
		dealt.Add(ball);
		if (dealt.Count == current.Count)
			BatchCompleted(this);
		return ball;
	}

	public override bool AreAllOwned() {
		var current = batch;
		return current == null || (dealt.Count >= current.Count && dealt.All(each => each == null || each.isOwned));
	}

	/// <summary>
	/// Nothing left to deal and every dealt ball owned or gone.
	/// </summary>
	public override bool IsEmpty() {
		return batchIndex >= presetsInfo.presetsInfos.Length - 1 && AreAllOwned();
	}

	public void EnableNextBatch() {
		batchIndex++;
		dealt.Clear();
		isEnabled = true;
		BatchChanged(this);
	}

	/// <summary>
	/// Balls of the current batch still to deal or still in play.
	/// </summary>
	public bool HasBallsInCurrentBatch() {
		var current = batch;
		return current != null && (dealt.Count < current.Count || dealt.Any(each => each != null));
	}

	/// <summary>
	/// The dealt balls nobody owns yet (the gun's), then the ones still to deal.
	/// </summary>
	public IEnumerable<BallSequenceElement> GetRemainingBalls() {
		var current = batch;
		return dealt.Where(each => each != null && !each.isOwned)
			.Concat(current == null ? Enumerable.Empty<BallSequenceElement>() : current.Skip(dealt.Count));
	}
}
