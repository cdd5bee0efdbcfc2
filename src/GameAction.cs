using System;

/// <summary>
/// A step of game logic: Activate starts it (OnStart), Complete finishes it (OnComplete, then the
/// completion callback), Interrupt stops it early (OnInterrupt).
/// </summary>
public class GameAction : AObject {
	public bool isActive { get; private set; }

	public void Activate(Action onComplete = null) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void Interrupt() {
		throw new NotImplementedException(); // TODO(impl)
	}

	protected void Complete() {
		throw new NotImplementedException(); // TODO(impl)
	}

	protected virtual void OnStart() {}

	protected virtual void OnComplete() {}

	protected virtual void OnInterrupt() {}
}
