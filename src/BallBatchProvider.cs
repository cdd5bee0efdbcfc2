using System;
using System.Collections.Generic;

/// <summary>
/// Deals the fixed batches of a PresetsInfo, one batch at a time (puzzle levels, booster balls).
/// </summary>
public class BallBatchProvider : BallProvider {
	public PresetsInfo presetsInfo;

	public bool isEnabled { get; set; }

	public event Action<BallBatchProvider> BatchCompleted = _ => { };
	public event Action<BallBatchProvider> BatchChanged = _ => { };

	public void EnableNextBatch() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public bool HasBallsInCurrentBatch() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public IEnumerable<BallSequenceElement> GetRemainingBalls() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
