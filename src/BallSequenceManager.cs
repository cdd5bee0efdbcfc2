using System;
using System.Collections.Generic;

/// <summary>
/// The ball sequences of the loaded level: raises OnAllSequencesEmpty when all are empty and
/// serves OnRequestStartingBatch.
/// </summary>
public static class BallSequenceManager {
	public static IEnumerable<BallSequence> GetBallSequences() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
