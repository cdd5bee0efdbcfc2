/*
 * On each level load, passes puzzle levels and the current level's gun provider, as a
 * BallBatchProvider, to the ball queue; other levels are ignored.
 */
using UnityEngine;

public class UIPuzzleModeScreenController : MonoBehaviour {

	public UIPuzzleModeBallQueue ballQueue;

	private void Awake() {
		GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
	}

	private void LevelWasLoaded(LevelInfo levelInfo) {
		if (levelInfo is PuzzleLevelInfo) {
			ballQueue.Setup(levelInfo as PuzzleLevelInfo, Level.current.gunProvider as BallBatchProvider);
		} // end if
	}
}
