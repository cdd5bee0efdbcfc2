using System;

/// <summary>
/// A step of game logic: Activate starts it (OnStart), Complete finishes it (OnComplete, then the
/// completion callback), Interrupt stops it early (OnInterrupt, no callback). Complete and
/// Interrupt do nothing while the action is not active; Activate while active restarts it.
/// </summary>
public class GameAction : AObject {
	Action onComplete;

	public bool isActive { get; private set; }

	public void Activate(Action onComplete = null) {
		Interrupt();
		this.onComplete = onComplete;
		isActive = true;
		OnStart();
	}

	public void Interrupt() {
		if (!isActive)
			return;
		isActive = false;
		onComplete = null;
		OnInterrupt();
	}

	protected void Complete() {
		if (!isActive)
			return;
		isActive = false;
		var callback = onComplete;
		onComplete = null;
		OnComplete();
		if (callback != null)
			callback();
	}

	protected virtual void OnStart() {}

	protected virtual void OnComplete() {}

	protected virtual void OnInterrupt() {}
}
