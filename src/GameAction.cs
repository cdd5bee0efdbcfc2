using System;

/// <summary>
/// A step of game logic: Activate starts it (OnStart), Complete finishes it (OnComplete, then the
/// completion callback; nothing while it is not active). Activate while active restarts it: the
/// running one is interrupted first (OnInterrupt, no callback).
/// </summary>
public class GameAction : AObject {
	Action onComplete;

	public bool isActive { get; private set; }

	public void Activate(Action onComplete = null) {
		if (isActive) {
			isActive = false;
			this.onComplete = null;
			OnInterrupt();
		}
		this.onComplete = onComplete;
		isActive = true;
		OnStart();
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
