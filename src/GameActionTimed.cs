/// <summary>
/// A game action that completes by itself after duration seconds (scaled time) unless it was
/// completed or interrupted before.
/// </summary>
public class GameActionTimed : GameAction {
	public float duration = 5f;

	PMonad timer;

	protected override void OnStart() {
		if (timer != null)
			timer.Stop();
		timer = new PMonad().AddDelay(duration).Add(() => { if (this != null) Complete(); });
		timer.Execute();
	}

	protected override void OnInterrupt() {
		if (timer != null)
			timer.Stop();
	}
}
