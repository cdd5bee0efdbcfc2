using System;

/// <summary>
/// A game action that completes by itself after duration seconds.
/// </summary>
public class GameActionTimed : GameAction {
	public float duration = 5f;

	protected override void OnStart() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
